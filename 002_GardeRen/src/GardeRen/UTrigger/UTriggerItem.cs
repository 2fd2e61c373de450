/*
 * Serializable base for an item whose OnComplete the manager calls when its trigger completes; the
 * base does nothing.
 */
using System;

namespace GardeRen.UTrigger
{
    [Serializable]
    public abstract class UTriggerItem
    {
        public abstract string Label();

        public virtual void OnComplete()
        {

        }
    }
}
