/*
 * Swaps a placeholder object for an info object when save is clicked, and nudges a RectTransform
 * up and down on pointer hover.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using ResumePlease;
using UnityEngine.EventSystems;

public class SaveButtonHandler : MonoBehaviour
{
    public GameObject infoGameObject;
    public GameObject noInfoGameObject;
    public RectTransform rectTransform;
    public float hoverOffset = 10f;

    private void Start()
    {
    }
    // This function will be called when the save button is clicked
    public void OnSaveButtonClick()
    {
        // The swap happens only while the placeholder is showing, and infoGameObject must then be
        // assigned; otherwise the click does nothing.
        if (noInfoGameObject != null && noInfoGameObject.activeSelf)
        {
            noInfoGameObject.SetActive(false);
            infoGameObject.SetActive(true);
            return;
        }
    }

    private void OnConfirm()
    {
        Debug.Log("Save confirmed!");
    }

    private void OnCancel()
    {
        Debug.Log("Save canceled!");
    }
    public void OnPointerEnter()
    {
        // The move is relative to the current position, so each enter needs a matching exit or the
        // offset builds up.
        rectTransform.anchoredPosition += new Vector2(0, hoverOffset);
    }

    public void OnPointerExit()
    {
        rectTransform.anchoredPosition -= new Vector2(0, hoverOffset);
    }
}
