/*
 * Keeps a map from attribute names to numeric objects and persists only their base values. Before
 * serialization the bases are copied into a name-to-value dictionary. After deserialization they
 * are written back into the numerics registered under the same names. Modifiers and computed
 * values are not part of that saved data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GardeRen.Attributes;
using GardeRen.Core;
using GardeRen.Serialization;

namespace GardeRen.Attributes
{
    /// <summary>
    /// <para> 属性系统(这里可以直接使用固定的 float 类型)，其他由基础运算接口作为其运算参数即可。 </para>
    /// </summary>
    public class AttributeComponent<T> : Component where T : struct
    {
        /// <summary>
        /// Live numerics by name; this map has no serialization mark, so only the base values below
        /// are saved.
        /// </summary>
        protected Dictionary<string, INumeric<T>> _attributeNameNumerics = new Dictionary<string, INumeric<T>>();

        [Serialize]
        private Dictionary<string, T> _numericsBaseValue = new Dictionary<string, T>();

        #region LifeCycleHooks

        [OnSerializing]
        private void OnSerialize()
        {
            // Cleared first so that Add cannot throw on keys left over from an earlier save.
            _numericsBaseValue.Clear();
            foreach (var item in _attributeNameNumerics)
                _numericsBaseValue.Add(item.Key, item.Value.GetBase());
        }

        [OnDeserialized]
        private void OnDeserialized()
        {
            foreach (var item in _numericsBaseValue)
            {
                // Saved names without a registered numeric are skipped silently; SetBase also
                // recalculates that numeric.
                if (_attributeNameNumerics.ContainsKey(item.Key))
                    _attributeNameNumerics[item.Key].SetBase(item.Value);
            }
        }

        #endregion

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// 创建一个新的属性成员，如果已有该属性成员的定义会直接返回
        /// </summary>
        public T2 AddNumeric<T2>(String attributeName) where T2 : class, INumeric<T>, new()
        {
            // An existing entry is returned through 'as', so requesting a different numeric type
            // under the same name yields null rather than a new object.
            if (_attributeNameNumerics.TryGetValue(attributeName, out var n))
                return n as T2;

            T2 newNumeric = new T2();
            _attributeNameNumerics.Add(attributeName, newNumeric);
            return newNumeric;
        }

        public T2 GetNumeric<T2>(string attributeName) where T2 : class
        {
            if (!_attributeNameNumerics.TryGetValue(attributeName, out var n))
            {
                Log.Warning("没有找到" + attributeName + " 属性");
                // A missing name logs a warning and then throws; call HasNumeric first when the
                // attribute may be absent.
                throw new Exception("没有找到" + attributeName + " 属性");
            }

            return n as T2;
        }

        public bool HasNumeric(string attributeName)
        {
            return _attributeNameNumerics.ContainsKey(attributeName);
        }
    }
}
