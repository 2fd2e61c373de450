/*
 * Counts a TMP label up to targetValue over duration seconds with a ticking sound, then activates
 * next. OnEnable starts ScrollNumber and schedules Next half a second after the count's nominal
 * end.
 */
using System.Collections;
using GardeRen4unity;
using TMPro;
using UnityEngine;

public class TestNumber : MonoBehaviour
{
    public TextMeshProUGUI numberText;
    public int targetValue = 25; // 目标数字
    public float duration = 2f;  // 动画持续时间
    public float audioInterval = 0.1f; // 音效播放间隔
    public float startValue = 0;
    public GameObject next;
    private void OnEnable()
    {
        // 调用协程
        StartCoroutine(ScrollNumber(targetValue, duration, audioInterval));
        Invoke(nameof(Next), duration + 0.5f);
    }

    IEnumerator ScrollNumber(float target, float duration, float audioInterval)
    {
        float elapsedTime = 0f;
        float nextAudioTime = 0f;

        while (elapsedTime < duration)
        {
            // 计算临时数值
            float currentValue = Mathf.Lerp(startValue, target + 1, elapsedTime / duration);
            // Lerping to target + 1 and flooring lets the last whole number appear before time
            // runs out. From 0 to 25 over 2 s, the label shows 13 at 1 s, and 25 holds only for
            // the last 1/26 of the run.
            numberText.text = Mathf.FloorToInt(currentValue).ToString();

            // 按时间间隔播放音效
            if (elapsedTime > nextAudioTime)
            {
                // A sound plays each time elapsed time passes the next multiple of audioInterval,
                // at most once per frame.
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Settle_SelectedField);
                nextAudioTime += audioInterval;
            }

            elapsedTime += Time.deltaTime;
            yield return null;
            numberText.text = Mathf.FloorToInt(currentValue).ToString() + "p";
        }
        numberText.text = Mathf.FloorToInt(target).ToString() + "p";
    }
    private void Next()
    {
        next.SetActive(true);
    }
}
