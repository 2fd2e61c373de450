/*
 * Personality certificate for the parent character. Awake creates a name field, an expiry date
 * field and two slider fields for extroversion and teamwork, and fills them from the character's
 * personality data. DoGenerateUI builds the UI from GetDocumentPrefab.
 */
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using GardeRen;
using GardeRen.Core;
using ResumePlease;

namespace ResumePlease.Interview.Document
{
    [Document(DocumentEnum.PersonalityCert)]
    public class PersonalityCertDocument : InterviewBaseDocument
    {
        private CharacterEntity characterEntity;
        public CharacterNameDocumentField characterName;
        public PersonalityExpiryDateDocumentField expirationDate;
        
        
        //Slider
        private ExtroSliderDocumentField extro;
        private TeamworkSliderDocumentField teamwork;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            
            // enumType names the enum whose values key this document's fields.
            enumType = typeof(PersonalityCertFieldEnum);
            characterEntity = GetParent<CharacterEntity>();
            
            characterName = CreateField<CharacterNameDocumentField>(PersonalityCertFieldEnum.CharacterName);
            expirationDate = CreateField<PersonalityExpiryDateDocumentField>(PersonalityCertFieldEnum.ExpirationDate);
            extro = CreateField<ExtroSliderDocumentField>(PersonalityCertFieldEnum.Extro);
            teamwork = CreateField<TeamworkSliderDocumentField>(PersonalityCertFieldEnum.Teamwork);
            
            characterName.SetRightValue(characterEntity.information.name);
            expirationDate.SetRightValue(characterEntity.information.personality.expiryDate);
            extro.SetRightValue( characterEntity.information.personality.extroversion);
            teamwork.SetRightValue(characterEntity.information.personality.teamwork);
    
        }
        
        protected override IDocumentBhv DoGenerateUI()
        {
            var bhv = GetInterviewUIPanel().CreateDocument(GetDocumentPrefab());
            // No document back reference is set on the behaviour. If the behaviour has another
            // type, the cast gives null, and GenerateUI then throws when it looks up fields on it.
            return bhv as PersonalityCertDocumentBhv;
        }
    }
}
