using UnityEngine;

namespace ResumePlease.DormSystem.UI.Forum
{
    /// <summary>
    /// 回复的点赞/点踩按钮特效，只在预制体上配置
    /// </summary>
    public class ForumVoteUI : MonoBehaviour
    {
    }
}
