/*
 * Represents one store entry. It shows the price, icon and sold-out marker of its shop item model,
 * forwards clicks to the owning store panel, and shows select markers when the panel marks it
 * selected. Hovering lifts two child elements by 4 units; they drop back on exit unless the entry
 * is selected, and deselection or re-enabling always drops them. For a selected sold-out entry,
 * the sold-out marker's sprite is swapped and the previous sprite is remembered, so deselection
 * can put it back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;


namespace ResumePlease.DormSystem.UI.Store
{
    public class StoreProductUI : GameUIComponentBhv, IPointerEnterHandler, IPointerExitHandler
    {
        public Button button;
        [SerializeField] private TextMeshProUGUI billText;
        [SerializeField] private Image itemThumbnail; // 这里应该放的是item的图标.
        [SerializeField] private GameObject paidImage;
        public StorePanelUI panelUI;
        public DormShopItemModel dormShopItemModel;

        [Header("Selection Visuals")]
        [SerializeField] private GameObject selectOnA;
        [SerializeField] private GameObject selectOnB;

        [Header("SoldOut Visual")]
        [SerializeField] private Sprite soldOutSelectedSprite;

        [Header("Hover Move Targets")]
        [SerializeField] private RectTransform hoverChildA;
        [SerializeField] private RectTransform hoverChildB;

        private RectTransform _rt;
        private Vector2 _basePosA;
        private Vector2 _basePosB;
        private bool _hoverRaised;
        private bool _isSelected;
        private Sprite _normalPaidSprite;

        protected override void Awake()
        {
            // Tries to resolve the panel again if it is still missing at click time. A click when
            // no panel can be found does nothing.
            button.onClick.AddListener(() =>
            {
                if (panelUI == null)
                {
                    ResolvePanel();
                }

                if (panelUI != null)
                {
                    panelUI.SelectCommdity(this);
                }
            });
            _rt = GetComponent<RectTransform>();
            // When hover targets are not assigned, the first two children are used, but only if at
            // least two children exist. Their current anchored positions become the resting
            // positions.
            if (hoverChildA == null || hoverChildB == null)
            {
                if (transform.childCount >= 2)
                {
                    if (hoverChildA == null) hoverChildA = transform.GetChild(0) as RectTransform;
                    if (hoverChildB == null) hoverChildB = transform.GetChild(1) as RectTransform;
                }
            }
            if (hoverChildA != null) _basePosA = hoverChildA.anchoredPosition;
            if (hoverChildB != null) _basePosB = hoverChildB.anchoredPosition;

            if (panelUI == null)
            {
                ResolvePanel();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Resting positions are recaptured on each enable before restoring, and the selection
            // and hover flags are cleared, so a reused entry starts unselected and lowered.
            if (hoverChildA != null)
            {
                _basePosA = hoverChildA.anchoredPosition;
            }
            if (hoverChildB != null)
            {
                _basePosB = hoverChildB.anchoredPosition;
            }
            RestorePosition();
            _isSelected = false;
            _hoverRaised = false;

            if (panelUI == null)
            {
                ResolvePanel();
            }
        }

        /// <summary>
        /// Looks for a StorePanelUI on this object or any parent, including inactive ones. As a
        /// fallback, it checks up to five ancestors one at a time.
        /// </summary>
        private void ResolvePanel()
        {
            panelUI = GetComponentInParent<StorePanelUI>(true);
            if (panelUI == null)
            {
                Transform t = transform;
                for (var i = 0; i < 5 && t != null && panelUI == null; i++)
                {
                    t = t.parent;
                    if (t != null)
                    {
                        panelUI = t.GetComponent<StorePanelUI>();
                    }
                }
            }
        }

        public void ItemSetUp()
        {
            ItemUITextSetUP();
        }

        public void ItemSetUp(DormShopItemModel item, StorePanelUI storePanelUI)
        {
            // A null panel argument keeps the existing reference. If that reference is also null,
            // the panel is resolved from the hierarchy.
            panelUI = storePanelUI == null ? panelUI : storePanelUI;
            if (panelUI == null)
            {
                ResolvePanel();
            }
            dormShopItemModel = item;
            ItemUITextSetUP();
            SetSelected(false);
        }

        /// <summary>
        /// Requires dormShopItemModel to be set. In-stock items hide the sold-out marker and make
        /// the button clickable. Items with a count of zero or less show the marker and leave the
        /// button's interactable state as it was.
        /// </summary>
        public void ItemUITextSetUP()
        {
            if (billText != null)
            {
                billText.text = dormShopItemModel.config.price.ToString() + "P";
            }
            if (itemThumbnail != null)
            {
                itemThumbnail.sprite = dormShopItemModel.config.icon;
            }

            if (dormShopItemModel.count > 0)
            {
                paidImage.SetActive(false);
                button.interactable = true;
            }
            else
            {
                paidImage.SetActive(true);
            }
        }

        /// <summary>
        /// Deselecting also lowers the hover targets. If the marker currently shows the sold-out
        /// selected sprite, deselecting also puts back the sprite saved by
        /// ApplySoldOutSelectedVisual.
        /// </summary>
        public void SetSelected(bool selected)
        {
            _isSelected = selected;
            if (selectOnA != null) selectOnA.SetActive(selected);
            if (selectOnB != null) selectOnB.SetActive(selected);
            if (!selected)
            {
                RestorePosition();
                if (paidImage != null)
                {
                    var image = paidImage.GetComponent<Image>();
                    if (image != null && _normalPaidSprite != null && image.sprite == soldOutSelectedSprite)
                    {
                        image.sprite = _normalPaidSprite;
                    }
                }
            }
        }

        public void ApplySoldOutSelectedVisual()
        {
            if (dormShopItemModel != null && dormShopItemModel.count <= 0 && paidImage != null)
            {
                var img = paidImage.GetComponent<Image>();
                if (img != null && soldOutSelectedSprite != null)
                {
                    // The current sprite is saved only when it is not already the sold-out one.
                    // Selecting the same sold-out item a second time therefore does not overwrite
                    // the saved normal sprite.
                    if (img.sprite != soldOutSelectedSprite) _normalPaidSprite = img.sprite;
                    img.sprite = soldOutSelectedSprite;
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The raised flag keeps repeated pointer enters from stacking the offset: a base y of
            // 10 goes to 14, never 18.
            if (_hoverRaised) return;
            if (hoverChildA != null) hoverChildA.anchoredPosition = _basePosA + new Vector2(0f, 4f);
            if (hoverChildB != null) hoverChildB.anchoredPosition = _basePosB + new Vector2(0f, 4f);
            _hoverRaised = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // A selected entry stays raised after the pointer leaves. It drops only when
            // SetSelected(false) or OnEnable restores its positions.
            if (_isSelected) return;
            RestorePosition();
        }

        private void RestorePosition()
        {
            if (hoverChildA != null) hoverChildA.anchoredPosition = _basePosA;
            if (hoverChildB != null) hoverChildB.anchoredPosition = _basePosB;
            _hoverRaised = false;
        }
    }
}
