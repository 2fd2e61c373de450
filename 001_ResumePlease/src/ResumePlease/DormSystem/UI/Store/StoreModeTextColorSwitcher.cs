/*
 * Keeps a text's color matched to the store panel's active tab: the shop color for the shop tab
 * and the black-market color for the black market. It listens for clicks on the panel's two tab
 * buttons. On enable it infers the tab from whether the shop background image is enabled, once
 * immediately and again a frame later. OnDestroy removes the same listeners that Awake added.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ResumePlease.DormSystem.UI.Store
{
    public class StoreModeTextColorSwitcher : MonoBehaviour
    {
        public StorePanelUI storePanel;
        public TextMeshProUGUI targetText;

        public Color shopColor = new Color32(48, 45, 41, 255);
        public Color blackMarketColor = new Color32(143, 138, 130, 255);

        private void Awake()
        {
            if (targetText == null)
            {
                targetText = GetComponent<TextMeshProUGUI>();
            }

            if (storePanel != null)
            {
                if (storePanel.shopButton != null)
                {
                    storePanel.shopButton.onClick.AddListener(ApplyShopColor);
                }
                if (storePanel.blackMarketButton != null)
                {
                    storePanel.blackMarketButton.onClick.AddListener(ApplyBlackMarketColor);
                }
            }
        }

        private void OnEnable()
        {
            ApplyCurrentMode();
            // The second pass a frame later picks up tab visuals that were set later in the same
            // frame, such as by the panel's own OnEnable, which may run after this one.
            StartCoroutine(ApplyCurrentModeNextFrame());
        }

        private System.Collections.IEnumerator ApplyCurrentModeNextFrame()
        {
            yield return null;
            ApplyCurrentMode();
        }

        private void OnDestroy()
        {
            if (storePanel != null)
            {
                if (storePanel.shopButton != null)
                {
                    storePanel.shopButton.onClick.RemoveListener(ApplyShopColor);
                }
                if (storePanel.blackMarketButton != null)
                {
                    storePanel.blackMarketButton.onClick.RemoveListener(ApplyBlackMarketColor);
                }
            }
        }

        private void ApplyCurrentMode()
        {
            // When the panel or either background image is missing, the shop color is used.
            // Otherwise an enabled shop background means shop mode, and anything else means black
            // market.
            if (storePanel != null && storePanel.shopBgImage != null && storePanel.blackBgImage != null)
            {
                if (storePanel.shopBgImage.enabled)
                {
                    ApplyShopColor();
                }
                else
                {
                    ApplyBlackMarketColor();
                }
            }
            else
            {
                ApplyShopColor();
            }
        }

        public void ApplyShopColor()
        {
            if (targetText != null)
            {
                targetText.color = shopColor;
            }
        }

        public void ApplyBlackMarketColor()
        {
            if (targetText != null)
            {
                targetText.color = blackMarketColor;
            }
        }
    }
}
