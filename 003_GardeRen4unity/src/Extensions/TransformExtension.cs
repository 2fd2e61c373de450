/*
 * Destroys every child of a transform; Destroy is deferred to frame end, so the children remain
 * until then.
 */
using System;
using UnityEngine;

namespace GardeRen4unity.Extensions
{
    public static class TransformExtension
    {
        public static void DestroyChildren(this Transform transform) {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
