/*
 * A long-press button. Pointer events arrive through a PointerRelay added to the button's object,
 * and hovering pulses the scale of one target. Holding for _pressAnimDuration shrinks that target
 * to zero while sliding a second target to _pressTargetY. When the hold completes, an optional
 * pre-perform object is shown and its animator is played once and frozen on its last frame; then a
 * success sound plays and onPerformAction runs. Releasing early cancels the press and restores
 * scale, position and visibility. The flags _isPressing, _pressActionFired and
 * _isPrePerformPlaying are shared by the handlers and coroutines to decide which event may
 * interrupt which phase.
 */
using System;
using System.Collections;
using ResumePlease.Utils;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen4unity;
using GardeRen4unity.Localization;

namespace ResumePlease.UI.Interview.SecondaryPanel
{
    public class LeftButtonUI : GameUIComponentBhv
    {
        [SerializeField] private Button btn;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private GameObject _interactableGameObject;
        [SerializeField] private GameObject _unInteractableGameObject;

        [Header("HoverPulse")]
        [SerializeField] private GameObject _hoverPulseTarget;
        /// <summary>
        /// Pulse rate in cycles per unscaled second: the phase advances by speed times delta, so
        /// 3.5 gives one pulse about every 0.29 seconds.
        /// </summary>
        [SerializeField] private float _hoverPulseSpeed = 3.5f;
        /// <summary>
        /// The pulse scale swings between this value and 1, as Vector3.one times the factor, not
        /// relative to the original scale.
        /// </summary>
        [SerializeField] private float _hoverPulseMinScale = 0.8f;

        [Header("PressMove")]
        [SerializeField] private GameObject _pressMoveTarget;
        /// <summary>
        /// Local Y the press target slides to; its X and Z stay as they were.
        /// </summary>
        [SerializeField] private float _pressTargetY = -140f;
        [SerializeField] private float _pressAnimDuration = 0.25f;

        [Header("PrePerformAction")]
        [SerializeField] private GameObject _prePerformActionObject; // 长按结束前显示的物体
        [SerializeField] private Animator _prePerformAnimator;       // 长按结束前播放的动画（只播一次）

        /// <summary>
        /// Runs once per completed long press, after any pre-perform animation has finished.
        /// </summary>
        public Action onPerformAction;

        /// <summary>
        /// Scale restored after a pulse, a cancel or a completed press; captured in OnCmpAwake.
        /// </summary>
        private Vector3 _pulseOriginalScale = Vector3.one;
        private Vector3 _pressMoveOriginalPos;

        private bool _interactable;
        private bool _isPointerOver;
        private bool _isPressing;
        private bool _pressActionFired;               // 是否已经触发过结束动作
        private bool _isPrePerformPlaying;            // 是否正在播放结束前动画

        private Coroutine _hoverPulseCo;
        private Coroutine _pressFlowCo;
        private PointerRelay _relay;
        /// <summary>
        /// The setter calls InitIfNeeded first so _relay exists before it is enabled or disabled.
        /// Setting the same value again does nothing. With the relay disabled, the EventSystem
        /// stops delivering pointer events to it, so the handlers below stop firing.
        /// </summary>
        public bool Interactable
        {
            get => _interactable;
            set
            {
                InitIfNeeded();
                if (value == _interactable) return;

                _interactable = value;
                // Only the swap between the interactable and uninteractable objects is delayed by
                // 2 seconds; the button and relay change at once. If the object is inactive, no
                // swap is scheduled until RefreshInteractableGameObject is called directly.
                RefreshInteractableGameObjectDelay2();
                if (btn != null) btn.interactable = value;
                _relay.enabled = value;
            }
        }

        private Coroutine _dely2RefreInteractableGameObject;
        private void RefreshInteractableGameObjectDelay2()
        {
            if (!gameObject.activeInHierarchy)
                return;
            // Restarting the timer means quick toggles apply only the latest value, 2 seconds
            // after the last change.
            if(_dely2RefreInteractableGameObject != null)
            {
                StopCoroutine(_dely2RefreInteractableGameObject);
            }                
            _dely2RefreInteractableGameObject = StartCoroutine(Delay2Refresh());
        }

        private IEnumerator Delay2Refresh()
        {
            yield return new WaitForSeconds(2f);
            RefreshInteractableGameObject();
        }


