/*
 * Maps interview input actions to the end-of-interview controls while this component is enabled.
 * Thanks sends CTRL_Q to the interview input, Expedited forwards its pressed state, and Trash and
 * Hire drive the topmost EndInterviewUIPanel's buttons. Next simulates a click on that panel's
 * next button. Each handler does nothing when no InterviewManager exists, and the binds made in
 * OnEnable are undone one for one in OnDisable.
 */
using ResumePlease.DormSystem.Config;
using ResumePlease.UI.Interview;
using UnityEngine;
using UnityEngine.InputSystem;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;

namespace ResumePlease.Interview
{
   public class EndInterviewInputController : MonoBehaviour
    {
        private void Awake()
        {
        }

        /// <summary>
        /// Looked up on each use, so it always reflects whichever panel is topmost when the input
        /// arrives.
        /// </summary>
        private EndInterviewUIPanel uiPanel =>
            SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as EndInterviewUIPanel;

        private void OnEnable()
        {
            InputSystem_Actions inputActions = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput;
            
            var instance = SingletonGlobalBehaviour<GameInputController>.Instance;
            instance.Bind(inputActions.Interview.Thanks, SelectQ);
            instance.Bind(inputActions.Interview.Trash, SetInTrash);
            instance.Bind(inputActions.Interview.Hire, SetInHire);
            instance.Bind(inputActions.Interview.Next, NextCharacter);
            instance.Bind(inputActions.Interview.Expedited, Expedited);
        }

        /// <summary>
        /// Unbinds the same method groups that OnEnable bound, so each binding is removed.
        /// </summary>
        private void OnDisable()
        {
            InputSystem_Actions inputActions = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput;
            
            var instance = SingletonGlobalBehaviour<GameInputController>.Instance;
            instance.Unbind(inputActions.Interview.Thanks, SelectQ);
            instance.Unbind(inputActions.Interview.Trash, SetInTrash);
            instance.Unbind(inputActions.Interview.Hire, SetInHire);
            instance.Unbind(inputActions.Interview.Next, NextCharacter);
            instance.Unbind(inputActions.Interview.Expedited, Expedited);
        }
        
        private void SelectQ(InputAction.CallbackContext context)
        {
            Ctrl(CTRLType.CTRL_Q, context.performed);
        }

        private void Expedited(InputAction.CallbackContext context)
        {
            if (!SingletonEntity<InterviewManager>.HasInstance())
            {
                return;
            }

            // Unlike the other handlers, this one does not filter on performed and passes the flag
            // through, so the manager learns when expediting starts and stops.
            SingletonEntity<InterviewManager>.Instance.ExpediteConversation(context.performed);
        }

        private void Ctrl(CTRLType type, bool performed)
        {
            if (!performed)
            {
                return;
            }

            if (!SingletonEntity<InterviewManager>.HasInstance())
            {
                return;
            }

            SingletonEntity<InterviewManager>.Instance.InterviewInput.DoCtrl(type);
        }

        private void SetInTrash(InputAction.CallbackContext context)
        {
            if (!SingletonEntity<InterviewManager>.HasInstance())
            {
                return;
            }


            if (!context.performed)
            {
                return;
            }

            var uiPanel1 = uiPanel;
            // A first press puts the button into its pending state with SetInCV; a press while the
            // panel reports ReadyConfirm confirms instead.
            if (uiPanel1.ReadyConfirm)
            {
                uiPanel1.trashBtn.TryConfirm();
                return;
            }

            uiPanel1.trashBtn.SetInCV();
        }


        private void SetInHire(InputAction.CallbackContext context)
        {
            if (!SingletonEntity<InterviewManager>.HasInstance())
            {
                return;
            }


            if (!context.performed)
            {
                return;
            }

            var uiPanel1 = this.uiPanel;
            if (uiPanel1.ReadyConfirm)
            {
                uiPanel1.hireBtn.TryConfirm();
                return;
            }

            uiPanel1.hireBtn.SetInCV();
        }

        private void NextCharacter(InputAction.CallbackContext context)
        {
            if (!SingletonEntity<InterviewManager>.HasInstance())
            {
                return;
            }

            if (!context.performed)
            {
                return;
            }

            // Clicking through the input compatibility layer runs the button's own click handling
            // instead of duplicating its logic here.
            InputCompat.SimulatePointerClick(this.uiPanel.nextButton.Button);
        }
    }
}
