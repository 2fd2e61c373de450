using System.Collections;
using System.Collections.Generic;
using ResumePlease;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

/// <summary>
/// GameManager의 BILevel 값(0~3)에 맞춰 이미지를 바꾸는 스크립트.
/// - wallpaper 오브젝트에 부착
///   0, 1: 이미지 안 보이기
///   2: Level 2 스프라이트 애니메이션
///   3: Level 3 스프라이트 애니메이션(+ 특정 오브젝트 활성화)
/// </summary>
public class BILevelImageAnimator : MonoBehaviour
{
    [Header("Manual BI Level")]
    [Range(0, 3)]
    [Header("Level 2 Sprites")]
    public List<Sprite> level2Sprites;

    [Header("Level 3 Sprites")]
    public List<Sprite> level3Sprites;

    [Header("Target Image")]
    public Image targetImage;

    [Header("Speeds")]
    public float level12StepSeconds = 0.06f; // Level 2에서 프레임 간 시간 간격(원하는 속도로 조절)
    public float level3StepSeconds = 0.12f;  // Level 3에서 프레임 간 시간 간격(원하는 속도로 조절)

    [Header("Level 3 Toggle")]
    public GameObject level3ActiveObject; // BILevel == 3일 때 활성화할 오브젝트

    private Coroutine animationCoroutine;

    void Start()
    {
        // 인스펙터에서 targetImage를 할당하지 않았다면, 이 오브젝트에서 Image 컴포넌트를 찾아 할당
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        GameManager.Instance.onBILevelChange += OnBILevelChanged;

        // 처음 실행 시 BILevel에 맞춰 애니메이션 시작
        StartAnimation(GameManager.Instance.BILevel);
    }
    private void OnDestroy()
    {
        GameManager.Instance.onBILevelChange -= OnBILevelChanged;
    }

    void OnBILevelChanged(int newLevel)
    {
        StartAnimation(newLevel);
    }

    void StartAnimation(int level)
    {
        // 새로운 레벨로 변경 시, 기존 코루틴이 있으면 중지
        if (animationCoroutine != null)
            StopCoroutine(animationCoroutine);

        // BILevel == 3일 때 active 처리
        if (level3ActiveObject != null)
        {
            level3ActiveObject.SetActive(level == 3);
        }

        // Level 0 또는 1일 때는 스프라이트를 비워 화면에서 보이지 않게 함
        if (level == 0 || level == 1)
        {
            targetImage.sprite = null; // 이미지가 사라지도록 null로 설정
            SetAlpha(0f);
            return;
        }
        else
        {
            SetAlpha(1f);
            // Level 2 또는 3에 따라 스프라이트 리스트 선택
            switch (level)
            {
                case 2:
                    animationCoroutine = StartCoroutine(LoopSpritesWithStep(level2Sprites, Mathf.Max(0.01f, level12StepSeconds)));
                    break;
                case 3:
                    animationCoroutine = StartCoroutine(LoopSpritesWithStep(level3Sprites, Mathf.Max(0.01f, level3StepSeconds)));
                    break;
                default:
                    Debug.LogWarning($"Unsupported BI Level: {level}");
                    break;
            }
        }
    }

    void SetAlpha(float alpha)
    {
        if (targetImage != null)
        {
            Color color = targetImage.color;
            color.a = alpha;
            targetImage.color = color;
        }
    }

    /// <summary>
    /// 지정한 스프라이트 목록을 고정 딜레이(= 스텝 느낌)로 루프하며 변경하는 코루틴
    /// </summary>
    private IEnumerator LoopSpritesWithStep(List<Sprite> sprites, float stepSeconds)
    {
        if (sprites == null || sprites.Count == 0)
            yield break;

        int index = 0;
        while (true)
        {
            targetImage.sprite = sprites[index];

            yield return new WaitForSeconds(stepSeconds);
            index = (index + 1) % sprites.Count;
        }
    }
}
