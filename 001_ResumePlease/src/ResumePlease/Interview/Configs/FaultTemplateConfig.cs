/*
 * Describes fault templates. A FaultTemplateConfig has an id, an enable flag, a fault category
 * that defaults to document faults, and a list of per-document settings. Each document setting
 * names a document, a document fault kind that defaults to field faults, and a list of field
 * configs. Each field config has a fault type that defaults to Random and an integer field value.
 * FaultTemplateWorkContentConfig separately holds one work content fault type.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using GardeRen.ConfigSo;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class FaultDocumentFieldConfig
    {
        public DocumentFieldFaultType faultEnum = DocumentFieldFaultType.Random;
        public int fieldTypeValue;
    }

    [Serializable]
    public class FaultTemplateDocumentConfig
    {
        public DocumentEnum documentEnum;
        public DocumentFaultType documentFault = DocumentFaultType.FieldFault;

        public List<FaultDocumentFieldConfig> configs;
    }
    
    [Serializable]
    public class FaultTemplateWorkContentConfig
    {
        public WorkContentFaultType faultType;
    }

    [Serializable]
    public class FaultTemplateConfig : BaseConfigSo
    {
        public string id;
        public bool enable = true;


        public FaultEnum faultType = FaultEnum.DocumentFault;

        public List<FaultTemplateDocumentConfig> faultDocumentConfigs;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
