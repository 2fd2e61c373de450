/*
 * Maps Input System actions to interview UI actions. InterviewInputController binds its handlers
 * in OnEnable and unbinds the same pairs in OnDisable, so they are active only while the component
 * is enabled. Most handlers act only on the performed phase and only while an InterviewManager
 * instance exists, then work on the topmost UI panel cast to InterviewUIPanel. Numbered and letter
 * hotkeys go through InterviewInputManager.DoCtrl, which ignores any CTRLType missing from the
 * saved unlockCTRLs list and otherwise simulates a click on the matching button. Expedited
 * forwards the performed flag on every callback. Unlocks and AnyUnlock test sets of types against
 * the same list.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using DG.Tweening;
using GardeRen4unity;
using UnityEngine.InputSystem;

using VallaLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen.Utils;

using ResumePlease.DormSystem.Config;

namespace ResumePlease.Interview
{
    public class InterviewInputController : MonoBehaviour
    {
        void Awake()
        {
        }

        void OnEnable()
        {
            var PlayerInput = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput;
            var gameInputController = SingletonGlobalBehaviour<GameInputController>.Instance;
            // Each Bind has an Unbind in OnDisable with the same action and handler; adding or
            // changing one without the other leaves a stale or missing binding.
            gameInputController.Bind(PlayerInput.Interview.Tab1, SelectTab1);
            gameInputController.Bind(PlayerInput.Interview.Tab2, SelectTab2);
            gameInputController.Bind(PlayerInput.Interview.Tab3, SelectTab3);
            gameInputController.Bind(PlayerInput.Interview.Tab4, SelectTab4);
            // The Thanks action goes through CTRL_Q and the News action through CTRL_Tab, which
            // DoCtrl maps to the thank button and the news button.
            gameInputController.Bind(PlayerInput.Interview.Thanks, SelectQ);
            gameInputController.Bind(PlayerInput.Interview.News, SelectTab);
            gameInputController.Bind(PlayerInput.Interview.Trash, SetInTrash);
            gameInputController.Bind(PlayerInput.Interview.Hire, SetInHire);
            gameInputController.Bind(PlayerInput.Interview.Next, NextCharacter);
            gameInputController.Bind(PlayerInput.Interview.Expedited, Expedited);
            gameInputController.Bind(PlayerInput.Interview.NextStamp, TrySelectNextStamp);
        }

        void OnDisable()
        {
            var PlayerInput = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput;
            var gameInputController = SingletonGlobalBehaviour<GameInputController>.Instance;
            gameInputController.Unbind(PlayerInput.Interview.Tab1, SelectTab1);
            gameInputController.Unbind(PlayerInput.Interview.Tab2, SelectTab2);
            gameInputController.Unbind(PlayerInput.Interview.Tab3, SelectTab3);
            gameInputController.Unbind(PlayerInput.Interview.Tab4, SelectTab4);
            gameInputController.Unbind(PlayerInput.Interview.Thanks, SelectQ);
            gameInputController.Unbind(PlayerInput.Interview.News, SelectTab);
            gameInputController.Unbind(PlayerInput.Interview.Trash, SetInTrash);
            gameInputController.Unbind(PlayerInput.Interview.Hire, SetInHire);
            gameInputController.Unbind(PlayerInput.Interview.Next, NextCharacter);
            gameInputController.Unbind(PlayerInput.Interview.Expedited, Expedited);
            gameInputController.Unbind(PlayerInput.Interview.NextStamp, TrySelectNextStamp);
        }

        private void TrySelectNextStamp(InputAction.CallbackContext context)
        {
            if (!context.performed) return;
            if (!InterviewManager.HasInstance()) return;

            // The null check covers only the toolbar; the cast result is dereferenced first, so
            // this relies on the topmost panel being an InterviewUIPanel.
            var rightToolbarUI = (GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel).rightToolbar;
            if (rightToolbarUI != null)
                rightToolbarUI.TrySelectNextStamp();
        }

        private void SelectTab1(InputAction.CallbackContext context)
        {
            // Passes the performed flag instead of filtering here; Ctrl drops every other phase.
            Ctrl(CTRLType.CTRL_1, context.performed);
        }

        private void SelectTab2(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_2, context.performed);
        }

        private void SelectTab3(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_3, context.performed);
        }

        private void SelectTab4(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_4, context.performed);
        }

        private void SelectQ(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_Q, context.performed);
        }

        private void SelectTab(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_Tab, context.performed);
        }


        private void Expedited(InputAction.CallbackContext context)
        {
            if (!InterviewManager.HasInstance()) return;
            // Unlike the other handlers, nothing is filtered: each callback that reaches this
            // handler passes context.performed, so a non-performed phase passes false.
            InterviewManager.Instance.ExpediteConversation(context.performed);
        }

        private void Ctrl(CTRLType type, bool performed)
        {
            if (!performed) return;
            if (!InterviewManager.HasInstance()) return;
            // The unlock check is not done here but inside DoCtrl.
            InterviewManager.Instance.InterviewInput.DoCtrl(type);
        }

        private void SetInTrash(InputAction.CallbackContext context)
        {
            if (!InterviewManager.HasInstance()) return;
            if (!context.performed)
                return;
            var interviewUI = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // The same key calls TryConfirm when the panel reports ReadyConfirm and SetInCV
            // otherwise; the hire handler uses the same pattern with hireBtn.
            if (interviewUI.ReadyConfirm)
            {
                interviewUI.trashBtn.TryConfirm();
            }
            else
            {
                interviewUI.trashBtn.SetInCV();
            }
        }

        private void SetInHire(InputAction.CallbackContext context)
        {
            if (!InterviewManager.HasInstance())
                return;
            if (!context.performed)
                return;
            var interviewUI = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            if (interviewUI.ReadyConfirm)
            {
                interviewUI.hireBtn.TryConfirm();
            }
            else
            {
                interviewUI.hireBtn.SetInCV();
            }
        }


        private void NextCharacter(InputAction.CallbackContext context)
        {
            if (!InterviewManager.HasInstance())
                return;
            if (!context.performed)
                return;
            var interview = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // Goes through a simulated pointer click on the next button rather than calling the
            // interview manager directly.
            InputCompat.SimulatePointerClick(interview.nextButton.Button);
        }
    }

    /// <summary>
    /// Receives hotkey requests through InterviewManager.Instance.InterviewInput and provides
    /// unlock queries over the saved CTRL list.
    /// </summary>
    public class InterviewInputManager : Entity
    {
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        public override void Update()
        {
            base.Update();
        }

        public void DoCtrl(CTRLType type)
        {
            // The enum value is cast to int and looked up in the saved unlockCTRLs list. For
            // example, if the list holds only CTRL_1's value, a CTRL_2 press returns here and
            // nothing happens.
            if (!SingletonEntity<GameSaveManager>.Instance.GameData.unlockCTRLs.Contains((int)type)) return;
            switch (type)
            {
                case CTRLType.CTRL_1:
                    // Every case casts the topmost panel to InterviewUIPanel and dereferences it,
                    // so hotkeys assume the interview panel is on top.
                    InputCompat.SimulatePointerClick((GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                        .rightToolbar
                        .schoolStampBtn);
                    break;
                case CTRLType.CTRL_2:
                    InputCompat.SimulatePointerClick((GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                        .rightToolbar
                        .companyStampBtn);
                    break;
                case CTRLType.CTRL_3:
                    InputCompat.SimulatePointerClick((GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                        .rightToolbar
                        .inspectBtn
                    );
                    break;
                case CTRLType.CTRL_Q:
                    InputCompat.SimulatePointerClick((GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                        .thankUIButton.button);
                    break;
                case CTRLType.CTRL_Tab:
                {
                    // The news hotkey works only after ClockInDone; it clicks the first
                    // NewsUIButton found among the panel's children.
                    if (SingletonEntity<InterviewManager>.Instance.ClockInDone)
                    {
                        var newsButton = (GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                            .GetComponentInChildren<NewsUIButton>();
                        InputCompat.SimulatePointerClick(newsButton.GetComponent<Button>());
                    }


                    break;
                }
                case CTRLType.CTRL_4:
                    InputCompat.SimulatePointerClick((GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel)
                        .rightToolbar
                        .scoreBtn
                    );
                    break;
            }
        }

        /// <summary>
        /// True only when every type is unlocked; an empty array returns true.
        /// </summary>
        public static bool Unlocks(CTRLType[] types)
        {
            foreach (var type in types)
            {
                if (!SingletonEntity<GameSaveManager>.Instance.GameData.unlockCTRLs.Contains((int)type))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True as soon as one type is unlocked; an empty array returns false.
        /// </summary>
        public static bool AnyUnlock(CTRLType[] types)
        {
            foreach (var type in types)
            {
                if (SingletonEntity<GameSaveManager>.Instance.GameData.unlockCTRLs.Contains((int)type))
                    return true;
            }

            return false;
        }
    }
}
