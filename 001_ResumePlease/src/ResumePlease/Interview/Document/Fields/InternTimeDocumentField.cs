/*
 * A string field built from an integer. SetRightValue stores the number, formats it into a
 * localized template and keeps the resulting text as the right value. Every fault type, Random
 * included, throws.
 */
using System;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Localization;

namespace ResumePlease.Interview.Document.Fields
{
    public class InternTimeDocumentField : StringDocumentField
    {
        public int time;

        public InternTimeDocumentField SetRightValue(int value)
        {
            time = value;
            // The template key depends on whether the applicant category is its default value. For
            // example, with value 3 the chosen "UI" template's {0} becomes 3.
            var worksheetName = CharacterEntity.Config.applicantCategory == default
                ? "doc_Intern_text4"
                : "doc_Intern_text5";
            var str = string.Format(GameLocalizationManager.GetTranslation("UI", worksheetName), value);
            return base.SetRightValue(str) as InternTimeDocumentField;
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
