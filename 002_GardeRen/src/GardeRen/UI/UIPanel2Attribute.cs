/*
 * Attribute allowed once per class that carries an integer panel id, which
 * BaseUIManager.RegisterUIPanelConfig parses into its panel enum.
 */
using System;

namespace GardeRen.UI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class UIPanel2Attribute : Attribute
    {
        public int type;
        public UIPanel2Attribute(int type)
        {
            this.type = type;
        }
    }
}
