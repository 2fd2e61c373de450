/*
 * Handles clicks on links in a TextMeshPro text. On a click it finds the link under the pointer
 * and reads its ID. IDs starting with "http" are passed to Application.OpenURL, and any other ID
 * is only logged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPHyperlinkHandler : MonoBehaviour, IPointerClickHandler
{
    private TextMeshProUGUI _text;
    private Canvas _canvas;

    private void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
        _canvas = GetComponentInParent<Canvas>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Camera cam = null;
        // Screen Space Overlay canvases need a null camera for the hit test, while the other
        // render modes use the canvas's worldCamera.
        if (_canvas != null && _canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = _canvas.worldCamera;
        }

        int linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, eventData.position, cam);
        // -1 means no link is under the pointer.
        if (linkIndex == -1) return;

        var linkInfo = _text.textInfo.linkInfo[linkIndex];
        string linkId = linkInfo.GetLinkID();

        Debug.Log("Clicked link: " + linkId);
        HandleLink(linkId);
    }

    private void HandleLink(string linkId)
    {
        if (linkId.StartsWith("http"))
        {
            Application.OpenURL(linkId);
            return;
        }
    }
}
