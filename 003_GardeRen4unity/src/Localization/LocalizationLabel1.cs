/*
 * A subclass of LocalizationLabel that adds composite formatting of the cached text.
 */
using System;

namespace GardeRen4unity.Localization
{
    /// <summary>
    /// 对话图与配置中使用的本地化文本，可带格式参数
    /// </summary>
    [Serializable]
    public class LocalizationLabel1 : LocalizationLabel
    {
        public LocalizationLabel1()
        {
        }

        public LocalizationLabel1(string group, string id) : base(group, id)
        {
        }

        public LocalizationLabel1(LocalizationLabel label) : base(label)
        {
        }

        public string ValueFormat(params object[] args)
        {
            // With no args the text is returned as it is, so literal braces are left alone. For
            // example, "{0} gold" with 5 gives "5 gold".
            return args == null || args.Length == 0 ? Value : string.Format(Value, args);
        }
    }
}
