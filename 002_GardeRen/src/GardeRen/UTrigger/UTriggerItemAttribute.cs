/*
 * Class attribute that tags an item class with a type string and an ItemGroup; Inherited is false,
 * so subclasses do not pick it up from a tagged base class.
 */
using System;

namespace GardeRen.UTrigger
{
    [AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class UTriggerItemAttribute : System.Attribute
    {
        private readonly string itemType;

        private readonly ItemGroup itemGroup;

        /// <summary>
        /// The group defaults to Default.
        /// </summary>
        public UTriggerItemAttribute(string itemType, ItemGroup itemGroup = ItemGroup.Default)
        {
            this.itemType = itemType;
            this.itemGroup = itemGroup;
        }

        public string ItemType
        {
            get { return itemType; }
        }

        public ItemGroup ItemGroupEnum
        {
            get { return itemGroup; }
        }

        public enum ItemGroup
        {
            Default,
            Init,
        }
    }
}
