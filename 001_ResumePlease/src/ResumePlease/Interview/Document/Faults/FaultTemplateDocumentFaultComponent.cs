/*
 * Applies a fault template to a document. Setup takes the template config as the first init
 * argument and, for field faults, converts each configured field value to the document's field
 * enum, marks that field faulty and records it in faultFields. A missing config or any other fault
 * type throws.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.Document.Faults
{
    public class FaultTemplateDocumentFaultComponent : BaseDocumentFaultComponent
    {
        public FaultTemplateDocumentConfig config;
        public List<IDocumentField> faultFields = new List<IDocumentField>();

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // A first argument of another type becomes null through as and reaches the throw
            // below.
            this.config = initData[0] as FaultTemplateDocumentConfig;
            if (this.config == null)
            {
                throw new Exception("需要错误模板配置");
            }

            if (this.config.documentFault == DocumentFaultType.FieldFault)
            {
                HandleFieldFault(this.config.configs);
            }
            else
            {
                throw new Exception("未知错误类型");
            }
        }

        void HandleFieldFault(List<FaultDocumentFieldConfig> configs)
        {
            foreach (var cfg in configs)
            {
                // The value is turned into text and parsed against the document's own enum type;
                // text that does not parse throws.
                if (!Enum.TryParse(this.document.enumType, cfg.fieldTypeValue.ToString(), out var fuck))
                {
                    throw new Exception($"{cfg.fieldTypeValue.ToString()}无法被处理成{typeof(GradFieldEnum)}");
                }

                var field = this.document.GetField(fuck as Enum);
                field.FaultField(cfg);
                // faultFields is never cleared, so running Setup twice appends the fields again.
                this.faultFields.Add(field);
            }
        }
    }
}
