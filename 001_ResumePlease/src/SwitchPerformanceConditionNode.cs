/*
 * Dialog condition node that branches on the saved statistics rating. Ratings A to D each select
 * their own output port, and any other level throws. Ports are looked up by field name through
 * nameof, so renaming a field keeps the lookup in step. The strict type constraint only lets the
 * ports connect to the matching Empty type.
 */
using System;
using ResumePlease;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("Core/判断/综合绩效判定")]
[Node.NodeWidth(250)]
public class SwitchPerformanceConditionNode : DialogSystemConditionNode
{
    [Output(typeConstraint = TypeConstraint.Strict)]public DialogSystemNode.Empty AOut;
    [Output(typeConstraint = TypeConstraint.Strict)]public DialogSystemNode.Empty BOut;
    [Output(typeConstraint = TypeConstraint.Strict)]public DialogSystemNode.Empty COut;
    [Output(typeConstraint = TypeConstraint.Strict)]public DialogSystemNode.Empty DOut;

    public override NodePort GetPassPort()
    {
        var level = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.GetRating().ratingLevel;
        switch (level)
        {
            case Statistics.RatingLevel.A:
                return GetOutputPort(nameof(AOut));
            case Statistics.RatingLevel.B:
                return GetOutputPort(nameof(BOut));
            case Statistics.RatingLevel.C:
                return GetOutputPort(nameof(COut));
            case Statistics.RatingLevel.D:
                return GetOutputPort(nameof(DOut));
            default:
                throw new Exception("Invalid rating level");
        }
    }

    void Reset()
    {
        name = "综合绩效判定";
    }
}
