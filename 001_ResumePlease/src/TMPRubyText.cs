/*
 * Shows text with one ruby reading above part of it. SetText stores the raw string and restarts a
 * coroutine that strips the first <r=reading>base</r> tag, puts the plain text in mainText and the
 * reading in rubyText, then waits a frame so TextMeshPro can lay out glyphs. After that,
 * PositionRuby centres the reading over the base characters. Without a tag, the ruby object is
 * hidden.
 */
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class TMPRubyText : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI mainText;

	[SerializeField]
	private TextMeshProUGUI rubyText;

	[SerializeField]
	private float rubyFontScale = 0.4f;

	[SerializeField]
	private float rubyYOffset = 2f;

	private string _rawText = string.Empty;

	private Coroutine _refreshCo;

	/// <summary>
	/// Lazy groups stop at the first closing tag. For example, "a&lt;r=x&gt;b&lt;/r&gt;c" gives
	/// reading "x", base "b" and plain text "abc".
	/// </summary>
	private static readonly Regex RubyRegex = new Regex("<r=(.*?)>(.*?)</r>", RegexOptions.Singleline);

	private void Awake()
	{
		if (mainText == null)
		{
			mainText = GetComponent<TextMeshProUGUI>();
		}
		if (rubyText != null)
		{
			((Component)rubyText).gameObject.SetActive(false);
		}
	}

	public void SetText(string rawText)
	{
		_rawText = rawText ?? string.Empty;
		// Stopping a pending refresh keeps an older string from positioning the ruby after a newer
		// one.
		if (_refreshCo != null)
		{
			StopCoroutine(_refreshCo);
		}
		_refreshCo = StartCoroutine(CoRefresh());
	}

	private IEnumerator CoRefresh()
	{
		if (mainText == null)
		{
			yield break;
		}
		Match match = RubyRegex.Match(_rawText);
		if (!match.Success)
		{
			((TMP_Text)mainText).text = _rawText;
			if (rubyText != null)
			{
				((Component)rubyText).gameObject.SetActive(false);
			}
			_refreshCo = null;
			yield break;
		}
		string rubyWord = match.Groups[1].Value;
		string body = match.Groups[2].Value;
		string prefix = _rawText.Substring(0, match.Index);
		string suffix = _rawText.Substring(match.Index + match.Length);
		string sansRuby = prefix + body + suffix;
		((TMP_Text)mainText).text = sansRuby;
		if (rubyText == null)
		{
			_refreshCo = null;
			yield break;
		}
		((TMP_Text)rubyText).text = rubyWord;
		((TMP_Text)rubyText).font = ((TMP_Text)mainText).font;
		((TMP_Text)rubyText).fontSharedMaterial = ((TMP_Text)mainText).fontSharedMaterial;
		((TMP_Text)rubyText).fontStyle = ((TMP_Text)mainText).fontStyle;
		((TMP_Text)rubyText).alignment = TextAlignmentOptions.Center;
		((TMP_Text)rubyText).fontSize = ((TMP_Text)mainText).fontSize * rubyFontScale;
		((Component)rubyText).gameObject.SetActive(true);
		// Waiting one frame and forcing mesh updates makes characterInfo hold positions for the
		// new text.
		yield return null;
		Canvas.ForceUpdateCanvases();
		((TMP_Text)mainText).ForceMeshUpdate(false, false);
		((TMP_Text)rubyText).ForceMeshUpdate(false, false);
		// characterInfo counts only parsed characters, so prefix.Length lines up with the base's
		// index when the prefix contains no other rich-text tags.
		PositionRuby(prefix.Length, body.Length);
		_refreshCo = null;
	}

	private void PositionRuby(int startIndex, int length)
	{
		if (mainText == null || rubyText == null)
		{
			return;
		}
		TMP_TextInfo textInfo = ((TMP_Text)mainText).textInfo;
		if (textInfo == null || textInfo.characterCount == 0)
		{
			((Component)rubyText).gameObject.SetActive(false);
			return;
		}
		int firstVisible = -1;
		int lastVisible = -1;
		int end = Mathf.Min(startIndex + length, textInfo.characterCount);
		for (int i = startIndex; i < end; i++)
		{
			// Spaces and other invisible characters are skipped, so the span starts and ends on
			// drawn glyphs.
			if (i >= 0 && i < textInfo.characterCount && textInfo.characterInfo[i].isVisible)
			{
				if (firstVisible == -1)
				{
					firstVisible = i;
				}
				lastVisible = i;
			}
		}
		if (firstVisible == -1 || lastVisible == -1)
		{
			((Component)rubyText).gameObject.SetActive(false);
			return;
		}
		TMP_CharacterInfo firstChar = textInfo.characterInfo[firstVisible];
		TMP_CharacterInfo lastChar = textInfo.characterInfo[lastVisible];
		float bottomLeft_x = firstChar.bottomLeft.x;
		float topRight_x = lastChar.topRight.x;
		// The highest top edge across the span sets the reading's baseline, so a tall glyph lifts
		// it.
		float maxY = float.MinValue;
		for (int j = firstVisible; j <= lastVisible; j++)
		{
			if (textInfo.characterInfo[j].isVisible)
			{
				maxY = Mathf.Max(maxY, textInfo.characterInfo[j].topLeft.y);
				maxY = Mathf.Max(maxY, textInfo.characterInfo[j].topRight.y);
			}
		}
		RectTransform rectTransform = ((TMP_Text)rubyText).rectTransform;
		RectTransform rectTransform2 = ((TMP_Text)mainText).rectTransform;
		// Parenting under the main text with a centre anchor puts the reading in the same local
		// space as characterInfo. The bottom-centre pivot then sets it on maxY plus rubyYOffset.
		rectTransform.SetParent(rectTransform2, false);
		rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
		rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
		rectTransform.pivot = new Vector2(0.5f, 0f);
		rectTransform.localScale = Vector3.one;
		rectTransform.localRotation = Quaternion.identity;
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((TMP_Text)rubyText).preferredWidth);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((TMP_Text)rubyText).preferredHeight);
		rectTransform.localPosition = new Vector3((bottomLeft_x + topRight_x) * 0.5f, maxY + rubyYOffset, 0f);
	}
}
