/*
 * Draws a scrolling synthetic heartbeat trace into a Texture2D shown by a RawImage. One coroutine
 * appends a sample to a queue on each step, computed from heartRate, scrollSpeed and a piecewise
 * wave shape. Another coroutine copies the newest textureWidth samples into pixelBuffer and
 * redraws the whole texture. Each redraw clears to backgroundColor, maps every sample to a row
 * with ValueToPixel and joins neighbouring columns with thick Bresenham segments. A heartRate of
 * zero produces a flat line at mid height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ECGDisplay : MonoBehaviour
{
    [Header("显示设置")]
    public Vector2 displaySize = new Vector2(512, 128);
    public Color lineColor = Color.green;
    public Color backgroundColor = Color.black;
    [Range(1, 5)]
    public int lineThickness = 2;

    [Header("心电图参数")]
    [Range(0, 180)]
    public int heartRate = 72;
    [Range(0.1f, 1f)]
    public float amplitude = 0.6f;
    [Range(0.5f, 10f)]
    public float scrollSpeed = 3f;

    [Header("波形质量")]
    public int textureWidth = 512;   // 波形宽度
    public int textureHeight = 128;  // 波形高度

    private Texture2D texture;
    private RawImage rawImage;
    /// <summary>
    /// Holds up to textureWidth * 2 samples; the oldest value is dropped whenever that limit is
    /// passed.
    /// </summary>
    private Queue<float> ecgQueue;
    private float lastECGTime;
    private float lastRenderTime;
    private const float ECG_SAMPLE_RATE = 200f;

    // 优化：使用缓存数组
    private float[] pixelBuffer;
    /// <summary>
    /// One Color32 per texel, row-major from the bottom row; this is the layout SetPixels32
    /// expects.
    /// </summary>
    private Color32[] _pixels;

    void Start()
    {
        InitializeECG();
        StartCoroutine(ECGGeneration());
        StartCoroutine(ECGRendering());
    }

    void InitializeECG()
    {
        // 创建高清晰度纹理
        texture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
        // Point filtering keeps the one-pixel trace sharp; Clamp stops the edges from sampling the
        // opposite side.
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;

        // 设置RawImage
        rawImage = GetComponent<RawImage>();
        if (rawImage == null)
        {
            rawImage = gameObject.AddComponent<RawImage>();
        }
        rawImage.texture = texture;

        // 设置尺寸
        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            rectTransform.sizeDelta = displaySize;
        }

        // 预分配缓冲区
        ecgQueue = new Queue<float>(textureWidth * 2);
        pixelBuffer = new float[textureWidth];
        _pixels = new Color32[textureWidth * textureHeight];

        // 填充初始数据
        for (int i = 0; i < textureWidth; i++)
        {
            ecgQueue.Enqueue(0);
            pixelBuffer[i] = 0;
        }

        // 初始渲染
        RenderECG();
    }

    IEnumerator ECGGeneration()
    {
        float time = 0f;
        float sampleInterval = 1f / 200f;

        while (true)
        {
            float newValue;

            if (heartRate <= 0)
            {
                newValue = 0f;
            }
            else
            {
                float beatInterval = 60f / heartRate;
                // Position inside the current beat as a fraction from 0 to 1. Example: at 72 bpm a
                // beat lasts 60/72 ≈ 0.833 s of wave time, so time 1.0 gives 0.167/0.833 ≈ 0.2,
                // which falls in the P-wave segment.
                float normalizedTime = (time % beatInterval) / beatInterval;
                float waveValue = GenerateECGWave(normalizedTime);
                newValue = waveValue * amplitude;
            }

            // 线程安全入队
            lock (ecgQueue)
            {
                ecgQueue.Enqueue(newValue);
                if (ecgQueue.Count > textureWidth * 2)
                {
                    ecgQueue.Dequeue();
                }
            }

            // Wave time advances by the sample interval times scrollSpeed. At scrollSpeed 3 each
            // sample covers 0.015 s of wave, which compresses beats horizontally. Because the
            // coroutine yields once per loop, at most one sample is added per resume.
            time += sampleInterval * scrollSpeed;
            yield return new WaitForSeconds(sampleInterval);
        }
    }

    IEnumerator ECGRendering()
    {
        while (true)
        {
            UpdatePixelBuffer();
            RenderECG();

            // 优化：使用更高效的帧率控制
            // 只有在需要滚动时才需要高频渲染
            float targetFPS = 60f;
            // Redraw interval shrinks once scrollSpeed passes 2. Example: at scrollSpeed 3 the
            // interval is 1/(60 × 1.5) ≈ 0.011 s; at 2 or below it stays 1/60 s.
            float frameTime = 1f / (targetFPS * Mathf.Max(1f, scrollSpeed * 0.5f));

            yield return new WaitForSeconds(frameTime);
        }
    }

    void UpdatePixelBuffer()
    {
        lock (ecgQueue)
        {
            // With fewer than textureWidth samples the previous buffer is kept.
            if (ecgQueue.Count < textureWidth)
            {
                return;
            }

            // 优化：使用缓存的数组复制
            float[] tempArray = ecgQueue.ToArray();

            // 计算起始索引
            int startIndex = Mathf.Max(0, tempArray.Length - textureWidth);

            // 高效复制数据
            for (int i = 0; i < textureWidth; i++)
            {
                if (startIndex + i < tempArray.Length)
                {
                    pixelBuffer[i] = tempArray[startIndex + i];
                }
            }
        }
    }

    void RenderECG()
    {
        // 优化：使用预计算的像素数组
        Color32 bgColor = backgroundColor;

        // 批量填充背景
        for (int i = 0; i < _pixels.Length; i++)
        {
            _pixels[i] = bgColor;
        }

        // 高效绘制波形
        for (int x = 0; x < textureWidth - 1; x++)
        {
            float prevValue = pixelBuffer[x];
            float currentValue = pixelBuffer[x + 1];

            int prevPixelY = ValueToPixel(prevValue);
            int currentPixelY = ValueToPixel(currentValue);

            // 使用优化的线段绘制
            DrawLineFast(x, prevPixelY, x + 1, currentPixelY, _pixels);
        }

        // 一次性设置像素并应用
        texture.SetPixels32(_pixels);
        texture.Apply(false);
    }

    // 优化：快速线段绘制
    void DrawLineFast(int x1, int y1, int x2, int y2, Color32[] pixels)
    {
        // 使用整数Bresenham算法
        int dx = Mathf.Abs(x2 - x1);
        int dy = Mathf.Abs(y2 - y1);
        int sx = x1 < x2 ? 1 : -1;
        int sy = y1 < y2 ? 1 : -1;
        int err = dx - dy;

        Color32 lineCol = lineColor;

        while (true)
        {
            // 绘制垂直粗线
            for (int lt = -lineThickness; lt <= lineThickness; lt++)
            {
                int py = y1 + lt;
                if (py >= 0 && py < textureHeight)
                {
                    int pixelIndex = py * textureWidth + x1;
                    if (pixelIndex >= 0 && pixelIndex < pixels.Length)
                    {
                        pixels[pixelIndex] = lineCol;
                    }
                }
            }

            if (x1 == x2 && y1 == y2) break;

            int e2 = 2 * err;
            if (e2 > -dy)
            {
                err -= dy;
                x1 += sx;
            }
            if (e2 < dx)
            {
                err += dx;
                y1 += sy;
            }
        }
    }

    /// <summary>
    /// Maps one beat position to a value between about −0.6 and 0.6. The shape is flat, then a sine
    /// bump up to 0.2, flat, then a three-part spike: down to −0.6 at qrsPos 0.3, up to 0.6 at 0.6,
    /// and back to −0.6 at 1.0. After that comes a −0.1 plateau, a sine bump to 0.2, and a final
    /// flat stretch.
    /// </summary>
    float GenerateECGWave(float position)
    {
        float value = 0f;

        if (position < 0.15f)
        {
            value = 0f;
        }
        else if (position < 0.25f)
        {
            value = Mathf.Sin((position - 0.15f) / 0.1f * Mathf.PI) * 0.2f;
        }
        else if (position < 0.35f)
        {
            value = 0f;
        }
        else if (position < 0.5f)
        {
            float qrsPos = (position - 0.35f) / 0.15f;

            if (qrsPos < 0.3f)
            {
                value = -qrsPos * 2f;
            }
            else if (qrsPos < 0.6f)
            {
                value = -0.6f + (qrsPos - 0.3f) * 4f;
            }
            else
            {
                value = 0.6f - (qrsPos - 0.6f) * 3f;
            }
        }
        else if (position < 0.65f)
        {
            value = -0.1f;
        }
        else if (position < 0.8f)
        {
            float tPos = (position - 0.65f) / 0.15f;
            value = -0.1f + Mathf.Sin(tPos * Mathf.PI) * 0.3f;
        }
        else
        {
            value = 0f;
        }

        return value;
    }

    int ValueToPixel(float value)
    {
        // Zero maps to the middle row. Example with height 128: 0.36 → (0.86 × 128) = 110. Values
        // beyond ±0.5 clamp to row 0 or 127.
        int y = (int)((0.5f + value) * textureHeight);
        return Mathf.Clamp(y, 0, textureHeight - 1);
    }

    // 测试方法
    [ContextMenu("测试流畅滚动")]
    void TestSmoothScroll()
    {
        Debug.Log("测试流畅滚动...");
        scrollSpeed = 5f;
        heartRate = 80;
        amplitude = 0.7f;
    }

    [ContextMenu("测试平线")]
    void TestFlatLine()
    {
        heartRate = 0;
        scrollSpeed = 3f;
        amplitude = 0.6f;
        Debug.Log("测试平线滚动");
    }

    void OnValidate()
    {
        // 参数范围检查
        heartRate = Mathf.Clamp(heartRate, 0, 180);
        amplitude = Mathf.Clamp(amplitude, 0.1f, 1f);
        scrollSpeed = Mathf.Clamp(scrollSpeed, 0.5f, 10f);
        lineThickness = Mathf.Clamp(lineThickness, 1, 5);

        // 更新尺寸
        if (Application.isPlaying && rawImage != null)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                rectTransform.sizeDelta = displaySize;
            }
        }
    }
}
