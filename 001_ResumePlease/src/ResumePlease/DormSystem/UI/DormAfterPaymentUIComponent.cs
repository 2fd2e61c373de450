/*
 * Shows a popup with the icon and localized name of an item gained in the dorm. On awake it wires
 * a close path and subscribes to the dorm commodity context's got-item event. The close path is
 * the close button if one is assigned, otherwise a click anywhere on this object through an added
 * EventTrigger. It unsubscribes on destroy.
 */
using ResumePlease.DormSystem.Config;
using ResumePlease.Utils;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using UnityEngine.Events;

namespace ResumePlease.DormSystem.UI
{
    public class DormAfterPaymentUIComponent : GameUIComponentBhv
    {
        public Button closeButton;
        public Image icon;
        public TMPro.TextMeshProUGUI itemNameText;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(() =>
                {
                    Hide();
                });
            }
            else
            {
                // With no close button assigned, a pointer click on this object itself hides it.
                EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((_) => Hide());
                trigger.triggers.Add(entry);
            }
            DormCommodityContext.Instance.Subscribe<Event_DormGotItem>(OnGotItem);
        }
        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            // The context is gone by teardown (leaving the dorm), then there is nothing to leave.
            if (DormCommodityContext.HasInstance())
                DormCommodityContext.Instance.UnSubscribe<Event_DormGotItem>(OnGotItem);
        }

        private void OnGotItem(Event_DormGotItem item)
        {
            // Events without showTip leave the popup as it is.
            if (!item.showTip) return;
            // The dictionary indexer throws if the item id has no commodity config.
            var config = GameConfigManager.Instance.commodityDict[item.itemId];
            Show(config);
        }

        void Show(CommodityConfig config)
        {
            gameObject.SetActive(true);
            icon.sprite = config.icon;
            itemNameText.SetLocalizationLabel(config.name);
        }
        void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
