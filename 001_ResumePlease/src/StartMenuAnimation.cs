/*
 * Plays the start screen's intro as one chain of timed UI tweens: two single slides, then two
 * move-and-resize groups. A blinking wait text then shows while the flow waits for any input
 * through InputCompat.AnyKeyDown. Three group moves follow, shifting the desktop images left and
 * bringing the image11 set in from the right. Each step lasts animationDuration and starts only
 * after the previous one ends. At the end the flow shows the popup and language button and marks
 * the topmost StartUIPanel ready to select.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ResumePlease;
using GardeRen.Core.Singletons;
using ResumePlease.UI.Start;
using TMPro;

/// <summary>
/// 데스크톱 위젯에 사용된 스크립트
/// - 화면 켜짐
/// - 시작 버튼 대기
/// - UI Popup 모음 활성화
/// </summary>
public class StartMenuAnimation : MonoBehaviour
{
    /// <summary>
    /// Moved through anchoredPosition and sizeDelta, so the numbers below are relative to each
    /// image's anchors; every listed image must be assigned.
    /// </summary>
    public RectTransform image9, image10, image2, image3, image4, image7, image8, image5, image6, image11, image11_2, image11_3;
    /// <summary>
    /// Length in scaled seconds of each of the seven move steps.
    /// </summary>
    public float animationDuration = 0.4f;
    /// <summary>
    /// Half period of the blink: 0.3 s to fully visible and 0.3 s back, so one blink takes 0.6 s.
    /// </summary>
    public float fadeDuration = 0.3f;

    public GameObject testPopUp, languageButton;

    public TextMeshProUGUI waitingTMP;

    void Start()
    {
        StartCoroutine(PlayAnimations());
    }

    IEnumerator PlayAnimations()
    {
        // Yielding an IEnumerator makes Unity run it as a nested coroutine and resume here only
        // when it ends.
        yield return MoveImage(image9, new Vector2(-5f, 0));
        yield return MoveImage(image10, new Vector2(0f, 0));
        // Arrays are matched by index: image2 goes to (-704, 327) with size (522, 427), image3 to
        // (-529, 270) with size (513, 540), and so on.
        yield return MoveAndResizeImagesSimultaneously(
            images: new RectTransform[] { image2, image3, image4, image7, image8 },
            targetPositions: new Vector2[]
            {
                new Vector2(-704, 327), new Vector2(-529, 270), new Vector2(-674, -151),
                new Vector2(-196, -285), new Vector2(-260, 326)
            },
            targetSizes: new Vector2[]
            {
                new Vector2(522, 427), new Vector2(513, 540), new Vector2(308, 302),
                new Vector2(648, 340), new Vector2(956, 470)
            });
        yield return MoveAndResizeImagesSimultaneously(
            images: new RectTransform[] { image5, image6 },
            targetPositions: new Vector2[] { new Vector2(240f, 170f), new Vector2(475f, -289f) },
            targetSizes: new Vector2[] { new Vector2(513, 369), new Vector2(459, 335) });
        waitingTMP.gameObject.SetActive(true);
        // Started without yielding so the blink runs while the flow waits for input.
        StartCoroutine(FadeTMPTextLoop(waitingTMP));

        yield return WaitForPlayerClick();
        waitingTMP.gameObject.SetActive(false);

        // This and the next two steps shift the images further left each time; for example,
        // image2's x goes -704, -730, -789, -848. Meanwhile image11 moves to 1300, then 1000, then
        // 538, and image11_2 and image11_3 join in the later steps.
        yield return MoveImagesSimultaneously(
            images: new RectTransform[] { image2, image3, image5, image6, image7, image8, image10, image11 },
            targetPositions: new Vector2[]
            {
                new Vector2(-730f, 327f), new Vector2(-555f, 270), new Vector2(192f, 170f),
                new Vector2(427, -289), new Vector2(-244f, -285f), new Vector2(-290f, 326f),
                new Vector2(-100f, 0f), new Vector2(1300f, 0f)
            });
        yield return MoveImagesSimultaneously(
            images: new RectTransform[] { image2, image3, image4, image5, image6, image7, image8, image10, image11, image11_2 },
            targetPositions: new Vector2[]
            {
                new Vector2(-789f, 327f), new Vector2(-614f, 270), new Vector2(-746f, -151f),
                new Vector2(144f, 170f), new Vector2(379, -289), new Vector2(-292f, -285f),
                new Vector2(-320f, 326f), new Vector2(-183f, 0f), new Vector2(1000f, 0f), new Vector2(1200f, 0f)
            });
        yield return MoveImagesSimultaneously(
            images: new RectTransform[] { image2, image3, image4, image5, image6, image7, image8, image10, image11, image11_2, image11_3 },
            targetPositions: new Vector2[]
            {
                new Vector2(-848f, 327f), new Vector2(-673f, 270), new Vector2(-818f, -151f),
                new Vector2(96f, 170f), new Vector2(331, -289), new Vector2(-340f, -285f),
                new Vector2(-356f, 326f), new Vector2(-267f, 0), new Vector2(538f, 0f), new Vector2(605f, 0f), new Vector2(682f, 0f)
            });
        // Reached only after every tween has finished.
        testPopUp.SetActive(true);
        languageButton.SetActive(true);

        (GameUIManager.Instance.GetTopmostPanel() as StartUIPanel).ReadyToSelect = true;
    }


    /// <summary>
    /// Drives alpha in a triangle wave: elapsed time rises to fadeDuration, then the direction
    /// flips and the timer resets. It always starts from alpha 0, not the text's current alpha.
    /// With 0.3 s, an elapsed time of 0.15 gives 0.5, and since Lerp clamps t, an overshooting
    /// frame lands exactly on 1 or 0.
    /// </summary>
    IEnumerator FadeTMPTextLoop(TextMeshProUGUI tmpText)
    {
        Color color = tmpText.color;
        float elapsedTime = 0f;
        bool fadingIn = true;

        while (true)
        {
            elapsedTime += Time.deltaTime;

            if (fadingIn)
            {
                color.a = Mathf.Lerp(0, 1, elapsedTime / fadeDuration);
            }
            else
            {
                color.a = Mathf.Lerp(1, 0, elapsedTime / fadeDuration);
            }
            tmpText.color = color;

            if (elapsedTime >= fadeDuration)
            {
                fadingIn = !fadingIn;
                elapsedTime = 0f; // Reset timer for next fade
            }

            yield return null;
        }
    }

    // 버튼 클릭을 능동적으로 기다리는 코루틴
    IEnumerator WaitForPlayerClick()
    {
        // 정지 상태에서 플레이어가 클릭하거나 입력을 누를 때까지 대기
        while (!InputCompat.AnyKeyDown())
        {
            // Checked once per frame; the flow resumes on the first frame that reports input.
            yield return null;
        }
    }

    /// <summary>
    /// Linear slide over animationDuration from the position at call time, then a final snap so the
    /// end value is exact.
    /// </summary>
    IEnumerator MoveImage(RectTransform image, Vector2 targetPosition)
    {
        Vector2 startPosition = image.anchoredPosition;
        float elapsedTime = 0;

        while (elapsedTime < animationDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / animationDuration);
            image.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, t);
            yield return null;
        }

        image.anchoredPosition = targetPosition;
    }

    /// <summary>
    /// A length mismatch logs an error and returns without moving anything, and PlayAnimations goes
    /// straight on to its next step. Start positions are read once, so each image moves in a
    /// straight line at a constant rate.
    /// </summary>
    IEnumerator MoveImagesSimultaneously(RectTransform[] images, Vector2[] targetPositions)
    {
        if (images.Length != targetPositions.Length)
        {
            Debug.LogError("Images and targetPositions arrays must have the same length!");
            yield break;
        }

        float elapsedTime = 0f;
        Vector2[] startPositions = new Vector2[images.Length];

        // Initialize start positions
        for (int i = 0; i < images.Length; i++)
        {
            startPositions[i] = images[i].anchoredPosition;
        }

        while (elapsedTime < animationDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / animationDuration);

            for (int i = 0; i < images.Length; i++)
            {
                images[i].anchoredPosition = Vector2.Lerp(startPositions[i], targetPositions[i], t);
            }

            yield return null;
        }

        // Ensure all images are at their target positions
        for (int i = 0; i < images.Length; i++)
        {
            images[i].anchoredPosition = targetPositions[i];
        }
    }

    /// <summary>
    /// Works like MoveImagesSimultaneously but also lerps sizeDelta with the same t, so position
    /// and size finish together; all three arrays must be the same length.
    /// </summary>
    IEnumerator MoveAndResizeImagesSimultaneously(RectTransform[] images, Vector2[] targetPositions, Vector2[] targetSizes)
    {
        if (images.Length != targetPositions.Length || images.Length != targetSizes.Length)
        {
            Debug.LogError("Images, targetPositions, and targetSizes arrays must have the same length!");
            yield break;
        }

        float elapsedTime = 0f;
        Vector2[] startPositions = new Vector2[images.Length];
        Vector2[] startSizes = new Vector2[images.Length];

        // Initialize start positions and sizes
        for (int i = 0; i < images.Length; i++)
        {
            startPositions[i] = images[i].anchoredPosition;
            startSizes[i] = images[i].sizeDelta;
        }

        while (elapsedTime < animationDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / animationDuration);

            for (int i = 0; i < images.Length; i++)
            {
                images[i].anchoredPosition = Vector2.Lerp(startPositions[i], targetPositions[i], t);
                images[i].sizeDelta = Vector2.Lerp(startSizes[i], targetSizes[i], t);
            }

            yield return null;
        }

        // Ensure all images are at their target positions and sizes
        for (int i = 0; i < images.Length; i++)
        {
            images[i].anchoredPosition = targetPositions[i];
            images[i].sizeDelta = targetSizes[i];
        }
    }
}