        /// <summary>
        /// Calling this directly applies the current state at once and cancels any pending delayed
        /// swap.
        /// </summary>
        public void RefreshInteractableGameObject()
        {
            if (_dely2RefreInteractableGameObject != null)
            {
                StopCoroutine(_dely2RefreInteractableGameObject);
            }
            _interactableGameObject.SetActive(_interactable);
            _unInteractableGameObject.SetActive(!_interactable);
        }

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // _interactable starts false, so presses are ignored until Interactable is set true,
            // while the hover pulse already responds.
            InitIfNeeded();

            // 记录原始缩放 / 位置
            if (_hoverPulseTarget != null)
                _pulseOriginalScale = _hoverPulseTarget.transform.localScale;

            if (_pressMoveTarget != null)
            {
                // This position is the rest point that both cancel and perform restore.
                _pressMoveOriginalPos = _pressMoveTarget.transform.localPosition;
              
            }
            // 初始隐藏位移物体和结束前的动画物体
            if (_pressMoveTarget != null)
            {
                _pressMoveTarget.SetActive(false);
            }
            if (_prePerformActionObject != null)
            {
                _prePerformActionObject.SetActive(false);
            }

        }

        public void InitIfNeeded()
        {
            if (_relay != null)
                return;

            // The relay goes on btn's object, so btn must be assigned before the first call. The
            // null check on _relay keeps the four subscriptions from being added twice.
            _relay = btn.gameObject.GetOrAddComponent<PointerRelay>();
            _relay.onEnter += OnEndBtnEnter;
            _relay.onExit += OnEndBtnExit;
            _relay.onDown += OnEndBtnDown;
            _relay.onUp += OnEndBtnUp;
        }

        /// <summary>
        /// Returns early without a button or label. Otherwise it hides the pre-perform object and
        /// restores the animator speed, which the freeze step left at 0.
        /// </summary>
        public void SetButtonTMP(LocalizationLabel label)
        {
            if (btn == null || label == null) return;

            text.SetLocalizationLabel(label);

            // 切换按钮时重置
            if (_prePerformActionObject != null && _prePerformActionObject.activeSelf)
                _prePerformActionObject.SetActive(false);

            if (_prePerformAnimator != null)
                _prePerformAnimator.speed = 1f;
        }

        #region Event handling

        private void OnEndBtnEnter(PointerEventData a)
        {
            _isPointerOver = true;

            // The hover state is recorded even when no pulse starts, so a later release over the
            // button can restart the pulse.
            if (_hoverPulseTarget == null || _isPressing || _isPrePerformPlaying)
                return;

            if (_hoverPulseCo != null)
                StopCoroutine(_hoverPulseCo);

            _hoverPulseCo = StartCoroutine(Co_HoverPulse());
        }

        private void OnEndBtnExit(PointerEventData a)
        {
            _isPointerOver = false;

            // 正在按下或结束前动画正在播
            if (_isPressing || _isPrePerformPlaying)
                return;

            StopHoverPulseAndReset();
        }

        private void OnEndBtnDown(PointerEventData a)
        {
           
            // A new press stops any earlier press flow and starts again from the beginning.
            if (!_interactable || _isPrePerformPlaying)
                return;

            if (_pressFlowCo != null)
                StopCoroutine(_pressFlowCo);

            _isPressing = true;
            _pressActionFired = false;
            _pressFlowCo = StartCoroutine(Co_PressFlow());
        }

        private void OnEndBtnUp(PointerEventData a)
        {
            // 已经触发过结束动作，或者正在播放“结束前动画”，UP 不打断
            if (_isPrePerformPlaying || _pressActionFired)
            {
                // The press flow keeps running to the end action; only the pressing flag is
                // cleared.
                _isPressing = false;
                return;
            }

            // 没有触发结束动作 → 视为取消
            if (!_pressActionFired)
            {
                // Stops the flow and the long-press sound, then resets every moved, scaled or
                // shown object and all three flags.
                CancelPressVisuals();
            }

            _isPressing = false;

            // If the pointer is still over the button after a cancelled press, the pulse restarts
            // from phase zero.
            if (_isPointerOver && _hoverPulseTarget != null)
            {
                if (_hoverPulseCo != null)
                    StopCoroutine(_hoverPulseCo);
                _hoverPulseCo = StartCoroutine(Co_HoverPulse());
            }
        }

