/*
 * Two-step screen: the phone canvas shows first, Continue reveals the second image and the
 * Complete button, and Complete loads the scene at build index nextSceneIndex. Clicking Continue
 * again only re-shows the same objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ImageSwitcher : MonoBehaviour
{
    // 存放手機與下一個正方形圖片的引用
    public Canvas phone; // 手機的 Canvas
    public Image image2; // 下一個正方形圖片

    // 按鈕的引用
    public Button continueButton; // 繼續按鈕
    public Button completeButton; // 完成按鈕

    public int nextSceneIndex;

    void Start()
    {
        // 初始顯示手機圖片，下一個正方形暫時不顯示
        phone.gameObject.SetActive(true);
        image2.gameObject.SetActive(false);

        // 一開始隱藏完成按鈕直到所有圖片切換完成
        completeButton.gameObject.SetActive(false);
    }

    // 點擊「繼續」按鈕時觸發
    public void ContinueButtonClicked()
    {
        // 顯示正方形圖片
        image2.gameObject.SetActive(true);

        // 顯示完成按鈕
        completeButton.gameObject.SetActive(true);
    }

    public void CompleteButtonClicked()
    {
        // 切換到下一個場景
        SceneManager.LoadScene(nextSceneIndex);
    }

}
