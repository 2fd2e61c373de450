/*
 * Tags a document class with its DocumentEnum; InterviewBaseDocument.Awake reads it into type, and
 * Id returns that enum value's name.
 */
using UnityEngine;

namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 用于标记Document的文件类型
    /// </summary>
    public class DocumentAttribute : GardeRen.AttributeType.BaseAttribute
    {
        public DocumentEnum type;

        public DocumentAttribute(DocumentEnum type)
        {
            this.type = type;
        }
    
        public override string Id()
        {
            return type.ToString();
        }
    }
}
