/*
 * Drives the dorm's first tutorial as a chain of steps. The room step shows the mask and hint and
 * waits for the computer click. Leaving that step reads the screen panel, which is now open, and
 * appends one step for each configured tutorial window. Each added step shows the screen mask and
 * its window, and hides the window when the tutorial advances. DoTutorialEnd hides the room mask,
 * the room window and the screen mask.
 */
using System.Linq;
using ResumePlease.DormSystem.UI;
using ResumePlease.Interview.Tutorials;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Tutorials
{
    /// <summary>
    /// 宿舍第一天教程（DormPanelUI.dormTutorial1）：房间里提示点电脑，电脑打开后依次显示电脑界面上配置了的教程窗口（tutorial2…17），点窗口进入下一步
    /// </summary>
    public class DormTutorial1 : BaseTutorial
    {
        private DormPanelUI _dormPanel;
        private DormScreenPanelUI _screenPanel;

        public override void DoTutorialStart()
        {
            // The dorm panel must be topmost when the tutorial starts, because the room steps and
            // DoTutorialEnd use _dormPanel without a null check.
            _dormPanel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as DormPanelUI;
            tutorialSteps.Clear();
            AddStep(RoomStepIn, RoomStepOut);
        }

        public override void DoTutorialEnd()
        {
            _dormPanel.tutorialMaskUIComponent.gameObject.SetActive(false);
            _dormPanel.tutorialWindowUIComponent.gameObject.SetActive(false);
            if (_screenPanel != null)
            {
                _screenPanel.mask.gameObject.SetActive(false);
            }
        }

        private void RoomStepIn()
        {
            _dormPanel.tutorialMaskUIComponent.gameObject.SetActive(true);
            _dormPanel.tutorialWindowUIComponent.gameObject.SetActive(true);
            // Clicking the computer advances the tutorial, and RoomStepOut removes this handler so
            // later computer clicks no longer call NextStep.
            _dormPanel.screenObject.onClick += NextStep;
        }

        private void RoomStepOut()
        {
            _dormPanel.screenObject.onClick -= NextStep;
            _dormPanel.tutorialMaskUIComponent.gameObject.SetActive(false);
            _dormPanel.tutorialWindowUIComponent.gameObject.SetActive(false);
            // 电脑界面此时已打开，为其上的教程窗口逐个加步骤
            _screenPanel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as DormScreenPanelUI;
            // If the screen panel is not on top, no window steps are added and the tutorial ends
            // after the room step.
            if (_screenPanel == null)
            {
                return;
            }

            var windows = new[]
            {
                _screenPanel.tutorial2, _screenPanel.tutorial3, _screenPanel.tutorial4, _screenPanel.tutorial5,
                _screenPanel.tutorial6, _screenPanel.tutorial7, _screenPanel.tutorial8, _screenPanel.tutorial9,
                _screenPanel.tutorial10, _screenPanel.tutorial11, _screenPanel.tutorial12, _screenPanel.tutorial13,
                _screenPanel.tutorial17
            };
            // Unassigned windows are skipped, so the number of added steps equals the number of
            // listed fields that are set; tutorial14 to tutorial16 are not in the list.
            foreach (var window in windows.Where(item => item != null))
            {
                window.BindTutorial(this);
                AddStep(() =>
                {
                    _screenPanel.mask.gameObject.SetActive(true);
                    window.gameObject.SetActive(true);
                }, () => window.gameObject.SetActive(false));
            }
        }
    }
}
