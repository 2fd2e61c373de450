/*
 * Toggle button that switches InspectManager between QA and Basic inspect states. It exists only
 * when the level config enables the QA button.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class QAModeBtn : GameUIComponentBhv
    {
        private Button _btn;

        public Button Button => GetComponent<Button>();

        private bool isOn => InspectManager.Instance.InspectState == InspectState.QA;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // When the config disables it, the object is deactivated and no click listener is
            // added.
            if (!LevelManager.Instance.LevelConfig.enableQAButton)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            _btn = GetComponent<Button>();

            _btn.onClick.AddListener(() =>
            {
                // The state is read at click time, so a click from any non-QA state, such as
                // Score, enters QA, and a click from QA returns to Basic.
                if (isOn)
                {
                    InspectManager.Instance.SetState(InspectState.Basic);
                }
                else
                {
                    InspectManager.Instance.SetState(InspectState.QA);
                }
            });
        }
    }
}
