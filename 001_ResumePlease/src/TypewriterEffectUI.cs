/*
 * Types text into the TextMeshProUGUI on the same object one character at a time, at
 * charsPerSecond, with an optional sound for each character. On enable it waits one frame and then
 * replays whatever text the component holds by then. PlayText cancels any typing in progress
 * before starting; StopTyping halts it, and ShowFullText jumps to the whole string. IsTyping is
 * true while typing runs, and onComplete fires only after a complete run.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.UI.Common;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using GardeRen4unity;

public class TypewriterEffectUI : MonoBehaviour
{
    [Header("Settings")]
    public float charsPerSecond = 30f;
    public bool playSoundPerChar = true;
    public bool playOnEnableIfHasText = true;

    private TextMeshProUGUI textComponent;
    private string currentFullText = "";
    private MonoBehaviour localizationComponent;
    private Coroutine typingCoroutine;

    public bool IsTyping { get; private set; }

    private void Awake()
    {
        textComponent = GetComponent<TextMeshProUGUI>();

        GetComponent("LocalizationTextUIComponent");
        
        if (textComponent == null)
        {
            Debug.LogError("[Typemachine] TextMeshProUGUI not found on this GameObject.", this);
            return;
        }
    }

    private void OnEnable()
    {
        if (!playOnEnableIfHasText) return;

        // The one-frame wait lets text assigned during the enable frame be included before typing
        // begins.
        StartCoroutine(PlayFromLocalizationNextFrame());
    }

    public void PlayText(string fullText, System.Action onComplete = null)
    {
        if (textComponent == null) return;

        // Stopping first ensures that only one coroutine ever writes to the text.
        StopTyping();

        // Stored so that ShowFullText can show the whole string after an interrupted run.
        currentFullText = fullText;
        typingCoroutine = StartCoroutine(TypeText(fullText, onComplete));
    }

    public void StopTyping()
    {
        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
            typingCoroutine = null;
        }
        IsTyping = false;
    }

    public void ShowFullText()
    {
        StopTyping();
        if (textComponent != null)
            textComponent.text = currentFullText;
    }

    public void SetSpeed(float cps)
    {
        // The lower bound of 0.001 keeps the delay from dividing by zero.
        charsPerSecond = Mathf.Max(0.001f, cps);
    }

    private IEnumerator PlayFromLocalizationNextFrame()
    {
        yield return null;

        if (textComponent == null) yield break;

        string fullText = textComponent.text;
        if (string.IsNullOrEmpty(fullText)) yield break;

        PlayText(fullText);
    }

    private IEnumerator TypeText(string fullText, System.Action onComplete)
    {
        // For empty or null text it returns at once, without setting IsTyping or calling
        // onComplete.
        if (textComponent == null || string.IsNullOrEmpty(fullText))
            yield break;

        IsTyping = true;

        // Example: 30 characters per second gives a delay of about 0.033 s. Because every
        // character waits, no more than one character appears per frame.
        float delay = 1f / Mathf.Max(charsPerSecond, 0.001f);
        textComponent.text = "";

        int i = 0;
        while (i < fullText.Length)
        {
            char c = fullText[i];

            // A tag is added whole and without a wait, so markup is never half-written. For
            // example, "<b>Hi</b>" takes only two visible steps.
            if (c == '<') // rich text tag
            {
                int tagEnd = fullText.IndexOf('>', i);
                if (tagEnd >= 0)
                {
                    string tag = fullText.Substring(i, tagEnd - i + 1);
                    textComponent.text += tag;   // 直接加上
                    i = tagEnd + 1;
                    continue; // 不 yield
                }
                else
                {
                    // 没找到 '>', 把 '<' 当普通字符
                    textComponent.text += c;
                    i++;
                    yield return new WaitForSeconds(delay);
                }
            }
            else
            {
                // 检查 surrogate pair
                if (char.IsHighSurrogate(c) && i + 1 < fullText.Length && char.IsLowSurrogate(fullText[i + 1]))
                {
                    textComponent.text += c;
                    textComponent.text += fullText[i + 1];
                    i += 2;
                }
                else
                {
                    textComponent.text += c;
                    i++;
                }

                // 播放音效
                if (playSoundPerChar && GameAudioManager.Instance != null)
                    GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                
                yield return new WaitForSeconds(delay);
            }
        }

        IsTyping = false;
        onComplete?.Invoke();
    }
}
