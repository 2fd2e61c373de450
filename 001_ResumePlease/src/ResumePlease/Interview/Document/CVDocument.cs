/*
 * Builds the CV document for an interview character. Awake reads the parent CharacterEntity's
 * information and creates fields for the school name, the character name, the head image and two
 * internship slots, each with a company and a time, then gives every field its right value from
 * that information. The school name gets a right value only when the character also holds a
 * GradCertDocument. The slots are filled from the first two entries of the intern list, and a slot
 * with no entry gets null right values. DoGenerateUI builds the view from the document prefab and
 * then destroys the company-name views of the slots the character does not have.
 */
using System;
using System.Collections.Generic;
using static ResumePlease.Interview.Character.Information;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.QA;
using GardeRen.Core.Singletons;
using GardeRen.Utils;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.CV)]
    public class CVDocument : InterviewBaseDocument
    {
        private CharacterEntity characterEntity;

        public SchoolNameDocumentField schoolName;
        public CharacterNameDocumentField characterName;
        public CharacterHeadImgField characterHeadImg;
        public CompanyNameDocumentField companyName1;
        public CompanyNameDocumentField companyName2;
        public InternTimeDocumentField internTime1;
        public InternTimeDocumentField internTime2;
        

        public GradCertDocument _gradCertDocument;

        private List<InternCretDocument> _internCretDocuments;

        private CVDocumentBhv _cvBhv;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            
            // Set before any field is created, because every field below is keyed by a CVFieldEnum
            // value.
            this.enumType = typeof(CVFieldEnum);
            // Must be resolved first, because every right value below is read from this entity's
            // information.
            this.characterEntity = GetParent<CharacterEntity>();
            this.schoolName = CreateField<SchoolNameDocumentField>(CVFieldEnum.SchoolName);
            this.characterName = CreateField<CharacterNameDocumentField>(CVFieldEnum.CharacterName);
            this.characterHeadImg = CreateField<CharacterHeadImgField>(CVFieldEnum.HeadImg);
            {
                characterName.SetRightValue(this.characterEntity.information.name);
                characterHeadImg.SetRightValue(this.characterEntity.information.headImg);
                
                // When the character has no graduation certificate this is null, and schoolName is
                // left without a right value.
                this._gradCertDocument = this.characterEntity.GetDocument<GradCertDocument>();
                if (_gradCertDocument is not null)
                {
                    this.schoolName.SetRightValue(this.characterEntity.information.school.name);
                }



                // Both company and time pairs are always created, even when the intern list is
                // shorter, so all four fields exist whatever the character's history.
                companyName1 = CreateField<CompanyNameDocumentField>(CVFieldEnum.CompanyName1);
                internTime1 = CreateField<InternTimeDocumentField>(CVFieldEnum.InternTime1);

                companyName2 = CreateField<CompanyNameDocumentField>(CVFieldEnum.CompanyName2);
                internTime2 = CreateField<InternTimeDocumentField>(CVFieldEnum.InternTime2);

                var internInformationList = this.characterEntity.information.intern;
                InternInformation internInformation1 = null;
                InternInformation internInformation2 = null;
                // Only the first two entries are used. For example, a list with one entry fills
                // slot 1 and leaves slot 2 null, and a list with three entries ignores the third.
                if (internInformationList.Count >= 1)
                {
                    internInformation1 = internInformationList[0];
                }

                if (internInformationList.Count >= 2)
                {
                    internInformation2 = internInformationList[1];
                }

                if (internInformation1 is null)
                {
                    // An empty slot still gets explicit null right values rather than being left
                    // unset.
                    this.companyName1.SetRightValue(null);
                    this.internTime1.SetRightValue(null);
                }
                else
                {
                    // The company name comes from the company's config, not from the intern entry
                    // itself.
                    this.companyName1.SetRightValue(internInformation1.company.GetCompanyConfig().name);
                    this.internTime1.SetRightValue(internInformation1.internTime);
                }

                if (internInformation2 is null)
                {
                    this.companyName2.SetRightValue(null);
                    this.internTime2.SetRightValue(null);
                }
                else
                {
                    this.companyName2.SetRightValue(internInformation2.company.GetCompanyConfig().name);
                    this.internTime2.SetRightValue(internInformation2.internTime);
                }
            }
        }

        protected override IDocumentBhv DoGenerateUI()
        {
            _cvBhv =
                this.GetInterviewUIPanel().CreateDocument(GetDocumentPrefab()) as CVDocumentBhv;
            // With an intern count of 0 both company-name views are destroyed, and with 1 only the
            // second is destroyed. The intern-time views are not touched here.
            if (this.characterEntity.information.intern.Count < 1 && _cvBhv.TryFindFieldBhv(CVFieldEnum.CompanyName1, out var fieldBhv1))
            {
                UnityEngine.Object.Destroy(fieldBhv1.gameObject);
            }

            if (this.characterEntity.information.intern.Count < 2 && _cvBhv.TryFindFieldBhv(CVFieldEnum.CompanyName2, out var fieldBhv2))
            {
                UnityEngine.Object.Destroy(fieldBhv2.gameObject);
            }

            return _cvBhv;
        }
    }
}
