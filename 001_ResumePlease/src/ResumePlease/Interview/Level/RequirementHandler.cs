/*
 * Builds the level's pass requirements from config. For each LevelRequirementConfig, the type's
 * enum name goes to the attribute type registry to create the matching BaseRequirement subclass,
 * which then gets its config through SetConfig. Entries of type None are logged and skipped. The
 * resulting list can be read by position or by requirement class.
 */
using System.Collections.Generic;
using Assets.Scripts.ResumePlease;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.AttributeType;
using System;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.Level
{
    public class RequirementHandler : Entity
    {
        /// <summary>
        /// 用以控制关卡通过的必要Requirements
        /// </summary>
        ///
        public List<BaseRequirement> requirements = new List<BaseRequirement>();

        #region 基础属性

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        #endregion

        public void Handle(List<LevelRequirementConfig> requirementConfigs)
        {
            foreach (LevelRequirementConfig rzItem in requirementConfigs)
            {
                if (rzItem.requirementType == RequirementEnum.None)
                {
                    Log.Error("关卡需求不能是None");
                    continue;
                }

                // 获得实例
                BaseRequirement baseRequirement =
                    SingletonEntity<GameAttributeTypeRegistryManager>.Instance.InstanceType<RequirementAttribute, BaseRequirement>(
                        rzItem.requirementType.ToString());
                baseRequirement.SetConfig(rzItem);
                requirements.Add(baseRequirement);
            }
        }

        public BaseRequirement GetRequirement(int index)
        {
            // An index equal to or past the count throws, with a message naming the index.
            if (requirements.Count <= index)
            {
                throw new ArgumentOutOfRangeException(string.Format("关卡没有第{0}个Requirement", index));
            }

            return requirements[index];
        }

        public T GetRequirement<T>() where T : BaseRequirement
        {
            // Returns the first requirement of type T, or null when the level has none.
            return requirements.Find((item) => item is T) as T;
        }
    }
}
