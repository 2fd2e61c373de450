/*
 * Drives the dorm store screen. It builds one product entry per shop item model matching the
 * current purchase method (shop or black market) and lists sold-out items last. It keeps one entry
 * selected, mirrors that entry in the purchase panel, and performs purchases through the commodity
 * context. Selection survives list rebuilds by commodity id: a just-bought item with stock left,
 * or else the last selected item, is reselected after the entries are recreated, falling back to
 * the first entry. Scroll positions and the description area's size are adjusted a frame later,
 * after the rebuilt layout has been applied.
 */
using System.Collections;
using System.Linq;
using ResumePlease.DormSystem.Config;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;

namespace ResumePlease.DormSystem.UI.Store
{
    public class StorePanelUI : GameUIComponentBhv
    {
        public GameObject storeProductPrefab;
        public Transform storeProductGroup;

        public GameObject purchasePanel;
        public GameObject insufficientBalanceObject;
        public TextMeshProUGUI purchasePanelItemName;
        public TextMeshProUGUI purchasePanelItemDescription;
        public TextMeshProUGUI purchasePanelItemPrice;
        public Button confirmPurchaseButton;
        public ScrollRect scrollRect;
        public ScrollRect descriptionScrollRect;

        public GameObject purchaseSuccessPanel;
        public Image purchaseSuccessIcon;
        public TextMeshProUGUI purchaseSuccessItemName;
        public AudioTagEnum purchaseSuccessTag;
        public AudioTagEnum purchaseFailTag;

        private StoreProductUI currentSelectProduct;

        /// <summary>
        /// Purchase method that filters the list. It is reset to Shop on every enable.
        /// </summary>
        private CommodityConfig.PurchaseMethod currentFilter = CommodityConfig.PurchaseMethod.Shop;

        public Button shopButton;
        public Button blackMarketButton;

        public Image shopBgImage;
        public Image blackBgImage;

        /// <summary>
        /// Normalized vertical scroll of the product list, saved before a post-purchase rebuild. A
        /// value of 1 is the top.
        /// </summary>
        private float _savedScrollPosition = 1f;
        private StoreProductUI _firstItem;
        private Coroutine _deferredSelectCo;
        /// <summary>
        /// Id of the most recently selected commodity. It is the reselect target whenever no
        /// pending id is set.
        /// </summary>
        private string _lastSelectedId;
        /// <summary>
        /// Id to reselect after the next rebuild. It is set only by a purchase that leaves stock,
        /// and RefreshSotreProduct clears it whether or not the id is found.
        /// </summary>
        private string _pendingReselectId;

        /// <summary>
        /// Added both above and below the measured description height, so 20 units in total, when
        /// the description content is sized.
        /// </summary>
        private float descriptionContentVerticalPadding = 10f;
        private Coroutine _refreshDescriptionScrollCo;

        protected override void Awake()
        {
            base.Awake();
            confirmPurchaseButton.onClick.AddListener(ConfirmPurchase);
            
            // 绑定购买方式切换按钮
            if (shopButton != null)
            {
                shopButton.onClick.RemoveAllListeners();
                shopButton.onClick.AddListener(() => 
                {
                    // Switching tab clears the selection and rebuilds the list for the new method.
                    // It then forces the layout so the content size is current, and resets the
                    // scroll to the top on the next frame.
                    currentFilter = CommodityConfig.PurchaseMethod.Shop;
                    currentSelectProduct = null;
                    RefreshSotreProduct();
                    if (scrollRect != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
                        StartCoroutine(ResetScrollPosition());
                    }
                    SetTabVisuals(true);
                });
            }
            if (blackMarketButton != null)
            {
                blackMarketButton.onClick.RemoveAllListeners();
                blackMarketButton.onClick.AddListener(() => 
                {
                    // Mirrors the shop tab handler, using the black-market filter and black-market
                    // tab visuals.
                    currentFilter = CommodityConfig.PurchaseMethod.BlackMarket;
                    currentSelectProduct = null;
                    RefreshSotreProduct();
                    if (scrollRect != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
                        StartCoroutine(ResetScrollPosition());
                    }
                    SetTabVisuals(false);
                });
            }
        }

        protected override void OnEnable()
        {
            // The black-market tab is shown only when the commodity context verifies the
            // configured activation item.
            blackMarketButton.gameObject.SetActive(SingletonEntity<DormCommodityContext>.Instance.CheckCommodityVerify(SingletonEntity<GameManager>.Instance.setting.dormGameConfig.blackMarketActivationItem.config));
            currentFilter = CommodityConfig.PurchaseMethod.Shop;
            RefreshSotreProduct();
            // The purchase panel is hidden after the rebuild. The selection made inside the
            // rebuild therefore only reopens the panel if the deferred first-item selection runs
            // on the next frame.
            purchasePanel.gameObject.SetActive(false);
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            StartCoroutine(ResetScrollPosition());
            SetTabVisuals(true);
        }

