/*
 * Shows the toggle only once the player has cleared the game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using Object = UnityEngine.Object;

namespace ResumePlease.UI.Start
{
    public class KeepLevelToggle : GameUIComponentBhv
    {
        [SerializeField] private Toggle toggle;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            
            if (SingletonEntity<GameSaveManager>.Instance.PlayerData.hasClearedGame)
            {
                base.gameObject.SetActive(true);
            }
            else
            {
                base.gameObject.SetActive(false);
                // A hidden toggle is also turned off, so it cannot carry an on value from the
                // scene.
                toggle.isOn = false;
            }
        }
    }
}
