/*
 * Makes each listed image twinkle on its own schedule. Start launches one endless coroutine per
 * image. That coroutine hides the image, then repeatedly waits a random delay, fades alpha up,
 * holds, and fades back down, drawing fresh random lengths from the x..y ranges on every cycle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AfterPaymentFlickerController : MonoBehaviour
{
	public Image[] flickerImages;

	public Vector2 delayRange = new Vector2(0f, 3f);

	public Vector2 fadeDurationRange = new Vector2(0.5f, 2f);

	public Vector2 holdDurationRange = new Vector2(0.5f, 2f);

	private void Start()
	{
		Image[] array = flickerImages;
		foreach (Image star in array)
		{
			StartCoroutine(FlickerLoop(star));
		}
	}

	private IEnumerator FlickerLoop(Image star)
	{
		Color color = ((Graphic)star).color;
		color.a = 0f;
		((Graphic)star).color = color;
		while (true)
		{
			float delay = Random.Range(delayRange.x, delayRange.y);
			float fadeDuration = Random.Range(fadeDurationRange.x, fadeDurationRange.y);
			float hold = Random.Range(holdDurationRange.x, holdDurationRange.y);
			yield return new WaitForSeconds(delay);
			// Yielding the nested coroutine makes this loop wait until the fade has finished.
			yield return StartCoroutine(Fade(star, 0f, 1f, fadeDuration));
			yield return new WaitForSeconds(hold);
			yield return StartCoroutine(Fade(star, 1f, 0f, fadeDuration));
		}
	}

	private IEnumerator Fade(Image image, float fromAlpha, float toAlpha, float duration)
	{
		float elapsed = 0f;
		Color color = ((Graphic)image).color;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / duration);
			color.a = Mathf.Lerp(fromAlpha, toAlpha, t);
			((Graphic)image).color = color;
			yield return null;
		}
		// The last frame can stop short of the target value, so the end alpha is set exactly here;
		// a zero duration skips the loop and lands here directly.
		color.a = toAlpha;
		((Graphic)image).color = color;
	}
}