        /// <summary>
        /// Enables exactly one of the two tab background images. StoreModeTextColorSwitcher reads
        /// shopBgImage.enabled to infer the current tab.
        /// </summary>
        private void SetTabVisuals(bool isShopSelected)
        {
            if (shopBgImage != null)
            {
                shopBgImage.enabled = isShopSelected;
            }
            if (blackBgImage != null)
            {
                blackBgImage.enabled = !isShopSelected;
            }
        }

        private void RefreshSotreProduct()
        {
            // A pending post-purchase id takes priority over the last selected id. After buying
            // the last unit of an item, the pending id is null, but the last selected id is still
            // that item. It is therefore found again, now at the end of the list and shown as sold
            // out.
            var preferredId = _pendingReselectId;
            if (string.IsNullOrEmpty(preferredId))
            {
                preferredId = _lastSelectedId;
            }

            // Cleared because the entry it points to is destroyed below.
            currentSelectProduct = null;

            foreach (Transform child in storeProductGroup)
            {
                // 销毁要到帧末，先隐藏，免得FindItemById选中旧的
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            // Builds a separate list of the context's models that match the current purchase
            // method, so sorting it does not reorder the context's own list.
            var filteredModels = new System.Collections.Generic.List<DormShopItemModel>(SingletonEntity<DormCommodityContext>.Instance.dormShopItemModels)
                .Where(i => i.config.purchaseMethod == currentFilter)
                .ToList();

            // Places in-stock items before sold-out ones (count of zero or less). List.Sort is not
            // stable, so order within each group is not guaranteed to follow the source order.
            filteredModels.Sort((a, b) =>
            {
                bool aSold = a.count <= 0;
                bool bSold = b.count <= 0;
                
                if (aSold == bSold) return 0;
                return aSold ? 1 : -1;
            });

            // Ends up as the first entry created, which is the first in-stock item whenever any
            // exist.
            _firstItem = null;

            foreach (var itemModel in filteredModels)
            {
                var itemGo = Instantiate(storeProductPrefab, storeProductGroup);
                var productUI = itemGo.GetComponent<StoreProductUI>();
                productUI.ItemSetUp(itemModel, this);

                if (_firstItem == null)
                {
                    _firstItem = productUI;
                }
            }

            // A preferred id found among the new active entries is selected, and the method
            // returns without the deferred first-item selection. An id that is not found is
            // dropped, and selection falls to the first entry.
            if (!string.IsNullOrEmpty(preferredId))
            {
                var preferredItem = FindItemById(preferredId);
                if (preferredItem != null)
                {
                    SelectCommdity(preferredItem);
                    _pendingReselectId = null;
                    return;
                }
                _pendingReselectId = null;
            }

            // The first entry is selected now and again on the next frame. Any earlier deferred
            // call is stopped first, so only the one from the latest rebuild runs.
            if (_firstItem != null && currentSelectProduct == null)
            {
                SelectCommdity(_firstItem);
                if (_deferredSelectCo != null) StopCoroutine(_deferredSelectCo);
                _deferredSelectCo = StartCoroutine(DeferredSelectFirst());
            }
        }

        /// <summary>
        /// Scans the list's children in order and returns the first active entry whose commodity
        /// config id matches. Inactive children, which are the ones queued for destruction, are
        /// skipped, and a null or empty id returns null.
        /// </summary>
        private StoreProductUI FindItemById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            for (var i = 0; i < storeProductGroup.childCount; i++)
            {
                var productUi = storeProductGroup.GetChild(i).GetComponent<StoreProductUI>();
                if (productUi == null || !productUi.gameObject.activeSelf || productUi.dormShopItemModel == null || productUi.dormShopItemModel.config == null)
                {
                    continue;
                }

                if (productUi.dormShopItemModel.config.id == id)
                {
                    return productUi;
                }
            }

            return null;
        }

        private IEnumerator DeferredSelectFirst()
        {
            yield return null;
            if (_firstItem != null)
            {
                SelectCommdity(_firstItem);
            }
        }

        /// <summary>
        /// Waits a frame so the rebuilt content size is applied before jumping to the top.
        /// </summary>
        private IEnumerator ResetScrollPosition()
        {
            yield return null;
            scrollRect.verticalNormalizedPosition = 1f;
        }

