/*
 * Plays one interview conversation at a time and picks which one to play for each situation:
 * greeting, rejection, hiring, questioning a shown or unshown document, a question or a referral.
 * Each Play* method selects a conversation from the character's config with GetRandomConversation,
 * avoiding the one last chosen for that situation, and remembers the new id. It then passes the
 * conversation to Play, which queues its lines, publishes a start event and shows the first line.
 * Update then advances lines one by one on a timer until the queue is empty, when the completion
 * callback runs and a finish event is published. Setup must run before the dictionary-keyed
 * histories are used, since it binds them to the save data.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;
using ResumePlease.Utils;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using GardeRen.Utils.Extensions;
using Log = GardeRen.Log;
using Time = UnityEngine.Time;

namespace ResumePlease.Interview
{
    public class ConversationManager : Entity
    {
        /// <summary>
        /// True whenever no conversation is advancing; Update skips the timer while it is set, and
        /// Play checks it to decide whether a running conversation must be cut short.
        /// </summary>
        public bool conversationFinish;

        private ConversationConfig _currentConversationConfig;
        /// <summary>
        /// These three dictionaries are replaced in Setup by the save data's own dictionaries, so
        /// every id written here lands in the saved conversation history; the plain string fields
        /// below are not saved this way.
        /// </summary>
        private Dictionary<DocumentEnum, string> _inspectsNotShowLastConversationId = new();
        private Dictionary<InspectPointType, string> _inspectsLastConversationId = new();
        private Dictionary<InspectPointType, string> _trashWithPointLastConversationId = new();
        private Queue<ConversationLine> lineQueue;
        public static bool HasInstance => SingletonEntity<InterviewManager>.HasInstance();
        public static ConversationManager Instance => SingletonEntity<InterviewManager>.Instance.conversationManager;
        /// <summary>
        /// Shared by every line: each line sets MaxTime to its own duration and resets the timer,
        /// so the constructor's 1 is only the value before the first line.
        /// </summary>
        private GameTimer _itmer;
        /// <summary>
        /// Held until the conversation ends, or until Play interrupts it, and then invoked once.
        /// </summary>
        private Action _completeCallback;
        private string _trashDefaultLastConversationId;
        private string _helloLastConversationId;
        private string _hireLastConversationId;
        private string _hireInspectLastConversationId;
        private string _qaLastConversationId;
        private string _referralLastConversationId;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
            _itmer = new GameTimer(1);
            // Starts finished, so Update does nothing until the first Play.
            conversationFinish = true;
        }

        public void Setup()
        {
            _inspectsNotShowLastConversationId =
                SingletonEntity<GameSaveManager>.Instance.GameData.conversationHistory.inspectsNotShowLastConversationId;
            _inspectsLastConversationId =
                SingletonEntity<GameSaveManager>.Instance.GameData.conversationHistory.inspectsLastConversationId;
            _trashWithPointLastConversationId =
                SingletonEntity<GameSaveManager>.Instance.GameData.conversationHistory.trashWithPointLastConversationId;
            // Settlement only flags the conversation as finished; the pending callback is not
            // invoked here, and a later Play will not invoke it either, because it sees the
            // conversation as finished.
            SingletonEntity<InterviewManager>.Instance.Subscribe<Event_DoSettlement>(DoSettlement);
        }

        private void DoSettlement(Event_DoSettlement settlement)
        {
            conversationFinish = true;
        }

        #region QA拒绝
        
        /// <summary>
        /// Picks a rejection line tied to the inspect point that caused it, falling back to the
        /// character's default rejection set when no set exists for that point.
        /// </summary>
        public void PlayTrash(CharacterEntity character, InspectPointType pointType, Action completeCallback = null)
        {
            var results = character.inspectConversations.GetTrashConversations(pointType);
            if (results == null)
            {
                Log.Warning("{0} 角色 因 {1} 理由而被拒绝时没有找到对应理由的对话，从默认对话中随机",
                    character.Config.GetID(),
                    pointType);
                PlayTrashDefault(character, completeCallback);
                return;
            }

            if (results.conversationLabels.Count == 0)
            {
                Log.Error(string.Format("{0}质询理由对话为空", pointType));
                // On this path nothing plays and completeCallback is not run.
                return;
            }

            // A point with no history leaves id null, which lets GetRandomConversation choose from
            // the whole list.
            _trashWithPointLastConversationId.TryGetValue(pointType, out var id);
            var conversation = GetRandomConversation(results.conversationLabels, id);
            _trashWithPointLastConversationId[pointType] = conversation.GetID();
            Play(conversation, completeCallback);
        }

        public void PlayTrashDefault(CharacterEntity character, Action completeCallback = null)
        {
            var conversation =
                GetRandomConversation(character.inspectConversations.GetTrashDefaultConversations(),
                    _trashDefaultLastConversationId);
            _trashDefaultLastConversationId = conversation.id;
            Play(conversation, completeCallback);
        }

        #endregion

        #region QA录用

        /// <summary>
        /// The label source depends on useSchoolConfig: the school's accepts or the character's
        /// own. The inspect flag picks inspectLabels or defaultLabels, and each keeps its own last
        /// id, so avoiding a repeat in one list does not affect the other.
        /// </summary>
        public void PlayHire(CharacterEntity character, bool inspect, Action completeCallback = null)
        {
            AcceptConversationConfig results = character.Config.conversationsConfig.useSchoolConfig ? character.information.school.accepts : character.Config.conversationsConfig.accepts;
            if (inspect)
            {
                if (results.inspectLabels.Count == 0)
                {
                    Log.Error("质询并录用对话列表为空");
                    return;
                }

                var conversation = GetRandomConversation(results.inspectLabels,
                    _hireInspectLastConversationId);
                _hireInspectLastConversationId = conversation.id;
                Play(conversation, completeCallback);
            }
            else
            {
                if (results.defaultLabels.Count == 0)
                {
                    Log.Error("不质询并录用对话列表为空");
                    return;
                }

                var conversation = GetRandomConversation(results.defaultLabels,
                    _hireLastConversationId);
                _hireLastConversationId = conversation.id;
                Play(conversation, completeCallback);
            }
        }

        #endregion

        #region Q1

        public void PlayHello(CharacterEntity character)
        {
            // Hire and trash stay locked until the greeting ends. If another Play interrupts the
            // greeting, Play still invokes this callback, so the unlock still happens.
            SingletonEntity<InterviewManager>.Instance.LockHireAndTrash();
            var conversation = GetRandomConversation(
                character.Config.conversationsConfig.useSchoolConfig
                    ? character.information.school.helloConversation
                    : character.Config.conversationsConfig.helloConversation, _helloLastConversationId);
            _helloLastConversationId = conversation.id;
            Play(conversation, () =>
            {
                SingletonEntity<InterviewManager>.Instance.Publish<Event_InterviewCharacterCompleteHelloConversion>(
                    new Event_InterviewCharacterCompleteHelloConversion(character));
                SingletonEntity<InterviewManager>.Instance.UnlockHireAndTrash();
                // Only special characters whose config sets unlockNextButtonAfterHello get the
                // next button unlocked once the greeting ends.
                if (character.Config.special && character.Config.specialConfig.unlockNextButtonAfterHello)
                {
                    LevelManager.Instance.Publish<Event_UnlockNextButton>(new Event_UnlockNextButton());
                }
            });
        }

        #endregion

        #region QnotShow

        public void PlayInpectNotShowPoint(DocumentEnum documentEnum, Action completeCallback = null)
        {
            var conversationDic = LevelManager.Instance.currentInterviewCharacter.Config.conversationsConfig
                .inspectnotshows;
            // Takes the first entry whose documentEnum matches; any later entries for the same
            // document are never used.
            var point = conversationDic.Find(item => item.documentEnum == documentEnum);
            if (point == null)
            {
                Log.Error(string.Format("当前角色需要播放质询未展示证件{0}对话的时候不知道说什么", documentEnum));
                return;
            }

            _inspectsNotShowLastConversationId.TryGetValue(documentEnum, out var id);
            var conversation =
                GetRandomConversation(
                    point.conversationLabels,
                    id
                );
            // The id is recorded before the null check, so a null pick stores null, and the next
            // call for this document chooses from the full list.
            _inspectsNotShowLastConversationId[documentEnum] = conversation?.GetID();
            if (conversation == null)
            {
                Log.Error(string.Format("角色对话{0} 有空", documentEnum));
                return;
            }

            Play(conversation, completeCallback);
        }

        #endregion
        /// <summary>
        /// The caller supplies the labels, so this method only adds the shared QA repeat-avoidance
        /// before playing.
        /// </summary>
        public void PlayQA(List<ConversationLabelConfig> qaLabels, Action completeCallback = null)
        {
            var conversation = GetRandomConversation(qaLabels, _qaLastConversationId);
            _qaLastConversationId = conversation.GetID();
            Play(conversation, completeCallback);
        }

        #region Referral

        public void PlayReferral(Action completeCallback = null)
        {
            var conversation = LevelManager.Instance.currentInterviewCharacter.Config.conversationsConfig
                .referralConversations;
            if (conversation.Count == 0)
            {
                Log.Error("当前角色没有内推对话");
                return;
            }

            var lastConvo = GetRandomConversation(conversation, _referralLastConversationId);
            _referralLastConversationId = lastConvo.GetID();
            Play(lastConvo, completeCallback);
        }

        #endregion

        #region QPoint

        public void PlayInpectPoint(InspectPointType pointType, Action completeCallback = null)
        {
            var results =
                LevelManager.Instance.currentInterviewCharacter.inspectConversations.GetInspectConversation(pointType);
            if (results == null)
            {
                Log.Error(string.Format("当前角色收到{0}的时候不知道说什么", pointType));
                return;
            }

            _inspectsLastConversationId.TryGetValue(pointType, out var id);
            var conversation = GetRandomConversation(results.conversationLabels, id);
            _inspectsLastConversationId[pointType] = conversation?.GetID();
            if (conversation == null)
            {
                Log.Error(string.Format("角色对话{0} 有空", pointType));
                return;
            }

            Play(conversation, completeCallback);
        }

        #endregion


        /// <summary>
        /// Chooses a random label and returns its config, excluding the label whose id equals
        /// withoutid when the list has more than one entry. Example: labels A, B, C with withoutid
        /// B can return only A or C; a single-label list A with withoutid A still returns A. An
        /// empty or null withoutid allows any label, and a label whose so is null gives null.
        /// </summary>
        private ConversationConfig GetRandomConversation(
            List<ConversationLabelConfig> conversations,
            string withoutid)
        {
            ConversationSo conversation = null;
            if (string.IsNullOrEmpty(withoutid))
            {
                conversation = conversations.GetRandomItem().so;
            }
            else
            {
                conversation =
                    (conversations.Count > 1 ? conversations.GetRandomItem(item => item.so.config.id != withoutid) : conversations.GetRandomItem()).so;
            }

            if (conversation is null)
            {
                return null;
            }

            return conversation.config;
        }

        /// <summary>
        /// When a conversation is still running, it is marked finished and its callback is invoked
        /// first, so that caller is not left waiting; no finish event is published for the
        /// interrupted conversation.
        /// </summary>
        public void Play(ConversationConfig conversationConfig, Action completeCallback = null)
        {
            if (!conversationFinish)
            {
                conversationFinish = true;
                _completeCallback?.Invoke();
            }

            conversationFinish = false;
            _completeCallback = completeCallback;
            _currentConversationConfig = conversationConfig;
            // The queue is built from a copy of the lines, so dequeuing does not change the
            // config's list.
            lineQueue = new Queue<ConversationLine>(_currentConversationConfig.lines);
            Publish(new Event_ConversationStart(_currentConversationConfig));
            PlayNextConversationLine();
        }

        private void PlayNextConversationLine()
        {
            if (conversationFinish)
            {
                // Guards against the timer firing after the conversation has ended, for example
                // after an interruption or settlement.
                throw new Exception("对话完成时无法进行下一个对话段");
            }

            if (lineQueue.Count > 0)
            {
                var line = lineQueue.Dequeue();
                _itmer.MaxTime = line.time;
                _itmer.Reset();
                Publish<Event_PlayConversationLine>(new Event_PlayConversationLine(line));
                return;
            }

            // The callback runs before the finish event is published, so event listeners see any
            // state the callback has set.
            conversationFinish = true;
            _completeCallback?.Invoke();
            Publish(new Event_ConversationFinish(_currentConversationConfig));
        }

        public override void Update()
        {
            base.Update();
            if (conversationFinish)
            {
                return;
            }

            // Each frame adds the frame's delta time to the timer and hands it
            // PlayNextConversationLine as the callback, which moves to the next line or ends the
            // conversation.
            _itmer.UpdateAsFinish(Time.deltaTime, PlayNextConversationLine);
        }
    }
}
