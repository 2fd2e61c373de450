/*
 * A UI component whose GameObject A02SavePanel activates to open a save slot; it adds nothing
 * beyond the base awake.
 */
using ResumePlease.DormSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using GardeRen.Core.Singletons;

namespace ResumePlease.A02Breakdown
{
    public class A02DataScene : GameUIComponentBhv
    {
        #region Init

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }
        #endregion

    }
}
