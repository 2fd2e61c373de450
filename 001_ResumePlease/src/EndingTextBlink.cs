/*
 * Makes a TextMeshPro label blink each time it is enabled. It sets the text to maxAlpha, runs
 * blinkTimes fade-out and fade-in pairs of fadeDuration seconds each, and then leaves the text at
 * maxAlpha.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class EndingTextBlink : MonoBehaviour
{
    [Header("Blink Settings")]
    [SerializeField]
    private float fadeDuration = 1.0f;

    [SerializeField]
    private float maxAlpha = 1.0f;

    [SerializeField]
    private float minAlpha = 0.0f;

    /// <summary>
    /// With blinkTimes 2 and fadeDuration 1, alpha goes max, min, max, min, max over 4 seconds;
    /// with 0 it just stays at maxAlpha.
    /// </summary>
    [SerializeField]
    private int blinkTimes = 2; // 0->1->0->1

    [SerializeField]
    private TextMeshProUGUI targetText;

    private Coroutine _blinkCo;

    void Awake()
    {
        if (targetText == null)
            targetText = GetComponent<TextMeshProUGUI>();
    }

    void OnEnable()
    {
        // Re-enabling restarts the blink from the beginning.
        if (_blinkCo != null) StopCoroutine(_blinkCo);
        _blinkCo = StartCoroutine(BlinkLoop());
    }

    void OnDisable()
    {
        if (_blinkCo != null)
        {
            StopCoroutine(_blinkCo);
            _blinkCo = null;
        }
    }

    IEnumerator BlinkLoop()
    {
        if (targetText == null) yield break;

        // 先保证当前可见
        Color c = targetText.color;
        c.a = maxAlpha;
        targetText.color = c;

        // 0->1(2次) => blinkTimes=2
        for (int i = 0; i < blinkTimes; i++)
        {
            yield return FadeAlpha(maxAlpha, minAlpha);
            yield return FadeAlpha(minAlpha, maxAlpha);
        }

        // 结束保持可见
        c = targetText.color;
        c.a = maxAlpha;
        targetText.color = c;

        _blinkCo = null;
    }

    IEnumerator FadeAlpha(float from, float to)
    {
        Color color = targetText.color;
        float elapsedTime = 0f;

        // Uses scaled Time.deltaTime, so the fade stalls while timeScale is zero; with a
        // fadeDuration of zero or less the loop is skipped and alpha jumps straight to the target.
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            color.a = Mathf.Lerp(from, to, elapsedTime / fadeDuration);
            targetText.color = color;
            yield return null;
        }

        // 确保最终 alpha = to
        color.a = to;
        targetText.color = color;
    }
}
