/*
 * Builds the employee-sheet document for the parent character. Awake creates fields for the name,
 * head image, performance, daily salary and entry date, each keyed by an EmployeeSheetFieldEnum
 * value, and sets their right values from the character's information and its employee sheet. The
 * sheet values are stored as text built with ToString, so any comparison against these fields
 * works on strings. DoGenerateUI only instantiates the document prefab on the interview panel and
 * returns it as an EmployeeSheetDocumentBhv. No extra setup is done on the view.
 */
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 员工表
    /// </summary>
    [Document(DocumentEnum.EmployeeSheet)]
    public class EmployeeSheetDocument : InterviewBaseDocument
    {
        private CharacterEntity characterEntity;


        private CharacterNameDocumentField characterName;
        private CharacterHeadImgField headImg;

        private EmployeeSheetPerformanceDocumentField performance;
        private EmployeeSheetDailySalaryDocumentField dailySalary;
        private EmployeeSheetEntryDateDocumentField entryDate;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // Set before the fields are created, because they are keyed by EmployeeSheetFieldEnum
            // values.
            enumType = typeof(EmployeeSheetFieldEnum);
            characterEntity = GetParent<CharacterEntity>();
            this.characterName = CreateField<CharacterNameDocumentField>(EmployeeSheetFieldEnum.CharacterName);
            this.headImg = CreateField<CharacterHeadImgField>(EmployeeSheetFieldEnum.HeadImg);
            this.performance = CreateField<EmployeeSheetPerformanceDocumentField>(EmployeeSheetFieldEnum.Performance);
            this.dailySalary = CreateField<EmployeeSheetDailySalaryDocumentField>(EmployeeSheetFieldEnum.DailySalary);
            this.entryDate = CreateField<EmployeeSheetEntryDateDocumentField>(EmployeeSheetFieldEnum.EntryDate);

            {
                characterName.SetRightValue(this.characterEntity.information.name);
                headImg.SetRightValue(characterEntity.information.headImg);

                performance.SetRightValue(this.characterEntity.information.employeeSheet.performance.ToString());
                // The salary text carries a "P" suffix. For example, a daily salary of 120 gives
                // the right value "120P".
                dailySalary.SetRightValue(this.characterEntity.information.employeeSheet.dailySalary.ToString() + "P");
                // The entry date is turned into text with its own ToString, not through
                // DateTimeHelper's date formatting.
                entryDate.SetRightValue(this.characterEntity.information.employeeSheet.entryDate.ToString());

                
            }
        }

        protected override IDocumentBhv DoGenerateUI()
        {
            // The as-cast yields null if the created view is not an EmployeeSheetDocumentBhv.
            var employeeSheetDocumentBhv =
                this.GetInterviewUIPanel().CreateDocument(GetDocumentPrefab()) as EmployeeSheetDocumentBhv;
            return employeeSheetDocumentBhv;
        }
    }
}
