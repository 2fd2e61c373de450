/*
 * Config asset for one trigger, holding its id and the UTriggerModel of conditions and items that
 * the manager builds an entity from.
 */
using System;
using GardeRen.ConfigSo;

namespace GardeRen.UTrigger
{
    [Serializable]
    public class UTriggerConfig : BaseConfigSo
    {
        public string Id;

        public string GetID()
        {
            return Id;
        }

        public bool IsEnable()
        {
            return true;
        }

        /// <summary>
        /// Subclasses may override either group; the base returns Default for both.
        /// </summary>
        public virtual UTriggerConditionAttribute.ConditionGroup ConditionGroup { get { return UTriggerConditionAttribute.ConditionGroup.Default; } }

        public virtual UTriggerItemAttribute.ItemGroup ItemGroup { get { return UTriggerItemAttribute.ItemGroup.Default; } }

        public UTriggerModel UTriggerModel = new UTriggerModel();


    }
}
