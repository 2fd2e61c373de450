using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Guidance;
using ResumePlease.Interview.Inspect;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.SmellDetection;
using ResumePlease.InterviewServices;
using ResumePlease.UI.Interview;
using ResumePlease.UI;
using ResumePlease.UI.Interview.Components;
using ResumePlease.UI.Interview.Components.TimerClock;
using ResumePlease.UI.Interview.Letter;
using UnityEngine;
using UnityEngine.UI;

using ResumePlease.DormSystem.Config;
using ResumePlease.TaskSystem;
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
