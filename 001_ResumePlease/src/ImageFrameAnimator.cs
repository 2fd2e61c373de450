/*
 * Cycles an Image through a sprite list forever, using a coroutine started in Start that waits
 * 1/frameRate seconds between frames. At the default rate of 3, the sprite changes about every
 * 0.33 s. The modulo sends currentIndex back to 0 after the last frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFrameAnimator : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>(); // 帧动画序列
    public float frameRate = 3f; // 帧率（每秒切换次数）
    private int currentIndex = 0;
    private Image targetImage;

    void Start()
    {
        targetImage = GetComponent<Image>();
        StartCoroutine(PlayFrameAnimation());
    }

    private IEnumerator PlayFrameAnimation()
    {
        float delay = 1f / frameRate;

        while (true)
        {
            targetImage.sprite = frames[currentIndex];
            currentIndex = (currentIndex + 1) % frames.Count; // 循环索引
            yield return new WaitForSeconds(delay);
        }
    }
}
