/*
 * Runs a save-slot screen where slots unlock one at a time. Only the slot at _currentIndex is
 * clickable. Clicking it stores the index in _pendingSaveIndex and opens a confirm box. Confirming
 * fades to black, clears the dialog system's variables and activates that slot's data scene.
 * CompleteSaveData marks the current slot done and moves to the next; once all are done, the swap
 * and delete buttons appear. The panel also shows and hides the assistant dialog UI as the dialog
 * manager starts and completes dialogs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ResumePlease.DormSystem.UI.Assistant;
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;

namespace ResumePlease.A02Breakdown
{
    public class A02SavePanel : GameUIPanelBhv
    {
        #region UI

        [SerializeField]
        private GameObject _confirm;

        [SerializeField]
        private Button _confirmYesBtn;

        [SerializeField]
        private Button _confirmNoBtn;

        [SerializeField]
        private Button _swapButton;

        [SerializeField]
        private Button _deleteButton;
        [SerializeField]
        private DormAssistantDialogUIComponent _dialogUI;

        [SerializeField]
        private List<A02SaveData> _dataScenes;

        /// <summary>
        /// Index of the one slot that can be clicked. It starts at 0, only CompleteSaveData moves
        /// it, and it stops at the last slot.
        /// </summary>
        private int _currentIndex;
        private bool _inited;

        #endregion

        #region UI Black

        [Header("Black Transition")]
        [SerializeField]
        private CanvasGroup _blackGroup;

        [SerializeField]
        private GameObject _showOnEnableTarget;

        [SerializeField]
        private float _fadeInDuration = 0.5f;

        [SerializeField]
        private float _holdBlackDuration = 0.1f;

        [SerializeField]
        private float _fadeOutDuration = 0.5f;
        /// <summary>
        /// -1 means no slot is waiting for confirmation.
        /// </summary>
        private int _pendingSaveIndex = -1;
        Coroutine _switchSaveCo;
        private Coroutine _showOnEnableCo;
        /// <summary>
        /// Sized once in InitOnce from _dataScenes.Count.
        /// </summary>
        private bool[] _saveCompleted;

        #endregion

        #region Property

        public override UIPanelEnum PanelType
        {
            get { return UIPanelEnum.A02SavePanel; }
        }

        #endregion

        #region Init

        protected override void Awake()
        {
            base.Awake();
            InitOnce();
        }

        /// <summary>
        /// Each enable silences the BGM, drops any pending confirmation and refreshes the buttons.
        /// It then replays the black fade that reveals _showOnEnableTarget, after stopping a fade
        /// still running from an earlier enable.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
            InitOnce();
            _pendingSaveIndex = -1;
            if (_confirm) _confirm.SetActive(false);
            RefreshButtonsState();
            bool canUseMoreButtons = IsAllSaveCompleted();
            if (_swapButton) _swapButton.gameObject.SetActive(canUseMoreButtons);
            if (_deleteButton) _deleteButton.gameObject.SetActive(canUseMoreButtons);
            if (_showOnEnableTarget) _showOnEnableTarget.SetActive(false);
            if (_showOnEnableCo != null)
                StopCoroutine(_showOnEnableCo);

            _showOnEnableCo = StartCoroutine(BlackTransitionThenShowOnEnableTarget());
        }

        /// <summary>
        /// Both Awake and OnEnable call this, and the _inited flag keeps listeners and callbacks
        /// from being added twice.
        /// </summary>
        private void InitOnce()
        {
            if (_inited) return;
            _inited = true;
            _saveCompleted = new bool[_dataScenes.Count];
            for (var i = 0; i < _dataScenes.Count; i++)
            {
                // The for-loop variable i is shared across iterations, so each listener captures
                // its own copy. Otherwise every button would request the final index.
                var index = i;
                var item = _dataScenes[i];
                // A slot may be set up with only a button or only a view; the missing one is
                // filled in from the other.
                if (item.buttonView == null && item.button != null)
                    item.buttonView = item.button.GetComponent<A02SaveButtonView>();

                if (item.button == null && item.buttonView != null) item.button = item.buttonView.Button;

                if (item.buttonView != null) item.buttonView.Init();

                if (item.button != null)
                    item.button.onClick.AddListener(() => { RequestOpenSave(index); });
            }

            RefreshButtonsState();

            if (_confirmYesBtn) _confirmYesBtn.onClick.AddListener(ConfirmOpenSave);

            if (_confirmNoBtn) _confirmNoBtn.onClick.AddListener(CancelConfirm);

            if (_confirm) _confirm.SetActive(false);

            if (_swapButton) _swapButton.gameObject.SetActive(false);
            if (_deleteButton) _deleteButton.gameObject.SetActive(false);
            if (_blackGroup)
            {
                _blackGroup.alpha = 0f;
                _blackGroup.blocksRaycasts = false;
                _blackGroup.interactable = false;
            }

            // These subscriptions last for the panel's lifetime and are removed only in OnDestroy,
            // so dialogs started while the panel is disabled still toggle _dialogUI.
            SingletonEntity<DialogSystemManager>.Instance.startDialogCallback += OnStartDialog;
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += OnDialogComplete;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SingletonEntity<DialogSystemManager>.Instance.startDialogCallback -= OnStartDialog;
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= OnDialogComplete;
        }

        private void OnDialogComplete()
        {
            if (_dialogUI)
                _dialogUI.Hide();
        }

        private void OnStartDialog(DialogSystemNodeGraph graph)
        {
            if (_dialogUI)
                _dialogUI.Show();
        }
        /// <summary>
        /// Rejects clicks on slots that are out of range, missing a button or not interactable.
        /// Only a valid click sets the pending index and shows the confirm box.
        /// </summary>
        private void RequestOpenSave(int index)
        {
            if (index < 0 || index >= _dataScenes.Count) return;
            if (_dataScenes[index].button == null || !_dataScenes[index].button.interactable) return;
            _pendingSaveIndex = index;
            if (_confirm) _confirm.SetActive(true);
        }

        private void CancelConfirm()
        {
            _pendingSaveIndex = -1;
            if (_confirm) _confirm.SetActive(false);
        }

        /// <summary>
        /// Any transition still running is stopped so only one fade drives _blackGroup. The index
        /// is passed before _pendingSaveIndex is reset.
        /// </summary>
        private void ConfirmOpenSave()
        {
            if (_pendingSaveIndex < 0 || _pendingSaveIndex >= _dataScenes.Count) return;
            if (_confirm) _confirm.SetActive(false);
            if (_switchSaveCo != null) StopCoroutine(_switchSaveCo);
            _switchSaveCo = StartCoroutine(BlackTransitionThenOpenSave(_pendingSaveIndex));

            _pendingSaveIndex = -1;
        }

        /// <summary>
        /// With no black overlay the target just appears. Otherwise it is switched on at full
        /// black, so the change is hidden behind the fade.
        /// </summary>
        private IEnumerator BlackTransitionThenShowOnEnableTarget()
        {
            if (!_blackGroup)
            {
                if (_showOnEnableTarget)
                    _showOnEnableTarget.SetActive(true);

                _showOnEnableCo = null;
                yield break;
            }

            _blackGroup.alpha = 0f;
            // Blocking raycasts during the fade keeps clicks from reaching the buttons under the
            // overlay.
            _blackGroup.blocksRaycasts = true;
            _blackGroup.interactable = true;

            yield return FadeCanvasGroup(_blackGroup, 0f, 1f, _fadeInDuration);

            if (_showOnEnableTarget) _showOnEnableTarget.SetActive(true);

            if (_holdBlackDuration > 0f) yield return new WaitForSecondsRealtime(_holdBlackDuration);

            yield return FadeCanvasGroup(_blackGroup, 1f, 0f, _fadeOutDuration);

            _blackGroup.blocksRaycasts = false;
            _blackGroup.interactable = false;
            _showOnEnableCo = null;
        }
        private IEnumerator BlackTransitionThenOpenSave(int index)
        {
            if (!_blackGroup)
            {
                OpenSaveData(index);
                _switchSaveCo = null;
                yield break;
            }

            _blackGroup.blocksRaycasts = true;
            _blackGroup.interactable = true;

            yield return FadeCanvasGroup(_blackGroup, 0f, 1f, _fadeInDuration);

            if (_holdBlackDuration > 0f) yield return new WaitForSecondsRealtime(_holdBlackDuration);

            // The data scene activates while the screen is fully black and is revealed by the
            // fade-out.
            OpenSaveData(index);
            yield return FadeCanvasGroup(_blackGroup, 1f, 0f, _fadeOutDuration);

            _blackGroup.blocksRaycasts = false;
            _blackGroup.interactable = false;
            _switchSaveCo = null;
        }

        private void OpenSaveData(int index)
        {
            if (index < 0 || index >= _dataScenes.Count) return;
            // Dialog variables are cleared before each save's scene opens, so nothing set in an
            // earlier save carries over.
            SingletonEntity<DialogSystemManager>.Instance.ClearVars();
            _dataScenes[index].dataScene.gameObject.SetActive(true);
        }
        #endregion

        #region Public

        /// <summary>
        /// Example with three slots, slot 0 done and _currentIndex 1: slot 0 is non-interactable,
        /// shows no lock and uses the completed sprite. Slot 1 is interactable. Slot 2 is locked
        /// with its lock child shown. Once all are done, every slot is non-interactable and none
        /// shows a lock.
        /// </summary>
        private void RefreshButtonsState()
        {
            var isAllSaveCompleted = IsAllSaveCompleted();
            for (var i = 0; i < _dataScenes.Count; i++)
            {
                var item = _dataScenes[i];
                if (item.button == null) continue;
                var isCompleted = _saveCompleted != null && i < _saveCompleted.Length && _saveCompleted[i];
                var interactable = !isAllSaveCompleted && !isCompleted && i == _currentIndex;
                var showLockedChild = !isAllSaveCompleted && !isCompleted && !interactable;

                if (item.buttonView != null)
                    item.buttonView.RefreshState(interactable, showLockedChild, isCompleted);
                else
                    item.button.interactable = interactable;

                // Drag-through is enabled only on the clickable slot.
                var dragThrough = item.button.GetComponent<HomePageDragThrough>();
                if (dragThrough != null) dragThrough.enabled = interactable;

            }
        }

        private bool IsAllSaveCompleted()
        {
            // An empty or unset array returns false, so a panel with no slots never counts as all
            // completed.
            if (_saveCompleted == null || _saveCompleted.Length == 0) return false;
            for (var i = 0; i < _saveCompleted.Length; i++)
                if (!_saveCompleted[i])
                    return false;

            return true;
        }

        /// <summary>
        /// With three slots, calls move _currentIndex 0→1→2. The third call marks slot 2, leaves
        /// the index at 2 and shows swap and delete.
        /// </summary>
        public void CompleteSaveData()
        {
            if (_saveCompleted == null || _currentIndex < 0 || _currentIndex >= _saveCompleted.Length) return;
            _saveCompleted[_currentIndex] = true;
            if (_currentIndex == _dataScenes.Count - 1)
            {
                Debug.Log("完成所有存档");
                RefreshButtonsState();
                if (_swapButton) _swapButton.gameObject.SetActive(true);
                if (_deleteButton) _deleteButton.gameObject.SetActive(true);
                return;
            }

            _currentIndex++;
            RefreshButtonsState();
        }

        #endregion

        #region Timeout

        /// <summary>
        /// Entering the panel drops any half-finished confirmation.
        /// </summary>
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            _pendingSaveIndex = -1;
            if (_confirm) _confirm.SetActive(false);
        }

        #endregion


        #region Black

        /// <summary>
        /// The fade uses unscaled time, like WaitForSecondsRealtime above, so it still runs when
        /// Time.timeScale is 0. A duration of about zero snaps straight to the target alpha.
        /// </summary>
        private IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
        {
            cg.alpha = from;

            if (duration <= 0.0001f)
            {
                cg.alpha = to;
                yield break;
            }

            var t = 0f;
            while (t < duration)
            {
                t += Time.unscaledDeltaTime;
                // For duration 0.5 and 0.1 s frames, alpha steps through 20%, 40% and so on of the
                // way from start to end; Clamp01 stops an overlong last frame from going past it.
                var r = Mathf.Clamp01(t / duration);
                cg.alpha = Mathf.Lerp(from, to, r);
                yield return null;
            }

            cg.alpha = to;
        }

        #endregion
    }
}
