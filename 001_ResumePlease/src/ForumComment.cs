/*
 * Serializable forum comment data: a group holds one top comment and its replies. Each comment
 * carries a user id, a localized name and content, a header sprite, and flags for a random player
 * user and for using a user config.
 */
using System.Collections.Generic;
using GardeRen4unity.Localization;
using UnityEngine;

[System.Serializable]
    public class ForumCommentGroup
    {
        public ForumComment originalComment;
        public List<ForumComment> replies;
    }

    [System.Serializable]
    public class ForumComment
    {
        public bool randomPlayerUser;
        public string userId;
        public LocalizationLabel name;
        public Sprite headerSprite;
        public LocalizationLabel content;
        public bool useUserConfig = true;
    }
