/*
 * Subscribes the serialized button once on awake, so each click calls GameManager's
 * ToFinalEnd_JobHop.
 */
using ResumePlease.UI.SecondaryRight;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Settlement
{
    public class JobhopBtnUI : GameUIComponentBhv
    {
        [SerializeField] private Button jobhopBtn;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake(); 
           jobhopBtn.onClick.AddListener(OnJobhopBtnClick);
        }

        private void OnJobhopBtnClick()
        {
        SingletonEntity<GameManager>.Instance.ToFinalEnd_JobHop();
        }
    }
}
