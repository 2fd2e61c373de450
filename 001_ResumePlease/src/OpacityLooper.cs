using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 알파값을 fadeDuration(기본 3초) 동안 1로, 그 후 holdDuration(기본 1초) 동안 유지했다가, 다시 0으로 반복하는 스크립트
/// </summary>
[RequireComponent(typeof(Image))]
public class OpacityLooper : MonoBehaviour
{
    public float fadeDuration = 3f;
    public float holdDuration = 1f;

    private Image targetGraphic;

    void Awake()
    {
        targetGraphic = GetComponent<Image>();
    }

    void OnEnable()
    {
        StartCoroutine(OpacityLoop());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator OpacityLoop()
    {
        while (true)
        {
            // 1. 알파값을 1로 fadeDuration 동안 변경
            yield return StartCoroutine(FadeTo(1f, fadeDuration));
            // 2. 1 상태로 holdDuration 동안 유지
            yield return new WaitForSeconds(holdDuration);
            // 3. 알파값을 0으로 fadeDuration 동안 변경
            yield return StartCoroutine(FadeTo(0f, fadeDuration));
            // 4. 0 상태로 holdDuration 동안 유지
            yield return new WaitForSeconds(holdDuration);
        }
    }

    private IEnumerator FadeTo(float targetAlpha, float duration)
    {
        float startAlpha = targetGraphic.color.a;
        float timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            float newAlpha = Mathf.Lerp(startAlpha, targetAlpha, timer / duration);
            Color col = targetGraphic.color;
            col.a = newAlpha;
            targetGraphic.color = col;
            yield return null;
        }

        // 마지막에 정확히 targetAlpha 적용
        Color colFinal = targetGraphic.color;
        colFinal.a = targetAlpha;
        targetGraphic.color = colFinal;
    }
}
