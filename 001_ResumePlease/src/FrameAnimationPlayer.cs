/*
 * Steps an Image through a sprite array at frameRate from Update, either forward or in reverse,
 * and either looping or playing once. _idx holds the next frame to show and _timer holds the time
 * left over since the last step. ResetAnimationInternal shows the first frame at once and points
 * _idx one step past it. A one-shot run disables the component when _idx runs off either end and
 * then calls the callback given to Play; looping runs drop that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FrameAnimationPlayer : MonoBehaviour
{
    [SerializeField]
    private Image targetImage; // 目标图像
    [SerializeField]
    private Sprite[] frames; // 存储动画帧的数组
    [SerializeField]
    private float frameRate = 12; // 每秒动画帧数
    [SerializeField]
    private bool loop; // 是否循环
    [SerializeField]
    private bool reverse;
    public bool Reverse { get => reverse; set => reverse = value; }
    private int _idx;
    private float _timer;
    private Action _onComplete;

    private void Awake()
    {
        if (!targetImage) targetImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        ResetAnimationInternal();
    }

    private void Update()
    {
        if (!targetImage || frames == null || frames.Length == 0) return;
        if (!loop)
        {
            // Catches a one-shot run whose index is already past the end before any time has
            // accrued; for example, a one-frame array leaves _idx at 1 after a reset, or at -1 in
            // reverse.
            if ((!reverse && _idx >= frames.Length) || (reverse && _idx < 0))
            {
                enabled = false;
                _onComplete?.Invoke();
                return;
            }
        }

        // The clamp avoids dividing by zero when frameRate is 0; at 12 fps the interval is about
        // 0.083 s.
        float interval = 1f / Mathf.Max(frameRate, 0.0001f);
        _timer += Time.deltaTime;

        // The loop catches up after a long frame: a 0.2 s frame at 12 fps advances two sprites and
        // carries about 0.033 s over to the next Update.
        while (_timer >= interval)
        {
            _timer -= interval;
            if (loop)
            {
                if (!reverse)
                {
                    if (_idx >= frames.Length) _idx = 0;
                    targetImage.sprite = frames[_idx];
                    _idx++;
                    if (_idx >= frames.Length) _idx = 0;
                }
                else
                {
                    if (_idx < 0) _idx = frames.Length - 1;     // вверх циклической петли
                    targetImage.sprite = frames[_idx];
                    _idx--;
                    if (_idx < 0) _idx = frames.Length - 1;     // вниз циклической петли
                }
            }
            else
            {
                if (!reverse)
                {
                    if (_idx >= frames.Length) return;
                    targetImage.sprite = frames[_idx];
                    _idx++;
                    if (_idx >= frames.Length)
                    {
                        enabled = false;                        // one-shot CLOSE
                        _onComplete?.Invoke();
                        return;
                    }
                }
                else
                {
                    if (_idx < 0) return;
                    targetImage.sprite = frames[_idx];
                    _idx--;
                    if (_idx < 0)
                    {
                        enabled = false;                        // one-shot END
                        _onComplete?.Invoke();
                        return;
                    }
                }
            }

        }
    }

    public void ResetAnimationInternal()
    {
        _timer = 0f;
        if (targetImage && frames != null && frames.Length > 0)
        {
            if (!reverse)
            {
                targetImage.sprite = frames[0];
                // The first frame is already on screen, so the next step shows frame 1; in reverse
                // with 5 frames, frame 4 is shown first and the next step shows frame 3.
                _idx = 1;
            }
            else
            {
                targetImage.sprite = frames[^1];
                _idx = frames.Length - 2;
            }
        }
        else _idx = 0;
    }

    public void Play(bool reset = true, Action onComplete = null)
    {
        // If the component was disabled, setting enabled below runs OnEnable, which resets the
        // frames even when reset is false.
        if (reset) ResetAnimationInternal();
        else _timer = 0f;
        _onComplete = loop ? null : onComplete;
        enabled = true;
    }
}
