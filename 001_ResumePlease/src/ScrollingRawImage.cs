using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RawImage의 UV를 x, y 방향으로 지정 속도만큼 계속 스크롤하는 스크립트
/// </summary>
[RequireComponent(typeof(RawImage))]
public class ScrollingRawImage : MonoBehaviour
{
    public Vector2 scrollSpeed = new Vector2(0.1f, 0f);

    private RawImage rawImage;
    private Rect uvRect;

    void Start()
    {
        rawImage = GetComponent<RawImage>();
        // 초기 uvRect를 저장
        uvRect = rawImage.uvRect;
    }

    void Update()
    {
        // uv 좌표 스크롤
        uvRect.x += scrollSpeed.x * Time.deltaTime;
        uvRect.y += scrollSpeed.y * Time.deltaTime;

        // RawImage에 반영
        rawImage.uvRect = uvRect;
    }
}
