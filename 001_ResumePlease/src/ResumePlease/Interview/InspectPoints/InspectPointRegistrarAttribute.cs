/*
 * Tags a registrar class with the inspect point it registers under. Id returns the enum value's
 * name, so each point type maps to one string key.
 */
using GardeRen.AttributeType;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 把注册器登记到某个质询点下
    /// </summary>
    public class InspectPointRegistrarAttribute : BaseAttribute
    {
        public InspectPointType pointType;

        public InspectPointRegistrarAttribute(InspectPointType pointType)
        {
            this.pointType = pointType;
        }

        public override string Id()
        {
            return pointType.ToString();
        }
    }
}
