/*
 * Swaps an image between a shop sprite and a black-market sprite to follow which store tab was
 * clicked. It finds the store panel when none is assigned, wires the panel's two tab buttons in
 * Awake and removes those listeners in OnDestroy. Each time it is enabled it shows the shop
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.DormSystem.UI.Store
{
    public class StoreModeImageSwitcher : MonoBehaviour
    {
        public StorePanelUI storePanel;
        public Image targetImage;
        public Sprite shopSprite;
        public Sprite blackMarketSprite;

        private void Awake()
        {
            // Falls back to an Image on the same GameObject.
            if (targetImage == null)
            {
                targetImage = GetComponent<Image>();
            }

            if (storePanel == null)
            {
                ResolvePanel();
            }

            // Listeners are added only for buttons that exist; OnDestroy removes the same pair
            // under the same checks.
            if (storePanel != null)
            {
                if (storePanel.shopButton != null)
                {
                    storePanel.shopButton.onClick.AddListener(ApplyShopSprite);
                }

                if (storePanel.blackMarketButton != null)
                {
                    storePanel.blackMarketButton.onClick.AddListener(ApplyBlackMarketSprite);
                }
            }
        }

        private void OnEnable()
        {
            if (storePanel == null)
            {
                ResolvePanel();
            }

            // Every enable starts from the shop sprite, whichever tab was last shown.
            ApplyShopSprite();
        }

        private void OnDestroy()
        {
            if (storePanel != null)
            {
                if (storePanel.shopButton != null)
                {
                    storePanel.shopButton.onClick.RemoveListener(ApplyShopSprite);
                }

                if (storePanel.blackMarketButton != null)
                {
                    storePanel.blackMarketButton.onClick.RemoveListener(ApplyBlackMarketSprite);
                }
            }
        }

        public void ApplyShopSprite()
        {
            // A missing image or sprite leaves the current sprite unchanged.
            if (targetImage != null && shopSprite != null)
            {
                targetImage.sprite = shopSprite;
            }
        }

        public void ApplyBlackMarketSprite()
        {
            if (targetImage != null && blackMarketSprite != null)
            {
                targetImage.sprite = blackMarketSprite;
            }
        }

        private void ResolvePanel()
        {
            // The search includes inactive parents. If nothing is found, it walks up at most six
            // ancestors and checks each one's own components, stopping at the first match or at
            // the root.
            storePanel = GetComponentInParent<StorePanelUI>(true);
            if (storePanel == null)
            {
                Transform t = transform;
                for (int i = 0; i < 6 && t != null && storePanel == null; i++)
                {
                    t = t.parent;
                    if (t != null)
                    {
                        storePanel = t.GetComponent<StorePanelUI>();
                    }
                }
            }
        }
    }
}
