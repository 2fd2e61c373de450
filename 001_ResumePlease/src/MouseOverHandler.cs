/*
 * Swaps a button's sprite on hover. Entering shows spriteB when spriteA is showing and spriteA
 * otherwise; leaving restores the remembered default, which SetDefaultSprite can replace.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseOverHandler : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	public Image buttonImage;

	public Sprite spriteA;

	public Sprite spriteB;

	private Sprite defaultSprite;

	private void Awake()
	{
		// Takes the Image on this object, replacing any assigned buttonImage.
		buttonImage = GetComponent<Image>();
		defaultSprite = buttonImage.sprite;
	}

	public void SetDefaultSprite(Sprite sprite)
	{
		defaultSprite = sprite;
		buttonImage.sprite = sprite;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		buttonImage.sprite = ((buttonImage.sprite == spriteA) ? spriteB : spriteA);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		buttonImage.sprite = defaultSprite;
	}
}
