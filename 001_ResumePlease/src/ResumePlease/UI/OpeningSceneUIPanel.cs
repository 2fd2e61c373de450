/*
 * Plays an opening narrative one localized line at a time, moving on each time the dialog Next
 * input fires. Presses closer together than 0.2 seconds are ignored. Certain lines also switch the
 * picture, fade objects in or out and change the weather sound. After the last line it disables
 * itself and loads the Game scene, starting the interview from the load callback. Start subscribes
 * to the input and starts the narrative music; OnDestroy unsubscribes and switches the music to
 * None.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.InputSystem;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using GardeRen4unity;
using GardeRen4unity.Localization;
using ResumePlease.UI.Common;

namespace ResumePlease.UI
{
    public class OpeningSceneUIPanel : MonoBehaviour
    {
        public List<LocalizationLabel> labelList = new List<LocalizationLabel>();
        
        /// <summary>
        /// Debounce between advances: Update feeds it frame time, and ShowNextLabel checks it and
        /// resets it.
        /// </summary>
        private GameTimer _nextCD = new GameTimer(0.2f);
        
        private InputAction _clickAction;

        [Header("本地化")]
        public LocalizationTextUIComponent localizationComponent;
        
        [Header("图片切换")]
        public UnityEngine.UI.Image targetImage;
        public List<Sprite> sprites = new List<Sprite>();
        
        public GameObject fadeInObject;
        public float fadeDuration = 1f;
        public GameObject contractObject;
        
        public GameObject sceneAnimationObject;
        
        /// <summary>
        /// Index into labelList of the line now shown; Start shows index 0.
        /// </summary>
        private int currentIndex = 0;
        private bool allDisplayed = false;

        void Start()
        {
            // The text component and at least one label are required; without them nothing else is
            // set up and input is never subscribed.
            if (localizationComponent == null)
            {
                Debug.LogError("LocalizationTextUIComponent Not Applied");
                return;
            }
            if (labelList == null || labelList.Count == 0)
            {
                Debug.LogWarning("Localization Label Not Set");
                return;
            }
            if (targetImage != null && sprites.Count > 0)
            {
                targetImage.sprite = sprites[0];
                targetImage.gameObject.SetActive(true);
            }
            if (fadeInObject != null)
            {
                fadeInObject.SetActive(false);
            }

            // The dialog input has to be enabled before its Next action is taken and subscribed.
            GameInputController.Instance.EnableDialogInput();
            _clickAction = GameInputController.Instance.PlayerInput.Dialog.Next;

            if (_clickAction != null)
            {
                _clickAction.performed += OnClickPerformed;
            }
            
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.OpeningNarrative, true);

            SetCurrentLabel(0);
        }

        private void OnClickPerformed(InputAction.CallbackContext context)
        {
            ShowNextLabel();
        }

        void OnDestroy()
        {
            if (_clickAction != null)
            {
                _clickAction.performed -= OnClickPerformed;
            }
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
        }

        private void Update()
        {
            _nextCD.UpdateAsFinish(Time.deltaTime);
        }

        void ShowNextLabel()
        {
            // The input callback still fires after the component is disabled, so this check stops
            // a second scene load after the last line.
            if (enabled == false)
                return;
            
            if (!_nextCD.IsFinished)
                return;
            
            _nextCD.Reset();
            
            // Example: with 10 labels, presses move through indices 1 to 9; a press at index 9
            // takes the else branch and ends the narrative.
            if (currentIndex < labelList.Count - 1)
            {
                currentIndex++;
                SetCurrentLabel(currentIndex);
                HandleImageAndFadeEvents(currentIndex);
            }
            else
            {
                GameAudioManager.Instance.StopWeatherSFX(true);
                enabled = false;
                SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () => { SingletonEntity<GameManager>.Instance.InterviewIn(); });
            }
        }

        void SetCurrentLabel(int index)
        {
            localizationComponent.label = labelList[index];
            localizationComponent.UpdateLocalization(true);
        }
        
        /// <summary>
        /// These events are tied to fixed line indices 3, 8 and 9, so reordering or inserting
        /// labels moves them to other lines.
        /// </summary>
        private void HandleImageAndFadeEvents(int index)
        {
            if (index == 3)
            {
                if (targetImage != null)
                {
                    StartCoroutine(FadeCanvasGroup(targetImage.gameObject, false, fadeDuration));
                }

                if (sceneAnimationObject != null)
                {
                    sceneAnimationObject.SetActive(true);
                    StartCoroutine(FadeCanvasGroup(sceneAnimationObject, true, fadeDuration));
                }

                GameAudioManager.Instance.SwitchWeatherSFX(WeatherSFXEnum.RainOpeningExterior);
            }
            else if (index == 8)
            {
                if (targetImage != null && sprites.Count > 1)
                {
                    targetImage.sprite = sprites[1];
                    contractObject.SetActive(true);
                    targetImage.gameObject.SetActive(true);
                    StartCoroutine(FadeCanvasGroup(targetImage.gameObject, true, fadeDuration));
                }

                if (sceneAnimationObject != null)
                {
                    StartCoroutine(FadeCanvasGroup(sceneAnimationObject, false, fadeDuration));
                }

                GameAudioManager.Instance.SwitchWeatherSFX(WeatherSFXEnum.RainOpeninginterior);
            }
            else if (index == 9)
            {
                if (fadeInObject != null)
                {
                    fadeInObject.SetActive(true);
                    StartCoroutine(FadeCanvasGroup(fadeInObject, true, fadeDuration));
                }
            }
        }

        /// <summary>
        /// Fades a CanvasGroup's alpha between 0 and 1, adding the group if the object has none.
        /// Alpha always starts at the fixed start value, not at its current value. Each frame adds
        /// the frame time and interpolates by time over duration, clamped to 1. A fade-out
        /// deactivates the object at the end. Example: with duration 1 at 60 frames per second,
        /// alpha reaches its end after about 60 frames.
        /// </summary>
        private IEnumerator FadeCanvasGroup(GameObject go, bool fadeIn, float duration)
        {
            if (go == null)
                yield break;

            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                cg = go.AddComponent<CanvasGroup>();
            }

            float startAlpha = fadeIn ? 0f : 1f;
            float endAlpha = fadeIn ? 1f : 0f;
            float time = 0f;

            // Activating before the loop makes the fade-in visible from its first frame.
            if (fadeIn) go.SetActive(true);

            while (time < duration)
            {
                time += Time.deltaTime;
                float t = Mathf.Clamp01(time / duration);
                cg.alpha = Mathf.Lerp(startAlpha, endAlpha, t);
                yield return null;
            }

            // Sets the end value even when the loop never runs, for example with a duration of 0.
            cg.alpha = endAlpha;

            if (!fadeIn)
            {
                go.SetActive(false);
            }
        }
    }
}
