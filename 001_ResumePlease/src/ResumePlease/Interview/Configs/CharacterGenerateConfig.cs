/*
 * Serializable data types that describe how an interview character is generated, split into an
 * information part and an image part. The information part holds per-document chances, weighted
 * lists that pick between the without and with variants of the graduation, internship, mental,
 * permanent ID, personality and employee sheet documents, and numeric ranges for document values.
 * The image part holds show chances for satchel and decoration and a weighted list of head image
 * templates. The types only hold values, and no method here reads them, so how weights and ranges
 * are sampled is decided by the code that consumes them.
 */
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// Top-level config that pairs the information settings with the image settings of one
    /// generated character.
    /// </summary>
    [Serializable]
    public class CharacterGenerateConfig
    {
        public CharacterGenerateInformationConfig information;

        public CharacterGenerateImageConfig image;
    }

    [Serializable]
    public class CharacterGenerateInformationConfig
    {
        /// <summary>
        ///     如果为true,使用配置的key value生成生日，专门用于面试部门的特殊人物
        /// </summary>
        public bool customBirthDateRange;

        /// <summary>
        ///     自定义生日范围
        /// </summary>
        public Vector2Int birthDateYearRange;

        /// <summary>
        ///     是否强制无简历
        /// </summary>
        public bool cvWithout;

        [Serializable]
        public class DocumentNotShowConfig
        {
            public DocumentEnum document;

            /// <summary>
            /// Range only limits the Inspector slider to 0 to 1; a value written from code is not
            /// clamped.
            /// </summary>
            [Range(0, 1)] public float value;
        }

        public List<DocumentNotShowConfig> documentNotShowConfigs;

        /// <summary>
        ///     毕业文件配置
        /// </summary>
        [Serializable]
        public class GraduateDocumentWithoutConfig
        {
            public enum WithoutType
            {
                Without,
                With,
            }

            public WithoutType withoutType;
            /// <summary>
            /// Weight of this entry among the other entries of the same list; it starts at 1 when
            /// the object is constructed.
            /// </summary>
            public int weight = 1;
        }

        public List<GraduateDocumentWithoutConfig> graduateDocumentWithoutConfigs;

        /// <summary>
        ///     毕业信息配置
        /// </summary>
        public List<CharacterGenerateGraduateInfoConfig> graduates;

        /// <summary>
        ///     实习文件配置
        /// </summary>
        [Serializable]
        public class InternDocumentWithoutConfig
        {
            public enum WithoutType
            {
                WithoutAll,
                WithoutOne,
                With,
            }

            /// <summary>
            /// Three variants here, unlike the two of the graduation and common configs.
            /// </summary>
            public WithoutType withoutType;
            public int weight = 1;
        }

        public List<InternDocumentWithoutConfig> internDocumentWithoutConfigs;

        /// <summary>
        ///     实习配置
        /// </summary>
        public CharacterGenerateInternInfoConfig intern;

        /// <summary>
        ///     无心理证明都有哪些
        /// </summary>
        public List<CommonDocumentWithoutConfig> mentalWithout;

        /// <summary>
        ///     心理证明
        /// </summary>
        public MentalConfig mental;

        /// <summary>
        ///     无永居身份证都有哪些
        /// </summary>
        public List<CommonDocumentWithoutConfig> permanentIDWithout;

        /// <summary>
        ///     性格证明
        /// </summary>
        public PersonalityConfig personalityCertConfig;

        /// <summary>
        ///     员工表配置
        /// </summary>
        public EmployeeSheetConfig employeeSheetConfig;

        [Serializable]
        public class CommonDocumentWithoutConfig
        {
            public enum WithoutType
            {
                Without,
                With,
            }

            public WithoutType withoutType;
            public int weight = 1;
        }

        [Serializable]
        public class MentalConfig
        {
            public Vector2Int PI;
            public Vector2Int BI;
            public Vector2Int SI;
        }

        [Serializable]
        public class PersonalityConfig
        {
            public List<CommonDocumentWithoutConfig> without;
            /// <summary>
            /// These are float Vector2 ranges, unlike the integer Vector2Int ranges of
            /// MentalConfig, so they can hold fractional bounds.
            /// </summary>
            public Vector2 extroversion;

            public Vector2 teamwork;
        }

        [Serializable]
        public class EmployeeSheetConfig
        {
            public List<CommonDocumentWithoutConfig> without;

            [Serializable]
            public class PerformanceWeightConfig
            {
                /// <summary>
                /// Each performance level carries its own weight, starting at 1 like the other
                /// weighted entries.
                /// </summary>
                public EmployeeSheetPerformanceLevel level;
                public int weight = 1;
            }

            public List<PerformanceWeightConfig> performance;

            public Vector2Int dailySalaryRange;

            /// <summary>
            ///     在职时间（单位：月）
            ///     x：入职时间区间最小值
            ///     y：入职时间区间最大值
            /// </summary>
            public Vector2Int entryDateMinMax;
        }
    }

    [Serializable]
    public class CharacterGenerateGraduateInfoConfig
    {
        public SchoolSo school;

        [Serializable]
        public class DepartmentWeight
        {
            public string department;
            public int weight = 1;
        }

        public List<DepartmentWeight> departments;
        /// <summary>
        /// Weight of the school entry itself, kept apart from the department weights nested inside
        /// it.
        /// </summary>
        public int weight = 1;
    }

    [Serializable]
    public class CharacterGenerateImageConfig
    {
        /// <summary>
        /// Like the other Range fields, only the Inspector is limited to 0 to 1.
        /// </summary>
        [Range(0, 1)] public float satchelShow;

        [Range(0, 1)] public float decoShow;

        public bool illegal;
        public bool customTemplete;

        [Serializable]
        public class TemplateConfig
        {
            /// <summary>
            /// Unlike the other weight fields this one has no initializer, so a template created in
            /// code starts with weight 0.
            /// </summary>
            public int weight;
            public HeadImgTempleteSo template;
        }

        /// <summary>
        /// Initialized to an empty list, so it is not null after construction, while the other
        /// lists in these configs have no initializer.
        /// </summary>
        public List<TemplateConfig> templates = new List<TemplateConfig>();

        public HeadImgTempleteSo specialTemplate;
    }
}
