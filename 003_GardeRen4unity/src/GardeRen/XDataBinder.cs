/*
 * A component that holds one value and calls listeners when SetData replaces it. Each listener is
 * tied to an owner GameObject. The owner is checked only when SetData runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GardeRen
{
    /// <summary>
    /// 挂在物体上的数据，值改变时通知监听者；监听者的owner被销毁后自动移除
    /// </summary>
    public class XDataBinder<T> : MonoBehaviour
    {
        private T _value;
        private bool _hasValue;
        private readonly List<(GameObject owner, Action<T> onChanged)> _listeners = new List<(GameObject, Action<T>)>();

        public T Value => _value;

        public void SetData(T value)
        {
            _value = value;
            _hasValue = true;
            // Unity's overloaded == makes a destroyed GameObject compare equal to null, so
            // listeners whose owner was destroyed, or was null from the start, are dropped here.
            _listeners.RemoveAll(listener => listener.owner == null);
            // The loop runs over a copy, so a callback can add listeners without breaking the
            // iteration.
            foreach (var listener in _listeners.ToArray())
            {
                listener.onChanged(value);
            }
        }

        /// <summary>
        /// invokeNow为true且已有值时立即回调一次
        /// </summary>
        public void AddOnValueChanged(GameObject owner, Action<T> onChanged, bool invokeNow)
        {
            _listeners.Add((owner, onChanged));
            // If SetData has never been called, nothing is invoked even when invokeNow is true.
            // The listener is still registered.
            if (invokeNow && _hasValue)
            {
                onChanged(_value);
            }
        }
    }
}
