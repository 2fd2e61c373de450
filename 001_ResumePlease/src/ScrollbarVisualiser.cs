/*
 * Keeps a dot marker lined up with a scrollbar handle, moving it only along the track's axis and
 * keeping it inside the track. The position is recomputed in Awake, OnEnable, every LateUpdate and
 * on size changes, so the dot follows dragging, scrolling and layout changes alike.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarVisualiser : MonoBehaviour
{
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private RectTransform trackRect;
    [SerializeField] private RectTransform handleRect;
    [SerializeField] private RectTransform dotRect;

    private void Awake()
    {
        if (scrollbar == null)
        {
            scrollbar = GetComponent<Scrollbar>();
        }

        RefreshDotPosition();
    }

    private void OnEnable()
    {
        RefreshDotPosition();
    }

    private void LateUpdate()
    {
        RefreshDotPosition();
    }

    private void OnRectTransformDimensionsChange()
    {
        RefreshDotPosition();
    }

    public void RefreshDotPosition()
    {
        if (scrollbar == null || trackRect == null || handleRect == null || dotRect == null)
        {
            return;
        }

        // 確保 Dot 與 Handle 在同一個軌道座標系統中
        if (dotRect.parent != trackRect)
        {
            dotRect.SetParent(trackRect, false);
        }

        // Centered anchors and pivot make anchoredPosition an offset from the track's center,
        // which matches the symmetric clamp range below.
        dotRect.anchorMin = new Vector2(0.5f, 0.5f);
        dotRect.anchorMax = new Vector2(0.5f, 0.5f);
        dotRect.pivot = new Vector2(0.5f, 0.5f);

        // Handle 中心點的 world 座標
        Vector3 handleWorldCenter = handleRect.TransformPoint(handleRect.rect.center);

        // 轉到 track local space
        Vector3 localPoint = trackRect.InverseTransformPoint(handleWorldCenter);

        Vector2 newAnchoredPos = dotRect.anchoredPosition;

        switch (scrollbar.direction)
        {
            case Scrollbar.Direction.LeftToRight:
            case Scrollbar.Direction.RightToLeft:
                {
                    // Example: a track 200 wide and a dot 20 wide give a range of -90 to 90, so
                    // the dot's edge never passes the track's edge.
                    float minX = -trackRect.rect.width * 0.5f + dotRect.rect.width * 0.5f;
                    float maxX = trackRect.rect.width * 0.5f - dotRect.rect.width * 0.5f;
                    float clampedX = Mathf.Clamp(localPoint.x, minX, maxX);
                    // The cross axis is pinned to 0 so the dot stays on the track's center line.
                    newAnchoredPos = new Vector2(clampedX, 0f);
                    break;
                }

            case Scrollbar.Direction.BottomToTop:
            case Scrollbar.Direction.TopToBottom:
                {
                    float minY = -trackRect.rect.height * 0.5f + dotRect.rect.height * 0.5f;
                    float maxY = trackRect.rect.height * 0.5f - dotRect.rect.height * 0.5f;
                    float clampedY = Mathf.Clamp(localPoint.y, minY, maxY);
                    newAnchoredPos = new Vector2(0f, clampedY);
                    break;
                }
        }

        dotRect.anchoredPosition = newAnchoredPos;
    }
}
