/*
 * A tip panel that slides left by moveAmount from its starting anchored X on hover and slides back
 * after a delay. On first show it slides in by itself one frame after Start and is sent back by an
 * Invoke after 3 seconds. Pointer exit switches the image to readBackground and starts a staytime
 * countdown before sliding back; entering again cancels that countdown. baseX is read the first
 * time Initialize succeeds, so the rest position is wherever the rect sits at that moment.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview
{
    public class WarningTip : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public float moveAmount = 350;
        public float duration = 1f;
        public float staytime = 3f;
        public bool isFirstTime = true;
        public Sprite readBackground;

        private float baseX;

        private RectTransform _rectTransform;
        private Image _image;
        private bool _moving = false;
        /// <summary>
        /// baseX is valid only once this is true. Initialize leaves it false when there is no
        /// RectTransform, so later calls retry.
        /// </summary>
        private bool _initialized = false;
        private Tween _tweenerCore;
        private Coroutine _autoHideCoroutine;

        protected override void Start()
        {
            base.Start();
            if (isFirstTime)
            {
                // The slide-in waits one frame before reading baseX. The MoveOut at 3 seconds
                // kills that slide if it is still playing and returns the panel to baseX.
                _autoHideCoroutine = StartCoroutine(FirstTimeShowRoutine());
                Invoke(nameof(CloseFirst), 3f);
                Invoke(nameof(MoveOut), 3f);
            }
        }

        private void Initialize()
        {
            if (_rectTransform == null)
            {
                return; // 如果没有RectTransform，无法初始化
            }

            baseX = _rectTransform.anchoredPosition.x;
            _initialized = true;
        }

        private IEnumerator FirstTimeShowRoutine()
        {
            yield return null;
            if (!_initialized)
            {
                Initialize();
            }
            if (_rectTransform == null) yield break;

            _moving = true;
            // For example, baseX 0 and moveAmount 350 give a target of -350.
            float target = baseX - moveAmount;
            _tweenerCore = _rectTransform.DOAnchorPosX(target, duration);
            yield return _tweenerCore.WaitForCompletion();
            _moving = false;
        }
        private void CloseFirst()
        {
            this.isFirstTime = false;
        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!_initialized)
            {
                Initialize();
            }
            // Enter is ignored while a slide is running; _moving is cleared when that tween
            // completes.
            if (_moving || _rectTransform == null) return;

            // 停止自动隐藏计时
            if (_autoHideCoroutine != null)
            {
                StopCoroutine(_autoHideCoroutine);
                _autoHideCoroutine = null;
            }

            _moving = true;
            float target = baseX - moveAmount;
            _tweenerCore = _rectTransform.DOAnchorPosX(target, duration).OnComplete(() => _moving = false);
        }

        private void MoveOut()
        {
            // Unity's overloaded == makes this true once the component is destroyed.
            if (this == null || _rectTransform == null) return;

            if (_tweenerCore != null && _tweenerCore.IsPlaying())
            {
                _tweenerCore.Kill();
            }

            // The return tween is not stored in _tweenerCore; its OnComplete clears _moving.
            _rectTransform.DOAnchorPosX(baseX, duration).OnComplete(() => _moving = false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_rectTransform == null) return;

            if (_tweenerCore != null)
            {
                _tweenerCore.Kill();
            }

            // Kills the current slide, then starts a new countdown each time the pointer leaves.
            _autoHideCoroutine = StartCoroutine(DelayedHideRoutine(staytime));
            _image.sprite = readBackground;
        }

        private IEnumerator DelayedHideRoutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            MoveOut();
        }

        /// <summary>
        /// Both components are cached here, before Start or any pointer event uses them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
            _image = GetComponent<Image>();
        }

        /// <summary>
        /// Stops the pending hide and kills the stored tween so neither outlives the component.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_autoHideCoroutine != null)
            {
                StopCoroutine(_autoHideCoroutine);
            }
            if (_tweenerCore != null)
            {
                _tweenerCore.Kill();
            }
        }
    }
}
