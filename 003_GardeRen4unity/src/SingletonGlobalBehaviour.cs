/*
 * Two generic MonoBehaviour singleton bases. The global one keeps the first instance that wakes
 * and destroys any later ones. Its Instance getter creates a GameObject on demand. The scene one
 * simply records the instance that woke most recently.
 */
using UnityEngine;

namespace GardeRen4unity
{
    /// <summary>
    /// 跨场景存在的全局单例。第一次Awake时注册并DontDestroyOnLoad，重复的实例销毁自己；
    /// 访问Instance时若没有实例则自动创建
    /// </summary>
    public class SingletonGlobalBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake at once on the new, active GameObject, and Awake
                    // sets _instance, so the getter can return it on the next line.
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        public static bool HasInstance()
        {
            return _instance != null;
        }

        protected virtual void Awake()
        {
            // A second copy destroys its whole GameObject and returns before DoAwake. This means
            // DoAwake runs only on the instance that is kept.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            // If the subclass is not T, the cast gives null and the instance is not recorded.
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
            DoAwake();
        }

        protected virtual void DoAwake()
        {
        }
    }

    /// <summary>
    /// 场景内的单例，随场景销毁
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            // Each Awake overwrites Instance, so the component that woke last wins. The field is
            // not cleared when that component is destroyed.
            Instance = this as T;
        }
    }
}
