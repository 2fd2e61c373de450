/*
 * Contract for a UI component that belongs to a panel and can be disposed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GardeRen.UI
{
    public interface BaseComponent<T> where T : Enum
    {
        BasePanel<T> Panel { get; }

        void Initialize(BasePanel<T> basePanel);

        void Dispose();
    }
}
