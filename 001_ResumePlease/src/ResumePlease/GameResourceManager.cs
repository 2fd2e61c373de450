/*
 * Loads the game's Addressables content at startup and keeps it in memory for other managers.
 * StartLoad stores a completion callback and starts a coroutine on GameManagerBhv. That coroutine
 * loads three labels one after another: UI prefabs, preset scriptable objects, then character
 * sprites, yielding a frame after each. Each label's result goes to its own processor, which fills
 * uiPrefabDict by panel type, takes GameSetting from a GameConfigSo and passes other presets to
 * SGC, or appends sprites. isLoadComplete is set and the callback runs once all three labels have
 * been attempted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using VallaLio;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.Timeline;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen4unity;
namespace ResumePlease
{
    public class GameResourceManager : SingletonEntity<GameResourceManager>
    {
        public GameConfig GameSetting { get; private set; }
        public Dictionary<UIPanelEnum, GameObject> uiPrefabDict = new();
        public List<Sprite> characterSprits = new();
        public List<SignalAsset> signalAssets = new();

        private const string uiLabel = "ui";
        private const string presetLabel = "preset";
        private const string characterLabel = "character";
        private Action onLoadCompleteCallback;
        private readonly List<AsyncOperationHandle> _loadHandles = new();
        public bool isLoadComplete;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        /// <summary>
        /// 开始加载
        /// </summary>
        public void StartLoad(Action onComplete)
        {
            Debug.Log("开始加载资源");
            // Installs a global Addressables exception handler that only logs, and it replaces any
            // handler assigned before.
            ResourceManager.ExceptionHandler = (handle, exception) =>
            {
                Debug.LogError($"[Addressables Exception] {handle.DebugName}\n{exception}");
            };
            onLoadCompleteCallback = onComplete;
            isLoadComplete = false;
            // The coroutine runs on GameManagerBhv, so that behaviour's instance must exist before
            // StartLoad is called.
            GameManagerBhv.Instance.StartCoroutine(LoadAllSequentially());
        }

        /// <summary>
        /// 协程加载所有资源
        /// </summary>
        /// <returns></returns>
        private IEnumerator LoadAllSequentially()
        {
            Debug.Log("[顺序加载] 开始");

            yield return LoadLabelCoroutine<GameObject>(uiLabel, ProcessUI);
            yield return null; // 给一帧，避免资源处理瞬间卡

            yield return LoadLabelCoroutine<GameScriptableObject>(presetLabel, ProcessPreset);
            yield return null;

            yield return LoadLabelCoroutine<Sprite>(characterLabel, ProcessCharacter);
            yield return null;

            isLoadComplete = true;
            Debug.Log("[顺序加载] 全部完成");
            // A failed label ends only its own inner coroutine, so this point is still reached and
            // the callback still runs.
            onLoadCompleteCallback?.Invoke();
        }

        /// <summary>
        /// 加指定 label 的资源（同步等待完成）
        /// </summary>
        private IEnumerator LoadLabelCoroutine<T>(string label, Action<IList<T>> onLoaded)
        {
            Debug.Log($"[顺序加载 START] label={label}, type={typeof(T).Name}");

            // No per-asset callback is passed; all assets for the label arrive together in
            // handle.Result.
            var handle = Addressables.LoadAssetsAsync<T>(label, null);

            float start = Time.realtimeSinceStartup;
            float nextLog = start + 1f;

            // Polls once per frame until done and logs progress at most once per real-time second;
            // realtimeSinceStartup is not affected by time scale.
            while (!handle.IsDone)
            {
                if (Time.realtimeSinceStartup >= nextLog)
                {
                    nextLog = Time.realtimeSinceStartup + 1f;
                    Debug.Log(
                        $"[顺序加载 WAITING] label={label}, " +
                        $"percent={handle.PercentComplete}, " +
                        $"status={handle.Status}, " +
                        $"elapsed={(Time.realtimeSinceStartup - start):F1}s"
                    );
                }

                yield return null;
            }

            // On failure the processor is skipped, so nothing from this label is stored.
            if (handle.Status != AsyncOperationStatus.Succeeded)
            {
                Debug.LogError($"[顺序加载 FAILED] label={label}, ex={handle.OperationException}");
                yield break;
            }

            Debug.Log($"[顺序加载 SUCCESS] label={label}, count={handle.Result?.Count ?? 0}");

            // Processor exceptions are logged and not rethrown, so the remaining labels still
            // load.
            try
            {
                onLoaded?.Invoke(handle.Result);
            }
            catch (Exception ex)
            {
                Debug.LogError($"[顺序加载 PROCESS EXCEPTION] label={label}\n{ex}");
            }
        }

        /// <summary>
        /// 处理 UI 资源，添加到 uiPrefabDict
        /// </summary>
        /// <param name="uis"></param>
        private void ProcessUI(IList<GameObject> uis)
        {
            foreach (var prefab in uis)
            {
                var ui = prefab.GetComponent<GameUIPanelBhv>();

                if (!ui) continue;
                if (ui.PanelType == UIPanelEnum.FailSafe) continue; // 不处理 FailSafe 类型

                // For a duplicate panel type the first prefab is kept and the later one is logged
                // and skipped.
                if (uiPrefabDict.ContainsKey(ui.PanelType))
                {
                    Debug.LogError($"重复 UI PanelType: {ui.PanelType}, prefab={prefab.name}, old={uiPrefabDict[ui.PanelType].name}");
                    continue;
                }

                uiPrefabDict.Add(ui.PanelType, prefab);
            }
        }

        /// <summary>
        /// 处理预设资源，添加到gameConfig
        /// </summary>
        /// <param name="sos"></param>
        private void ProcessPreset(IList<GameScriptableObject> sos)
        {
            foreach (var so in sos)
            {
                // If several GameConfigSo assets load, the last one processed becomes GameSetting;
                // no other preset is passed to SGC.
                if (so is GameConfigSo gameConfigSo)
                {
                    GameSetting = gameConfigSo.config;
                    continue;
                }

                SGC.InsertSo(so);
            }
        }

        /// <summary>
        /// 处理角色预设资源，添加到characterSprits
        /// </summary>
        /// <param name="sprites"></param>
        private void ProcessCharacter(IList<Sprite> sprites)
        {
            foreach (var sprite in sprites)
            {
                characterSprits.Add(sprite);
            }
        }

        public class ResouceLoadModel
        {
            public string label;
            public Type type;
            public bool done;
        }
    }
}
