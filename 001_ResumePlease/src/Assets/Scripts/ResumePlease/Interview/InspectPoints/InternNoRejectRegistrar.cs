/*
 * Registers, for the InternNoReject inspect point, three trigger models built on Requirement10103.
 * The first has no document field, the second is also parameterized by InternTimeDocumentField and
 * the third by CompanyNameDocumentField, so one requirement can fire from either of those resume
 * fields or without one.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.InspectPoints;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;
using GardeRen.AttributeType;

namespace Assets.Scripts.ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrarAttribute(InspectPointType.InternNoReject)]
    public class InternNoRejectRegistrar:InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new[]
            {
                CreateTriggerModel<Requirement10103>(),
                CreateTriggerModel<Requirement10103, 
                    InternTimeDocumentField
                >(),
                CreateTriggerModel<Requirement10103, 
                    CompanyNameDocumentField
                >()
            };
        }
    }
}
