/*
 * Trigger condition that completes after a single progress step for the mail event named by
 * maillEventID. Its tracking lives in the component type it returns, and its label embeds the
 * event id.
 */
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using UnityEngine;
using GardeRen.UTrigger;
using System;

namespace ResumePlease.UTrigger.Conditions
{
    [UTriggerCondition("宿舍/完成邮件事件")]
    public class UTriggerConditionMaillEvent : UTriggerCondition
    {
        public string maillEventID;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UTriggerConditionMaillEventComponent);
        }

        public override string Label()
        {
            return "完成" + maillEventID + "事件";
        }
    }
}
