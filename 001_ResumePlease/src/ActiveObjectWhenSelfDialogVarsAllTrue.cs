/*
 * Waits for the sibling ClickToStartDialogBtn to report a finished dialog, then reveals
 * targetObject if every listed dialog temp variable is stored as a true bool. With a blackGroup
 * assigned, the reveal happens behind a black overlay: fade in, optional hold, activate, then fade
 * out, all on unscaled time. The listener is attached in OnEnable and removed in OnDisable, so
 * only an enabled component reacts. _transitionCo tracks the running transition, so a new
 * completion restarts it instead of running two at once.
 */
using System.Collections.Generic;
using ResumePlease.A02Breakdown;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;

[RequireComponent(typeof(ClickToStartDialogBtn))]
public class ActiveObjectWhenSelfDialogVarsAllTrue : MonoBehaviour
{
    /// <summary>
    /// Each key is looked up as a bool temp variable in the dialog system. A null or empty list
    /// counts as satisfied, as long as the manager instance exists.
    /// </summary>
    public List<string> varKeys = new List<string>();
    public CanvasGroup blackGroup;
    public GameObject targetObject;
    public float fadeInDuration = 1f;
    public float holdBlackDuration = 0.1f;
    public float fadeOutDuration = 0.5f;

    private ClickToStartDialogBtn _clickToStartDialogBtn;
    private Coroutine _transitionCo;

    private void Awake()
    {
        _clickToStartDialogBtn = GetComponent<ClickToStartDialogBtn>();

        // Starts the overlay fully transparent and not catching clicks, so it stays invisible
        // until a transition begins.
        if (blackGroup != null)
        {
            blackGroup.alpha = 0f;
            blackGroup.blocksRaycasts = false;
            blackGroup.interactable = false;
        }
    }

    private void OnEnable()
    {
        if (_clickToStartDialogBtn != null)
        {
            _clickToStartDialogBtn.onDialogComplete.AddListener(HandleSelfDialogComplete);
        }
    }

    private void OnDisable()
    {
        if (_clickToStartDialogBtn != null)
        {
            _clickToStartDialogBtn.onDialogComplete.RemoveListener(HandleSelfDialogComplete);
        }
    }

    private void HandleSelfDialogComplete()
    {
        if (!AreAllVarsTrue())
        {
            return;
        }

        // Stopping the previous run first keeps two fades from writing alpha at once. The new run
        // starts again from alpha 0.
        if (_transitionCo != null)
            StopCoroutine(_transitionCo);

        _transitionCo = StartCoroutine(BlackTransitionThenActivate());
    }

    private bool AreAllVarsTrue()
    {
        if (SingletonEntity<DialogSystemManager>.Instance == null)
        {
            return false;
        }

        if (varKeys == null || varKeys.Count == 0)
        {
            return true;
        }

        // A key passes only if TryGetTempVar finds it as a bool and its value is true. A missing
        // key or a false value fails the whole check.
        return varKeys.TrueForAll(key =>
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(key, out bool value) && value);
    }

    private System.Collections.IEnumerator BlackTransitionThenActivate()
    {
        // Without an overlay, the object is shown at once and the coroutine ends on its first
        // step.
        if (blackGroup == null)
        {
            if (targetObject != null)
            {
                targetObject.SetActive(true);
            }

            _transitionCo = null;
            yield break;
        }

        // Raycasts are blocked before fading so clicks cannot reach the UI underneath during the
        // transition.
        blackGroup.blocksRaycasts = true;

        yield return FadeCanvasGroup(blackGroup, 0f, 1f, fadeInDuration);

        if (holdBlackDuration > 0f)
            yield return new WaitForSecondsRealtime(holdBlackDuration);

        if (targetObject != null)
        {
            targetObject.SetActive(true);
        }

        yield return FadeCanvasGroup(blackGroup, 1f, 0f, fadeOutDuration);

        blackGroup.blocksRaycasts = false;
        _transitionCo = null;
    }

    private System.Collections.IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
    {
        cg.alpha = from;

        // Durations at or below 0.0001 jump straight to the end value instead of dividing by
        // nearly zero.
        if (duration <= 0.0001f)
        {
            cg.alpha = to;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            // Uses unscaled delta, so the fade keeps running while Time.timeScale is 0. For
            // example, a 0.5 s fade with 0.2 s frames sets alpha to 0.4, then 0.8, then clamps to
            // 1.
            t += Time.unscaledDeltaTime;
            float a = Mathf.Clamp01(t / duration);
            cg.alpha = Mathf.Lerp(from, to, a);
            yield return null;
        }

        cg.alpha = to;
    }
}
