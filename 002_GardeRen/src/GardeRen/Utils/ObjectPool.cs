/*
 * Generic pool: idle instances sit on a stack and handed-out ones in a list, and GetInstance
 * reuses the most recently released instance before creating a new one through the factory.
 */
using System;
using System.Collections.Generic;

namespace GardeRen.Utils
{

    public class ObjectPool<T>
    {
        protected Stack<T> unused;
        protected List<T> inused;
        protected Func<T> instantiator;

        public ObjectPool(Func<T> instantiator, int initial_count = 0)
        {
            this.instantiator = instantiator;
            unused = new Stack<T>(initial_count);
            inused = new List<T>();
            for (var i = 0; i < initial_count; i++)
            {
                unused.Push(CreateInstance());
            }
        }

        protected virtual T CreateInstance()
        {
            return instantiator();
        }

        public virtual T GetInstance()
        {
            var instance = unused.Count > 0 ? unused.Pop() : CreateInstance();
            inused.Add(instance);
            return instance;
        }

        public virtual void ReleaseInstance(T instance)
        {
            // Equals works for any T, so value types are never rejected here.
            if (Equals(instance, null))
            {
                return;
            }

            inused.Remove(instance);
            unused.Push(instance);
        }

        public void ReleaseAllInstance()
        {
            // Iterates a copy because ReleaseInstance removes from inused; anything left
            // afterwards makes it throw.
            foreach (var instance in new List<T>(inused))
            {
                ReleaseInstance(instance);
            }

            if (inused.Count > 0)
            {
                throw new Exception("Release all instance exception");
            }
        }
    }
}
