/*
 * Plays a list of credit panels one after another and then reveals a closing panel. Play, which
 * runs on enable by default, hides every panel through its CanvasGroup and starts PlaySequence.
 * For each panel, PlaySequence activates it, fades it in, holds, fades it out and deactivates it.
 * FadeCanvasGroup and Wait poll CheckSkipCurrentObject every frame, so a left click, optionally
 * limited to a click area, ends the current panel early. After the list, the final panel fades in
 * and only then accepts raycasts and interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsSequentialController : MonoBehaviour
{
	[Header("Targets")]
	[SerializeField]
	private List<GameObject> targets = new List<GameObject>();

	[Header("Timing")]
	[SerializeField]
	private float totalDurationPerItem = 20f;

	[SerializeField]
	private float fadeInDuration = 4f;

	[SerializeField]
	private float fadeOutDuration = 4f;

	[SerializeField]
	private bool playOnEnable = true;

	[SerializeField]
	private bool useUnscaledTime = true;

	private readonly List<CanvasGroup> _groups = new List<CanvasGroup>();

	[Header("Final Object")]
	[SerializeField]
	private GameObject finalObject;

	[Header("Click Detect")]
	[SerializeField]
	private GameObject clickDetectObject;

	private Coroutine _playCo;

	private CanvasGroup _finalGroup;

	private RectTransform _clickDetectRect;

	/// <summary>
	/// _skipRequested ends the current panel early. _canSkipCurrent is true only while a list panel
	/// is playing, so clicks during the final panel do not set a skip.
	/// </summary>
	private bool _skipRequested;

	private bool _canSkipCurrent;

	private void Awake()
	{
		PrepareTargets();
		PrepareFinalObject();
		CacheClickDetectRect();
	}

	private void OnEnable()
	{
		PrepareTargets();
		PrepareFinalObject();
		CacheClickDetectRect();
		if (playOnEnable)
		{
			Play();
		}
	}

	private void OnDisable()
	{
		if (_playCo != null)
		{
			StopCoroutine(_playCo);
			_playCo = null;
		}
		_skipRequested = false;
		_canSkipCurrent = false;
	}

	[ContextMenu("Play")]
	public void Play()
	{
		// Any running sequence is stopped first so that two coroutines never drive the same
		// panels.
		if (_playCo != null)
		{
			StopCoroutine(_playCo);
		}
		PrepareTargets();
		PrepareFinalObject();
		CacheClickDetectRect();
		_skipRequested = false;
		_canSkipCurrent = false;
		_playCo = StartCoroutine(PlaySequence());
	}

	private void CacheClickDetectRect()
	{
		_clickDetectRect = ((clickDetectObject != null) ? clickDetectObject.GetComponent<RectTransform>() : null);
	}

	private void PrepareTargets()
	{
		_groups.Clear();
		for (int i = 0; i < targets.Count; i++)
		{
			GameObject target = targets[i];
			if (target == null)
			{
				continue;
			}
			// A CanvasGroup is added when missing, so every target can be faded as a whole.
			CanvasGroup group = target.GetComponent<CanvasGroup>();
			if (group == null)
			{
				group = target.AddComponent<CanvasGroup>();
			}
			group.alpha = 0f;
			group.blocksRaycasts = false;
			group.interactable = false;
			target.SetActive(false);
			_groups.Add(group);
		}
	}

	private void PrepareFinalObject()
	{
		if (!(finalObject == null))
		{
			_finalGroup = finalObject.GetComponent<CanvasGroup>();
			if (_finalGroup == null)
			{
				_finalGroup = finalObject.AddComponent<CanvasGroup>();
			}
			_finalGroup.alpha = 0f;
			_finalGroup.blocksRaycasts = false;
			_finalGroup.interactable = false;
			finalObject.SetActive(false);
		}
	}

	private IEnumerator PlaySequence()
	{
		// This is the time left for holding after both fades, floored at zero. With 20, 4 and 4,
		// each panel stays fully shown for 12 seconds.
		float holdDuration = Mathf.Max(0f, totalDurationPerItem - fadeInDuration - fadeOutDuration);
		int i = 0;
		while (i < targets.Count)
		{
			GameObject go = targets[i];
			if (go == null)
			{
				i++;
				continue;
			}
			CanvasGroup cg = go.GetComponent<CanvasGroup>();
			if (cg == null)
			{
				cg = go.AddComponent<CanvasGroup>();
			}
			_skipRequested = false;
			_canSkipCurrent = true;
			go.SetActive(true);
			// One frame after activation lets the layout build before the canvases are forced to
			// update and alpha is reset.
			yield return null;
			Canvas.ForceUpdateCanvases();
			cg.alpha = 0f;
			cg.blocksRaycasts = false;
			cg.interactable = false;
			yield return null;
			yield return FadeCanvasGroup(cg, 0f, 1f, fadeInDuration);
			// A skip during fade-in goes straight to hiding the panel, with no hold and no
			// fade-out.
			if (_skipRequested)
			{
				go.SetActive(false);
				cg.alpha = 0f;
				yield return null;
			}
			else
			{
				if (holdDuration > 0f)
				{
					yield return Wait(holdDuration);
				}
				if (_skipRequested)
				{
					go.SetActive(false);
					cg.alpha = 0f;
					yield return null;
				}
				else
				{
					// Fade-out also polls for clicks, so a skip here only cuts it short before the
					// panel is deactivated.
					yield return FadeCanvasGroup(cg, 1f, 0f, fadeOutDuration);
					go.SetActive(false);
					cg.alpha = 0f;
					yield return null;
				}
			}
			i++;
		}
		_skipRequested = false;
		_canSkipCurrent = false;
		if (finalObject != null)
		{
			finalObject.SetActive(true);
			yield return null;
			Canvas.ForceUpdateCanvases();
			if (_finalGroup == null)
			{
				_finalGroup = finalObject.GetComponent<CanvasGroup>();
			}
			if (_finalGroup != null)
			{
				_finalGroup.alpha = 0f;
				_finalGroup.blocksRaycasts = false;
				_finalGroup.interactable = false;
				yield return null;
				yield return FadeCanvasGroup(_finalGroup, 0f, 1f, fadeInDuration);
				_finalGroup.blocksRaycasts = true;
				_finalGroup.interactable = true;
			}
		}
		_playCo = null;
	}

	private IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
	{
		if (cg == null)
		{
			yield break;
		}
		cg.alpha = from;
		// Near-zero durations snap to the end value, which also avoids dividing by zero.
		if (duration <= 0.0001f)
		{
			cg.alpha = to;
			yield break;
		}
		float t = 0f;
		while (t < duration)
		{
			// A skip leaves alpha wherever it is, and the caller hides the panel afterward.
			if (CheckSkipCurrentObject())
			{
				yield break;
			}
			// Unscaled time keeps the credits moving while Time.timeScale is zero.
			t += (useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
			float a = Mathf.Clamp01(t / duration);
			cg.alpha = Mathf.Lerp(from, to, a);
			yield return null;
		}
		cg.alpha = to;
	}

	private IEnumerator Wait(float duration)
	{
		if (!(duration <= 0f))
		{
			float t = 0f;
			while (t < duration)
			{
				if (CheckSkipCurrentObject())
				{
					break;
				}
				t += (useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
				yield return null;
			}
		}
	}

	private bool CheckSkipCurrentObject()
	{
		if (_skipRequested)
		{
			return true;
		}
		if (!_canSkipCurrent)
		{
			return false;
		}
		if (!InputCompat.LeftClickDown())
		{
			return false;
		}
		// With no click area set, a left click anywhere skips.
		if (_clickDetectRect == null)
		{
			_skipRequested = true;
			return true;
		}
		// Overlay canvases need a null camera for the hit test; other render modes use the
		// canvas's world camera.
		Canvas componentInParent = ((Component)_clickDetectRect).GetComponentInParent<Canvas>();
		Camera eventCamera = null;
		if (componentInParent != null && componentInParent.renderMode != RenderMode.ScreenSpaceOverlay)
		{
			eventCamera = componentInParent.worldCamera;
		}
		if (RectTransformUtility.RectangleContainsScreenPoint(_clickDetectRect, InputCompat.PointerPos(), eventCamera))
		{
			_skipRequested = true;
			return true;
		}
		return false;
	}
}
