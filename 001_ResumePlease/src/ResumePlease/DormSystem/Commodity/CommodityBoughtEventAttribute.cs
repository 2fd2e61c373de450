/*
 * Declares an attribute that records a name for a commodity-bought event.
 */
using System;

namespace ResumePlease.DormSystem.Commodity
{
    public class CommodityBoughtEventAttribute : Attribute
    {
        public string Name { get; }

        public CommodityBoughtEventAttribute(string name)
        {
            Name = name;
        }
    }
}
