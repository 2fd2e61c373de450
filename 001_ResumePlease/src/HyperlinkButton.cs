/*
 * Opens the configured web address from a button click, and does nothing when the address is
 * empty.
 */
using UnityEngine;

public class HyperlinkButton : MonoBehaviour
{
    public string url = "https://example.com"; // 默認的連結（可以通過Inspector手動設置）

    // 此方法將被按鈕的OnClick事件調用
    public void OpenWebPage()
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url); // 打開指定的網址
        }
    }
}
