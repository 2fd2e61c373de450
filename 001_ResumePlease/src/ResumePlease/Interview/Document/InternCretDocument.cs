/*
 * Builds an internship certificate for one entry of the parent character's internship list. Awake
 * takes that entry's index as its first init argument and resolves the company and department
 * configs from it. It then creates five fields and fills in their right values. DoGenerateUI
 * builds the behaviour from the chosen prefab and points it back at this document, and
 * CompanyHeadImgDocumentField reads CompanyConfig through that document to pick fake logos.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen4unity.Localization;
using ResumePlease;
using GardeRen.UI;
using ResumePlease.Interview.Document.Bhv;

using static ResumePlease.Interview.Character.Information;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.InternCret)]
    public class InternCretDocument : InterviewBaseDocument
    {
        private CharacterEntity characterEntity;
        private InternInformation internInformation;
        
        private CompanyConfig companyConfig;
        private CompanyDepartmentConfig companyDepartmentConfig;
        
        
        private CharacterGenerateInternInfoConfig infoConfig;
        
        private CharacterNameDocumentField characterName;
        private CompanyNameDocumentField companyName;
        private CompanyHeadImgDocumentField companyImg;
        private InternTimeDocumentField internTime;
        private InternWorkContentDocumentField workContent;

        private InternCretDocumentBhv _internCertBhv;
        
        public CompanyConfig CompanyConfig => companyConfig;
        public CompanyDepartmentConfig DepartmentConfig => companyDepartmentConfig;

        
        /// <summary>
        /// Internship length read from the character data; it is the same number the InternTime
        /// field holds as its right value.
        /// </summary>
        public int InternTimeValue => internInformation.internTime;

        public InternInformation InternInformation => internInformation;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // base.Awake runs first, so type is already set from the Document attribute before any
            // field exists.
            enumType = typeof(InternCretFieldEnum);
            characterEntity = GetParent<CharacterEntity>();
            var index = -1;
            // Without an init argument the index stays -1 and Awake throws. A first argument that
            // is not an int fails the cast, and an index outside the intern list throws when used.
            if (initData.Length > 0)
            {
                index = (int)initData[0];
            }

            if (index == -1)
            {
                throw new Exception("没有实习公司配置");
            }
            internInformation = characterEntity.information.intern[index];

            companyConfig = internInformation.company.GetCompanyConfig();
            companyDepartmentConfig = internInformation.company.GetDepartmentConfig();

            // Each CreateField call registers the field under its InternCretFieldEnum key, which
            // GenerateUI later matches against the UI.
            characterName = CreateField<CharacterNameDocumentField>(InternCretFieldEnum.CharacterName);
            
            companyName = CreateField<CompanyNameDocumentField>(InternCretFieldEnum.CompanyName);
            
            companyImg = CreateField<CompanyHeadImgDocumentField>(InternCretFieldEnum.CompanyImg);
            internTime = CreateField<InternTimeDocumentField>(InternCretFieldEnum.InternTime);
            workContent = CreateField<InternWorkContentDocumentField>(InternCretFieldEnum.WorkContent);
            
            
            characterName.SetRightValue(characterEntity.information.name);

            companyName.SetRightValue(companyConfig.name);
            companyImg.SetRightValue(companyConfig.icon);

            internTime.SetRightValue(internInformation.internTime);
            
            // Work content shows the department name as a localized label, taken from a department
            // config that is fetched again here.
            workContent.SetRightValue(new LocalizationLabel(internInformation.company.GetDepartmentConfig().departmentName));

        }



        protected override IDocumentBhv DoGenerateUI()
        {
            _internCertBhv =
                GetInterviewUIPanel().CreateDocument(GetDocumentPrefab()) as InternCretDocumentBhv;
            // Set before returning, so the behaviour already has its document when GenerateUI
            // binds the fields.
            _internCertBhv.document = this;
            return _internCertBhv;
        }
    }
}
