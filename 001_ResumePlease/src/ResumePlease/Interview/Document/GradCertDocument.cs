/*
 * Builds the graduation-certificate document for the parent character. Awake takes the school and
 * department configs from the character's information. If the department is missing it logs an
 * error with the character's config ID and carries on. It then creates the name, date, school
 * name, department, head image and school image fields, keyed by GradFieldEnum values, and sets
 * their right values from the information and the two configs. DoGenerateUI uses the special
 * prefab when one is available, and otherwise the prefab stored on the school config, so each
 * school can have its own certificate layout. SchoolConfig exposes the school read in Awake so
 * that other code can use it.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using UnityEngine;
using GardeRen;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.GradCert)]
    public class GradCertDocument : InterviewBaseDocument
    {
        private SchoolConfig schoolConfig;
        private DepartmentConfig department;
        private GradCertDocumentBhv _gradCertDocumentBhv;
        /// <summary>
        /// Holds the value read during Awake and is null before Awake runs.
        /// </summary>
        public SchoolConfig SchoolConfig => schoolConfig;
        private CharacterEntity characterEntity;

        public CharacterNameDocumentField characterName;
        public DateDocumentField date;

        public SchoolNameDocumentField schoolName;
        public SchoolDepartmentDocumentField departmentName;
        public CharacterHeadImgField headImg;
        public SchoolHeadImgDocumentField schoolImage;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            
            this.enumType = typeof(GradFieldEnum);
            characterEntity = GetParent<CharacterEntity>();
            
            var information = characterEntity.information;
            this.schoolConfig = information.school;
            department = information.department;
            if (department is null)
            {
                // Logging does not stop Awake, so the field setup below still runs.
                GardeRen.Log.Error("角色{0}学院配置为空", characterEntity.Config.GetID());
            }
            
            this.characterName = CreateField<CharacterNameDocumentField>(GradFieldEnum.CharacterName);
            // Declared as DateDocumentField but created as the GradDateDocumentField type.
            this.date = CreateField<GradDateDocumentField>(GradFieldEnum.Date);
            
            this.schoolName = CreateField<SchoolNameDocumentField>(GradFieldEnum.SchoolName);
            this.departmentName = CreateField<SchoolDepartmentDocumentField>(GradFieldEnum.DepartmentName);
            this.headImg = CreateField<CharacterHeadImgField>(GradFieldEnum.HeadImg);
            this.schoolImage = CreateField<SchoolHeadImgDocumentField>(GradFieldEnum.SchoolImage);
        
            this.characterName.SetRightValue(this.characterEntity.information.name);
            this.date.SetRightValue(this.characterEntity.information.gradTime);
            this.headImg.SetRightValue(this.characterEntity.information.headImg);
            this.schoolImage.SetRightValue(this.schoolConfig.icon);
            this.schoolName.SetRightValue(this.schoolConfig.name);
            this.departmentName.SetRightValue(this.department.name);
        }

        protected override IDocumentBhv DoGenerateUI()
        {
            var specialPrefab = GetSpecialPrefab();
            // Falls back to the school's own prefab whenever no usable special prefab is returned.
            if (specialPrefab == null || !specialPrefab)
            {
                this._gradCertDocumentBhv =
                    this.GetInterviewUIPanel().CreateDocument(this.schoolConfig.schoolPrefab) as
                        GradCertDocumentBhv;
            }
            else
            {
                this._gradCertDocumentBhv =
                    this.GetInterviewUIPanel().CreateDocument(specialPrefab) as GradCertDocumentBhv;
            }

            return this._gradCertDocumentBhv;
        }
    }
}
