/*
 * While a pointer is held down on an interactable Button, shows the target and background objects
 * and jitters shakeTarget around its saved anchored position with Perlin noise each frame. Pointer
 * up, pointer exit and disabling all hide those objects and put the position back.
 */
using ResumePlease.Interview.Document.Bhv;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ElectricShockToggle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [Header("Shake Target (UI)")]
    public RectTransform shakeTarget;
    public GameObject target;
    public GameObject background;

    [Header("Effect")]
    public float maxShakePixels = 10f;
    public float jitterFrequency = 15f;

    private bool isPressed;
    /// <summary>
    /// Captured in Awake and again in OnEnable; Restore always returns shakeTarget here.
    /// </summary>
    private Vector2 baseAnchoredPos;
    private Button _button;

    void Awake()
    {
        if (!shakeTarget)
        {
            shakeTarget = GetComponent<RectTransform>();
        }

        if (shakeTarget)
        {
            baseAnchoredPos = shakeTarget.anchoredPosition;
        }

        _button = GetComponent<Button>();
    }

    void OnEnable()
    {
        if (shakeTarget)
        {
            baseAnchoredPos = shakeTarget.anchoredPosition;
        }
        Restore();
    }

    void Update()
    {
        if (!isPressed || !shakeTarget) return;

        // Uses unscaled time so the shake continues when Time.timeScale is 0. The two noise calls
        // sample separate lines with fixed offsets so x and y move independently; each result is
        // remapped from 0..1 to −1..1.
        float t = Time.unscaledTime * jitterFrequency;
        float nx = (Mathf.PerlinNoise(t, 0.123f) - 0.5f) * 2f;
        float ny = (Mathf.PerlinNoise(0.456f, t) - 0.5f) * 2f;

        Vector2 offset = new Vector2(nx, ny);
        // Caps the diagonal length. Example: noise (1, 1) × 10 has length ≈ 14.1 and is scaled
        // down to 10.
        offset = Vector2.ClampMagnitude(offset * maxShakePixels, maxShakePixels);

        shakeTarget.anchoredPosition = baseAnchoredPos + offset;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Requires a Button on this object; a press on a non-interactable button does nothing,
        // while release and exit always clean up.
        if (!_button.interactable)
        {
            return;
        }
        if (target)
        {
            target.SetActive(true);
            
        }
        if (background)
        {
            background.SetActive(true);
            
        }
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (target)
        {
            target.SetActive(false);
            
        }
        if (background)
        {
            background.SetActive(false);
            
        }
        isPressed = false;
        Restore();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (target)
        {
            target.SetActive(false);
        }
        if (background)
        {
            background.SetActive(false);
        }
        isPressed = false;
        Restore();
    }

    private void OnDisable()
    {
        if (target)
        {
            target.SetActive(false);
        }
        if (background)
        {
            background.SetActive(false);
        }
        isPressed = false;
        Restore();
    }

    private void Restore()
    {
        if (!shakeTarget) return;
        shakeTarget.anchoredPosition = baseAnchoredPos;
    }
}
