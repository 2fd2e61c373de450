/*
 * Closes XDataBinder over SoltHeadData as a concrete, non-generic type.
 */
using GardeRen;

namespace ResumePlease.Utils
{
    public class SoltHeadDataBinder : XDataBinder<SoltHeadData>
    {
    }
}
