/*
 * Mental assessment certificate for the parent character. Awake creates a name field, three score
 * fields and a date field, and fills them from the character's mental data. DoGenerateUI builds
 * the UI from the chosen prefab and sets the standard line from LevelManager's
 * mentalStandardValue, both as the slider position and as the percent label.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.UI;
using ResumePlease;
using Random = UnityEngine.Random;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.MentalCert)]
    public class MentalCertDocument : InterviewBaseDocument
    {
        private CharacterEntity entity;
        
        private CharacterNameDocumentField characterName;
        public MentalBIDocumentField BI;
        public MentalPIDocumentField PI;
        public MentalSIDocumentField SI;

        public MentalDateDocumentField date;
        
        private MentalCertDocumentBhv _bhv;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            
            enumType = typeof(MentalCertFieldEnum);
            entity = GetParent<CharacterEntity>();
            characterName = CreateField<CharacterNameDocumentField>(MentalCertFieldEnum.CharacterName);
            BI = CreateField<MentalBIDocumentField>(MentalCertFieldEnum.BreakdownPoint);
            PI = CreateField<MentalPIDocumentField>(MentalCertFieldEnum.PersonalityPoint);
            SI = CreateField<MentalSIDocumentField>(MentalCertFieldEnum.SelfPoint);
            date = CreateField<MentalDateDocumentField>(MentalCertFieldEnum.Date);
            
            BI.SetRightValue(entity.information.mental.BI);
            PI.SetRightValue(entity.information.mental.PI);
            SI.SetRightValue(entity.information.mental.SI);

            date.SetRightValue(entity.information.mental.date);
            characterName.SetRightValue(entity.information.name);
        }
        protected override IDocumentBhv DoGenerateUI()
        {
            var bhv = GetInterviewUIPanel().CreateDocument(GetDocumentPrefab());
            // The cast gives null if the prefab's behaviour is not a MentalCertDocumentBhv, and
            // the slider access below would then throw.
            _bhv = bhv as MentalCertDocumentBhv;



            // Only 40 and 35 are mapped, to 0.4 and 0.35, which is the value divided by 100; any
            // other value throws.
            if (LevelManager.Instance.mentalStandardValue == 40)
            {
                _bhv.slider.value = 0.4f;
            }else if (LevelManager.Instance.mentalStandardValue == 35)
            {
                _bhv.slider.value = 0.35f;
            }
            else
            {
                throw new Exception("没有精神鉴定书需求数值");
            }
            
            // The label shows the raw value with a percent sign; for example, 40 gives "40%".
            _bhv.standardLineText.text = LevelManager.Instance.mentalStandardValue + "%";

            return _bhv;
        }

    }
}
