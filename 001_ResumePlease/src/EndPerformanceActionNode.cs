/*
 * Dialog action node that ends the game with the configured ending after closing the dialog.
 * AutoNext is false, so the dialog never advances past this node.
 */
using ResumePlease;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("Core/Action/结局表演")]
[Node.NodeWidth(250)]
public class EndPerformanceActionNode : DialogSystemActionNode
{
    public GameEndingEnum ending;
    public override bool AutoNext => false;

    public override void DoAction()
    {
        //关掉对话框，再进入结局
        SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
        SingletonEntity<GameManager>.Instance.EndGame(ending);
    }

    void Reset()
    {
        name = "结局表演";
    }
}
