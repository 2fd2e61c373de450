/*
 * Dialog action node that sets final interview attributes to configured values on the topmost
 * FinalInterviewPanel, through a single ResetValue call with an attribute-to-value map.
 */
using System;
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.UI.FinalInterview;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;
using UnityEngine;

[Node.CreateNodeMenu("终面/重置属性节点")]
[Node.NodeWidth(300)]
public class FinalInterviewResetCharacterAttributeActionNode : DialogSystemActionNode
{
    public List<AddModel> addModels = new();

    void Reset()
    {
        name = "重置属性节点";
        // Prefills only an empty list, with one entry per enum value at 0, so entries edited in
        // the inspector are kept.
        if (addModels.Count == 0)
        {
            foreach (FinalInterviewCharacterAttribute item in Enum.GetValues(typeof(FinalInterviewCharacterAttribute)))
            {
                addModels.Add(new AddModel
                {
                    attribute = item,
                    value = 0
                });
            }
        }
    }

    public override void DoAction()
    {
        var panel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as FinalInterviewPanel;
        var dic = new Dictionary<FinalInterviewCharacterAttribute, int>();
        if (panel != null)
        {
            foreach (var item in addModels)
            {
                // Later entries for the same attribute overwrite earlier ones; with no matching
                // panel nothing is built or reset.
                dic[item.attribute] = item.value;
            }
        }

        if (panel != null)
        {
            panel.ResetValue(dic);
        }
    }

    [System.Serializable]
    public class AddModel
    {
        public FinalInterviewCharacterAttribute attribute;
        public int value;
    }
}
