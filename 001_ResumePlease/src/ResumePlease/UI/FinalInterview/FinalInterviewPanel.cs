/*
 * Runs the final interview screen. On entry it subscribes to three dialog-system callbacks, starts
 * a dialog graph, and shows four character attribute values, with heart rate also driving the ECG
 * and oscillogram displays. When the interviewed character changes, it hides the dialog, plays a
 * frame animation in reverse and then forward, and swaps the head image in between. Back-hair
 * sprites and dialog lines that arrive during that swap are buffered and applied or replayed
 * afterward. A head change requested while a choice selector is up waits until the option panel
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using Newtonsoft.Json;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Character;
using ResumePlease.UI.Interview.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;

namespace ResumePlease.UI.FinalInterview
{
    public class FinalInterviewPanel : GameUIPanelBhv
    {
        /// <summary>
        /// These four labels are written only by UpdateUI from the attribute dictionary.
        /// </summary>
        public TextMeshProUGUI personalityIndexText;
        public TextMeshProUGUI selfAwarenessIndexText;
        public TextMeshProUGUI BIText;
        public TextMeshProUGUI heartRateText;
        public CharacterHeadImgUIComponent characterHeadImgUIComponent;
        public ECGDisplay ecgDisplay;
        public Oscillogram oscillogram;
        public DialogUIController dialogUIController;
        /// <summary>
        /// Graph started in OnEnter, and the fallback source of speaker names in
        /// CoReplayPendingDialog when the manager has no graph.
        /// </summary>
        public DialogSystemNodeGraph startGraph;

        [Header("Head Change Transition")]
        [SerializeField] private GameObject headChangeTransitionObject;
        [SerializeField] private FrameAnimationPlayer headChangeTransitionPlayer;
        [SerializeField] private GameObject dialogContentRoot;
        /// <summary>
        /// Only one transition runs at a time, because StartHeadChange stops this coroutine before
        /// starting a new one.
        /// </summary>
        private Coroutine _headChangeCoroutine;
        private Coroutine _waitSelectorCoroutine;
        /// <summary>
        /// Set by StartHeadChange, then consumed and cleared by ApplyPendingHeadImage.
        /// </summary>
        private InterviewCharacterConfig _pendingCharacterSo;
        /// <summary>
        /// Stays false until the first head image is applied. Until then, head changes skip the
        /// animation and back-hair sprites are buffered.
        /// </summary>
        private bool _hasShownAnyHeadImage;
        private bool _isHeadTransitionPlaying;
        /// <summary>
        /// Holds only the latest buffered back-hair sprite; the bool marks whether one is waiting.
        /// </summary>
        private Sprite _pendingBackHairSprite;
        private bool _hasPendingBackHairSprite;
        /// <summary>
        /// A dialog line captured by OnDialogLabelPlayed for replay after a transition; -1 and ""
        /// mean nothing is captured.
        /// </summary>
        private bool _hasPendingDialogReplay;
        private int _pendingDialogCharacterIndex = -1;
        private string _pendingDialogFullText = "";
        /// <summary>
        /// Set as soon as the selector callback fires, even before the option panel may be active,
        /// and cleared by CoWaitSelectorResolved.
        /// </summary>
        private bool _waitingForSelectorFinish;
        /// <summary>
        /// A head change postponed by ChangeInterviewingCharacterHeadImage. A later request
        /// overwrites the stored character.
        /// </summary>
        private bool _hasDeferredHeadChange;
        private InterviewCharacterConfig _deferredCharacterSo;
        /// <summary>
        /// Private fields of DialogUIController, found lazily through reflection. Any of them may
        /// stay null, and every use checks for that.
        /// </summary>
        private FieldInfo _dialogIsTypingField;
        private FieldInfo _dialogTalkTextField;
        private FieldInfo _dialogCurrentTalkCharacterIndexField;

        public override UIPanelEnum PanelType => UIPanelEnum.FinalInterview;

        /// <summary>
        /// UpdateUI and AddValue read through the indexer, so all four attribute keys must be
        /// present before either runs.
        /// </summary>
        private Dictionary<FinalInterviewCharacterAttribute, int> _characterAttributes = new();

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);

            Log.Debug("进入最终面试面板");

            // Complete and OnDispose remove these same three handlers.
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.changeCharacterHeadImageCallback += HeadImageChanged;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playLabelCallback += OnDialogLabelPlayed;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback += OnDialogSelectorPlayed;
            // Resets all transition, selector and replay state so nothing from an earlier visit
            // carries over.
            _hasShownAnyHeadImage = false;
            _pendingCharacterSo = null;
            _isHeadTransitionPlaying = false;
            _pendingBackHairSprite = null;
            _hasPendingBackHairSprite = false;
            _hasPendingDialogReplay = false;
            _pendingDialogCharacterIndex = -1;
            _pendingDialogFullText = "";
            _waitingForSelectorFinish = false;
            _hasDeferredHeadChange = false;
            _deferredCharacterSo = null;
            if (headChangeTransitionObject != null)
            {
                headChangeTransitionObject.SetActive(false);
            }

            if (dialogContentRoot != null)
            {
                dialogContentRoot.SetActive(true);
            }

            // Complete is the end-of-dialog callback that leaves the scene.
            dialogUIController.StartDialog(startGraph, Complete);

            UpdateUI();
            StartCoroutine(WaitForNextFrameAndPlayOscillogram());
        }

        /// <summary>
        /// Yields twice, which is two frames, before activating the oscillogram.
        /// </summary>
        private IEnumerator WaitForNextFrameAndPlayOscillogram()
        {
            yield return null;
            yield return null;
            oscillogram.gameObject.SetActive(true);
        }

        /// <summary>
        /// Ignores null. While a selector is pending or visible, it only records the character and
        /// returns; CoWaitSelectorResolved starts the change later.
        /// </summary>
        public void ChangeInterviewingCharacterHeadImage(InterviewCharacterConfig characterSo)
        {
            if (characterSo == null)
            {
                return;
            }

            if (_waitingForSelectorFinish || IsSelectorShowing())
            {
                _hasDeferredHeadChange = true;
                _deferredCharacterSo = characterSo;
                return;
            }

            StartHeadChange(characterSo);
        }

        private void StartHeadChange(InterviewCharacterConfig characterSo)
        {
            if (characterSo == null)
            {
                return;
            }

            _pendingCharacterSo = characterSo;
            // On a deferred change, the dialog line captured while waiting is kept so it replays
            // after the transition. A direct change discards any stale capture.
            if (!_hasDeferredHeadChange)
            {
                _hasPendingDialogReplay = false;
                _pendingDialogCharacterIndex = -1;
                _pendingDialogFullText = "";
            }
            _hasDeferredHeadChange = false;
            _deferredCharacterSo = null;

            // The first head appears at once, with no animation, and any buffered back-hair and
            // dialog line follow immediately.
            if (!_hasShownAnyHeadImage)
            {
                ApplyPendingHeadImage();
                ApplyPendingHeadCoverIfNeeded();
                if (dialogContentRoot != null)
                {
                    dialogContentRoot.SetActive(true);
                }
                ReplayPendingDialogIfNeeded();
                return;
            }

            // Stops the controller's typing coroutine, marks it as not typing, and blanks the text
            // and next button, so no half-typed line shows during the animation.
            if (dialogUIController != null)
            {
                dialogUIController.StopAllCoroutines();
                EnsureDialogUIControllerReflection();

                if (_dialogIsTypingField != null)
                {
                    _dialogIsTypingField.SetValue(dialogUIController, false);
                }

                if (dialogUIController.talkTextTmp != null)
                {
                    dialogUIController.talkTextTmp.text = "";
                }

                if (dialogUIController.nextButton != null)
                {
                    dialogUIController.nextButton.SetActive(false);
                }
            }

            if (_headChangeCoroutine != null)
            {
                StopCoroutine(_headChangeCoroutine);
            }

            _headChangeCoroutine = StartCoroutine(CoChangeInterviewingCharacterHeadImage());
        }

        /// <summary>
        /// With either transition object unassigned, it falls back to an instant swap. It keeps
        /// _isHeadTransitionPlaying true for its whole run, so callbacks buffer meanwhile.
        /// </summary>
        private IEnumerator CoChangeInterviewingCharacterHeadImage()
        {
            _isHeadTransitionPlaying = true;
            if (dialogContentRoot != null)
            {
                dialogContentRoot.SetActive(false);
            }
            if (headChangeTransitionObject == null || headChangeTransitionPlayer == null)
            {
                ApplyPendingHeadImage();
                ApplyPendingHeadCoverIfNeeded();
                _isHeadTransitionPlaying = false;
                if (dialogContentRoot != null)
                {
                    dialogContentRoot.SetActive(true);
                }
                ReplayPendingDialogIfNeeded();
                _headChangeCoroutine = null;
                yield break;
            }

            headChangeTransitionObject.SetActive(true);

            // Polls each frame until the player's completion callback sets this flag.
            bool reverseFinished = false;
            headChangeTransitionPlayer.Reverse = true;
            headChangeTransitionPlayer.Play(true, () => reverseFinished = true);
            while (!reverseFinished)
            {
                yield return null;
            }

            // Swaps the head between the reverse and forward playbacks, so the change happens
            // while the animation hides the head.
            ApplyPendingHeadImage();
            ApplyPendingHeadCoverIfNeeded();

            bool forwardFinished = false;
            headChangeTransitionPlayer.Reverse = false;
            headChangeTransitionPlayer.Play(true, () => forwardFinished = true);
            while (!forwardFinished)
            {
                yield return null;
            }

            headChangeTransitionObject.SetActive(false);
            // The flag is cleared first, so sprites arriving from now on apply directly. The next
            // call then applies any sprite buffered during forward playback.
            _isHeadTransitionPlaying = false;
            ApplyPendingHeadCoverIfNeeded();

            if (dialogContentRoot != null)
            {
                dialogContentRoot.SetActive(true);
            }
            ReplayPendingDialogIfNeeded();
            _headChangeCoroutine = null;
        }

        private void ApplyPendingHeadImage()
        {
            if (_pendingCharacterSo == null)
            {
                return;
            }

            // Builds the head from the character config and displays it, then clears the pending
            // character so it is applied once.
            var headImg = HeadImgGenerator.GeneratorSpecial(_pendingCharacterSo, false);
            characterHeadImgUIComponent.SetHeadImg(headImg, true, false);
            _pendingCharacterSo = null;
            _hasShownAnyHeadImage = true;
        }

        /// <summary>
        /// Handles the dialog system's head-image callback and ignores null. Before any head is
        /// shown, or mid-transition, the sprite is buffered so it lands on top of the new head
        /// rather than before it.
        /// </summary>
        private void HeadImageChanged(Sprite sprite)
        {
            if (sprite == null)
            {
                return;
            }

            if (!_hasShownAnyHeadImage || _isHeadTransitionPlaying)
            {
                _pendingBackHairSprite = sprite;
                _hasPendingBackHairSprite = true;
                return;
            }

            characterHeadImgUIComponent.CoverSlot(HeadImg.LayerType.BackHair, sprite);
        }

        private void ApplyPendingHeadCoverIfNeeded()
        {
            if (!_hasPendingBackHairSprite)
            {
                return;
            }

            characterHeadImgUIComponent.CoverSlot(HeadImg.LayerType.BackHair, _pendingBackHairSprite);
            _pendingBackHairSprite = null;
            _hasPendingBackHairSprite = false;
        }

        private void OnDialogSelectorPlayed(List<DialogSystemSelectorOption> list)
        {
            // Set here rather than waiting for the panel, so a head change requested in the same
            // frame is already deferred.
            _waitingForSelectorFinish = true;
            if (_waitSelectorCoroutine != null)
            {
                StopCoroutine(_waitSelectorCoroutine);
            }
            _waitSelectorCoroutine = StartCoroutine(CoWaitSelectorResolved());
        }

        /// <summary>
        /// The first yield gives the option panel a frame to become active. Without it, a panel not
        /// yet active would end the wait at once.
        /// </summary>
        private IEnumerator CoWaitSelectorResolved()
        {
            yield return null;
            while (IsSelectorShowing())
            {
                yield return null;
            }

            _waitingForSelectorFinish = false;
            _waitSelectorCoroutine = null;

            // Starts the deferred change; _hasDeferredHeadChange is still true here, so
            // StartHeadChange keeps the captured dialog line.
            if (_hasDeferredHeadChange && _deferredCharacterSo != null)
            {
                StartHeadChange(_deferredCharacterSo);
            }
        }

        /// <summary>
        /// Treats a missing controller or option panel as no selector showing.
        /// </summary>
        private bool IsSelectorShowing()
        {
            if (dialogUIController == null)
            {
                return false;
            }

            if (dialogUIController.optionButtonPanel == null)
            {
                return false;
            }

            return dialogUIController.optionButtonPanel.activeInHierarchy;
        }

        /// <summary>
        /// Acts only while a transition plays or a head change is deferred; otherwise the
        /// controller types the line itself.
        /// </summary>
        private void OnDialogLabelPlayed(int characterIndex, LocalizationLabel1 label, object[] objParams)
        {
            if (!_isHeadTransitionPlaying && !_hasDeferredHeadChange)
            {
                return;
            }

            if (label == null)
            {
                return;
            }

            // Formats the label with its parameters. An empty result sets no replay.
            _pendingDialogCharacterIndex = characterIndex;
            _pendingDialogFullText = label.ValueFormat(objParams);
            _hasPendingDialogReplay = !string.IsNullOrEmpty(_pendingDialogFullText);

            if (dialogUIController != null)
            {
                EnsureDialogUIControllerReflection();
                // Writes the line and speaker into the controller's private state but stops typing
                // and blanks the visible text, so the line appears only at replay.
                dialogUIController.StopAllCoroutines();

                if (_dialogIsTypingField != null)
                {
                    _dialogIsTypingField.SetValue(dialogUIController, false);
                }

                if (_dialogTalkTextField != null)
                {
                    _dialogTalkTextField.SetValue(dialogUIController, _pendingDialogFullText);
                }

                if (_dialogCurrentTalkCharacterIndexField != null)
                {
                    _dialogCurrentTalkCharacterIndexField.SetValue(dialogUIController, characterIndex);
                }

                if (dialogUIController.talkTextTmp != null)
                {
                    dialogUIController.talkTextTmp.text = "";
                }

                if (dialogUIController.nextButton != null)
                {
                    dialogUIController.nextButton.SetActive(false);
                }
            }
        }

        private void ReplayPendingDialogIfNeeded()
        {
            if (!_hasPendingDialogReplay)
            {
                return;
            }

            if (dialogUIController == null)
            {
                return;
            }

            EnsureDialogUIControllerReflection();

            // Copies, then clears, the pending state so each captured line replays once.
            var characterIndex = _pendingDialogCharacterIndex;
            var fullText = _pendingDialogFullText;
            _hasPendingDialogReplay = false;
            _pendingDialogCharacterIndex = -1;
            _pendingDialogFullText = "";

            dialogUIController.StopAllCoroutines();
            // Runs on the controller, so the controller's own StopAllCoroutines calls, such as a
            // later head change, also stop this replay.
            dialogUIController.StartCoroutine(CoReplayPendingDialog(characterIndex, fullText));
        }

        /// <summary>
        /// A typewriter that mirrors the controller's state: isTyping is true while characters
        /// appear, then false once the next button is shown.
        /// </summary>
        private IEnumerator CoReplayPendingDialog(int characterIndex, string fullText)
        {
            if (string.IsNullOrEmpty(fullText))
            {
                yield break;
            }

            if (_dialogTalkTextField != null)
            {
                _dialogTalkTextField.SetValue(dialogUIController, fullText);
            }

            if (_dialogCurrentTalkCharacterIndexField != null)
            {
                _dialogCurrentTalkCharacterIndexField.SetValue(dialogUIController, characterIndex);
            }

            if (_dialogIsTypingField != null)
            {
                _dialogIsTypingField.SetValue(dialogUIController, true);
            }

            if (dialogUIController.talkTextTmp != null)
            {
                dialogUIController.talkTextTmp.text = "";
            }

            // Prefers the manager's current graph for speaker names. The name is set only when the
            // index falls inside that graph's character list.
            var activeGraph = GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.graph != null
                ? GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.graph
                : startGraph;

            if (activeGraph != null
                && characterIndex >= 0
                && characterIndex < activeGraph.characters.Count
                && dialogUIController.talkCharacterText != null)
            {
                dialogUIController.talkCharacterText.text = activeGraph.characters[characterIndex].Name;
            }

            if (dialogUIController.nextButton != null)
            {
                dialogUIController.nextButton.SetActive(false);
            }

            // About 0.033 s per character at 30 per second, so a 60-character line takes roughly
            // two seconds, with a sound effect per character.
            var speed = 30f;
            var delay = 1f / speed;
            for (int i = 0; i < fullText.Length; i++)
            {
                if (dialogUIController.talkTextTmp != null)
                {
                    dialogUIController.talkTextTmp.text += fullText[i];
                }

                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                yield return new WaitForSeconds(delay);
            }

            if (_dialogIsTypingField != null)
            {
                _dialogIsTypingField.SetValue(dialogUIController, false);
            }

            if (dialogUIController.nextButton != null)
            {
                dialogUIController.nextButton.SetActive(true);
            }
        }

        /// <summary>
        /// The lookup is keyed on isTyping alone. If that field is not found, all three lookups run
        /// again on every call.
        /// </summary>
        private void EnsureDialogUIControllerReflection()
        {
            if (_dialogIsTypingField != null)
            {
                return;
            }

            // Finds non-public instance fields by their exact names on DialogUIController.
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var type = typeof(DialogUIController);
            _dialogIsTypingField = type.GetField("isTyping", flags);
            _dialogTalkTextField = type.GetField("talkText", flags);
            _dialogCurrentTalkCharacterIndexField = type.GetField("currentTalkCharacterIndex", flags);
        }

        /// <summary>
        /// Unsubscribes, then loads DormScene. Only after loading does it dispose all panels and
        /// destroy the InterviewManager instance.
        /// </summary>
        private void Complete()
        {
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.changeCharacterHeadImageCallback -=
                HeadImageChanged;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= OnDialogLabelPlayed;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= OnDialogSelectorPlayed;
            GardeRen.Core.Singletons.SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene", null, () =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.DestroyInstance();
            });
        }

        /// <summary>
        /// Removing a delegate that is no longer subscribed does nothing, so this is harmless after
        /// Complete already ran.
        /// </summary>
        public override void OnDispose()
        {
            base.OnDispose();
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.changeCharacterHeadImageCallback -=
                HeadImageChanged;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= OnDialogLabelPlayed;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= OnDialogSelectorPlayed;
            if (_waitSelectorCoroutine != null)
            {
                StopCoroutine(_waitSelectorCoroutine);
                _waitSelectorCoroutine = null;
            }
            if (_headChangeCoroutine != null)
            {
                StopCoroutine(_headChangeCoroutine);
                _headChangeCoroutine = null;
            }
        }

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later AddValue calls change that
        /// same dictionary.
        /// </summary>
        public void ResetValue(Dictionary<FinalInterviewCharacterAttribute, int> newValues)
        {
            _characterAttributes = newValues;
            UpdateUI();
        }

        /// <summary>
        /// Adds to an existing key, for example HeartRate 80 plus 5 gives 85, which UpdateUI then
        /// shows. A missing key makes the indexer throw.
        /// </summary>
        public void AddValue(FinalInterviewCharacterAttribute attribute, int value)
        {
            _characterAttributes[attribute] += value;
            UpdateUI();
        }

        /// <summary>
        /// Heart rate is shown as text, set as the ECG rate, and passed to the oscillogram as its
        /// frequency.
        /// </summary>
        private void UpdateUI()
        {
            personalityIndexText.text = _characterAttributes[FinalInterviewCharacterAttribute.PersonalityIndex].ToString();
            selfAwarenessIndexText.text = _characterAttributes[FinalInterviewCharacterAttribute.SelfAwarenessIndex].ToString();
            BIText.text = _characterAttributes[FinalInterviewCharacterAttribute.BI].ToString();
            heartRateText.text = _characterAttributes[FinalInterviewCharacterAttribute.HeartRate].ToString();

            ecgDisplay.heartRate = _characterAttributes[FinalInterviewCharacterAttribute.HeartRate];
            oscillogram.SetFrequency(_characterAttributes[FinalInterviewCharacterAttribute.HeartRate]);
        }
    }
}
