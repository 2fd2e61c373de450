/*
 * Keeps the scrolling log of conversation bubbles. Each Event_PlayConversationLine adds a bubble
 * chosen by speaker and line type, and Event_InterviewCharacterIn empties the log. While
 * auto-scroll is on, the view jumps to the bottom a few frames after each new bubble. Dragging the
 * content upward turns auto-scroll off, and ending a drag near the bottom turns it back on.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

namespace ResumePlease.UI.Interview.Components
{
    public class ConversationContentUIComponent : GameUIComponentBhv
    {
        public ConversationBubbleUIComponent InterviewerBubble;
        public ConversationBubbleUIComponent InterviewerCanSelectBubble;
        public ConversationBubbleUIComponent InterviewerScoreBubble;
        public ConversationBubbleUIComponent PlayerBubble;

        /// <summary>
        /// Parent of all bubble instances; its children are destroyed on awake and whenever a new
        /// character comes in.
        /// </summary>
        public GameObject content;
        public ScrollRect scroll;

        /// <summary>
        /// 滚动时应该至底部
        /// </summary>
        private bool _autoScroll = true;

        /// <summary>
        /// 当前正在滚动
        /// </summary>
        private bool _draging = false;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            DestoryChildren();

            ConversationManager.Instance.Subscribe<Event_PlayConversationLine>(PlayConversationLine);
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(NextCharacter);
            // The drag listeners are attached at runtime to the scroll view's own object.
            var trigger = scroll.gameObject.AddComponent<EventTrigger>();

            // 监听开始拖拽
            var beginDrag = new EventTrigger.Entry
            {
                eventID = EventTriggerType.BeginDrag,
                callback = new EventTrigger.TriggerEvent()
            };
            beginDrag.callback.AddListener((_) =>
            {
                // Only turns auto-scroll off when the content is taller than the viewport, so a
                // drag on a short log leaves it on.
                if (IsContentScrollable()) _autoScroll = false;
            });
            trigger.triggers.Add(beginDrag);

            // 监听结束拖拽
            var endDrag = new EventTrigger.Entry
            {
                eventID = EventTriggerType.EndDrag,
                callback = new EventTrigger.TriggerEvent()
            };
            endDrag.callback.AddListener((_) =>
            {
                // Auto-scroll resumes only when the drag ends near the bottom, so a reader who
                // scrolled up keeps their place as new lines arrive.
                if (IsContentScrollable() && IsAtBottom()) _autoScroll = true;
            });
            trigger.triggers.Add(endDrag);
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        private void DestoryChildren()
        {
            foreach (Transform child in content.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            // The null-conditional skips unsubscribing when a manager instance is null during
            // teardown.
            ConversationManager.Instance?.UnSubscribe<Event_PlayConversationLine>(PlayConversationLine);
            LevelManager.Instance?.UnSubscribe<Event_InterviewCharacterIn>(NextCharacter);
        }

        private void PlayConversationLine(Event_PlayConversationLine @event)
        {

            switch (@event.line.speaker)
            {
                case ConversationLine.CoversationSpeakerEnum.Interviewer:
                    // A score item takes precedence over qaInspect. The score bubble's object also
                    // carries a ConversationScoreUIComponent, which receives the same line.
                    if (@event.line.scoreItem != InterviewScoreItemEnum.NONE)
                    {
                        ConversationBubbleUIComponent instance = CreateComponent(InterviewerScoreBubble, content.transform);
                        instance.Set(@event.line);
                        instance.gameObject.GetComponent<ConversationScoreUIComponent>().Set(@event.line);
                    }
                    else if (@event.line.qaInspect)
                    {
                        CreateComponent(InterviewerCanSelectBubble, content.transform)
                            .Set(@event.line);
                    }
                    else
                    {
                        Instantiate<ConversationBubbleUIComponent>(InterviewerBubble, content.transform)
                            .Set(@event.line);
                    }

                    if (_autoScroll) StartCoroutine(ResetScrollPositionNextFrame());
                    break;
                case ConversationLine.CoversationSpeakerEnum.Player:
                    Instantiate<ConversationBubbleUIComponent>(PlayerBubble, content.transform)
                        .Set(@event.line);
                    if (_autoScroll) StartCoroutine(ResetScrollPositionNextFrame());
                    break;
            }
        }

        /// <summary>
        /// Waits three frames so the newly added bubble has gone through layout before the jump; 0
        /// is the bottom of a vertical ScrollRect. ForceUpdateCanvases then applies the new
        /// position in the same frame.
        /// </summary>
        private IEnumerator ResetScrollPositionNextFrame()
        {
            yield return null;   // 等待一帧
            yield return null;   // 等待一帧
            yield return null;   // 等待一帧
            scroll.verticalNormalizedPosition = 0f; // 强制重置滚动位置
            Canvas.ForceUpdateCanvases();
        }

        private void NextCharacter(Event_InterviewCharacterIn character)
        {
            ResetLines();
        }

        /// <summary>
        /// Also reached through Event_InterviewCharacterIn, so each new character starts with an
        /// empty log that follows new lines.
        /// </summary>
        public void ResetLines()
        {
            _autoScroll = true;
            _draging = false;
            DestoryChildren();
        }

        /// <summary>
        /// 0 is the bottom and 1 the top of the scroll range.
        /// </summary>
        public void SetNormalizedPosition(float value)
        {
            scroll.verticalNormalizedPosition = value;
        }
        
        /// <summary>
        /// 是否能向下滑动
        /// </summary>
        /// <returns></returns>
        private bool IsContentScrollable()
        {
            float contentHeight = scroll.content.rect.height;
            float viewportHeight = scroll.viewport.rect.height;

            // The 0.1 margin means content 300.05 high against a 300 viewport counts as not
            // scrollable.
            return contentHeight > viewportHeight + 0.1f;
        }

        /// <summary>
        /// 是否滚动到底部
        /// </summary>
        /// <returns></returns>
        private bool IsAtBottom()
        {
            // Within the bottom five percent: 0.04 counts as at the bottom, 0.06 does not.
            return scroll.verticalNormalizedPosition <= 0.05f;
        }        

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
        }
    }
}
