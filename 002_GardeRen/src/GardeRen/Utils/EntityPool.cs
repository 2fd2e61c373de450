/*
 * Object pool of entities that keeps pooled entities disabled and enables each one as it is handed
 * out.
 */
using System;

using GardeRen.Core;

namespace GardeRen.Utils
{
    public class EntityPool<T> : ObjectPool<T> where T : Entity
    {
        public EntityPool(Func<T> instantiator, int initial_count = 0) : base(instantiator, initial_count)
        {

        }

        /// <summary>
        /// The base constructor calls this virtual method, so entities prefilled at construction
        /// also start disabled.
        /// </summary>
        protected override T CreateInstance()
        {
            var instance = base.CreateInstance();
            instance.SetEnable(false);
            return instance;
        }

        public override T GetInstance()
        {
            var instance = base.GetInstance();
            instance.SetEnable(true);
            return instance;
        }

        public override void ReleaseInstance(T t)
        {
            base.ReleaseInstance(t);
            t.SetEnable(false);
        }

        /// <summary>
        /// Destroys only the idle entities; any still handed out are left alone.
        /// </summary>
        public void Destroy()
        {
            for (var i = unused.Count - 1; i >= 0; i--)
            {
                Entity.Destroy(unused.Pop());
            }
        }
    }

}
