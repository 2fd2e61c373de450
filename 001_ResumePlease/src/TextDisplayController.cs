/*
 * Reveals a list of localized labels one paragraph at a time. Start shows the first label with a
 * pulsing click indicator, and each left click appends the next label after a blank line. When the
 * last label is added, the indicator stops and both buttons appear; after that, clicks do nothing.
 * If the text, localization component or labels are missing, setup stops with an error.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;
using ResumePlease.UI.Common; 

public class TextDisplayController : MonoBehaviour
{
    public TMP_Text textComponent;
    public LocalizationTextUIComponent localizationComponent;
    public Image clickIndicator;
    public Button button1;
    public Button button2;
    
    public List<LocalizationLabel> labels;
    
    /// <summary>
    /// Index of the last label shown; 0 after Start.
    /// </summary>
    private int currentIndex = 0;
    private bool isFlashing = false;
    private bool hasReachedEnd = false;

    void Start()
    {
        if (textComponent == null || localizationComponent == null || labels == null || labels.Count == 0)
        {
            Debug.LogError("必要组件未设置！");
            return;
        }

        // 初始化隐藏UI
        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);
        clickIndicator.gameObject.SetActive(false);

        // 开始
        textComponent.text = labels[0].Value;

        StartFlashingIndicator();
    }

    void Update()
    {
        if (InputCompat.LeftClickDown())
        {
            ShowNextLabel();
        }
    }

    void ShowNextLabel()
    {
        if (hasReachedEnd) return;

        // The index moves forward before the bounds check, so a click past the end cannot read
        // outside the list.
        currentIndex++;
        if (currentIndex < labels.Count)
        {
            string newContent = labels[currentIndex].Value;
            textComponent.text += "\n\n" + newContent; // 追加文字

            // 判断是不是最后一段
            if (currentIndex == labels.Count - 1)
            {
                hasReachedEnd = true;
                ShowFinalUI();
            }
        }
    }

    void ShowFinalUI()
    {
        StopFlashingIndicator();
        button1.gameObject.SetActive(true);
        button2.gameObject.SetActive(true);
    }

    #region 闪烁效果

    void StartFlashingIndicator()
    {
        if (clickIndicator != null && !isFlashing)
        {
            clickIndicator.gameObject.SetActive(true);
            isFlashing = true;
            StartCoroutine(FlashIndicator());
        }
    }

    void StopFlashingIndicator()
    {
        if (clickIndicator != null && isFlashing)
        {
            isFlashing = false;
            clickIndicator.gameObject.SetActive(false);
            // Stops FlashIndicator along with every other coroutine running on this component.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Each pulse raises alpha from 0 to 1 and lowers it back at one unit per second, so one full
    /// cycle takes about two seconds.
    /// </summary>
    IEnumerator FlashIndicator()
    {
        while (isFlashing)
        {
            float alpha = 0f;
            while (alpha <= 1f)
            {
                SetIndicatorAlpha(alpha);
                yield return null;
                alpha += Time.deltaTime;
            }
            // The rising loop ends just above 1, so alpha is reset to exactly 1 before fading
            // down.
            alpha = 1f;
            while (alpha >= 0f)
            {
                SetIndicatorAlpha(alpha);
                yield return null;
                alpha -= Time.deltaTime;
            }
        }
    }

    void SetIndicatorAlpha(float alpha)
    {
        if (clickIndicator != null)
        {
            Color color = clickIndicator.color;
            color.a = alpha;
            clickIndicator.color = color;
        }
    }

    #endregion
}
