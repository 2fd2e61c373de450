/*
 * Declares FieldTemplateConfig with no fields or methods.
 */
namespace ResumePlease.Interview.Configs
{
    public class FieldTemplateConfig
    {
    }
}
