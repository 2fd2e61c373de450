/*
 * Panel component whose enable handling only defers to the base class.
 */
using GardeRen4unity;
using UnityEngine;

namespace ResumePlease.UI.SecondaryRight
{
    public class TutorialPanel : GameUIComponentBhv
    {
        protected override void OnEnable()
        {
            base.OnEnable();
        }
    }
}
