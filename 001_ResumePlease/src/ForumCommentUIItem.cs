/*
 * Fills one forum comment row, name and content, through the localization label helper.
 * ForumDetailUI calls ForumCommentUIItemSetup on each original comment and reply it spawns.
 */
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

public class ForumCommentUIItem : MonoBehaviour
{
    [SerializeField] private TMP_Text forumCommentNameUI;
    [SerializeField] private TMP_Text forumCommentContentUI;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void ForumCommentUIItemSetup(ForumComment commentOriginalComment)
    {
        forumCommentNameUI.SetLocalizationLabel(commentOriginalComment.name);
        forumCommentContentUI.SetLocalizationLabel(commentOriginalComment.content);
    }
}
