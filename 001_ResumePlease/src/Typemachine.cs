/*
 * Reveals the settlement label from InterviewManager one character at a time in a TextMeshProUGUI,
 * with TMP auto-sizing between minFontSize and the starting font size. OnEnable loads the text and
 * clears the label but leaves typing off. StartTyping begins typing, after which Update adds one
 * character per interval. A left click or SkipTyping shows the whole text at once. OVER is
 * activated when SkipTyping runs while not typing, or when StartTyping finds no text.
 */
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using ResumePlease.Interview;

public class Typemachine : MonoBehaviour
{
    float timer = 0;
    string words;
    /// <summary>
    /// Compared against the timer as seconds between characters, so 0.2 reveals five per second;
    /// OnEnable raises values below 0.1.
    /// </summary>
    public float charsPerSecond = 0.2f;
    bool isActive = false;

    public TextMeshProUGUI myText;
    int currentPos = 0;
    public GameObject OVER;

    [Header("Auto Shrink")]
    public float minFontSize = 18f;
    private float originalFontSize;

    // 公开方法：检查是否正在打字
    public bool IsTyping()
    {
        return isActive;
    }
    public void SkipTyping()
    {
        if (isActive)
        {
            // 直接设置完整文本
            myText.text = words;
            // 终止打字过程
            RefreshTextAutoSize();
            // OnFinish clears isActive, so IsTyping turns false and Update stops advancing text
            // and checking for clicks.
            OnFinish();
        }
        else
        {
            // 确保即使没有启动打字，文本也完整显示
            myText.text = words;
            RefreshTextAutoSize();
            OVER.SetActive(true);
        }
    }
    // 公开方法：启动打字效果
    public void StartTyping()
    {
        if (!isActive)
        {
            // 确保在启动时重新获取文本
            words = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
            if (!string.IsNullOrEmpty(words))
            {
                isActive = true;
                timer = 0;
                currentPos = 0;
                myText.text = "";
                RefreshTextAutoSize();
            }
            else
            {
                // 如果没有文本，直接显示OVER
                OVER.SetActive(true);
            }
        }
    }
    private void Awake()
    {
        if (myText != null)
        {
            // This size becomes the auto-size maximum, so it is captured before auto sizing starts
            // changing fontSize.
            originalFontSize = myText.fontSize;
            SetupAutoShrink();
        }

    }
    void OnEnable()
    {
        words = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;
        timer = 0;
        currentPos = 0;
        charsPerSecond = Mathf.Max(0.1f, charsPerSecond);

        if (myText != null)
        {
            if (originalFontSize <= 0f)
            {
                originalFontSize = myText.fontSize;
            }

            SetupAutoShrink();
        }
        myText.text = "";
        RefreshTextAutoSize();

        // 不要自动启动，等待外部调用
        isActive = false;
    }

    private void Update()
    {

        OnStartWriter();
        if (isActive)
        {
            if (InputCompat.LeftClickDown())
            {
                  SkipTyping();
              }
        }
    }
    private void OnStartWriter()
    {
        if (isActive == true)
        {
            timer += Time.deltaTime;
            // The timer is reset rather than reduced, so at most one character appears per frame
            // and leftover time is dropped.
            if (timer >= charsPerSecond)
            {
                timer = 0;
                currentPos++;
                currentPos = Mathf.Min(currentPos, words.Length);
                myText.text = words.Substring(0, currentPos);
                RefreshTextAutoSize();
                if (currentPos >= words.Length)
                {
                    OnFinish();
                }
            }
        }
    }
    void OnFinish()
    {
        isActive = false;
        timer = 0;
        currentPos = 0;

    }

    private void SetupAutoShrink()
    {
        if (myText == null)
        {
            return;
        }

        myText.enableAutoSizing = true;
        myText.fontSizeMax = originalFontSize;
        myText.fontSizeMin = minFontSize;
    }

    private void RefreshTextAutoSize()
    {
        if (myText == null)
        {
            return;
        }

        // Forcing a mesh update makes TMP recompute the auto-sized font for the new text within
        // this frame.
        myText.ForceMeshUpdate();
    }
}
