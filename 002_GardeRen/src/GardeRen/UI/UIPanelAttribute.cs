/*
 * Class-only attribute, at most one per class, that tags a panel class with its UIPanelType and
 * optionally a panel name, read back through the UIPanelType() and PanelName() methods.
 */
using System;

namespace GardeRen.UI
{
    [AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public sealed class UIPanelAttribute : System.Attribute
    {
        private readonly UIPanelType uiPanelType;
        private readonly string panelName;

        public UIPanelAttribute(UIPanelType uiType, string panelName, string controllerName)
        {
            uiPanelType = uiType;
            this.panelName = panelName;
        }

        public UIPanelAttribute(UIPanelType uiType, string panelName)
        {
            uiPanelType = uiType;
            this.panelName = panelName;
        }

        /// <summary>
        /// With only the type given, the panel name stays null, so PanelName() returns null.
        /// </summary>
        public UIPanelAttribute(UIPanelType uiType)
        {
            uiPanelType = uiType;
        }

        public UIPanelType UIPanelType()
        {
            return uiPanelType;
        }

        public string PanelName()
        {
            return panelName;
        }
    }
}
