/*
 * Makes an image vanish briefly at random points in each loop of an animation, producing a glitch
 * flicker. Update takes a loop index and the fraction through the loop either from the animator's
 * layer 0 normalized time or, without an animator, from a timer over fallbackLoopSeconds. Each new
 * loop schedules a forced blank at a random fraction, plus possibly an extra one. Once the
 * fraction passes a scheduled point, StartBlank runs a coroutine that hides the image for a random
 * duration. OnEnable resets all state, and both enable and disable restore the image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class RandomGlitchFlicker : MonoBehaviour
{
    public Image targetImage;
    public Animator sourceAnimator;

    /// <summary>
    /// These are the lower and upper bounds in seconds for one blank; Random.Range picks a float
    /// between them for each blank.
    /// </summary>
    public Vector2 blankDurationRange = new Vector2(0.02f, 0.06f);

    public bool hideByDisableImage = true;

    public bool useFallbackTimerIfNoAnimator = true;
    public float fallbackLoopSeconds = 1f;

    [Header("Frequency")]
    public bool blankEveryLoop = true;

    /// <summary>
    /// This is the chance per loop of scheduling one additional blank; at 0.6, roughly three loops
    /// in five get one.
    /// </summary>
    [Range(0f, 1f)]
    public float extraBlankChance = 0.6f;
    /// <summary>
    /// The value -1 means no loop has been seen yet, so the first loop is never counted as a loop
    /// without a blank.
    /// </summary>
    int _lastLoopIndex = -1;
    Color _origColor;

    bool _isBlanking;
    bool _blankThisLoop;
    int  _loopsWithoutBlank;

    bool  _needForceBlankThisLoop;
    float _forceFrac = 0.5f;

    bool  _extraBlankPending;
    float _extraBlankFrac = 0.5f;
    float _fallbackTimer;

    void Awake()
    {
        if (!targetImage) targetImage = GetComponent<Image>();
        // The original colour is kept so that alpha-based hiding can restore it exactly.
        if (targetImage)  _origColor  = targetImage.color;
    }

    void OnEnable()
    {
        _isBlanking = false;
        _lastLoopIndex = -1;
        _blankThisLoop = false;
        _loopsWithoutBlank = 0;
        _needForceBlankThisLoop = false;
        _extraBlankPending = false;
        _fallbackTimer = 0f;

        Restore();
    }

    void OnDisable() => Restore();

    void Update()
    {
        // ====== 使用Animator时 ======
        if (sourceAnimator != null)
        {
            var ai = sourceAnimator.GetCurrentAnimatorStateInfo(0);
            // normalizedTime keeps growing across loops, so its integer part numbers the loop and
            // the remainder is progress: 2.3 gives loop 2 at fraction 0.3.
            int loopIndex = Mathf.FloorToInt(ai.normalizedTime);
            float frac = ai.normalizedTime - loopIndex;

            if (loopIndex != _lastLoopIndex)
            {
                // Counts consecutive finished loops that had no blank; a loop that did blank
                // resets the count to zero.
                if (_lastLoopIndex >= 0 && !_blankThisLoop)
                    _loopsWithoutBlank++;
                else
                    _loopsWithoutBlank = 0;

                _blankThisLoop = false;
                _lastLoopIndex = loopIndex;

                // With blankEveryLoop off, a forced blank is scheduled only after a loop that
                // ended without any blank.
                if (blankEveryLoop)
                    _needForceBlankThisLoop = true;
                else
                    _needForceBlankThisLoop = _loopsWithoutBlank >= 1;

                // Scheduled points lie between 0.05 and 0.95, away from the loop boundaries.
                _forceFrac = Random.Range(0.05f, 0.95f);

                _extraBlankPending = (Random.value < extraBlankChance);
                if (_extraBlankPending) _extraBlankFrac = Random.Range(0.05f, 0.95f);
            }

            if (!_isBlanking)
            {
                if (_needForceBlankThisLoop && frac >= _forceFrac)
                {
                    StartBlank();
                    // Returning here leaves any pending extra blank for a later frame, because the
                    // blank just started blocks a second one.
                    return;
                }

                if (_extraBlankPending && frac >= _extraBlankFrac)
                {
                    _extraBlankPending = false;
                    StartBlank();
                }
            }
        }
        // ====== 无Animator时的兜底计时 ======
        else if (useFallbackTimerIfNoAnimator && fallbackLoopSeconds > 0f)
        {
            _fallbackTimer += Time.deltaTime;
            // For fallbackLoopSeconds 1 and a timer of 2.4, the loop index is 2 and the fraction
            // is 0.4.
            float frac = Mathf.Clamp01((_fallbackTimer % fallbackLoopSeconds) / fallbackLoopSeconds);
            int loopIndex = Mathf.FloorToInt(_fallbackTimer / fallbackLoopSeconds);

            if (loopIndex != _lastLoopIndex)
            {
                if (_lastLoopIndex >= 0 && !_blankThisLoop)
                    _loopsWithoutBlank++;
                else
                    _loopsWithoutBlank = 0;

                _blankThisLoop = false;
                _lastLoopIndex = loopIndex;

                if (blankEveryLoop)
                    _needForceBlankThisLoop = true;
                else
                    _needForceBlankThisLoop = _loopsWithoutBlank >= 1;

                _forceFrac = Random.Range(0.05f, 0.95f);

                _extraBlankPending = (Random.value < extraBlankChance);
                if (_extraBlankPending) _extraBlankFrac = Random.Range(0.05f, 0.95f);
            }

            if (!_isBlanking)
            {
                if (_needForceBlankThisLoop && frac >= _forceFrac)
                {
                    StartBlank();
                    return;
                }

                if (_extraBlankPending && frac >= _extraBlankFrac)
                {
                    _extraBlankPending = false;
                    StartBlank();
                }
            }
        }
    }

    void StartBlank()
    {
        // Blanks never overlap. Starting one clears the forced request and marks the loop as
        // blanked, so the no-blank counter resets on the next loop.
        if (_isBlanking || !targetImage) return;

        _isBlanking = true;
        _needForceBlankThisLoop = false;
        _blankThisLoop = true;

        float dur = Random.Range(blankDurationRange.x, blankDurationRange.y);
        StartCoroutine(CoBlank(dur));
    }

    IEnumerator CoBlank(float dur)
    {
        Hide(true);
        yield return new WaitForSeconds(dur);
        Hide(false);
        _isBlanking = false;
    }

    /// <summary>
    /// Hides either by disabling the Image component or by setting the original colour's alpha to
    /// zero, leaving the RGB channels unchanged.
    /// </summary>
    void Hide(bool on)
    {
        if (!targetImage) return;
        if (hideByDisableImage) targetImage.enabled = !on;
        else targetImage.color = new Color(_origColor.r, _origColor.g, _origColor.b, on ? 0f : _origColor.a);
    }

    void Restore()
    {
        if (!targetImage) return;
        if (hideByDisableImage) targetImage.enabled = true;
        else targetImage.color = _origColor;
    }
}
