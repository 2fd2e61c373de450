/*
 * Declares InterviewQAManager as a singleton entity with no members of its own.
 */
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.QA
{
    public class InterviewQAManager : SingletonEntity<InterviewQAManager>
    {
    }
}
