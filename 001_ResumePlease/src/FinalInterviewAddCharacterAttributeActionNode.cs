/*
 * Dialog action node that adds configured amounts to character attributes on the final interview
 * panel, applying the entries in list order.
 */
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.UI.FinalInterview;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;
using UnityEngine;

[Node.CreateNodeMenu("终面/增加属性节点")]
[Node.NodeWidth(300)]
public class FinalInterviewAddCharacterAttributeActionNode : DialogSystemActionNode
{
    public List<AddModel> addModels = new();

    void Reset()
    {
        name = "增加属性节点";
    }

    public override void DoAction()
    {
        // When the topmost panel is not a FinalInterviewPanel, the as-cast yields null and the
        // node does nothing; duplicate attributes in the list are each added.
        var panel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as FinalInterviewPanel;
        if (panel != null)
        {
            foreach (var item in addModels)
            {
                panel.AddValue(item.attribute, item.value);
            }
        }
    }

    [System.Serializable]
    public class AddModel
    {
        public FinalInterviewCharacterAttribute attribute;
        public int value;
    }
}
