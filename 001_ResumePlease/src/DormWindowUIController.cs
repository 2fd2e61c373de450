/*
 * Hides itself at startup; a window click zeroes the moving object's horizontal position, then
 * raises the dorm change event with no payload.
 */
using UnityEngine;
using Basic;
using Vector2 = UnityEngine.Vector2;

public class DormWindowUIController : MonoBehaviour
{
    [SerializeField]
    private RectTransform movingObject;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void OnClickWindow()
    {
        if (movingObject != null)
        {
            // Only x is reset and y is kept, so (150, -40) becomes (0, -40).
            Vector2 temp = new Vector2(0, movingObject.anchoredPosition.y);
            movingObject.anchoredPosition = temp;
        }
        SingletonMono<EventManager>.Instance.TriggerEvent("DormChangeFromWindowToScene", null);
    }
}