        /// <summary>
        /// Deselects the previous entry and records the new id. It fills the purchase panel with
        /// the localized name and description and the price with a P suffix, so 120 shows as 120P,
        /// then restarts description sizing. The argument must be non-null, since it is
        /// dereferenced right after the id is read. Sold-out items keep the panel open, but the buy
        /// button is disabled and the entry switches to its sold-out selected sprite.
        /// </summary>
        public void SelectCommdity(StoreProductUI storeProductUI)
        {
            if (currentSelectProduct != null && currentSelectProduct != storeProductUI)
            {
                currentSelectProduct.SetSelected(false);
            }
            currentSelectProduct = storeProductUI;
            _lastSelectedId = storeProductUI?.dormShopItemModel?.config?.id;
            currentSelectProduct.SetSelected(true);
            var commodityConfig = storeProductUI.dormShopItemModel.config;
            purchasePanelItemName.SetLocalizationLabel(commodityConfig.name);
            purchasePanelItemDescription.SetLocalizationLabel(commodityConfig.desc);
            purchasePanelItemPrice.text = commodityConfig.price.ToString() + "P";
            purchasePanel.SetActive(true);
            // Stopping the previous pass keeps only one sizing coroutine running at a time.
            if (_refreshDescriptionScrollCo != null)
            {
                StopCoroutine(_refreshDescriptionScrollCo);
            }
            _refreshDescriptionScrollCo = StartCoroutine(RefreshDescriptionScrollState());
            if (storeProductUI.dormShopItemModel.count <= 0)
            {
                confirmPurchaseButton.interactable = false;
                currentSelectProduct.ApplySoldOutSelectedVisual();
            }
            else
            {
                confirmPurchaseButton.interactable = true;
            }
        }

        public void ConfirmPurchase()
        {
            // 先尝试获取按钮上的 ButtonAudioHandleUIComponent
            var buttonAudioHandler = confirmPurchaseButton.GetComponent<ButtonAudioHandleUIComponent>();
            
            // BuyCommodity's result decides success or failure. On success, the model's count read
            // after the call decides whether stock remains.
            if (SingletonEntity<DormCommodityContext>.Instance.BuyCommodity(currentSelectProduct.dormShopItemModel))
            {
                var remainingCount = currentSelectProduct != null && currentSelectProduct.dormShopItemModel != null
                    ? currentSelectProduct.dormShopItemModel.count
                    : 0;
                var remaining = remainingCount > 0;
                
                // 优先使用购买按钮的 buttonAudioHandler，确保音频能正确播放
                if (buttonAudioHandler != null)
                {
                    // With a handler and stock left, only the handler's tag is switched to the
                    // success sound. When stock has run out, the success sound is played directly
                    // instead. Without a handler, a sound is played only when stock has run out.
                    if (remaining)
                    {
                        buttonAudioHandler.tagEnum = purchaseSuccessTag;
                    }
                    else
                    {
                        PlayPurchaseButtonClickAudio(purchaseSuccessTag);
                    }
                }
                else if (!remaining)
                {
                    PlayPurchaseButtonClickAudio(purchaseSuccessTag);
                }

                // The bought item is reselected after the rebuild only while it still has stock.
                // Otherwise the last selected id decides, as in RefreshSotreProduct.
                _pendingReselectId = remaining ? currentSelectProduct.dormShopItemModel.config.id : null;
                // The scroll is saved before the rebuild and restored a frame later, so the list
                // stays where the user was instead of jumping to the top.
                SaveScrollPosition();
                ClosePurchasePanel();
                RefreshSotreProduct();
                // 强制刷新布局，确保 ScrollRect 内容正确更新
                if (scrollRect != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
                    StartCoroutine(RestoreScrollPosition());
                }
            }
            else
            {
                // 购买失败同理，优先使用购买按钮的 buttonAudioHandler
                if (buttonAudioHandler != null)
                {
                    // On failure, the handler's tag is set to the failure sound, or the failure
                    // sound is played directly when there is no handler. The insufficient-balance
                    // object is then shown.
                    buttonAudioHandler.tagEnum = purchaseFailTag;
                }
                else
                {
                    PlayPurchaseButtonClickAudio(purchaseFailTag);
                }
                insufficientBalanceObject.SetActive(true);
            }
        }

        /// <summary>
        /// Plays the button-click clip of the tag's setting when that setting is a
        /// ButtonAudioSetting. Otherwise it falls back to the manager's sound effect for the tag.
        /// </summary>
        private void PlayPurchaseButtonClickAudio(AudioTagEnum audioTag)
        {
            var setting = GameAudioManager.Instance.GetAudioSetting(audioTag) as ButtonAudioSetting;
            if (setting != null)
            {
                setting.buttonClick.Play();
                return;
            }

            GameAudioManager.Instance.PlaySoundEffect(audioTag);
        }

        private void SaveScrollPosition()
        {
            if (scrollRect != null)
            {
                _savedScrollPosition = scrollRect.verticalNormalizedPosition;
            }
        }

