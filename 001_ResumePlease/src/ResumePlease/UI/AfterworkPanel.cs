/*
 * Panel shown after work. On entry it activates only the scene object configured for the passed
 * AfterworkScene, re-enables the next button and switches the weather sound. Pressing next
 * disables the button and loads DormScene, passing a callback that disposes all UI panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    /// <summary>
    /// 下班面板：显示当天的下班场景，继续后进入宿舍
    /// </summary>
    public class AfterworkPanel : GameUIPanelBhv
    {
        [SerializeField] private List<AfterworkSceneConfig> sceneConfigs = new List<AfterworkSceneConfig>();
        [SerializeField] private Button nextButton;

        public override UIPanelEnum PanelType => UIPanelEnum.Afterwork;

        public override void OnStart()
        {
            base.OnStart();
            nextButton.onClick.AddListener(ToDorm);
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            // GameManager.InterviewOut 传入当天的下班场景
            if (list.Length > 0 && list[0] is AfterworkScene scene)
            {
                foreach (var config in sceneConfigs)
                {
                    // Every config is visited so objects of other scene types, such as an earlier
                    // day's, are switched off. Several configs sharing one type would all be
                    // shown.
                    config.scene.SetActive(config.type == scene);
                }
                nextButton.interactable = true;
                GameAudioManager.Instance.SwitchWeatherSFX(WeatherSFXEnum.afterworkSFX);
            }
            TrySelectFirstOne();
        }

        protected override GameObject GetFirstSelected()
        {
            return nextButton.gameObject;
        }

        private void ToDorm()
        {
            // Disabled before loading so another click does not start a second load. OnEnter turns
            // it back on.
            nextButton.interactable = false;
            GameSceneManager.Instance.LoadScene("DormScene", null, () => GameUIManager.Instance.DisposeAllPanel());
        }
    }
}
