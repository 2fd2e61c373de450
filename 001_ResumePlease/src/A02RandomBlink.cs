/*
 * Makes a UI element blink at random moments. A coroutine started on enable waits a random
 * interval, switches the target off for a short time, switches it back on, and repeats until the
 * component is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class A02RandomBlink : MonoBehaviour
{
	[Header("Random Interval")]
	[SerializeField]
	private float minInterval = 5f;

	[SerializeField]
	private float maxInterval = 10f;

	[Header("Blink Duration")]
	[SerializeField]
	private float blinkOffDuration = 0.1f;

	[SerializeField]
	private GameObject targetObject;

	private Coroutine _blinkCo;

	/// <summary>
	/// A missing target falls back to this object, which the loop then blinks by toggling its
	/// Graphic.
	/// </summary>
	private void Awake()
	{
		if (targetObject == null)
		{
			targetObject = gameObject;
		}
	}

	private void OnEnable()
	{
		if (_blinkCo != null)
		{
			StopCoroutine(_blinkCo);
		}
		_blinkCo = StartCoroutine(BlinkLoop());
	}

	/// <summary>
	/// Stopping the loop mid-blink could leave this object's image hidden, so its Graphic is
	/// enabled again here.
	/// </summary>
	private void OnDisable()
	{
		if (_blinkCo != null)
		{
			StopCoroutine(_blinkCo);
			_blinkCo = null;
		}
		if (targetObject == gameObject)
		{
			GetComponent<Graphic>().enabled = true;
		}
	}

	private IEnumerator BlinkLoop()
	{
		while (true)
		{
			// With the defaults of 5 and 10, each pause lasts somewhere between 5 and 10 seconds.
			float interval = Random.Range(minInterval, maxInterval);
			yield return new WaitForSeconds(interval);
			if (targetObject == gameObject)
			{
				// Hiding its own object would stop this loop, so its image blinks instead.
				GetComponent<Graphic>().enabled = false;
				yield return new WaitForSeconds(blinkOffDuration);
				GetComponent<Graphic>().enabled = true;
			}
			else if (targetObject != null && targetObject.activeSelf)
			{
				targetObject.SetActive(false);
				yield return new WaitForSeconds(blinkOffDuration);
				targetObject.SetActive(true);
			}
		}
	}
}
