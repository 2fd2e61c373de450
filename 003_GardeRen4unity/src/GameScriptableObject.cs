/*
 * The abstract base for ScriptableObject config assets. It exposes the BaseConfigSo that each
 * asset holds, and gives editor creation hooks whose defaults do nothing and use the id as the
 * file name.
 */
using System;
using GardeRen.ConfigSo;
using UnityEngine;

namespace GardeRen4unity
{
    /// <summary>
    /// 所有配置资源的基类
    /// </summary>
    public abstract class GameScriptableObject : ScriptableObject
    {
        public abstract BaseConfigSo Config { get; }

        /// <summary>
        /// The default reads the type from the Config instance, so Config must not be null when
        /// ConfigType is read.
        /// </summary>
        public virtual Type ConfigType => Config.GetType();

        /// <summary>
        /// 编辑器中创建资源时调用
        /// </summary>
        public virtual void OnCreated(string name)
        {
        }

        /// <summary>
        /// 编辑器中创建资源时的文件名
        /// </summary>
        public virtual string GetFileName(string id)
        {
            return id;
        }
    }
}
