using UnityEngine;

namespace ResumePlease.Interview.Tutorials
{
    /// <summary>
    /// 教程高亮遮罩，只在预制体上配置
    /// </summary>
    public class TutorialMaskUIComponent : MonoBehaviour
    {
    }
}
