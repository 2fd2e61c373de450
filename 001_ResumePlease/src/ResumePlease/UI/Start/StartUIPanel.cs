/*
 * Drives the main menu. Its buttons open the mode picker, start a new easy or normal game with the
 * two toggles, continue the first save slot, open the load panel, show settings, open the CG panel
 * or quit. On each entry it enables continue and load only if a save slot exists, subscribes to
 * language changes (unsubscribed on exit) and starts the menu BGM. After a short delay it enables
 * UI navigation and selects a first button. The background video is paused while the load panel is
 * shown and resumed only if it had been playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using UnityEngine.Video;
using UnityEngine.UI;
using GardeRen.Localization;
using GardeRen4unity;

namespace ResumePlease.UI.Start
{
    public class StartUIPanel : GameUIPanelBhv
    {
        public bool ReadyToSelect { get; set; }


        public Button continueBtn;
        //存档 读档
        public Button start;     //始新游戏
        public Button load;       //读档游戏
        public Button setting;    //游戏设置
        public Button exit;       //退出游戏

        public Button cGButton;
        //选择游戏模式
        public GameObject modePanel;
        public Button easyMode;
        public Button normalMode;
        //设置选项
        public GameObject settingPanel;
        
        public Toggle skipTutorialToggle;
        public Toggle keepLevelToggleToggle;


        public VideoPlayer _backgroundVideoPlayer;
    
        private bool _shouldResumeBackgroundVideo;

       
        public override void OnStart()
        {
            base.OnStart();

           
           // Start only reveals the mode panel. The game begins from the easy or normal handler,
           // which hides the panel and reads both toggles at click time.
           start.onClick.AddListener(() => modePanel.SetActive(true));
           cGButton.onClick.AddListener(()=>SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.CGPanel));
           easyMode.onClick.AddListener(()=>
           {
               modePanel.SetActive(false);
               SingletonEntity<GameManager>.Instance.NewGame(GameModeEnum.Easy,skipTutorialToggle.isOn,keepLevelToggleToggle.isOn);
           });
           normalMode.onClick.AddListener(()=>
           {
               modePanel.SetActive(false);
               SingletonEntity<GameManager>.Instance.NewGame(GameModeEnum.Normal,skipTutorialToggle.isOn,keepLevelToggleToggle.isOn);
           });
           continueBtn.onClick.AddListener(ToContinue);

           load.onClick.AddListener(ToLoad);
            setting.onClick.AddListener(ToSet);
            exit.onClick.AddListener(ToExit);

        

        
        }

        /// <summary>
        /// Continue is preferred whenever it is interactable, which OnEnter allows only when at
        /// least one save slot exists.
        /// </summary>
        protected override GameObject GetFirstSelected()
        {

            if (continueBtn.interactable) return continueBtn.gameObject;
            return start.gameObject;
        }

       public override void OnEnter(params object[] list)
       {
           base.OnEnter(list);
           if (SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas.Count == 0)
           {
               continueBtn.interactable = false;
               load.interactable = false;
               // The label texts under the load button stop or start receiving raycasts together
               // with the button's interactable state.
               foreach (var item in load.GetComponentsInChildren<TMPro.TMP_Text>()) item.raycastTarget = false;
            }
            else 
            {
                continueBtn.interactable = true;
                load.interactable = true;
                foreach (var item in load.GetComponentsInChildren<TMPro.TMP_Text>()) item.raycastTarget = true;
            } 
           SingletonEntity<GameLocalizationManager>.Instance.Subscribe<Event_LanguageChange>(LanguageChange); 
   
           SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.MainMenu);
           StartCoroutine(Delay2());
       }

       /// <summary>
       /// Waits 0.1 seconds before hiding the vim cursor, enabling UI navigation and selecting the
       /// first button.
       /// </summary>
       IEnumerator<WaitForSeconds> Delay2()
       {

           yield return new WaitForSeconds(0.1f);
           CursorManager.Instance.SetVimCursorState(false);
           SingletonGlobalBehaviour<GameInputController>.Instance.SetUiNavigateEnabled(true);
           TrySelectFirstOne();
       }

       public override void OnExit()
       {
           base.OnExit();
           SingletonEntity<GameLocalizationManager>.Instance.UnSubscribe<Event_LanguageChange>(LanguageChange);
       }

       void LanguageChange(Event_LanguageChange change)
       {
           // Only LocalizationTextUIComponent entries in Componets are refreshed; other components
           // are left untouched.
           Componets.ForEach((item) =>
           {
               if (item is LocalizationTextUIComponent localizationTextUIComponent)
               {
                     localizationTextUIComponent.UpdateLocalization();
                }
           });
            
       }
       void ToContinue()
       {
           SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.None);
           // Takes slot 0 of the save list; the continue button is interactable only when that
           // list is non-empty.
           SoltHeadData soltHeadData = SingletonEntity<GameSaveManager>.Instance.PlayerData.soltHeadDatas[0];
           SingletonEntity<GameManager>.Instance.LoadGame(soltHeadData.id);
       }
        void ToLoad()
        {
            // Clearing the selection first leaves no menu button selected behind the load panel.
            EventSystem.current.SetSelectedGameObject(null);
            // The playing state is read before the push and the pause applied after it, so
            // ResumeBackgroundVideoAfterLoad knows whether to restart.
            PrepareBackgroundVideoPauseForLoad();
            SingletonEntity<GameUIManager>.Instance.PushPanelKeepCurrentAsBackground(UIPanelEnum.Load);
            ApplyBackgroundVideoPauseForLoad();
        }

        

        void ToSet()
        {
            settingPanel.SetActive(true);
        }


        public void SelectButton()
        {

            if (continueBtn.interactable)
                EventSystem.current.SetSelectedGameObject(continueBtn.gameObject);
            else
                EventSystem.current.SetSelectedGameObject(start.gameObject);
        }

        public void ToExit()
        {
            Application.Quit();
        }

        private void PrepareBackgroundVideoPauseForLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                _shouldResumeBackgroundVideo = false;
                return;
            }

            _shouldResumeBackgroundVideo = _backgroundVideoPlayer.isPlaying;
        }

        private void ApplyBackgroundVideoPauseForLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                return;
            }

            _backgroundVideoPlayer.Pause();
        }

        /// <summary>
        /// Plays the video again only if it was playing when ToLoad ran, then clears the flag so a
        /// repeat call does nothing. If no player is assigned, the call does nothing.
        /// </summary>
        public void ResumeBackgroundVideoAfterLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                return;
            }

            if (!_shouldResumeBackgroundVideo)
            {
                return;
            }

            _backgroundVideoPlayer.Play();
            _shouldResumeBackgroundVideo = false;
        }
    }
}
