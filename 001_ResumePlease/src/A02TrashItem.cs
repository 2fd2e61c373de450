/*
 * Makes a draggable shortcut deletable by dropping it on a recycle bin. It listens to the
 * A02ComputerDrag on the same object, and each move updates the bin's hover sprite. At drag end,
 * if the shortcut's final screen point is inside the bin, the item is marked trashed once, hidden,
 * a sound plays, Trashed fires and the shortcut object is deactivated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity;

[RequireComponent(typeof(A02ComputerDrag))]
public class A02TrashItem : MonoBehaviour
{
    [Header("Trash Bin")]
    [SerializeField] private A02TrashBin trashBin;

    private A02ComputerDrag _drag;
    private CanvasGroup _shortcutGroup;
    private Graphic _shortcutGraphic;
    private bool _hasBeenTrashed;

    public event Action<A02TrashItem> Trashed;

    public bool HasBeenTrashed => _hasBeenTrashed;

    private void Awake()
    {
        // RequireComponent keeps this component present, and the handlers are attached in
        // OnEnable, which runs after this Awake.
        _drag = GetComponent<A02ComputerDrag>();

        // Without an assigned bin, the first active one in the scene is used; if there is none,
        // hover and trashing are both skipped.
        if (trashBin == null)
            trashBin = FindObjectOfType<A02TrashBin>();

        // 如果 inspector 中没有挂 CanvasGroup，也可以自动补一个
        if (_drag != null && _drag.ShortcutRect != null)
        {
            _shortcutGroup = _drag.ShortcutRect.GetComponent<CanvasGroup>();
            if (_shortcutGroup == null)
                _shortcutGroup = _drag.ShortcutRect.gameObject.AddComponent<CanvasGroup>();

            _shortcutGraphic = _drag.ShortcutRect.GetComponent<Graphic>();
        }
    }

    private void OnEnable()
    {
        if (_drag == null)
            return;

        _drag.DragMoved += HandleDragMoved;
        _drag.DragEnded += HandleDragEnded;
    }

    private void OnDisable()
    {
        if (_drag == null)
            return;

        _drag.DragMoved -= HandleDragMoved;
        _drag.DragEnded -= HandleDragEnded;

        // Clearing on disable keeps the bin from staying highlighted if this item goes away
        // mid-drag.
        if (trashBin != null)
            trashBin.ClearHover();
    }

    private void HandleDragMoved(A02ComputerDrag drag, Vector2 screenPoint)
    {
        if (_hasBeenTrashed)
            return;

        if (trashBin == null)
            return;

        // 只根据当前传入的屏幕点判断是否在回收站上方
        trashBin.UpdateHoverByScreenPoint(screenPoint);
    }

    private void HandleDragEnded(A02ComputerDrag drag, Vector2 screenPoint)
    {
        if (_hasBeenTrashed)
            return;

        // The screen point is the shortcut's snapped position, so the drop counts by where it
        // landed; it is tested before the hover is cleared.
        bool droppedOnTrash = trashBin != null && trashBin.ContainsScreenPoint(screenPoint);

        if (trashBin != null)
            trashBin.ClearHover();

        if (!droppedOnTrash)
            return;

        // Set before anything else, so any later drag event for this item is ignored.
        _hasBeenTrashed = true;

        HideShortcut();

        GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.A02_DragToTrash);
        // Raised while the shortcut object is still active, before it is switched off.
        Trashed?.Invoke(this);

        if (_drag != null && _drag.ShortcutRect != null)
            _drag.ShortcutRect.gameObject.SetActive(false);
        else
            gameObject.SetActive(false);
    }

    private void HideShortcut()
    {
        // A CanvasGroup, added in Awake when missing, hides everything under the shortcut; the
        // Graphic alpha is only a fallback.
        if (_shortcutGroup != null)
        {
            _shortcutGroup.alpha = 0f;
            _shortcutGroup.blocksRaycasts = false;
            _shortcutGroup.interactable = false;
            return;
        }

        if (_shortcutGraphic != null)
        {
            Color c = _shortcutGraphic.color;
            c.a = 0f;
            _shortcutGraphic.color = c;
            _shortcutGraphic.raycastTarget = false;
        }
    }
}
