/*
 * Awake stores this object, cast to T, in the static Instance, overwriting any earlier one, then
 * calls the InitAwake hook.
 */
using UnityEngine;

namespace Basic
{
    /// <summary>
    /// 场景内的单例，Awake时注册并调用InitAwake
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = this as T;
            InitAwake();
        }

        protected virtual void InitAwake()
        {
        }
    }
}
