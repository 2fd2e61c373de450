/*
 * Defines an id-carrying marker attribute, a serializable configuration base whose id comes from
 * the private serialized field, and an entity that takes its configuration as the first Awake
 * argument.
 */
using System;
using UnityEngine;

namespace GardeRen.Core.Configure
{
    /// <summary>
    /// 用来标记ComponentConifgure的Configure
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class BaseConfigureAttribute : Attribute
    {
        public string Id { get; }
        public BaseConfigureAttribute(string id)
        {
            Id = id;
        }
    }

    public abstract class BaseConfigure
    {
        [SerializeField]
        private string _id;
        public string Id { get => _id; }

    }

    public class BaseConfigureEntity<TConfigure> : Entity where TConfigure : BaseConfigure
    {
        protected TConfigure config { get; private set; }
        public override void Awake(params object[] initData)
        {
            // Rejects an empty argument list or a first argument of another type before anything
            // is stored.
            if (initData.Length == 0 || initData[0] is not TConfigure)
            {
                throw new Exception("初始化数据不正确");
            }
            // Config is set before base Awake runs, so it is available to base initialisation.
            this.config = (TConfigure)initData[0];
            base.Awake(initData);
        }
    }
}
