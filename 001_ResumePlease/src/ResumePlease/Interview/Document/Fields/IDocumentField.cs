using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using System;

namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 文件字段接口
    /// </summary>
    public interface IDocumentField
    {
        /// <summary>
        /// 故障操作
        /// </summary>
        Action<FaultDocumentFieldConfig> HandleFaultAction { get; set; }

        /// <summary>
        /// 关联的文件
        /// </summary>
        InterviewBaseDocument Document { get; set; }

        /// <summary>
        /// 执行故障
        /// </summary>
        void FaultField(FaultDocumentFieldConfig faultConfig);
        
        /// <summary>
        /// 绑定行为
        /// </summary>
        void BindBhv(BaseDocumentFieldBhv bhv);
        
        
        /// <summary>
        /// 设置字段枚举
        /// </summary>
        void SetFieldEnum(Enum type);
        
        /// <summary>
        /// 获取字段枚举
        /// </summary>
        Enum GetFieldEnum();
        
        /// <summary>
        /// 等于
        /// </summary>
        bool ValueEquals(object obj);
        
        /// <summary>
        /// 是否是故障状态
        /// </summary>
        bool IsFault { get; }
        
        /// <summary>
        /// 角色Entity
        /// </summary>
        CharacterEntity CharacterEntity { get; }
    }

    /// <summary>
    /// 入住原因类型
    /// </summary>
    public enum ResidenceReasonType
    {
        NONE,
        WORK = 100,         // 工作
        TOURISM = 200,      // 旅游
        ASYLUM = 210,       // 庇护所
        STUDY = 220,        // 留学
        BUSINESS = 230,     // 商务签证        
    }
}
