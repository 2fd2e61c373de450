/*
 * A trigger model whose rules are two delegates supplied by a registrar. One decides whether the
 * player's selected fields and a requirement trigger the point, and the other decides whether the
 * character itself has the problem.
 */
using System;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 自定义检查：选中的字段与需求由注册器判断
    /// </summary>
    public class CustomFieldTriggerModel : BaseTriggerModel
    {
        private readonly Func<IDocumentField[], BaseRequirement, bool> _check;
        private readonly Func<CharacterEntity, bool> _checkCharacter;

        public CustomFieldTriggerModel(Func<IDocumentField[], BaseRequirement, bool> check,
            Func<CharacterEntity, bool> checkCharacter)
        {
            _check = check;
            _checkCharacter = checkCharacter;
        }

        /// <summary>
        /// The description names the check delegate's method, and the parentheses are empty when no
        /// delegate was given.
        /// </summary>
        public override string Trigger => $"Custom({_check?.Method.Name})";

        /// <summary>
        /// 玩家选中的字段和需求是否触发
        /// </summary>
        public bool Check(IDocumentField[] fields, BaseRequirement requirement)
        {
            return _check(fields, requirement);
        }

        /// <summary>
        /// 角色本身是否有该问题(用于警示灯)
        /// </summary>
        public bool CheckCharacter(CharacterEntity character)
        {
            return _checkCharacter(character);
        }
    }
}
