/*
 * Empty serializable purchase event class, plus an abstract config whose subclasses implement
 * Execute.
 */
using System;

namespace ResumePlease.DormSystem.Commodity
{
    [Serializable]
    public class CommodityBoughtEvent
    {

    }
    
    [Serializable]
    public abstract class CommodityBoughtEventConfig
    {
        public abstract void Execute();
    }
}
