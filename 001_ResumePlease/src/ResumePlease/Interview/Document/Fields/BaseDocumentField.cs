/*
 * A document field keeps a right value and a fault value, and the _fault flag decides which one
 * Value returns. A field can be faulted in three ways: with an explicit value, with a fault
 * config, or with a requirement. A fault config goes to HandleFaultAction when one is set, and
 * otherwise to the subclass DoFault. BindBhv links the field to a UI behaviour of type BhvT and
 * lets the subclass fill it in. InterviewBaseDocument.CreateField sets the field enum, Document
 * and HandleFaultAction, so CharacterEntity works only after Document is set.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using GardeRen;
using GardeRen.Core;
using ResumePlease;

namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 文件字段
    /// </summary>
    /// <typeparam name="ValueType">值类型</typeparam>
    /// <typeparam name="BhvT">行为类型</typeparam>
    public abstract class BaseDocumentField<ValueType,BhvT>:IDocumentField where BhvT : BaseDocumentFieldBhv
    {
        /// <summary>
        /// Set by both FaultField overloads and by FaultRequirementField; no member here clears it,
        /// so a faulted field stays faulted.
        /// </summary>
        protected bool _fault = false;

        public class FieldFaultModel
        {
            public int requirementIndex = 0;
        }

        private BaseRequirement _faultRequirement;
        
        /// <summary>
        /// 是否为正确的值
        /// </summary>
        public bool IsRight => !_fault;
        public bool IsFault => _fault;
        
        
        protected ValueType _faultValue;
        
        protected ValueType _rightValue;
        
        protected BhvT bhv;
        public BhvT Bhv => bhv;
        
        /// <summary>
        /// 获取文件的值
        /// </summary>
        public ValueType Value => _fault ? _faultValue : _rightValue;

        public ValueType RightValue => _rightValue;
        public ValueType FaultValue => _faultValue;
        
        /// <summary>
        /// When set, this replaces DoFault for config faults, and SetFaultValue is not called.
        /// Value then reports whatever _faultValue already holds.
        /// </summary>
        public Action<FaultDocumentFieldConfig> HandleFaultAction { get; set; }

        protected Enum documentFieldEnum;

        public InterviewBaseDocument Document { get; set; }
        /// <summary>
        /// Reads through Document, so it throws NullReferenceException on a field built without
        /// CreateField, because Document stays null there.
        /// </summary>
        public CharacterEntity CharacterEntity => Document.CharacterEntity;


        /// <summary>
        /// 设置该字段正确的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual BaseDocumentField<ValueType,BhvT> SetRightValue(ValueType value)
        {
            // Returns this so setup calls can chain; the fault flag is left as it is.
            _rightValue = value;
            return this;
        }
        
        protected virtual BaseDocumentField<ValueType,BhvT> SetFaultValue(ValueType value)
        {
            _faultValue = value;
            return this;
        }

        /// <summary>
        /// 文件字段错误
        /// </summary>
        /// <param name="value"></param>
        public void FaultField(ValueType value)
        {
            // Sets the flag and the value together, without going through DoFault or
            // HandleFaultAction.
            _fault = true;
            _faultValue = value;
        }

        public void FaultField(FaultDocumentFieldConfig faultConfig)
        {

            // The flag is set before dispatch, so it stays set even when DoFault throws for an
            // unsupported fault type.
            _fault = true;
            
            if (HandleFaultAction == null)
            {
                DoFault(faultConfig);
            }
            else
            {
                HandleFaultAction?.Invoke(faultConfig);
            }
        }

        public void FaultRequirementField(BaseRequirement requirement)
        {
            // Only the flag changes here; Value then returns the current _faultValue, which this
            // method does not assign.
            _fault = true;
            _faultRequirement = requirement;
        }

        protected abstract void DoFault(FaultDocumentFieldConfig faultConfig);

        public void BindBhv(BaseDocumentFieldBhv bhv)
        {
            
            
            // The type check throws an exception naming both types rather than binding a behaviour
            // of the wrong concrete type.
            if (bhv is BhvT value)
            {
                bhv = value;
                this.bhv = value;
                // The behaviour gets its back reference before DoBindBhv runs, so the subclass
                // binding code can reach the field through it.
                bhv.field = this;
                //处理自身
                DoBindBhv(value);
            }
            else
            {
                throw new Exception($"{this?.GetType()} 无法绑定 {bhv?.GetType()}类型的uibhv成为{typeof(BhvT)}类型");
            }
            
        }

        /// <summary>
        /// 实际的绑定操作
        /// </summary>
        /// <param name="bhv"></param>
        protected abstract void DoBindBhv(BhvT bhv);

        /// <summary>
        /// 设置文件字段枚举
        /// </summary>
        /// <param name="type"></param>
        public void SetFieldEnum(Enum type)
        {
            documentFieldEnum = type;
        }

        public Enum GetFieldEnum()
        {
            return documentFieldEnum;
        }

        public bool ValueEquals(object obj)
        {
            // Reference check first, which catches the same object or both null. For a value-type
            // ValueType each side is boxed separately, so this test is false and the Equals branch
            // decides.
            if (obj == (object)Value)
            {
                return true;
            }

            //一个为null
            if (obj == null || Value == null)
            {
                return false;
            }

            // An obj of another type is never equal; for example, an int 5 tested against a string
            // field holding "5" returns false.
            if (obj is ValueType value)
            {
                if (Value.Equals(value))
                {
                    return true;
                }

                return false;
            }

            return false;
        }
    }
}
