/*
 * Residence ID document for the parent character. Awake creates six fields and fills their right
 * values from the character's information, using the temporary flag as the title field's value.
 * DoGenerateUI uses that same flag to choose between the temporary and the regular ID prefab in
 * game settings. It therefore bypasses GetDocumentPrefab and its special and adult configs.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using ResumePlease;
using GardeRen.UI;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.PermanentID)]
    public class PermanentIDDocument : InterviewBaseDocument
    {
        private CharacterEntity characterEntity;
        /// <summary>
        /// Read from the character data on every access, so the title value and the prefab choice
        /// agree only while that flag stays unchanged.
        /// </summary>
        public bool temporary=> characterEntity.information.temporary;
        
        /// <summary>
        /// 名字
        /// </summary>
        public CharacterNameDocumentField characterName;
        /// <summary>
        /// 生日
        /// </summary>
        public BirthDateDocumentField birthDate;

        public ReasonResidenceDocumentField residenceReason;

        public CharacterHeadImgField headImg;
        public IDExpiryDateDocumentField expirationDate;
        
        public TemporaryTitleDocumentField title;
        private PermanentIDDocumentBhv _bhv;




        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            enumType = typeof(PermanentIDFieldEnum);
            characterEntity = GetParent<CharacterEntity>();

            characterName = CreateField<CharacterNameDocumentField>(PermanentIDFieldEnum.CharacterName);
            birthDate = CreateField<BirthDateDocumentField>(PermanentIDFieldEnum.BirthDate);
            residenceReason = CreateField<ReasonResidenceDocumentField>(PermanentIDFieldEnum.ResidenceReason);

            headImg = CreateField<CharacterHeadImgField>(PermanentIDFieldEnum.HeadImg);
            
            expirationDate = CreateField<IDExpiryDateDocumentField>(PermanentIDFieldEnum.ExpirationDate);
            // All six fields are registered before any right value is set; the order of these
            // setters does not matter.
            title = CreateField<TemporaryTitleDocumentField>(PermanentIDFieldEnum.Title);

            characterName.SetRightValue(characterEntity.information.name );
            birthDate.SetRightValue(characterEntity.information.birthDate);
            residenceReason.SetRightValue(characterEntity.information.residenceReason);
            headImg.SetRightValue(characterEntity.information.headImg);
            expirationDate.SetRightValue(characterEntity.information.idExpiryDate);
            title.SetRightValue(temporary);
        }

        protected override IDocumentBhv DoGenerateUI()
        {
            GameObject prefab = null;
            if (temporary)
            {
                prefab = GameManager.Setting.permanentIDTemporaryPrefab;
            }
            else
            {
                prefab = GameManager.Setting.permanentIDPrefab;
            }
            // If the prefab's behaviour is not a PermanentIDDocumentBhv, the cast gives null and
            // the next line throws.
            _bhv = GetInterviewUIPanel().CreateDocument(prefab) as PermanentIDDocumentBhv;


            // Set before GenerateUI binds the fields, so the behaviour already knows its document
            // then.
            _bhv.document = this;

            return _bhv;
        }
    }
}
