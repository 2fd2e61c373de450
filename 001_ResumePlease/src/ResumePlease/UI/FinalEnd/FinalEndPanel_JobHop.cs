/*
 * Same flow as the other final-end panel under its own panel type: on entry it starts the review
 * music, hands the player index and graph to the dialog UI and starts the dialog, and on disable
 * it stops the music.
 */
using GardeRen4unity;

namespace ResumePlease.UI.FinalEnd
{
    public class FinalEndPanel_JobHop : GameUIPanelBhv
    {
        public override UIPanelEnum PanelType { get => UIPanelEnum.FinalEnd_JobHop; }
        [UnityEngine.SerializeField]
        private FinalEndDialogUI _dialogUI;
        [UnityEngine.SerializeField]
        private GardeRen4unity.DialogSystem.DialogSystemNodeGraph _dialogGraph;
        [UnityEngine.SerializeField]
        private int _playerIndex;
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.ReviewMusic, true);
            // Set before StartDialog so that the first line's tint already knows which speaker is
            // the player.
            _dialogUI.SetPlayerIndex(_playerIndex);

            _dialogUI.StartDialog(_dialogGraph);
        }

        protected override void OnDisable()
        {
            GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.None, true);
            base.OnDisable();
        }
    }
}
