/*
 * Defines the OpenUIPrefab option event and its config. Invoking the event publishes a UI event
 * carrying the configured prefab on GameUIManager, and whatever handles that event does the
 * opening; the event can always be invoked.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using ResumePlease.Interview;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    [Serializable]
    [MailEventConfig(MailEventEnum.OpenUIPrefab)]
    public class OpenUIPrefabMailOptionEventConfig : BaseMailOptionEventConfig
    {
        public GameObject prefab;
    }

    [MailEvent(MailEventEnum.OpenUIPrefab)]
    public class OpenUIPrefabMailOptionEvent : BaseMailOptionEvent<OpenUIPrefabMailOptionEventConfig>
    {
        public override bool CanInvoke()
        {
            return true;
        }

        protected override void OnInvoke()
        {
            GameUIManager.Instance.Publish(new UIEvent_OpenUIPrefab(config.prefab));
        }
    }
}
