/*
 * Provides two single-instance holders whose static fields exist separately for each closed
 * generic type. Singleton lazily builds T with new() on the first Instance read. SingletonEntity
 * requires CreateInstance first: it builds the entity without Awake, then awakes and enables it.
 * Its DestroyInstance passes the instance to Entity.Destroy before clearing it.
 */
using System;

namespace GardeRen.Core.Singletons
{
    public abstract class Singleton<T> : Entity
        where T : class, new()
    {
        private static readonly object _lock = new();
        private static T _instance;

        public static T Instance { get
            {
                lock (_lock)
                {
                    _instance ??= new T();
                }
                // The lock covers only creation; the field is read after leaving it.
                return _instance;
            }
        }

        public static void CreateInstance()
        {
            lock (_lock)
            {
                if (_instance != null) return;
                _instance = new T();
            }
        }

        public static void DestroyInstance()
        {
            lock (_lock)
            {
                // Only the reference is cleared, so the next Instance read creates a fresh T.
                _instance = default;
            }
        }
    }


    public abstract class SingletonEntity<T> : Entity
        where T : Entity
    {
        private static readonly object _lock = new();
        private static T _instance;

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Unlike Singleton, reading Instance never creates the entity.
                        throw new Exception($"{typeof(T)} need CreateInstance() First");
                    }
                }
                return _instance;
            }
        }

        public static T CreateInstance()
        {
            lock (_lock)
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Awake is called with no arguments and only then is the entity enabled, so Awake
                // runs while it is still disabled.
                _instance = CreateWithoutAwake(typeof(T)) as T;
                _instance.Awake();
                _instance.SetEnable(true);
                return _instance;
            }
        }

        public static void DestroyInstance()
        {
            lock (_lock)
            {
                if (_instance == null) return;
                // Destroy runs while the field is still set, so the Instance getter does not throw
                // here.
                Destroy(Instance);
                _instance = default;
            }
        }

        public static bool HasInstance()
        {
            // True between CreateInstance and DestroyInstance; unlike Instance it never throws.
            return _instance != null;
        }
    }
}
