/*
 * Covers the screen with a full-colour mask while something loads. Show fades the mask from
 * transparent to opaque and then runs the caller's callback. Hide waits out any remaining minimum
 * display time, fades the mask back and exits the panel. The time since the last Show is counted
 * in Update, so Hide is meant to follow a Show.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using Object = UnityEngine.Object;

namespace ResumePlease.UI
{
    public class LoadingPanel : GameUIPanelBhv
    {
        public Image mask;
        public Color originalColor;
        public float showHideTime = 0.4f;
        public float minLoadUsedTime;

        private Action _readyLoadCallBack;

        public static LoadingPanel Instance
        {
            get => GameUIManager.Instance.GetGlobalPanel(UIPanelEnum.Loading) as LoadingPanel;
        }
        
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            // A high sorting order keeps the mask drawn above canvases with lower orders.
            canvas.sortingOrder = 1000;
        }

        private float _loadUsedTime;
        
        public void Show(Action readyLoadCallBack = null)
        {
            _readyLoadCallBack = readyLoadCallBack;
            // The panel is entered only when not already enabled, so a second Show during a load
            // does not run OnEnter again.
            if (!Enable)
            {
                OnEnter();
            }
            mask.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
            Color nextColor = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
            // Stops any fade still running on the mask so the new fade starts from the alpha just
            // set.
            mask.DOKill();
            mask.DOColor(nextColor, showHideTime).OnComplete(() =>
            {
                _readyLoadCallBack?.Invoke();
            });
            // The counter restarts at the moment Show is called, so the fade-in time counts toward
            // minLoadUsedTime.
            _loadUsedTime = 0;
        }
        
        public void Hide()
        {
            Sequence s = DOTween.Sequence();
            // Example: with minLoadUsedTime 1 and 0.3 seconds since Show, a 0.7 second interval
            // comes before the fade-out.
            if (_loadUsedTime < minLoadUsedTime)
            {
                s.AppendInterval(minLoadUsedTime - _loadUsedTime);
            }
            // Fades to originalColor itself, including its own alpha, rather than to zero alpha.
            s.Append(mask.DOColor(originalColor, showHideTime));
            s.AppendCallback(() =>
            {
                OnExit();
            });
        }

        private void Update()
        {
            _loadUsedTime += Time.deltaTime;
        }
    }
}
