/*
 * Animates a TMP text from its current number to a target over a set duration, using unscaled time
 * so it keeps moving while the game is paused. SetTargetValue restarts the interpolation from
 * whatever value is showing, Update advances it each frame, and Refresh writes the formatted
 * value.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 数字滚动显示：文本在duration内从当前值滚动到目标值（SetTargetValue，或预制体里配置的targetValue）
/// </summary>
public class NumberScroller : MonoBehaviour
{
    [SerializeField] private TMP_Text text;
    [SerializeField] private float duration = 0.5f;
    [SerializeField] private string format = "0";
    [SerializeField] private float currentValue;
    [SerializeField] private float targetValue;

    private float _startValue;
    private float _elapsed;

    private void Awake()
    {
        if (text == null)
        {
            text = GetComponent<TMP_Text>();
        }

        // Without this, a prefab whose serialized targetValue differs from currentValue would
        // interpolate from 0 rather than from the serialized start value.
        _startValue = currentValue;
        Refresh();
    }

    public void SetTargetValue(float value)
    {
        _startValue = currentValue;
        targetValue = value;
        _elapsed = 0f;
    }

    public void SkipToFinalValue()
    {
        currentValue = targetValue;
        Refresh();
    }

    private void Update()
    {
        if (currentValue == targetValue)
        {
            return;
        }

        _elapsed += Time.unscaledDeltaTime;
        currentValue = _elapsed >= duration ? targetValue : Mathf.Lerp(_startValue, targetValue, _elapsed / duration);
        Refresh();
    }

    private void Refresh()
    {
        if (text != null)
        {
            text.text = currentValue.ToString(format);
        }
    }
}
