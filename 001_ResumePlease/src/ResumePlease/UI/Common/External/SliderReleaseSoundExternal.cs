/*
 * Plays one sound effect when the user finishes changing a slider, not one on every value step.
 * Pointer input reaches this class through a SliderPointerProxy on the slider's object, which
 * forwards pointer down, pointer up and end drag. Pointer down mutes value-change sounds, and the
 * release plays the sound once. Keyboard or gamepad changes restart a realtime countdown, so the
 * sound plays only after navigationEndDelay passes with no further change. Value changes in the
 * first EnableListenDelay seconds after enabling play nothing, because the listener is added only
 * after that delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Common.External
{
  public class SliderReleaseSoundExternal : MonoBehaviour
  {
    [Header("References")]
    [SerializeField]
    private Slider slider;

    [Header("Setting")]
    [SerializeField]
    private bool playOnMouseRelease = true;

    [SerializeField]
    private bool playOnNavigationEnd = true;

    [Tooltip("手柄/键盘最后一次改值后，等待多久认为已经滚动结束")]
    [SerializeField]
    private float navigationEndDelay = 0.35f;

    [SerializeField]
    private AudioTagEnum testClip;

    /// <summary>
    /// Seconds of unscaled time between OnEnable and adding the value listener.
    /// </summary>
    private const float EnableListenDelay = 0.1f;

    private Coroutine _enableListenCo;
    private Coroutine _navigationEndCo;

    private bool _isPointerUsing;
    private SliderPointerProxy _pointerProxy;

    private void Awake()
    {
      if (slider == null)
      {
        slider = GetComponent<Slider>();
      }

      BindPointerProxy();
    }

    private void OnEnable()
    {
      if (_enableListenCo != null)
      {
        StopCoroutine(_enableListenCo);
      }

      _enableListenCo = StartCoroutine(EnableListenDelayCo());
    }

    private IEnumerator EnableListenDelayCo()
    {
      // Realtime waits keep running while Time.timeScale is zero.
      yield return new WaitForSecondsRealtime(EnableListenDelay);
      _enableListenCo = null;

      if (slider != null)
      {
        slider.onValueChanged.AddListener(OnSliderValueChanged);
      }
    }

    private void OnDisable()
    {
      if (_enableListenCo != null)
      {
        StopCoroutine(_enableListenCo);
        _enableListenCo = null;
      }

      if (slider != null)
      {
        slider.onValueChanged.RemoveListener(OnSliderValueChanged);
      }

      if (_navigationEndCo != null)
      {
        StopCoroutine(_navigationEndCo);
        _navigationEndCo = null;
      }

      _isPointerUsing = false;
    }

    private void BindPointerProxy()
    {
      if (slider == null)
        return;

      _pointerProxy = slider.GetComponent<SliderPointerProxy>();
      if (_pointerProxy == null)
      {
        _pointerProxy = slider.gameObject.AddComponent<SliderPointerProxy>();
      }

      _pointerProxy.Init(this);
    }

    private void OnSliderValueChanged(float a)
    {
      if (!playOnNavigationEnd)
        return;

      // 鼠标/触控正在拖时，不要在每次 value 改变时播放
      if (_isPointerUsing)
        return;

      // Restarting the countdown debounces changes. With the 0.35 s default, changes at 0.0 s and
      // 0.2 s give a single sound at 0.55 s.
      if (_navigationEndCo != null)
      {
        StopCoroutine(_navigationEndCo);
      }

      _navigationEndCo = StartCoroutine(PlayNavigationEndSoundDelay());
    }

    private IEnumerator PlayNavigationEndSoundDelay()
    {
      yield return new WaitForSecondsRealtime(navigationEndDelay);
      _navigationEndCo = null;

      PlaySound();
    }

    // ---------------- Pointer callbacks ----------------

    private void OnPointerDown()
    {
      // Cancels a pending navigation sound so that it does not play once the pointer takes over.
      _isPointerUsing = true;

      if (_navigationEndCo != null)
      {
        StopCoroutine(_navigationEndCo);
        _navigationEndCo = null;
      }
    }

    private void OnPointerUp()
    {
      FinishPointerUse();
    }

    private void OnEndDrag()
    {
      FinishPointerUse();
    }

    private void FinishPointerUse()
    {
      // Pointer up and end drag can both arrive for one drag; this flag makes the pair play the
      // sound only once.
      if (!_isPointerUsing)
        return;

      _isPointerUsing = false;

      if (playOnMouseRelease)
      {
        PlaySound();
      }
    }

    private void PlaySound()
    {
      GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(testClip);
    }

    // ---------------- Pointer Proxy Child ----------------

    private class SliderPointerProxy : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEndDragHandler
    {
      private SliderReleaseSoundExternal _owner;

      public void Init(SliderReleaseSoundExternal owner)
      {
        _owner = owner;
      }

      public void OnPointerDown(PointerEventData eventData)
      {
        _owner?.OnPointerDown();
      }

      public void OnPointerUp(PointerEventData eventData)
      {
        _owner?.OnPointerUp();
      }

      public void OnEndDrag(PointerEventData eventData)
      {
        _owner?.OnEndDrag();
      }
    }
  }
}
