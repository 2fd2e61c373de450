/*
 * A class attribute that holds an editor path and a group. It can appear at most once per class
 * and is not inherited by subclasses.
 */
using System;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 标记解锁条件类型，path为编辑器中显示的路径
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class UTriggerConditionAttribute : Attribute
    {
        public UTriggerConditionAttribute(string path, ConditionGroup group = ConditionGroup.Default)
        {
            Path = path;
            Group = group;
        }

        public string Path { get; }

        public ConditionGroup Group { get; }

        /// <summary>
        /// Default is the only group, and it is the group used when none is given.
        /// </summary>
        public enum ConditionGroup
        {
            Default,
        }
    }
}
