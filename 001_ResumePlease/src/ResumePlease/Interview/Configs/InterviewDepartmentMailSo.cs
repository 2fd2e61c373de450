/*
 * Asset wrapper for an InterviewDepartmentMailConfig that reports the config's runtime type,
 * copies the creation id into the config and names files "InterviewMail_" plus the id.
 */
using System;
using GardeRen4unity;
using UnityEngine;
using GardeRen.ConfigSo;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "InterviewDepartmentMail", menuName = "ResumePlease/InterviewDepartmentMail")]
    public class InterviewDepartmentMailSo : GameScriptableObject
    {
        public InterviewDepartmentMailConfig config;
        public override BaseConfigSo Config => config;

        public override Type ConfigType => config.GetType();

        public override void OnCreated(string id)
        {
            base.OnCreated(id);
            config.id = id;
        }

        public override string GetFileName(string id)
        {
            return "InterviewMail_" + id;
        }
    }
}
