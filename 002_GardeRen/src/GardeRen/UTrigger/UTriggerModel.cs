/*
 * Serializable definition of a trigger, holding its condition list and item list, which
 * UTriggerEntity.Setup reads to build the runtime entity.
 */
using System;
using System.Collections.Generic;

namespace GardeRen.UTrigger
{
    [Serializable]
    public class UTriggerModel
    {
        public UTriggerModel()
        {
        }

        public UTriggerModel(bool hideItem)
        {
            this.HideItem = hideItem;
        }

        private bool HideItem;

        /// <summary>
        /// SerializeReference lets Unity store the concrete subclass of each abstract list element.
        /// </summary>
        [UnityEngine.SerializeReference]
        public List<UTriggerCondition> ConditionList = new List<UTriggerCondition>();

        [UnityEngine.SerializeReference]
        public List<UTriggerItem> ItemList = new List<UTriggerItem>();
    }
}