        #endregion

        #region Visual helpers

        private IEnumerator Co_HoverPulse()
        {
            float t = 0f;
            while (_isPointerOver && !_isPressing && !_isPrePerformPlaying && _hoverPulseTarget != null)
            {
                t += Time.unscaledDeltaTime * _hoverPulseSpeed;

                // s follows a sine wave from 0 to 1. Near t = 0, s is 0.5, so with a minimum of
                // 0.8 the first frames scale to about 0.9.
                float s = 0.5f + 0.5f * Mathf.Sin(t * Mathf.PI * 2f);
                float scale = Mathf.Lerp(_hoverPulseMinScale, 1f, s);
                _hoverPulseTarget.transform.localScale = Vector3.one * scale;

                yield return null;
            }
        }

        /// <summary>
        /// Also stops the long-press sound, so this doubles as the sound cleanup at the end of a
        /// press.
        /// </summary>
        private void StopHoverPulseAndReset()
        {
            GameAudioManager.Instance.StopLongSoundEffect();
            if (_hoverPulseCo != null)
                StopCoroutine(_hoverPulseCo);
            _hoverPulseCo = null;

            if (_hoverPulseTarget != null)
                _hoverPulseTarget.transform.localScale = _pulseOriginalScale;
        }

        /// <summary>
        /// 按钮位移 + 按钮缩小；缩小归零后：
        ///   显示“结束前物体” + 播放“结束前动画”（只播一次）
        ///   结束动画播放完毕（or 动画为空）→ 执行结束动作
        /// </summary>
        private IEnumerator Co_PressFlow()
        {
            // Stopping the pulse first resets the scale, so the shrink below starts from the
            // original scale rather than from mid-pulse.
            StopHoverPulseAndReset();
            GameAudioManager.Instance.PlayLongSoundEffect( AudioTagEnum.CheckInLongPress);
            // 1. 位移对象显示
            if (_pressMoveTarget != null)
            {
               
                _pressMoveTarget.SetActive(true);
            }

            // 起始 / 目标局部缩放 & 位置
            Vector3 fromScale = _hoverPulseTarget != null ? _hoverPulseTarget.transform.localScale : Vector3.one;
            Vector3 toScale = Vector3.zero; // 缩小到 0

            Vector3 fromPos = _pressMoveTarget != null ? _pressMoveTarget.transform.localPosition : Vector3.zero;
            Vector3 toPos = _pressMoveTarget != null
                ? new Vector3(fromPos.x, _pressTargetY, fromPos.z)
                : Vector3.zero;

            // 2. 缩小 + 位移一起动画
            float t = 0f;
            // Driven by unscaled time, so it runs while Time.timeScale is 0. k is clamped, so the
            // last frame lands exactly on the target. If the duration is zero or less, the loop is
            // skipped: the position is still snapped below, but the scale is not changed.
            while (t < _pressAnimDuration)
            {
                // 在过程中如果 UP 很早就发生（上面 UP 会处理），这里再兜一层
                if (!_isPressing)
                {
                    CancelPressVisuals();
                    yield break;
                }

                t += Time.unscaledDeltaTime;
                float k = Mathf.Clamp01(t / _pressAnimDuration);

                if (_hoverPulseTarget != null)
                    _hoverPulseTarget.transform.localScale = Vector3.Lerp(fromScale, toScale, k);

                if (_pressMoveTarget != null)
                    _pressMoveTarget.transform.localPosition = Vector3.Lerp(fromPos, toPos, k);

                yield return null;
            }

            if (_pressMoveTarget != null)
                _pressMoveTarget.transform.localPosition = toPos;

            // 3. 到这里说明：长按完成（缩小到 0 且移动到目标）
            _pressActionFired = true;

           
            // 4. 显示“结束前物体” + 播放“结束前动画”（只播放一次）
            if (_prePerformActionObject != null)
            {
             

                // From here on _pressActionFired is true, so a release no longer cancels anything.
                _prePerformActionObject.SetActive(true);

                if (_prePerformAnimator != null)
                {
                    // While this flag is set, press down and hover are ignored and release returns
                    // early, so the pointer cannot interrupt the animation.
                    _isPrePerformPlaying = true;
                    // Returns at once if the animator has no controller. Without a pre-perform
                    // object, the action runs on the same frame the shrink finishes.
                    yield return StartCoroutine(PlayAnimatorOnceAndFreezeLastFrame(_prePerformAnimator));
                    _isPrePerformPlaying = false;
                  
                }
            }

            // 5. 结束前动画播放完成后，真正执行按钮动作
            Co_PerformEndAction();
        }

