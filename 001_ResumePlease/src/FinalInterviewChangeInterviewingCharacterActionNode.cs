/*
 * Dialog action node that changes the head image on the topmost panel, cast to
 * FinalInterviewPanel, using the selected character asset's config.
 */
using ResumePlease;
using ResumePlease.Interview.Configs;
using ResumePlease.UI.FinalInterview;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("终面/更换面试角色节点")]
[Node.NodeWidth(300)]
public class FinalInterviewChangeInterviewingCharacterActionNode : DialogSystemActionNode
{
    public InterviewCharacterSo characterSo;

    void Reset()
    {
        name = "更换面试角色节点";
    }

    public override void DoAction()
    {
        var panel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as FinalInterviewPanel;
        panel.ChangeInterviewingCharacterHeadImage(characterSo.config);
    }
}
