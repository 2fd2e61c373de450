/*
 * Loads scenes behind the loading panel. LoadScene stores the target scene and completion
 * callback, then shows the panel with a callback chain that ends in ReadyLoad. OnSceneLoaded runs
 * the completion callback and hides the panel. Setup must run first, because LoadScene uses the
 * cached panel.
 */
using System;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    public class GameSceneManager : SingletonEntity<GameSceneManager>
    {
        private LoadingPanel _loadingPanel;
        private string _loadSceneName;
        private Action _loadCompleteCallBack;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup()
        {
            _loadingPanel = LoadingPanel.Instance;
        }

        private void ReadyLoad()
        {
            SceneManager.LoadScene(_loadSceneName);
            // Subscribing after LoadScene still catches the event, because Unity finishes a
            // non-async load on the following frame.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public void LoadScene(string scene, Action loadCompleteCallBack = null, Action readyLoadCallBack = null)
        {
            if (readyLoadCallBack != null)
            {
                // The combined delegate runs the caller's callback first, then ReadyLoad.
                readyLoadCallBack += ReadyLoad;
            }
            else
            {
                readyLoadCallBack = ReadyLoad;
            }

            _loadCompleteCallBack = loadCompleteCallBack;
            _loadSceneName = scene;
            _loadingPanel.Show(readyLoadCallBack);
        }

        private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            // Unsubscribing first makes the handler fire once per load.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            _loadCompleteCallBack?.Invoke();
            _loadingPanel.Hide();
        }
    }
}