        private IEnumerator RestoreScrollPosition()
        {
            // Rebuilds the layout again after a frame, then applies the saved position so the
            // normalized value maps onto the final content height.
            yield return null;
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
            scrollRect.verticalNormalizedPosition = _savedScrollPosition;
        }

        /// <summary>
        /// Sizes the description content to its text and turns scrolling on only when the text
        /// overflows the viewport. It resets to the top and waits one frame so the newly set text
        /// is laid out before measuring. The measuring width is the text's own rect width, else the
        /// content's width, else the viewport width minus the text's horizontal offsets, else the
        /// full viewport width.
        /// </summary>
        private IEnumerator RefreshDescriptionScrollState()
        {
            if (descriptionScrollRect == null || purchasePanelItemDescription == null)
            {
                _refreshDescriptionScrollCo = null;
                yield break;
            }

            var viewportRect = descriptionScrollRect.viewport != null
                ? descriptionScrollRect.viewport
                : descriptionScrollRect.transform as RectTransform;
            var contentRect = descriptionScrollRect.content;
            var descriptionRect = purchasePanelItemDescription.rectTransform;
            if (viewportRect == null || contentRect == null || descriptionRect == null)
            {
                _refreshDescriptionScrollCo = null;
                yield break;
            }

            descriptionScrollRect.StopMovement();
            descriptionScrollRect.verticalNormalizedPosition = 1f;
            Canvas.ForceUpdateCanvases();
            yield return null;
            Canvas.ForceUpdateCanvases();

            float layoutWidth = descriptionRect.rect.width;
            if (layoutWidth <= 0f)
            {
                layoutWidth = contentRect.rect.width;
            }
            if (layoutWidth <= 0f)
            {
                layoutWidth = viewportRect.rect.width
                              - Mathf.Abs(descriptionRect.offsetMin.x)
                              - Mathf.Abs(descriptionRect.offsetMax.x);
            }
            if (layoutWidth <= 0f)
            {
                layoutWidth = viewportRect.rect.width;
            }

            purchasePanelItemDescription.ForceMeshUpdate();
            // Measures the preferred height at that width with no height limit. That height is
            // then pinned into a LayoutElement as both minimum and preferred height, with no
            // flexible growth, and the LayoutElement is added if absent.
            var preferredTextHeight = purchasePanelItemDescription
                .GetPreferredValues(purchasePanelItemDescription.text, layoutWidth, 0f)
                .y;

            var descriptionLayoutElement = descriptionRect.GetComponent<LayoutElement>();
            if (descriptionLayoutElement == null)
            {
                descriptionLayoutElement = descriptionRect.gameObject.AddComponent<LayoutElement>();
            }
            descriptionLayoutElement.minHeight = preferredTextHeight;
            descriptionLayoutElement.preferredHeight = preferredTextHeight;
            descriptionLayoutElement.flexibleHeight = 0f;

            LayoutRebuilder.ForceRebuildLayoutImmediate(descriptionRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            Canvas.ForceUpdateCanvases();

            float measuredContentHeight = LayoutUtility.GetPreferredHeight(contentRect);
            // Falls back to the text's own height when the content reports no preferred height.
            if (measuredContentHeight <= 0f)
            {
                measuredContentHeight = preferredTextHeight;
            }

            // The content needs the measured height plus 20. A 300-high text in a 310-high
            // viewport needs 320, which exceeds 310.01, so the content becomes 320 and scrolling
            // is enabled. A 280-high text needs 300, so the content is set to exactly 310 and
            // scrolling is off.
            float contentPadding = descriptionContentVerticalPadding * 2f;
            float requiredContentHeight = measuredContentHeight + contentPadding;
            const float overflowEpsilon = 0.01f;
            float viewportHeight = viewportRect.rect.height;
            bool needsScroll = requiredContentHeight > viewportHeight + overflowEpsilon;

            float targetHeight = needsScroll ? requiredContentHeight : viewportHeight;
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetHeight);
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            Canvas.ForceUpdateCanvases();

            // Disabling both the ScrollRect and its vertical flag stops short descriptions from
            // being dragged. The scrollbar is hidden to match.
            descriptionScrollRect.enabled = needsScroll;
            descriptionScrollRect.vertical = needsScroll;
            descriptionScrollRect.StopMovement();
            descriptionScrollRect.verticalNormalizedPosition = 1f;

            if (descriptionScrollRect.verticalScrollbar != null)
            {
                descriptionScrollRect.verticalScrollbar.gameObject.SetActive(needsScroll);
            }

            _refreshDescriptionScrollCo = null;
        }


        private void ClosePurchasePanel()
        {
            purchasePanel.SetActive(false);
        }
    }
}
