/*
 * Commodity config base, plus an attribute that keys a config class by CommodityType and whose Id
 * is the enum member's name.
 */
using System;
using GardeRen;
using GardeRen.AttributeType;

namespace ResumePlease.DormSystem.Config.Commodity
{
    [Serializable]
    public abstract class BaseCommodityConfig
    {
        
    }

    public class CommodityConfigAttribute: BaseAttribute
    {
        public CommodityType type;

        public override string Id()
        {
            return type.ToString();
        }

        public CommodityConfigAttribute(CommodityType type)
        {
            this.type = type;
        }
    }
}
