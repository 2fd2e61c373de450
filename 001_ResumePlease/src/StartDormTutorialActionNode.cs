/*
 * Dialog action node that starts a dorm tutorial level. Because AutoNext is false, the dialog
 * advances only when the tutorial invokes the callback that calls NextNode.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Tutorials;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("宿舍/开始宿舍教程")]
[Node.NodeWidth(250)]
public class StartDormTutorialActionNode : DialogSystemActionNode
{
    public DormTutorialLevel tutorialLevel;
    public override bool AutoNext => false;

    public override void DoAction()
    {
        SingletonEntity<DormContext>.Instance.tutorial.StartTutorial(tutorialLevel,
            () => { SingletonEntity<DialogSystemManager>.Instance.NextNode(); });
    }

    void Reset()
    {
        name = "开始宿舍教程";
    }
}
