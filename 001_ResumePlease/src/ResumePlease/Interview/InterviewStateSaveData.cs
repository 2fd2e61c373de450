/*
 * Serializable interview save data with a single integer, bgmId, which is -1 on any new instance
 * until something assigns it.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Inspect;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using ResumePlease.UI;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using UnityEngine.UI;

using ResumePlease.DormSystem.Config;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;

namespace ResumePlease.Interview
{
    [Serializable]
    public class InterviewStateSaveData
    {
        public int bgmId = -1;
    }
}
