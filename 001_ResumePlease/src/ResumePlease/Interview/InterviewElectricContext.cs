/*
 * Counts electric shocks in the current interview and drives the shock button and the character's
 * reply conversation. The constructor subscribes to events only when the level config enables the
 * electric button. A conversation containing any line flagged eletricInspect publishes
 * Event_ShowElectricButton when it finishes, and the flag resets at each conversation start. Every
 * interview operate event zeroes the count and hides the button. ShockUsed increments the count
 * and copies it into the current interview record. It then picks the electric conversation with
 * the highest index not above the count, plays a random config from it, and publishes
 * Event_ElectricShock.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using System;
using System.Linq;
using VallaLio;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview
{
    public class InterviewElectricContext
    {
        /// <summary>
        /// Shocks given to the current character; each ShockUsed mirrors it into LevelManager's
        /// currentInterviewRecord.
        /// </summary>
        public int electricCount = 0;

        public InterviewElectricContext()
        {
            if (!LevelManager.Instance.LevelConfig.enableElectricButton)
            {
                // With the button disabled no handlers are registered, so this class never shows
                // or hides the button for that level.
                return;
            }

            LevelManager.Instance.Subscribe<Event_InterviewOperate>(OnInterviewOperate);
            ConversationManager.Instance.Subscribe<Event_ConversationFinish>(OnConversationFinish);
            ConversationManager.Instance.Subscribe<Event_ConversationStart>(OnConversationStart);
            ConversationManager.Instance.Subscribe<Event_PlayConversationLine>(OnPlayConversationLine);
        }

        /// <summary>
        /// Once any played line is flagged, this stays true for the rest of the conversation, even
        /// if later lines are not flagged.
        /// </summary>
        private bool _finshConversationShowElectric;

        private void OnConversationStart(Event_ConversationStart start)
        {
            _finshConversationShowElectric = false;
        }

        private void OnPlayConversationLine(Event_PlayConversationLine line)
        {
            if (line.line.eletricInspect)
            {
                _finshConversationShowElectric = true;
            }
        }

        private void OnConversationFinish(Event_ConversationFinish finish)
        {
            if (_finshConversationShowElectric)
            {
                InterviewManager.Instance.Publish(new Event_ShowElectricButton());
            }
        }

        private void OnInterviewOperate(Event_InterviewOperate operate)
        {
            electricCount = 0;
            InterviewManager.Instance.Publish(new Event_HideElectricButton());
        }

        public void ShockUsed()
        {
            electricCount++;
            LevelManager.Instance.currentInterviewRecord.electricCount = electricCount;

            var elecConversations = LevelManager.Instance.currentInterviewCharacter.Config.conversationsConfig
                .eletricConversations;
            // Picks the highest index not above the count. With entries at index 1 and 3, a count
            // of 2 picks index 1, a count of 3 or more picks index 3, and a count below 1 gives
            // null.
            var electricConversation = elecConversations
                .Where((e) => { return e.index <= electricCount; })
                .OrderByDescending(e => e.index)
                .FirstOrDefault();
            if (electricConversation == null || electricConversation.conversationConfigs == null ||
                electricConversation.conversationConfigs.Count == 0)
            {
                // The count has already been incremented and stored in the record before this
                // fallback.
                Debug.LogError(
                    $"角色{LevelManager.Instance.currentInterviewCharacter.Id}被电击的时候不知道说什么了");
                // The fallback reports hasNextShock true and does not hide the button, so it stays
                // usable.
                InterviewManager.Instance.Publish(new Event_ElectricShock() { hasNextShock = true });
                return;
            }

            // Relies on the topmost panel being an InterviewUIPanel; any other panel makes the
            // cast null and the next line throws.
            var interviewPanel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            interviewPanel.currentCharacterHeadImgField.HeadImgUIComponent.SetMouseSpriteToElectricMouth();
            bool hasNextShock =
                elecConversations.Find(item => item.index > electricCount) != null;
            if (!hasNextShock)
            {
                InterviewManager.Instance.Publish(new Event_HideElectricButton());
            }

            InterviewManager.Instance.Publish(new Event_ElectricShock() { hasNextShock = hasNextShock });

            var config = electricConversation.conversationConfigs.GetRandomItem().so.config;
            ConversationManager.Instance.Play(config);

            // Only shocks that reach a conversation unlock this achievement; the fallback path
            // returns before it.
            GameService.achievement.UnlockAchievement(
                SingletonEntity<GameConfigManager>.Instance.achievementDict["Achievement_1012"].GetAchievementBase());
        }
    }
}
