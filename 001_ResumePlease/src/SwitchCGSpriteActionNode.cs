/*
 * Dialog action node holding a CG sprite; AutoNext is true, so the dialog continues immediately
 * after it.
 */
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;
using UnityEngine;

[Node.CreateNodeMenu("Core/Action/切换CG图片")]
[Node.NodeWidth(250)]
public class SwitchCGSpriteActionNode : DialogSystemActionNode
{
    public Sprite cgSprite;

    public override bool AutoNext => true;

    public override void DoAction()
    {
    }

    void Reset()
    {
        name = "切换CG图片";
    }
}
