/*
 * Renders a forum post's detail page from a ForumItemConfig: title and body text, then a flat list
 * of comment rows under commentsParent. Each comment group becomes one original-comment row
 * followed directly by its reply rows. All rows are siblings, so the original-versus-reply look
 * comes only from the two prefabs.
 */
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

public class ForumDetailUI : MonoBehaviour
{
    [SerializeField] private TMP_Text titleTextUI;
    [SerializeField] private TMP_Text contentTextUI;
    [SerializeField] private GameObject originalCommentPrefab;
    [SerializeField] private GameObject repliesPrefab;
    [SerializeField] private Transform commentsParent;
    
    private ForumItemConfig forumItemConfig;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    
    public void ForumDetailSetup(ForumItemConfig forumItemConfigInput)
    {
        forumItemConfig = forumItemConfigInput;
        titleTextUI.SetLocalizationLabel(forumItemConfig.title);
        contentTextUI.SetLocalizationLabel(forumItemConfig.content);
        // 先销毁所有子对象
        for (int i = 0; i < commentsParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and indexing by i reaches every old child. Those children stay in the
            // hierarchy, ahead of the new rows, until the frame ends.
            Destroy(commentsParent.GetChild(i).gameObject);
        }
        foreach (var forumCommentGroup in forumItemConfig.comments)
        {
            var originalCommentObject = Instantiate(originalCommentPrefab, commentsParent);
            var originalCommentUIItem = originalCommentObject.GetComponent<ForumCommentUIItem>();
            originalCommentUIItem.ForumCommentUIItemSetup(forumCommentGroup.originalComment);
            foreach (var replia in forumCommentGroup.replies)
            {
                var replyObject = Instantiate(repliesPrefab, commentsParent);
                var replyUIItem = replyObject.GetComponent<ForumCommentUIItem>();
                replyUIItem.ForumCommentUIItemSetup(replia);
            }
        }
    }
}
