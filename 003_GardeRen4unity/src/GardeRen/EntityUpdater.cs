/*
 * Before the first scene loads, creates one persistent GameObject that drives Entity.UpdateAll and
 * Entity.LateUpdateAll from Unity's Update and LateUpdate, and creates a LogManager entity.
 */
using GardeRen.Core;
using GardeRen.Utils;
using UnityEngine;

namespace GardeRen4unity
{
    /// <summary>
    /// 每帧驱动所有Entity的Update/LateUpdate，并创建LogManager输出日志。场景加载前自动创建
    /// </summary>
    public class EntityUpdater : MonoBehaviour
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Create()
        {
            var go = new GameObject(nameof(EntityUpdater));
            // DontDestroyOnLoad keeps the driver alive across scene loads. Without it, entity
            // updates would stop after the first scene change.
            DontDestroyOnLoad(go);
            go.AddComponent<EntityUpdater>();
            Entity.Create(typeof(LogManager));
        }

        private void Update()
        {
            Entity.UpdateAll();
        }

        private void LateUpdate()
        {
            Entity.LateUpdateAll();
        }
    }
}
