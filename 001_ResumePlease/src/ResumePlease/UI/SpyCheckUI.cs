/*
 * Runs the pop-up spy scanner shown while the inspect state is SPYCheck. While the CV document is
 * being dragged, it checks whether the CV lies fully inside the scan area, and the scan button is
 * enabled only when it does. A scan slides a scanline, asks the spy check controller for a result
 * after half a second, and then shows an alert or a success text. Either result ends by popping
 * the panel out and setting the inspect state back to Basic. _currentState, _cvInRange and
 * _isShowingResult are shared by the state handler, the per-frame range check and the tween
 * callbacks; the last of these keeps a result on screen when the state changes elsewhere.
 */
using System;
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.UI.Interview;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity;
using Object = UnityEngine.Object;

namespace ResumePlease.UI
{
    public class SpyCheckUI : GameUIComponentBhv
    {
        [Header("UI References")]
        [SerializeField] private Button _scanBtn;
        [SerializeField] private RectTransform scanningTransform;

        [Header("Indicator Light")]
        [SerializeField] private Image indicatorLight;
        [SerializeField] private Color normalColor;
        [SerializeField] private Color scanningColor;
        [SerializeField] private Color alertColor;

        [Header("Animation Targets")]
        [SerializeField] private RectTransform panel;
        [SerializeField] private RectTransform scanline;

        [Header("Success Text")]
        [SerializeField] private GameObject successTextObject;
        [SerializeField] private RectTransform successTextRect;
        [SerializeField] private CanvasGroup successTextCanvasGroup;
        [SerializeField] private float successTextTargetY;
        /// <summary>
        /// Start position of the success text's rise toward successTextTargetY;
        /// ResetSuccessTextImmediate also returns the text here.
        /// </summary>
        [SerializeField] private float successTextStartY = -155f;
        [SerializeField] private float successTextShowDuration = 0.35f;
        [SerializeField] private float successTextHoldSeconds = 2f;

        [Header("Animation Params")]
        [SerializeField] private float popInDuration = 0.45f;
        [SerializeField] private float popOutDuration = 0.45f;
        [SerializeField] private float slideDuration = 0.35f;
        /// <summary>
        /// Panel Y positions: the panel pops in from popHiddenY to popShownY and pops out the same
        /// way in reverse.
        /// </summary>
        [SerializeField] private float popHiddenY = 617;
        [SerializeField] private float popShownY;
        /// <summary>
        /// Each scan starts the scanline at slideFromY and slides it to slideToY.
        /// </summary>
        [SerializeField] private float slideFromY = 331f;
        [SerializeField] private float slideToY = -301f;
        [SerializeField] private float holdAfterResultSeconds = 1f;

        /// <summary>
        /// True when every corner of the CV was inside the scan area at the last check. It changes
        /// only while the CV is dragged, and the value carries over into later scanner sessions.
        /// </summary>
        private bool _cvInRange;
        private SpyCheckState _currentState;
        private Sequence _scanningSeq;
        private Sequence _resultSeq;
        private InspectState _fromState;
        /// <summary>
        /// True from the moment a scan result arrives until the pop-out completes, so a state
        /// change from elsewhere does not cut the result short.
        /// </summary>
        private bool _isShowingResult;

        private Tween _popTween;
        private Tween _slideTween;

        /// <summary>
        /// Narrows the base Panel to the interview panel, which holds the documents group used for
        /// the CV checks.
        /// </summary>
        private InterviewUIPanel Panel => base.Panel as InterviewUIPanel;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _scanBtn.onClick.AddListener(StartScanning);
            InspectManager.Instance.onStateChanged += OnStateChanged;

            if (successTextObject != null)
            {
                successTextObject.SetActive(false);
            }

            // Missing success-text references are filled in from the success object, and a
            // CanvasGroup is added if it has none, so the fade in PlaySuccessTextThenExit has a
            // target.
            if (successTextObject != null && successTextRect == null)
            {
                successTextRect = successTextObject.GetComponent<RectTransform>();
            }

