/*
 * Runs a one-time boot sequence: it prepares and plays a video while an overlay image fades in,
 * waits for the video's end event, and fades the video and overlay out together. It then fades a
 * popup in, holds it and fades it out, and fades a black image to opaque. Last, it waits for
 * GameResourceManager to report loading done and loads the next scene asynchronously. Awake sets
 * every starting alpha, and the loopPointReached handler is the only writer of the finished flag
 * that the flow polls.
 */
using System.Collections;
using ResumePlease;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GardeRen.Core.Singletons;

public class BootVideoController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private string nextSceneName = "Game";

    /// <summary>
    /// Required: if it is not assigned, BootFlow logs an error and stops, so no fades run and no
    /// scene is loaded.
    /// </summary>
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private RawImage videoRawImage;

    [SerializeField] private Image image;

    [SerializeField] private GameObject popupObject;

    [SerializeField] private float imageFadeInDuration = 1f;
    /// <summary>
    /// Used for both the video and the overlay image when they fade out together, so both reach
    /// zero on the same frame.
    /// </summary>
    [SerializeField] private float imageFadeOutDuration = 1f;

    [SerializeField] private float popupFadeInDuration = 1f;
    [SerializeField] private float popupHoldDuration = 5f;
    [SerializeField] private float popupFadeOutDuration = 1f;

    [SerializeField] private Image fadeImage; // 검은색 Image (캔버스 전체 덮는 Image)
    [SerializeField] private float fadeOutDuration = 1f; // 마지막 fade-to-black 시간

    /// <summary>
    /// When true, fades and waits advance with Time.unscaledDeltaTime and keep running even if
    /// Time.timeScale is 0.
    /// </summary>
    [SerializeField] private bool useUnscaledTime = true;

    /// <summary>
    /// Set only by OnVideoFinished; BootFlow polls it each frame to know when to start the
    /// fade-out.
    /// </summary>
    private bool _videoFinished;
    private Coroutine _overlayFadeCoroutine;
    private CanvasGroup _popupCanvasGroup;

    private void Awake()
    {
        if (videoPlayer != null)
        {
            // Playback waits until BootFlow has prepared the video. Looping is off so the video
            // plays once and loopPointReached marks its end.
            videoPlayer.playOnAwake = false;
            videoPlayer.isLooping = false;
            videoPlayer.loopPointReached += OnVideoFinished;
        }

        if (videoRawImage != null)
        {
            Color color = videoRawImage.color;
            color.a = 1f;
            videoRawImage.color = color;
        }

        if (image != null)
        {
            Color color = image.color;
            color.a = 0f;
            image.color = color;
        }

        if (fadeImage != null)
        {
            Color c = fadeImage.color;
            c.a = 0f;
            fadeImage.color = c;
        }

        if (popupObject != null)
        {
            // The popup fades as a whole through a CanvasGroup, which is reused if present and
            // added otherwise. It stays hidden and ignores input until BootFlow shows it.
            _popupCanvasGroup = popupObject.GetComponent<CanvasGroup>();

            if (_popupCanvasGroup == null)
                _popupCanvasGroup = popupObject.AddComponent<CanvasGroup>();

            _popupCanvasGroup.alpha = 0f;
            _popupCanvasGroup.blocksRaycasts = false;
            _popupCanvasGroup.interactable = false;
            popupObject.SetActive(false);
        }

        _videoFinished = false;
    }

    private void Start()
    {
        StartCoroutine(BootFlow());
    }

    private IEnumerator BootFlow()
    {
        if (videoPlayer == null)
        {
            Debug.LogError("BootVideoController: VideoPlayer is not assigned.");
            yield break;
        }

        // 1) 영상 준비 및 시작
        videoPlayer.Prepare();

        // Prepare works in the background, so the flow checks isPrepared once per frame before
        // calling Play.
        while (!videoPlayer.isPrepared)
            yield return null;

        videoPlayer.Play();

        // 2) Image fade in (영상과 동시 시작)
        if (image != null)
        {
            if (_overlayFadeCoroutine != null)
                StopCoroutine(_overlayFadeCoroutine);

            _overlayFadeCoroutine = StartCoroutine(
                FadeImageAlpha(image, 0f, 1f, imageFadeInDuration)
            );
        }

        // 3) 영상 재생 중 대기
        while (!_videoFinished)
            yield return null;

        // 4) 영상과 Image 동시 fade out
        yield return StartCoroutine(FadeVideoAndOverlay());

        // 5) Popup 표시
        if (popupObject != null && _popupCanvasGroup != null)
        {
            // Alpha and input flags are reset just before the fade-in so the popup always starts
            // fully clear; the input flags stay off for the whole popup.
            popupObject.SetActive(true);
            _popupCanvasGroup.alpha = 0f;
            _popupCanvasGroup.blocksRaycasts = false;
            _popupCanvasGroup.interactable = false;

            yield return StartCoroutine(
                FadeCanvasGroup(_popupCanvasGroup, 0f, 1f, popupFadeInDuration)
            );

            yield return StartCoroutine(Wait(popupHoldDuration));

            yield return StartCoroutine(
                FadeCanvasGroup(_popupCanvasGroup, 1f, 0f, popupFadeOutDuration)
            );

            popupObject.SetActive(false);
        }

        // 6) 최종 fade to black
        yield return StartCoroutine(FadeToBlack());

        // Load Next Scene
        while (!GameResourceManager.Instance.isLoadComplete)
            yield return null;

        // The scene load starts only after resources report complete, and the flow then waits
        // until the load is done.
        AsyncOperation op = SceneManager.LoadSceneAsync(nextSceneName);
        while (!op.isDone)
            yield return null;
    }

    private void OnVideoFinished(VideoPlayer source)
    {
        _videoFinished = true;
    }

    /// <summary>
    /// Starts both fades at once, then waits on each. Both use imageFadeOutDuration, so they end
    /// together. Each starts from its current alpha, so the overlay fades from wherever its fade-in
    /// had reached.
    /// </summary>
    private IEnumerator FadeVideoAndOverlay()
    {
        Coroutine videoFadeCo = null;
        Coroutine imageFadeCo = null;

        // RawImage는 투명도 조절 가능
        if (videoRawImage != null)
        {
            videoFadeCo = StartCoroutine(
                FadeRawImageAlpha(
                    videoRawImage,
                    videoRawImage.color.a,
                    0f,
                    imageFadeOutDuration
                )
            );
        }
        if (image != null)
        {
            imageFadeCo = StartCoroutine(
                FadeImageAlpha(
                    image,
                    image.color.a,
                    0f,
                    imageFadeOutDuration
                )
            );
        }

        if (videoFadeCo != null)
            yield return videoFadeCo;

        if (imageFadeCo != null)
            yield return imageFadeCo;
    }

    /// <summary>
    /// Skipped entirely when no fade image is assigned, so the scene change then follows the popup
    /// with no black transition.
    /// </summary>
    private IEnumerator FadeToBlack()
    {
        if (fadeImage == null)
            yield break;

        // 검은색 Image를 알파 1로 만듦
        yield return StartCoroutine(
            FadeImageAlpha(fadeImage, fadeImage.color.a, 1f, fadeOutDuration)
        );
    }

    /// <summary>
    /// Sets the alpha to from, then each frame sets it to Lerp(from, to, elapsed / duration) and
    /// finally writes to exactly. For example, fading 0 to 1 over 1 s with 0.25 s frames gives
    /// 0.25, 0.5, 0.75 and 1. A duration of 0.0001 s or less jumps straight to the target.
    /// </summary>
    private IEnumerator FadeImageAlpha(Image image, float from, float to, float duration)
    {
        if (image == null)
            yield break;

        Color c = image.color;
        c.a = from;
        image.color = c;

        if (duration <= 0.0001f)
        {
            c.a = to;
            image.color = c;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float a = Mathf.Clamp01(t / duration);
            c.a = Mathf.Lerp(from, to, a);
            image.color = c;
            yield return null;
        }

        c.a = to;
        image.color = c;
    }

    /// <summary>
    /// Same fade as FadeImageAlpha, applied to the RawImage that shows the video.
    /// </summary>
    private IEnumerator FadeRawImageAlpha(RawImage rawImage, float from, float to, float duration)
    {
        if (rawImage == null)
            yield break;

        Color c = rawImage.color;
        c.a = from;
        rawImage.color = c;

        if (duration <= 0.0001f)
        {
            c.a = to;
            rawImage.color = c;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float a = Mathf.Clamp01(t / duration);
            c.a = Mathf.Lerp(from, to, a);
            rawImage.color = c;
            yield return null;
        }

        c.a = to;
        rawImage.color = c;
    }

    /// <summary>
    /// Fades only the alpha; blocksRaycasts and interactable stay as the caller set them.
    /// </summary>
    private IEnumerator FadeCanvasGroup(CanvasGroup canvasGroup, float from, float to, float duration)
    {
        if (canvasGroup == null)
            yield break;

        canvasGroup.alpha = from;

        if (duration <= 0.0001f)
        {
            canvasGroup.alpha = to;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float a = Mathf.Clamp01(t / duration);
            canvasGroup.alpha = Mathf.Lerp(from, to, a);
            yield return null;
        }

        canvasGroup.alpha = to;
    }

    /// <summary>
    /// Counts on the clock chosen by useUnscaledTime, unlike WaitForSeconds, which follows the time
    /// scale; zero or negative durations return at once.
    /// </summary>
    private IEnumerator Wait(float duration)
    {
        if (duration <= 0f)
            yield break;

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Unsubscribes the end handler so the VideoPlayer no longer calls into this destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        if (videoPlayer != null)
            videoPlayer.loopPointReached -= OnVideoFinished;
    }
}
