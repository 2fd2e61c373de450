/*
 * Runs the first dorm tutorial and then calls back, so the dialogue goes on in either case. Only
 * Day1 without the saved skip flag plays the tutorial, from the topmost panel cast as DormPanelUI;
 * every other case calls back at once.
 */
using System;
using ResumePlease.DormSystem.UI;
using ResumePlease.Interview.Tutorials;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UI;

namespace ResumePlease.DormSystem.Tutorials
{
    public class DormTutorial
    {
        private bool _inTutorialing;

        public bool InTutorialing
        {
            get { return _inTutorialing; }
        }

        private BaseTutorial dormTutorial;

        public void StartTutorial(DormTutorialLevel tutorialLevel, Action callback)
        {
            if (tutorialLevel == DormTutorialLevel.Day1 && !SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial)
            {
                // InTutorialing stays true until the tutorial's finish callback clears it.
                _inTutorialing = true;
                
                var dormPanelUI = GameUIManager.Instance.GetTopmostPanel() as DormPanelUI;
                dormPanelUI.dormTutorial1.TutorialStart(() => { _inTutorialing = false; callback?.Invoke(); });
            }
            else
            {
                // 跳过教程时对话直接继续
                callback?.Invoke();
            }
        }
    }
}