            if (successTextObject != null && successTextCanvasGroup == null)
            {
                successTextCanvasGroup = successTextObject.GetComponent<CanvasGroup>();
                if (successTextCanvasGroup == null)
                {
                    successTextCanvasGroup = successTextObject.AddComponent<CanvasGroup>();
                }
            }

            ResetSuccessTextImmediate();
        }

        /// <summary>
        /// Both branches can run for one change, but a change from SPYCheck to SPYCheck is not
        /// expected to reach here.
        /// </summary>
        private void OnStateChanged(InspectState oldState, InspectState newState)
        {
            if (oldState == InspectState.SPYCheck)
            {
                // During a result the handler returns, leaving the result sequence to finish and
                // pop the panel out itself.
                if (_isShowingResult)
                    return;

                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.SpyMachineClose);
                KillAllTweens();
                ToState(SpyCheckState.NoCVInRange);
                PlayPopOutAndExit();
            }

            if (newState == InspectState.SPYCheck)
            {
                // The object is activated so the panel and its tweens run; the handler was
                // subscribed in OnCmpAwake, so it is reached while the object is inactive.
                gameObject.SetActive(true);
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.SpyMachinePopup);
                _fromState = oldState;
                _isShowingResult = false;
                ToState(SpyCheckState.NoCVInRange);
                SetScanlineActive(false);
                ResetSuccessTextImmediate();
                PlayPopIn();
            }
        }

        /// <summary>
        /// Disabling stops every tween and hides the success text, so the next entry starts from a
        /// clean state.
        /// </summary>
        protected override void OnDisable()
        {
            KillAllTweens();
            _isShowingResult = false;
            ResetSuccessTextImmediate();
        }

        private void KillAllTweens()
        {
            _scanningSeq?.Kill();
            _scanningSeq = null;
            _resultSeq?.Kill();
            _resultSeq = null;
            _popTween?.Kill();
            _popTween = null;
            _slideTween?.Kill();
            _slideTween = null;
        }

        /// <summary>
        /// Snaps the panel to the hidden Y and then eases it to the shown Y with OutBack, which
        /// overshoots slightly before settling. Example: by default it moves from 617 to 0 over
        /// 0.45 seconds.
        /// </summary>
        private void PlayPopIn()
        {
            if (!panel) return;

            _popTween?.Kill();

            var p = panel.anchoredPosition;
            p.y = popHiddenY;
            panel.anchoredPosition = p;

            _popTween = panel.DOAnchorPosY(popShownY, popInDuration).SetEase(Ease.OutBack, 1.2f);
        }

        /// <summary>
        /// The state goes back to Basic only once the panel has left the screen; without a panel it
        /// goes back at once.
        /// </summary>
        private void PlayPopOutAndExit()
        {
            if (!panel)
            {
                _isShowingResult = false;
                InspectManager.Instance.SetState(InspectState.Basic);
                return;
            }

            _popTween?.Kill();
            _popTween = panel.DOAnchorPosY(popHiddenY, popOutDuration).SetEase(Ease.InBack, 1.2f).OnComplete(() =>
            {
                _isShowingResult = false;
                InspectManager.Instance.SetState(InspectState.Basic);
            });
        }

        private void PlaySlideOnScanning()
        {
            if (!scanline) return;
            
            // Shows the scanline and resets it to slideFromY, so each scan slides from the top
            // again.
            SetScanlineActive(true, true);

            _slideTween?.Kill();

            _slideTween = scanline.DOAnchorPosY(slideToY, slideDuration).SetEase(Ease.OutCubic);
        }

        /// <summary>
        /// Takes the axis-aligned bounds of the scan area's four world corners, which also covers a
        /// rotated area. The CV counts as in range only when all four of its corners lie within
        /// those bounds. Example: with the area spanning x 0 to 100, a CV spanning x 10 to 110 is
        /// out because one corner lies at 110. UpdateState runs only when the result changes.
        /// </summary>
        private void CheckCVInRangeState()
        {
            CVDocumentBhv cv = Panel.documentsGroup.CVDocument;
            if (!cv)
                return;

            RectTransform cvRect = cv.GetComponent<RectTransform>();

            Vector3[] cvCorners = new Vector3[4];
            Vector3[] rangeCorners = new Vector3[4];

            cvRect.GetWorldCorners(cvCorners);
            scanningTransform.GetWorldCorners(rangeCorners);

            float rMinX = rangeCorners[0].x;
            float rMaxX = rangeCorners[0].x;
            float rMinY = rangeCorners[0].y;
            float rMaxY = rangeCorners[0].y;

            for (int i = 1; i < 4; i++)
            {
                rMinX = Mathf.Min(rMinX, rangeCorners[i].x);
                rMaxX = Mathf.Max(rMaxX, rangeCorners[i].x);
                rMinY = Mathf.Min(rMinY, rangeCorners[i].y);
                rMaxY = Mathf.Max(rMaxY, rangeCorners[i].y);
            }

            bool fullyInside = true;
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = cvCorners[i];
                if (p.x < rMinX || p.x > rMaxX || p.y < rMinY || p.y > rMaxY)
                {
                    fullyInside = false;
                    break;
                }
            }

            if (_cvInRange == fullyInside)
                return;

            _cvInRange = fullyInside;
            UpdateState();
        }

        private void Update()
        {
            // The range is checked only while the CV is being dragged, so _cvInRange stays fixed
            // while the CV is at rest.
            if (Panel.documentsGroup.IsDraggingCV)
            {
                CheckCVInRangeState();
            }
        }

        /// <summary>
        /// Only the two idle states follow _cvInRange. Scanning, Alert and Safe ignore it, so
        /// moving the CV during a scan or a result changes nothing.
        /// </summary>
        private void UpdateState()
        {
            switch (_currentState)
            {
                case SpyCheckState.NoCVInRange:
                    if (_cvInRange)
                    {
                        ToState(SpyCheckState.CVInRange);
                    }
                    break;
                case SpyCheckState.CVInRange:
                    if (!_cvInRange)
                    {
                        ToState(SpyCheckState.NoCVInRange);
                    }
                    break;
                case SpyCheckState.Scanning:
                case SpyCheckState.Alert:
                case SpyCheckState.Safe:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Applies the indicator colour, button and scanline for the new state, then calls
        /// UpdateState so an idle state matches _cvInRange straight away. Example:
        /// ToState(NoCVInRange) while _cvInRange is true leads on to ToState(CVInRange), and that
        /// call's UpdateState makes no further change. The scan button is interactable only in
        /// CVInRange.
        /// </summary>
        private void ToState(SpyCheckState state)
        {
            _currentState = state;

            switch (state)
            {
                case SpyCheckState.NoCVInRange:
                    indicatorLight.color = alertColor;
                    _scanBtn.interactable = false;
                    SetScanlineActive(false);
                    break;
                case SpyCheckState.CVInRange:
                    indicatorLight.color = normalColor;
                    _scanBtn.interactable = true;
                    SetScanlineActive(false);
                    break;
                case SpyCheckState.Scanning:
                    indicatorLight.color = scanningColor;
                    _scanBtn.interactable = false;
                    PlaySlideOnScanning();
                    break;
                case SpyCheckState.Alert:
                    indicatorLight.color = alertColor;
                    _scanBtn.interactable = false;
                    SetScanlineActive(false);
                    break;
                case SpyCheckState.Safe:
                    indicatorLight.color = normalColor;
                    _scanBtn.interactable = false;
                    SetScanlineActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            UpdateState();
        }

        /// <summary>
        /// A scan can start only from CVInRange, which a button click can reach only while the CV
        /// was last seen fully inside the scan area.
        /// </summary>
        private void StartScanning()
        {
            if (_currentState != SpyCheckState.CVInRange)
                return;

            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.SpyButtonClick);

            _scanningSeq?.Kill();
            _resultSeq?.Kill();
            _isShowingResult = false;

            ToState(SpyCheckState.Scanning);

            _scanningSeq = DOTween.Sequence();
            _scanningSeq.AppendInterval(0.5f);
            _scanningSeq.AppendCallback(() =>
            {
                // A passed check maps to code 0 and leads to Safe; a failed check maps to 1 and
                // leads to Alert.
                int code = InspectManager.Instance.SpyCheckController.PerformSpyCheck() ? 0 : 1;
                _isShowingResult = true;

                if (code != 0)
                {
                    ToState(SpyCheckState.Alert);
                    _resultSeq?.Kill();
                    _resultSeq = DOTween.Sequence();
                    // On an alert the panel stays for holdAfterResultSeconds and then pops out.
                    _resultSeq.AppendInterval(holdAfterResultSeconds);
                    _resultSeq.AppendCallback(PlayPopOutAndExit);
                }
                else
                {
                    ToState(SpyCheckState.Safe);
                    PlaySuccessTextThenExit();
                }
            });
        }

        /// <summary>
        /// If any success-text reference is missing, it pops out at once. Otherwise the text fades
        /// in and rises at the same time, holds, hides and then the panel pops out. Example with
        /// defaults: it rises from -155 over 0.35 seconds and holds 2 seconds, so the pop-out
        /// starts about 2.35 seconds after the result.
        /// </summary>
        private void PlaySuccessTextThenExit()
        {
            if (successTextObject == null || successTextRect == null || successTextCanvasGroup == null)
            {
                PlayPopOutAndExit();
                return;
            }

            _resultSeq?.Kill();
            ResetSuccessTextImmediate();

            successTextObject.SetActive(true);
            var p = successTextRect.anchoredPosition;
            p.y = successTextStartY;
            successTextRect.anchoredPosition = p;
            successTextCanvasGroup.alpha = 0f;

            _resultSeq = DOTween.Sequence();
            // Join puts the fade and the rise into the same step, so they run in parallel.
            _resultSeq.Join(successTextCanvasGroup.DOFade(1f, successTextShowDuration));
            _resultSeq.Join(successTextRect.DOAnchorPosY(successTextTargetY, successTextShowDuration).SetEase(Ease.OutCubic));
            _resultSeq.AppendInterval(successTextHoldSeconds);
            _resultSeq.AppendCallback(() =>
            {
                successTextObject.SetActive(false);
            });
            _resultSeq.AppendCallback(PlayPopOutAndExit);
        }

        private void ResetSuccessTextImmediate()
        {
            if (successTextObject == null || successTextRect == null || successTextCanvasGroup == null)
                return;

            var p = successTextRect.anchoredPosition;
            p.y = successTextStartY;
            successTextRect.anchoredPosition = p;
            successTextCanvasGroup.alpha = 0f;
            successTextObject.SetActive(false);
        }

        private void SetScanlineActive(bool active, bool resetPos = false)
        {
            if (!scanline) return;

            // Hiding also stops the slide tween, so a scanline hidden in the middle of a scan does
            // not keep moving.
            if (!active)
            {
                _slideTween?.Kill();
                _slideTween = null;
                scanline.gameObject.SetActive(false);
            }
            else
            {
                scanline.gameObject.SetActive(true);
                if (resetPos)
                {
                    var p = scanline.anchoredPosition;
                    p.y = slideFromY;
                    scanline.anchoredPosition = p;
                }
            }
        }
        
        /// <summary>
        /// NoCVInRange and CVInRange follow the CV's position; Scanning, Alert and Safe are set
        /// only by the scan flow.
        /// </summary>
        public enum SpyCheckState
        {
            NoCVInRange,
            CVInRange,
            Scanning,
            Alert,
            Safe
        }
    }
}
