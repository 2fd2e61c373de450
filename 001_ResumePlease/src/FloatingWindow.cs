/*
 * Shows tooltip only after the pointer has stayed over this element for hoverTime seconds, and
 * hides it and resets the timer as soon as the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject tooltip;       // 弹出的浮窗

    public bool isHovering;
    public float timer;
    public float hoverTime = 2.0f; 

    void Start()
    {
        // tooltip must be assigned; Start uses it without a check.
        tooltip.SetActive(false);
    }
    void Update()
    {
        if (isHovering)
        {
            // The timer keeps growing while hovering, so ShowTooltip is called on every frame
            // after the threshold.
            timer += Time.deltaTime;
            if (timer >= hoverTime)
            {
                ShowTooltip();
            }
        }
        else
        {
            // Runs every frame while not hovering, so the tooltip stays hidden.
            timer = 0;
            HideTooltip();
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
    }
    void ShowTooltip()
    {
        tooltip.SetActive(true);
    }
    void HideTooltip()
    {
        if (tooltip)
        {
            tooltip.SetActive(false);
        }
    }
}