        /// <summary>
        /// 只有在“动作尚未触发 & 不在播放结束前动画”的情况下才允许显示取消动画。
        /// 这样 UP 之后如果已经 Fire 掉结束动作 / 结束前动画，UP 不会再打断它们。
        /// </summary>
        private void CancelPressVisuals()
        {
            // During pre-perform playback a cancel does nothing, which keeps the final sequence
            // intact.
            if (_isPrePerformPlaying) return;

            if (_pressFlowCo != null)
                StopCoroutine(_pressFlowCo);
            GameAudioManager.Instance.StopLongSoundEffect();
            _pressFlowCo = null;

            if (_hoverPulseTarget != null)
                _hoverPulseTarget.transform.localScale = _pulseOriginalScale;

            if (_pressMoveTarget != null)
            {
                _pressMoveTarget.transform.localPosition = _pressMoveOriginalPos;
                _pressMoveTarget.SetActive(false);
            }
            if (_prePerformActionObject != null)
            {
                _prePerformActionObject.SetActive(false);
            }
            if (_prePerformAnimator != null)
            {
                _prePerformAnimator.speed = 1f;
            }
            _isPrePerformPlaying = false;
            _isPressing = false;
            _pressActionFired = false;
        }

        #endregion

        #region Perform Action

        /// <summary>
        /// 真正执行按钮绑定的动作，并复位位移物体与悬停效果
        /// </summary>
        private void Co_PerformEndAction()
        {
            // The success sound plays before the callback. StopHoverPulseAndReset then stops the
            // long-press sound and restores the pulse target from zero scale. The pre-perform
            // object stays visible until SetButtonTMP or a cancel hides it.
            GameAudioManager.Instance.PlaySoundEffect( AudioTagEnum.CheckInSuccess);
            onPerformAction?.Invoke();

            if (_pressMoveTarget != null)
            {
                _pressMoveTarget.transform.localPosition = _pressMoveOriginalPos;
                _pressMoveTarget.SetActive(false);
            }

            _isPressing = false;
            _isPrePerformPlaying = false;
            StopHoverPulseAndReset();
            _pressFlowCo = null;
        }

        #endregion
        private IEnumerator PlayAnimatorOnceAndFreezeLastFrame(Animator animator)
        {
            if (animator == null || animator.runtimeAnimatorController == null)
                yield break;

            // 让动画以正常速度播放（防止外部被改成 0）
            animator.speed = 1f;

            // 确保从头开始
            animator.Rebind();
            // Rebind plus Update(0) returns the animator to its default state so playback starts
            // from the first frame. The state hash is sampled after one more frame.
            animator.Update(0f);

            // 等一帧，让动画状态真正推进
            yield return null;

            // 记录当前状态
            int stateHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;

            // 等它真正播放到结尾
            while (true)
            {
                // If the animator is disabled or destroyed while waiting, this exits without
                // freezing and the press flow goes on to the action.
                if (animator == null || !animator.isActiveAndEnabled)
                    yield break;

                // 还在进行跨状态过渡时，先等过渡结束（避免过渡导致判断不准）
                if (animator.IsInTransition(0))
                {
                    yield return null;
                    continue;
                }

                // Following a state change means the freeze targets whichever state reaches its
                // end.
                var info = animator.GetCurrentAnimatorStateInfo(0);

                // 若已切换到其他状态，改为跟踪当前状态
                if (info.fullPathHash != stateHash)
                    stateHash = info.fullPathHash;

                // normalizedTime >= 1 表示这一遍播放已到末尾（Loop 也会>=1）
                if (info.normalizedTime >= 1f)
                {
                    // 把速度停掉，并强制定格到末尾（留在最后一帧）
                    animator.speed = 0f;

                    // 用 0.999f 是为了避免某些动画在 1.0 正好触发边界行为
                    animator.Play(stateHash, 0, 0.999f);
                    // Update(0) applies the Play call immediately, so the frozen pose shows this
                    // frame.
                    animator.Update(0f);
                    yield break;
                }

                yield return null;
            }
        }
     }
}
