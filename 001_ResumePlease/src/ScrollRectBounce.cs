/*
 * Pulls a ScrollRect's content back inside a vertical range after it is dragged past either limit.
 * Awake subscribes CalculateBounds to the "OnDormScreenStateChange" message, which recomputes the
 * upper and lower anchoredPosition limits from an item count. Update watches the content's y, and
 * when it leaves the range it starts BounceBack, which eases the content toward the crossed limit
 * each frame. The isBouncing flag keeps Update from starting a second coroutine while one is
 * running.
 */
using Basic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectBounce : MonoBehaviour
{
    public ScrollRect scrollRect;
    private RectTransform contentRect;

    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("minPosition")]
    private Vector2 upPosition;  // ScrollRect Content顶部限位anchoredPosition
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("maxPosition")]
    private Vector2 downPosition;  // ScrollRect Content底部限位anchoredPosition


     public float bounceSpeed = 2f;
    [SerializeField]
    private VerticalLayoutGroup verticalLayoutGroup;
    [SerializeField]
    private Transform contentTransformParent;
    [SerializeField]
    private int childItemCount;
    private int childItemHeightFullScreenCount = 4; // 1个是返回做菜按钮的高度，剩下的是4道食材的高度，用于判断全屏所需的高度

    private bool isBouncing;

    [SerializeField]
    void Awake()
    {
        SingletonMono<EventManager>.Instance.StartListening("OnDormScreenStateChange", CalculateBounds);
    }
    void Start()
    {
        contentRect = scrollRect.content; // content rectTransform
    }

    void OnDisable()
    {
        // Clearing the flag lets Update start a fresh bounce after re-enabling, and a BounceBack
        // loop that is still running exits at its next check.
        isBouncing = false;
    }

    void Update()
    {
        if (!isBouncing)
        {
            if (contentRect.anchoredPosition.y < upPosition.y ||
                contentRect.anchoredPosition.y > downPosition.y)
            {
                isBouncing = true;
                StartCoroutine(BounceBack());
            }
        }
    }

    private void CalculateBounds(Dictionary<string, object> message)
    {

        // The message must carry a boxed int under "itemCount"; a missing key or another boxed
        // type throws here.
        int itemCount = (int)message["itemCount"];
        Debug.Log("is calculating");
        childItemCount = contentTransformParent.childCount; // 子物体数量
        foreach(Transform item in contentTransformParent)
        {
            Debug.Log(item.name);
        }

        upPosition = new Vector2(0, 0);
        // Lists shorter than childItemHeightFullScreenCount fit without scrolling, so both limits
        // sit at zero. Otherwise the lower limit grows by one spacing per extra item: 6 items with
        // spacing 30 give a lower limit of y = 60.
        if (childItemHeightFullScreenCount>itemCount)
        {
            downPosition = new Vector2(0, 0);
        }
        else
        {
            downPosition = new Vector2(0, (itemCount - childItemHeightFullScreenCount) * verticalLayoutGroup.spacing);

        }
    }
    private IEnumerator BounceBack()
    {
        while (isBouncing)
        {
            if (contentRect.anchoredPosition.y < upPosition.y)
            {
                // Lerp with t = deltaTime * bounceSpeed closes a fixed share of the remaining gap
                // each frame, about 3% at 60 fps with the default speed of 2, which gives an
                // ease-out.
                contentRect.anchoredPosition = Vector2.Lerp(contentRect.anchoredPosition, upPosition, Time.deltaTime * bounceSpeed);
            }
            else if (contentRect.anchoredPosition.y > downPosition.y)
            {
                contentRect.anchoredPosition = Vector2.Lerp(contentRect.anchoredPosition, downPosition, Time.deltaTime * bounceSpeed);
            }

            // Within 0.1 units of either limit the content is snapped onto a limit and the loop
            // ends, clearing isBouncing so Update can detect the next overshoot.
            if (Vector2.Distance(contentRect.anchoredPosition, upPosition) < 0.1f || Vector2.Distance(contentRect.anchoredPosition, downPosition) < 0.1f)
            {
                contentRect.anchoredPosition = contentRect.anchoredPosition.y < upPosition.y ? upPosition : downPosition;
                isBouncing = false;
            }
            yield return null;
        }
    }
}
