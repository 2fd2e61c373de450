/*
 * Ties the dorm's context to the scene. On Awake it creates the DormContext singleton if none
 * exists, on Start it opens the dorm panel and then calls Setup and UpdateDay, and it destroys the
 * context when this object is destroyed.
 */
using UnityEngine;
using GardeRen4unity;
using GardeRen.Core.Singletons;
using GardeRen.UI;

namespace ResumePlease.DormSystem
{
    public class DormManager : SingletonBehaviour<DormManager>
    {
        protected override void Awake()
        {
            base.Awake();
            if (!SingletonEntity<DormContext>.HasInstance())
            {
                SingletonEntity<DormContext>.CreateInstance();
            }
        }

        private void Start()
        {
            GameUIManager.Instance.PushPanel(UIPanelEnum.Dorm);
            SingletonEntity<DormContext>.Instance.Setup();
            SingletonEntity<DormContext>.Instance.UpdateDay();
        }

        private void OnDestroy()
        {
            SingletonEntity<DormContext>.DestroyInstance();
        }
    }
}
