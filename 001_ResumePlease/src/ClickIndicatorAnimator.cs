/*
 * Bobs an Image up and down around its starting local position and fades its alpha in step with
 * the motion. A coroutine does the work; it starts on enable and stops on disable. The offset and
 * the alpha both come from the same sine value, so the image is fully opaque at the top of its
 * swing and transparent at the bottom.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ClickIndicatorAnimator : MonoBehaviour
{
    public float moveAmplitude = 6f;//上下移动幅度
    public float cycleSpeed = 2f;//循环速度
    private Image indicatorImage;
    private Vector3 initialPosition; // 声明初始位置

    void Awake()
    {
        indicatorImage = GetComponent<Image>();
        initialPosition = transform.localPosition; // 记录起始位置
    }

    void OnEnable()
    {
        StartCoroutine(AnimateSynchronized());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator AnimateSynchronized()
    {
        float time = 0f;
        while (true)
        {
            // cycleSpeed scales elapsed seconds into the sine phase, so at 2 one full up-and-down
            // cycle takes about 3.14 seconds.
            time += Time.deltaTime * cycleSpeed;

            // 生成标准化运动值（-1 到 1）
            float normalizedMove = Mathf.Sin(time);

            // 垂直移动计算
            float yOffset = normalizedMove * moveAmplitude;
            transform.localPosition = initialPosition + new Vector3(0, yOffset, 0);

            // 同步透明度（0到1之间循环）
            float alpha = (1 + normalizedMove) * 0.5f;
            SetAlpha(alpha);

            yield return null;
        }
    }

    private void SetAlpha(float alpha)
    {
        if (indicatorImage != null)
        {
            Color c = indicatorImage.color;
            c.a = alpha;
            indicatorImage.color = c;
        }
    }
}
