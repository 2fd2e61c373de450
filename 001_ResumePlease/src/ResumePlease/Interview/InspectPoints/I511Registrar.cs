/*
 * Registers one global trigger model for the CharacterHeadImg global field, tied to
 * Requirement10405. The controller tries global models before its two-field and
 * field-plus-requirement models.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 头像替换
    /// </summary>
    [InspectPointRegistrar(InspectPointType.I511)]
    public class I511Registrar : InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateGlobalFieldTriggerModelRequirement<Requirement10405>(GlobalFieldEnum.CharacterHeadImg),
            };
            return list;
        }
    }
}
