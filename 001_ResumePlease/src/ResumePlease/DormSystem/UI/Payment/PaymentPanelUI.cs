/*
 * Payment panel that lists the current bills. OnEnable maps bill types to item prefabs. Update
 * waits until a DormBillContext instance exists, then, once per enable, clears the item group and
 * creates one PaymentItemUI per bill whose ShowInUI is true. Each item uses the prefab for its
 * bill type or the default one, and the no-bill object is shown only when no bill was listed.
 */
using System.Collections.Generic;
using ResumePlease.DormSystem.Bill;
using ResumePlease.DormSystem.Config;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.UI.Payment
{
    [System.Serializable]
    public class BillPrefabEntry
    {
        public BillConfig.BillType billType;
        public GameObject prefab;
    }

    public class PaymentPanelUI : GameUIComponentBhv
    {
        public GameObject defaultPayItemPrefab;

        public Transform payItemGroup;
        
        [SerializeField]
        private GameObject noBillObject;

        /// <summary>
        /// OnDisable resets this flag, so the list is rebuilt from current bill state each time the
        /// panel is shown again.
        /// </summary>
        private bool init;
        
        [SerializeField] 
        private List<BillPrefabEntry> billPrefabList = new List<BillPrefabEntry>();

        private Dictionary<BillConfig.BillType, GameObject> billPrefabs = new Dictionary<BillConfig.BillType, GameObject>();
        
        protected override void OnEnable()
        {
            foreach (var entry in this.billPrefabList)
            {
                // The dictionary survives disable, so this check keeps re-enabling from throwing
                // on duplicate keys. For a type listed twice, the first entry wins.
                if (!this.billPrefabs.ContainsKey(entry.billType))
                {
                    this.billPrefabs.Add(entry.billType, entry.prefab);
                }
            }

            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            init = false;
        }

        private void Update()
        {
            if (init)
            {
                return;
            }

            // Until the bill context exists, every frame returns here without building anything.
            if (SingletonEntity<DormBillContext>.HasInstance())
            {
                this.init = true;
                // Unity's Destroy takes effect at the end of the frame, so the loop still sees
                // every child, and old and new items coexist until then.
                foreach (Transform o in payItemGroup)
                {
                    Destroy(o.gameObject);
                }

                bool hasBill = false;
                
                foreach (BillEntity billEntity in SingletonEntity<DormBillContext>.Instance.entities)
                {
                    if (!billEntity.ShowInUI)
                    {
                        continue;
                    }

                    hasBill = true;
                    
                    GameObject prefab = GetPrefabForBillType(billEntity.config.type);
                    // The chosen prefab must carry a PaymentItemUI component for Handle to be
                    // called.
                    PaymentItemUI billPrefab = Instantiate(prefab, this.payItemGroup).GetComponent<PaymentItemUI>();

                    billPrefab.Handle(billEntity);
                }

                if (noBillObject)
                {
                    this.noBillObject.SetActive(!hasBill);
                }
            }
        }
        
        private GameObject GetPrefabForBillType(BillConfig.BillType billType)
        {
            if (this.billPrefabs.TryGetValue(billType, out var prefab))
            {
                return prefab;
            }
            // A bill type with no entry in billPrefabList uses defaultPayItemPrefab.
            return this.defaultPayItemPrefab;
        }
    }
}
