/*
 * Shows the story text one paragraph at a time with fades, then a popup whose button loads the
 * next scene. The isFading flag makes ContinueButtonClicked ignore clicks until a fade finishes.
 * Clicking on any paragraph but the last fades it out, and FadeOutText then advances the index and
 * starts FadeInText for the next paragraph. Clicking on the last paragraph opens the popup instead
 * of fading.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingSceneControl : MonoBehaviour
{
    // 定義 UI 上的文字元件，用來顯示 "故事" 文字
    public TMP_Text textElement;

    // 彈出視窗上的文字元件
    public TMP_Text popupText;

    // 定義 "繼續" 按鈕，讓玩家點擊進入下一步
    public GameObject continueButton;

    // 定義遊戲故事分割的字串陣列，用來逐段顯示
    public string[] textChunks;  // 每個字串就是一個完整的段落

    // 指定下一個場景的索引，當遊戲故事結束時，場景切換到此索引的場景
    public int nextSceneIndex = 0;

    // 當前顯示的段落索引
    private int currentChunkIndex = 0;

    // 判斷當前是否處於淡入淡出效果進行中
    private bool isFading = false;

    public Image PopupBackground;
    public string[] popupTexts;

    public GameObject continueButtonforPopup;


    private void Start()
    {
        // 遊戲開始時執行淡入效果來顯示第一段文字
        StartCoroutine(FadeInText());

        // 禁用（隱藏）彈出背景
        PopupBackground.gameObject.SetActive(false);
        continueButtonforPopup.SetActive(false);

    }

    public void ContinueButtonClicked()
    {
        // 如果當前不是正在淡入淡出，且段落索引小於段落總數
        if (!isFading && currentChunkIndex < textChunks.Length - 1)
        {
            // 啟動文字淡出效果
            StartCoroutine(FadeOutText());
        }
        else if (!isFading && currentChunkIndex >= textChunks.Length - 1)
        {
            // 顯示彈出的背景元素
            PopupBackground.gameObject.SetActive(true);
            continueButtonforPopup.SetActive(true);
        }
    }

    // 淡入效果的協程，讓文字慢慢出現
    private IEnumerator FadeInText()
    {
        isFading = true;

        // 顯示當前段落文字
        textElement.text = textChunks[currentChunkIndex];

        // 設定初始透明度為 0，讓文字開始時是透明的
        textElement.alpha = 0;

        // 當前段落顯示時，顯示 "繼續" 按鈕
        continueButton.SetActive(true);

        // 透過漸變的方式讓文字顯示
        while (textElement.alpha < 1)
        {
            // Alpha rises by the frame time, so the fade takes about one second of scaled time.
            textElement.alpha += Time.deltaTime;
            yield return null;
        }

        // Continue clicks are accepted again only from this point.
        isFading = false;

        continueButton.SetActive(true); // 顯示繼續按鈕
    }

    public void HandlePopupButtonClicked()
    {
        // 切換到下一個場景
        SceneManager.LoadScene(nextSceneIndex);
    }

    // 淡出效果的協程，讓文字逐漸消失
    private IEnumerator FadeOutText()
    {
        isFading = true;

        // 逐漸讓文字透明
        while (textElement.alpha > 0)
        {
            // Falls at the same rate as the fade-in, reaching full transparency in about one
            // second.
            textElement.alpha -= Time.deltaTime;
            yield return null;
        }

        currentChunkIndex++;

        // 顯示下一段傳遞的文字
        Debug.Log("Next chunk index: " + currentChunkIndex);
        if (currentChunkIndex < textChunks.Length)
        {
            // 如果還有段落，顯示下一段文字
            StartCoroutine(FadeInText());
        }
        else
        {
            // 如果段落都已經顯示完，切換到下一個場景
            Debug.Log("No more text chunks. Transitioning to next scene.");
            SceneManager.LoadScene(nextSceneIndex);
        }
    }

}
