/*
 * Once resources report loaded, pushes the Start panel and records a StartGame statistic. Until
 * then, Update polls, and the static flag keeps the work from repeating when the scene loads
 * again.
 */
using ResumePlease.Statistic;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.UI;
using GardeRen4unity;

namespace ResumePlease.UI.Start
{
    public class StartInitiator : MonoBehaviour
    {
        /// <summary>
        /// Being static, the flag outlives this component across scene reloads.
        /// </summary>
        static bool _hasInitiated = false;
       private void Start()
        {
            // 经启动场景(StartMenu)回来时面板栈为空，重新进入主菜单
            if(_hasInitiated && SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() == null) _hasInitiated = false;
            if(_hasInitiated) return;
            TryInitIfNeed();
           
        }

        void TryInitIfNeed()
        {
            if(_hasInitiated) return;
            if(!SingletonEntity<GameResourceManager>.Instance.isLoadComplete) return;
            _hasInitiated = true;
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.StartGame, 1);
            Debug.Log("Start界面初始化完成");
        }

        void Update()
        {
            if (!_hasInitiated)
            {
                TryInitIfNeed();
            }
        }

    }




    
}
