/*
 * Runs a Next button. A click raises onNext, then raises onNextAfterAnimation either at once or
 * after a forward transition played by a FrameAnimationPlayer. Other code calls Lock, and later
 * Unlock or UnlockWithReverseAnimation, to show a lock overlay and block clicks while a character
 * is in. The isCharacterIn flag stops the button from being re-enabled. The _isPlayingTransition
 * flag rejects clicks, unlocks and new animations until the running animation's callback clears
 * it. The forward animation is skipped at day end when that option is on, and for one click after
 * SkipForwardAnimationOnce.
 */
using System;
using System.Collections;
using ResumePlease.Interview;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class ButtonNext : MonoBehaviour
{
    /// <summary>
    /// Overlay shown while locked; Lock, Unlock and the reverse finish use it without a null check,
    /// so it must be assigned.
    /// </summary>
    [SerializeField] private GameObject _lock;
    [SerializeField] private bool _skipForwardAnimationWhenDayEnd = true;
    
    [Header("Transition Animation")]
    [SerializeField] private GameObject _transitionObject;
    [SerializeField] private FrameAnimationPlayer _transitionPlayer;
    
    public event Action onNext;
    public event Action onNextAfterAnimation;
    
    /// <summary>
    /// Set by Lock and cleared by both unlock methods; while true, clicks are ignored and no
    /// finishing path turns interactable back on.
    /// </summary>
    bool isCharacterIn;
    
    /// <summary>
    /// True from the start of either transition until its finish callback runs.
    /// </summary>
    private bool _isPlayingTransition;
    private bool _skipForwardAnimationOnce;
    
    private Button _button;
    public Button Button => _button;

    private void Awake()
    {
        // Requires a Button on the same GameObject.
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnNextButtonClicked);
        
        if (_transitionPlayer == null && _transitionObject != null)
        {
            _transitionPlayer = _transitionObject.GetComponent<FrameAnimationPlayer>();
        }
        
        if (_transitionObject != null)
        {
            _transitionObject.SetActive(false);
        }
    }
    
    private void OnDestroy()
    {
        if (_button != null)
        {
            _button.onClick.RemoveListener(OnNextButtonClicked);
        }
    }

    public void Lock()
    {
        isCharacterIn = true;
        // The overlay appears at once, but interactable is turned off only after the 0.1 s delay,
        // and only if the button is still locked or animating then; an Unlock within 0.1 s leaves
        // it enabled.
        StartCoroutine(DelayLockButton());
        _lock.SetActive(true);

    }

    public void Unlock()
    {
        isCharacterIn = false;
        // During a transition only the flag is cleared; the finish callback then re-enables the
        // button because isCharacterIn is false.
        if (!_isPlayingTransition)
        {
            _lock.SetActive(false);
            _button.interactable = true;
        }
    }
    
    public void UnlockWithReverseAnimation()
    {
        isCharacterIn = false;

        if (_isPlayingTransition)
        {
            return;
        }

        if (_transitionObject == null || _transitionPlayer == null)
        {
            _button.interactable = true;
            _lock.SetActive(false);
            return;
        }

            
        _button.interactable = false;
        _isPlayingTransition = true;
        // Reverse playback ends in FinishReverseTransitionHoldLastFrame, which leaves the
        // transition object active.
        _transitionPlayer.Reverse = true;
        _transitionObject.SetActive(true);
            
        _transitionPlayer.Play(true, FinishReverseTransitionHoldLastFrame);
    }
    
    // 锁定按钮
    IEnumerator DelayLockButton()
    {
        // Called both from Lock and from every accepted click; a click disables the button only if
        // a handler locks it or an animation is still running 0.1 s later.
        yield return new WaitForSeconds(0.1f);
        if (isCharacterIn || _isPlayingTransition)
        {
            _button.interactable = false;
        }
    }
    
    private void OnNextButtonClicked()
    {
        if (isCharacterIn)
        {
            return;
        }
        
        if (_isPlayingTransition)
        {
            return;
        }
        
        // Both decisions are read before onNext runs, and the one-shot flag is cleared after it.
        // So a SkipForwardAnimationOnce call made inside an onNext handler is discarded and does
        // not affect the next click.
        bool shouldSkip = ShouldSkipForwardAnimationForDayEnd();
        bool skipOnce = _skipForwardAnimationOnce;
        
        StartCoroutine(DelayLockButton());
        onNext?.Invoke();

        _skipForwardAnimationOnce = false;
            
        // The day-end check wins, but the one-shot flag has already been consumed by this click.
        if (shouldSkip)
        {
            if (!isCharacterIn)
            {
                _button.interactable = true;
            }
            onNextAfterAnimation?.Invoke();
            return;
        }
        
        if (skipOnce)
        {
            if (!isCharacterIn)
            {
                _button.interactable = true;
            }
            onNextAfterAnimation?.Invoke();
            return;
        }
        
        PlayForwardAnimationOnly();
    }
    
    /// <summary>
    /// Returns false if the option is off or if InterviewManager or its levelManager is missing.
    /// </summary>
    private bool ShouldSkipForwardAnimationForDayEnd()
    {
        if (!_skipForwardAnimationWhenDayEnd)
        {
            return false;
        }
        if (SingletonEntity<InterviewManager>.Instance == null)
        {
            return false;
        }
        if (SingletonEntity<InterviewManager>.Instance.levelManager == null)
        {
            return false;
        }
        return SingletonEntity<InterviewManager>.Instance.levelManager.DayEnd;
    }
    
    private void PlayForwardAnimationOnly()
    {
        if (_isPlayingTransition)
        {
            return;
        }
        
        // Without transition assets this behaves like a skip.
        if (_transitionObject == null || _transitionPlayer == null)
        {
            if (!isCharacterIn)
            {
                _button.interactable = true;
            }
            onNextAfterAnimation?.Invoke();
            return;
        }
        
        _isPlayingTransition = true;
        _transitionPlayer.Reverse = false;
        _transitionObject.SetActive(true);
        
        _transitionPlayer.Play(true, FinishForwardTransitionHide);
    }

    private void FinishReverseTransitionHoldLastFrame()
    {
        _isPlayingTransition = false;
        
        if (!isCharacterIn)
        {
            _button.interactable = true;
        }
        _lock.SetActive(false);
    }
    
    /// <summary>
    /// onNextAfterAnimation fires last, so listeners see the object hidden and the button state
    /// already updated.
    /// </summary>
    private void FinishForwardTransitionHide()
    {
        if (_transitionObject != null)
        {
            _transitionObject.SetActive(false);
        }
        
        _isPlayingTransition = false;
        
        if (!isCharacterIn)
        {
            _button.interactable = true;
        }
        
        onNextAfterAnimation?.Invoke();
    }

    public void SkipForwardAnimationOnce()
    {
        _skipForwardAnimationOnce = true;
    }
}
