/*
 * Defines the requirement attributes and base classes. RequirementAttribute ties a requirement
 * class to a RequirementEnum and optionally to a document that must be shown;
 * RequirementConfigAttribute tags the matching config class. BaseRequirement.SetConfig stores the
 * level config and reads the attribute from the runtime type. The public check and fault methods
 * forward to abstract Do* methods that each subclass implements.
 */
using ResumePlease.Interview.Character;
using GardeRen.AttributeType;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Configs;
using GardeRen.Core;
using System.Reflection;

namespace ResumePlease.Interview.Level.Requirements
{
    public class RequirementAttribute : BaseAttribute
    {
        public RequirementEnum type;
        /// <summary>
        /// NONE means no document-shown check is set up.
        /// </summary>
        public DocumentEnum needShow = DocumentEnum.NONE;

        public RequirementAttribute(RequirementEnum type, DocumentEnum documentEnum = DocumentEnum.NONE)
        {
            this.type = type;
            this.needShow = documentEnum;
        }

        /// <summary>
        /// Returns the enum name, the same string RequirementHandler passes to the registry.
        /// </summary>
        public override string Id()
        {
            return type.ToString();
        }
    }

    public class RequirementConfigAttribute : BaseAttribute
    {
        public RequirementEnum type;

        public RequirementConfigAttribute(RequirementEnum type)
        {
            this.type = type;
        }

        public override string Id()
        {
            return type.ToString();
        }
    }

    /// <summary>
    /// Empty base; subclasses hold per-requirement settings and are exposed through Config.
    /// </summary>
    public abstract class BaseRequirementConfig
    {
    }

    public abstract class BaseRequirement
    {
        public LevelRequirementConfig levelRequirementConfig;
        /// <summary>
        /// The config object from LevelRequirementConfig.config; subclasses cast it to their own
        /// type.
        /// </summary>
        protected BaseRequirementConfig rz;

        public BaseRequirementConfig Config
        {
            get => rz;
        }

        public RequirementEnum type;

        /// <summary>
        /// 如果关卡需要检测文档是否打开，开启
        /// </summary>
        public bool needCheckDocumentShow = false;

        public DocumentEnum checkDocumentEnum;

        public void SetConfig(LevelRequirementConfig config)
        {
            this.rz = config.config;
            this.levelRequirementConfig = config;
            // The attribute is read without a null check, so every concrete subclass needs
            // [Requirement]. Only a needShow other than NONE turns on the document check.
            RequirementAttribute requirementAttr = GetType().GetCustomAttribute<RequirementAttribute>();
            this.type = requirementAttr.type;
            if (requirementAttr.needShow != DocumentEnum.NONE)
            {
                needCheckDocumentShow = true;
                checkDocumentEnum = requirementAttr.needShow;
            }
        }

        /// <summary>
        /// 返回当前的角色是否符合要求
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        public virtual bool GetCheckResult(CharacterEntity character)
        {
            return DoCheckCharacter(character);
        }


        /// <summary>
        /// 修改角色信息数据，只有在测试模式下才有用，render板上会有扣分提示
        /// </summary>
        /// <param name="information"></param>
        public void FaultCharacterInformation(Information information)
        {
            this.DoFaultCharacterInformation(information);
        }

        /// <summary>
        /// 修改角色文档数据，只有在测试模式下才有用，render板上会有扣分提示
        /// </summary>
        /// <param name="character"></param>
        public void FaultCharacterDocument(CharacterEntity character)
        {
            this.DoFaultCharacterDocument(character);
        }

        /// <summary>
        /// 修改角色信息数据
        /// </summary>
        /// <param name="information"></param>
        protected abstract void DoFaultCharacterInformation(Information information);
        
        /// <summary>
        /// Alters the candidate's documents so that this requirement's check fails.
        /// </summary>
        protected abstract void DoFaultCharacterDocument(CharacterEntity character);

        protected abstract bool DoCheckCharacter(CharacterEntity character);
    }
}
