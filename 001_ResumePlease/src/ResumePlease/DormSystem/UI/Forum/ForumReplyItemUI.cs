/*
 * Displays one forum reply with its name, text and avatar, and lets the player vote it up or down.
 * FormReplyItemModel carries the data, including the reply's index and any earlier vote. Setup
 * binds the model, wires both vote buttons and restores the look of an earlier vote. A click sends
 * the index and direction to the caller's callback, then swaps the button sprites at once.
 */
using System;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;

namespace ResumePlease.DormSystem.UI.Forum
{
    public class FormReplyItemModel
    {
        public LocalizationLabel name;
        public LocalizationLabel content;
        public bool isPlayerReply;
        public Sprite headerSprite;
        public bool hasVoted;
        public bool votedUp;
        /// <summary>
        /// Position sent back to the vote callback to identify this reply.
        /// </summary>
        public int index;

        public FormReplyItemModel(int index, bool isPlayerReply, LocalizationLabel name, LocalizationLabel content,
            Sprite headerSprite, bool hasVoted, bool votedUp)
        {
            this.index = index;
            this.isPlayerReply = isPlayerReply;
            this.name = new LocalizationLabel(name);
            this.content = content;
            this.headerSprite = headerSprite;
            this.hasVoted = hasVoted;
            this.votedUp = votedUp;
        }
    }

    public class ForumReplyItemUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI nameTextUI;

        [SerializeField] private TextMeshProUGUI contentTextUI;

        [SerializeField] private Image headerImageUI;

        [SerializeField] private Button voteUpBtn;

        [SerializeField] private Button voteDownBtn;

        [SerializeField] private ForumVoteUI voteUpBtnEffect;

        [SerializeField] private ForumVoteUI voteDownBtnEffect;

        private FormReplyItemModel _comment;
        private Action<int, bool> _onVoteClick;
        private Sprite _defaultUpSprite;
        private Sprite _defaultDownSprite;

        public void Setup(FormReplyItemModel model, Action<int, bool> onVoteClick)
        {
            // The callback receives the model's index and true for up or false for down.
            _onVoteClick = onVoteClick;
            _comment = model;
            nameTextUI.SetLocalizationLabel(model.name);
            contentTextUI.SetLocalizationLabel(model.content);
            headerImageUI.sprite = model.headerSprite;

            voteUpBtn.onClick.AddListener(() => VoteOnClick(true));
            voteDownBtn.onClick.AddListener(() => VoteOnClick(false));

            // Captured before SetVote runs below, so these hold the unvoted sprites that a button
            // returns to.
            _defaultUpSprite = voteUpBtn.image.sprite;
            _defaultDownSprite = voteDownBtn.image.sprite;

            // With no earlier vote, both buttons keep their default sprites.
            if (model.hasVoted)
            {
                SetVote(model.votedUp);
            }
        }

        private void VoteOnClick(bool v)
        {
            // The caller is told first; the local sprite change does not wait on any result from
            // the callback.
            _onVoteClick?.Invoke(_comment.index, v);
            // 本地立即反馈
            SetVote(v);
        }

        private void SetVote(bool up)
        {
            // Only one button shows its selected sprite at a time, and the other reverts to its
            // default, so voting down after up turns the up button back.
            if (up)
            {
                voteUpBtn.image.sprite = voteUpBtn.spriteState.selectedSprite;
                voteDownBtn.image.sprite = _defaultDownSprite;
            }
            else
            {
                voteUpBtn.image.sprite = _defaultUpSprite;
                voteDownBtn.image.sprite = voteDownBtn.spriteState.selectedSprite;
            }
        }
    }
}
