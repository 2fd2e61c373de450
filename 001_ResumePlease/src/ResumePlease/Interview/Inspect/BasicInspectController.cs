/*
 * Decides which inspect point a player's selection raises during an interview, and moves points
 * through a waiting slot and an active slot. Init creates every registered InspectPointRegistrar
 * and sorts the trigger models each one returns into one list per model kind. Every other method
 * reads those lists, so Init must run first. The TakeInspect overloads match selected QA items,
 * document fields or requirements against the lists and pass a hit to TriggerInspectPoint, which
 * queues it as waiting. ActivateTriggerPoint, DeActivateTriggerPoint and DestoryInspectPoint then
 * move points between the two slots, which live on InspectManager.Instance, and publish an event
 * for each change.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.ResumePlease;
using DG.Tweening;
using Newtonsoft.Json.Serialization;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.InspectPoints;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;
using GardeRen;
using GardeRen.Core;

namespace ResumePlease.Interview.Inspect
{
    public class BasicInspectController: Component
    {

        #region Member Variables

        /// <summary>
        /// Two-field models, matched when both selected fields have the same runtime type and it
        /// equals the model's fieldType. Like the other model lists below, this stays null until
        /// Init runs.
        /// </summary>
        private List<TwoFieldTriggerModel> _triggerModel1;
        /// <summary>
        /// Field-plus-requirement models, matched on the single field's runtime type together with
        /// the requirement. GetWarningLabelId checks this list first.
        /// </summary>
        private List<FieldAndRequirementTriggerModel> _triggerModel2;
        /// <summary>
        /// Requirement-only models, used when a requirement is selected with zero fields or with
        /// three or more fields.
        /// </summary>
        private List<RequirementTriggerModel> _triggerModel3;
        /// <summary>
        /// Global models are tried before the two-field and field-plus-requirement lists. They can
        /// match even when the two selected fields differ in type.
        /// </summary>
        private List<GlobalFieldTriggerModel> _triggerModel4;
        /// <summary>
        /// Custom models carry their own predicates. TakeInspect tries them before any other kind,
        /// in registration order.
        /// </summary>
        private List<CustomFieldTriggerModel> _customTriggerModel;
        /// <summary>
        /// QA models, looked up by qAItemEnum from the QA overload of TakeInspect.
        /// </summary>
        private List<QATriggerModel> _qaTriggerModel;
        /// <summary>
        /// The active and waiting slots are stored on InspectManager.Instance rather than in this
        /// component, so every reader sees the same values. Each slot holds at most one model.
        /// </summary>
        public BaseTriggerModel currentActiveTriggerModel
        {
            get => InspectManager.Instance.currentActiveTriggerModel;
            set => InspectManager.Instance.currentActiveTriggerModel = value;
        }

        public BaseTriggerModel waittingTriggerModel
        {
            get => InspectManager.Instance.waittingTriggerModel;
            set => InspectManager.Instance.waittingTriggerModel = value;
        }

        public List<QATriggerModel> QATriggerModel => _qaTriggerModel;

        #endregion

        #region Properties

        /// <summary>
        /// 被激活过的质询点
        /// </summary>
        public List<InspectPointType> activatedInspectPointTypes => LevelManager.Instance.currentInterviewRecord.activatedPointTypes;

        /// <summary>
        /// 发现但是没激活的质询点
        /// </summary>
        public List<InspectPointType> disoverdPointTypes => LevelManager.Instance.currentInterviewRecord.discoverdPointTypes;

        #endregion

        #region Function

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
        }

        /// <summary>
        /// Rebuilds all six lists from scratch, so a second call drops the models added earlier.
        /// Each registrar type is created through Activator.CreateInstance, which needs a public
        /// parameterless constructor.
        /// </summary>
        public void Init()
        {
            Log.Debug("开始注册质询事件");
            _triggerModel1 = new List<TwoFieldTriggerModel>();
            _triggerModel2 = new List<FieldAndRequirementTriggerModel>();
            _triggerModel3 = new List<RequirementTriggerModel>();
            _triggerModel4 = new List<GlobalFieldTriggerModel>();
            _customTriggerModel = new List<CustomFieldTriggerModel>();
            _qaTriggerModel = new List<QATriggerModel>();
            var inspectPointRegistrars = GardeRen.Core.Singletons.SingletonEntity<GameAttributeTypeRegistryManager>.Instance.inspectPoints;
            foreach (var item in inspectPointRegistrars)
            {
                var regird = Activator.CreateInstance(item.Value) as InspectPointRegistrar;
                var arr = regird.GenerateTriggerModel();
                foreach (var item1 in arr)
                {
                    // Null entries in a registrar's array are skipped rather than registered.
                    if (item1 is null) continue;
                    Log.Debug("注册质询事件 {0}", item1.pointType);
                    // The first type test that matches wins, and continue skips the rest, so each
                    // model lands in exactly one list.
                    if (item1 is TwoFieldTriggerModel x1)
                    {
                        
                        _triggerModel1.Add(x1);
                        continue;
                    }

                    if (item1 is FieldAndRequirementTriggerModel x2)
                    {
                        
                        _triggerModel2.Add(x2);
                        continue;
                    }

                    if (item1 is RequirementTriggerModel x3)
                    {
                        
                        _triggerModel3.Add(x3);
                        continue;
                    }

                    if (item1 is GlobalFieldTriggerModel x4)
                    {
                        
                        _triggerModel4.Add(x4);
                        continue;
                    }

                    if (item1 is CustomFieldTriggerModel x5)
                    {
                        _customTriggerModel.Add(x5);
                        continue;
                    }

                    if (item1 is QATriggerModel x6)
                    {
                        _qaTriggerModel.Add(x6);
                        continue;
                    }

                    // Any other model kind aborts Init with the lists only partly filled, because
                    // registrars handled earlier have already been added.
                    throw new Exception(
                        $"没被处理过的Trigger Type=> {item1.Trigger}在{item1.pointType}中");
                }
            }
        }

        /// <summary>
        /// For a question-answer challenge, the chosen QA item must equal the requirement's own
        /// QAItemEnum and the requirement must be faulty; only then is the QA model for that item
        /// queued.
        /// </summary>
        public void TakeInspect(InterviewQAItemEnum qAItemEnum, QARequirement qaRequirement)
        {
            // A missing requirement or a NONE item returns quietly, without the warning tip that
            // the other failures show.
            if (qaRequirement is null||qAItemEnum== InterviewQAItemEnum.NONE)
            {
                Log.Debug("需求或QA项为空无法进行质询");
                return;
            }

            if (qaRequirement.QAItemEnum != qAItemEnum)
            {
                Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                Log.Debug("无有效质询");
                return;
            }
            if (qaRequirement.IsFault())
            {
                // Find returns the first QA model whose qAItemEnum matches.
                var item = _qaTriggerModel.Find((item) => item.qAItemEnum == qAItemEnum);
                TriggerInspectPoint(item);
            }
            else
            {
                Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
            }
        }

        /// <summary>
        /// Returns true when some model matched and its point was queued. fields must be non-null;
        /// an empty array means no field was selected.
        /// </summary>
        public bool TakeInspect(IDocumentField[] fields, BaseRequirement requirement)
        {
            // No field and no requirement is the only case that returns without the warning tip.
            if (fields.Length == 0 && requirement is null)
            {
                Log.Debug("[质询]三个条件都是空");
                return false;
            }

            var isSucceed = false;
            // The first custom model whose Check returns true is queued, and the shape-based
            // dispatch below is then skipped.
            foreach (var item in _customTriggerModel)
            {
                isSucceed = item.Check(fields, requirement);
                if (isSucceed)
                {
                    TriggerInspectPoint(item);
                    break;
                }
            }

            if (isSucceed is false)
            {
                // 这个判断顺序理论上来说两个字段时具有比较大概率的触发点，先处理这个(但是其实必须是两字段(不规范)必须是两个人都包含的情况)
                if (fields.Length == 2)
                {
                    isSucceed = TakdInspect(fields[0], fields[1]);
                }
                // 其次是字段+需求
                else if (fields.Length == 1 && requirement is not null)
                {
                    isSucceed = TakdInspect(fields[0], requirement);
                }
                // 只有需求
                else if (requirement is not null)
                {
                    isSucceed = TakdInspect(requirement);
                }
                else
                {
                    // Reached when one field is selected without a requirement, or three or more
                    // fields are selected without a requirement.
                    Log.Warning(
                        "[质询]未知情况的质询,field1 is Null:{0},field2 is Null:{1},requirement is Null:{2}",
                        fields.Length >= 1, fields.Length >= 2, requirement is null);
                }

            }
            // Every path that matched nothing, whether a custom miss or a dispatch miss, ends here
            // with the FaultSelect tip.
            if (isSucceed is false)
            {
                Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                Log.Debug("无有效质询");
            }

            return isSucceed;
        }

        /// <summary>
        /// At least one of the two fields must be faulty.
        /// </summary>
        private bool TakdInspect(IDocumentField field1, IDocumentField field2)
        {
            if (field1.IsFault is false && field2.IsFault is false)
            {
                return false;
            }
            // 全局质询优先，其次是两个字段的触发
            foreach (var item in _triggerModel4)
            {
                // Either field alone satisfying a global model is enough. This runs before the
                // type test below, so a global match fires even for two fields of different types.
                if (item.IsFieldTrigger(field1) || item.IsFieldTrigger(field2))
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            // GetType gives runtime types, so the two fields must be the same concrete class;
            // sharing a base type is not enough.
            var type = field1.GetType();
            var type1 = field2.GetType();
            if (type != type1)
            {
                Log.Debug("两个字段不是一类型");
                return false;
            }

            // The first two-field model whose fieldType matches wins.
            foreach (var item in _triggerModel1)
            {
                if (item.fieldType == type)
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            Log.Error($"没有找到字段{field1.GetFieldEnum()}，字段{field2.GetFieldEnum()}的感谢理由");
            return false;
        }

        /// <summary>
        /// Only an unmet requirement can succeed. If GetCheckResult is true for the current
        /// interview character, nothing is queued.
        /// </summary>
        private bool TakdInspect(IDocumentField field1, BaseRequirement requirement)
        {
            if(requirement.GetCheckResult(LevelManager.Instance.currentInterviewCharacter))
            {
                return false;
            }
            var type = field1.GetType();
            // 全局质询优先，其次是单个字段的出发加上需求
            foreach (var item in _triggerModel4)
            {
                // A global model must both accept the field and carry this same requirement.
                if (item.IsFieldTrigger(field1) && item.requirement == requirement)
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            
            foreach (var item in _triggerModel2)
            {
                // Matches on the field's runtime type and the requirement together.
                if (item.fieldType == type && item.requirement == requirement)
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            Log.Error($"没有找到字段{field1.GetFieldEnum()}，需求{requirement.type}的感谢理由");
            return false;
        }
        /// <summary>
        /// Applies the same unmet-requirement test as the overload above, then queues the first
        /// requirement-only model carrying this requirement.
        /// </summary>
        private bool TakdInspect(BaseRequirement requirement)
        {
            if(requirement.GetCheckResult(LevelManager.Instance.currentInterviewCharacter))
            {
                return false;
            }
            foreach (var item in _triggerModel3)
            {
                if (item.requirement == requirement)
                {
                    TriggerInspectPoint(item);
                    return true;
                }
            }
            Log.Error($"没有找到需求{requirement.type}的感谢理由");
            return false;
        }

        /// <summary>
        /// Queues a matched model as the waiting point. It never activates anything itself;
        /// ActivateTriggerPoint does that.
        /// </summary>
        private void TriggerInspectPoint(BaseTriggerModel item)
        {
            Log.Debug("质询{0}触发", item.pointType);
            // List.Find returns the enum's default when nothing matches, so a result of None is
            // read as absent. A point type is therefore added to the discovered list once.
            if (disoverdPointTypes.Find((item1)=>item1==item.pointType)==InspectPointType.None)
            {
                disoverdPointTypes.Add(item.pointType);
            }
            // A point already waiting or active is not queued again, so repeating the same
            // selection publishes nothing.
            if ((currentActiveTriggerModel is not null && currentActiveTriggerModel.pointType == item.pointType) ||
                (waittingTriggerModel is not null && waittingTriggerModel.pointType == item.pointType))
            {
                Log.Debug("质询点{0}已经在等待激活或者激活中，跳过", item.pointType);
                return;
            }

            // There is only one waiting slot. A new point replaces the old waiting one, which is
            // dropped without a destroy event, and a change event is published instead of a
            // trigger event.
            if (waittingTriggerModel is not null)
            {
                Log.Debug("旧的{0}被{1}挤下去了", waittingTriggerModel.pointType, item.pointType);
                waittingTriggerModel = item;
                Publish(new Event_ChangeWaitingInspectPoint(waittingTriggerModel.pointType));
            }
            else
            {
                // The trigger event is published before the slot is set, so handlers run while the
                // waiting slot is still empty.
                Publish(new Event_TriggerInspectPoint(item.pointType));
                waittingTriggerModel = item;
            }
        }

        /// <summary>
        /// Moves the waiting point, which must be the one named, into the active slot. Example:
        /// with A active and B waiting, ActivateTriggerPoint(B) deactivates A, makes B active and
        /// leaves A waiting.
        /// </summary>
        public void ActivateTriggerPoint(InspectPointType triggerModel)
        {
            // Passing None does nothing.
            if (triggerModel == InspectPointType.None)
            {
                return;
            }

            // Naming any point other than the waiting one throws.
            if (triggerModel != waittingTriggerModel.pointType)
            {
                throw new Exception(
                    $"触发点{triggerModel}不是等待激活的点，当前等待激活点是{waittingTriggerModel.pointType}");
            }

            // Swapping instead of discarding keeps the previously active point available in the
            // waiting slot.
            if (currentActiveTriggerModel is not null && currentActiveTriggerModel.pointType != InspectPointType.None)
            {
                Publish(new Event_DeActivateInspectPoint(currentActiveTriggerModel.pointType));
                var temp = waittingTriggerModel;
                waittingTriggerModel = currentActiveTriggerModel;
                currentActiveTriggerModel = temp;
            }
            else
            {
                currentActiveTriggerModel = waittingTriggerModel;
                waittingTriggerModel = null;
            }
            
            // 检测的问题，需要对方提供
            if(currentActiveTriggerModel.TryGetNeedCheckNotshowDocuement(out var checkDocuement)&&LevelManager.Instance.currentInterviewCharacter.GetDocument(checkDocuement).notShow && !LevelManager.Instance.currentInterviewCharacter.GetDocument(checkDocuement).without)
            {
                // Runs when the active model names a document the character holds but has not
                // shown (notShow set, without not set). Activation is then abandoned: the active
                // slot is cleared, the matching conversation plays and the point is destroyed. In
                // the swap case the earlier point stays waiting.
                currentActiveTriggerModel = null;
                // The callback reveals that same document through ShowNotShowDocument; when it
                // runs is decided by ConversationManager.
                ConversationManager.Instance.PlayInpectNotShowPoint(checkDocuement, () =>
                {
                    LevelManager.Instance.currentInterviewCharacter.ShowNotShowDocument(checkDocuement);
                });
                Publish(new Event_DestoryInspectPoint(triggerModel));
                return;
            }
            
            // 是否发现过
            if (activatedInspectPointTypes.Find((itemt)=>itemt==currentActiveTriggerModel.pointType)==InspectPointType.None)
            {
                // The point's conversation plays only the first time its type is activated in the
                // current interview record. The activate event below is published on every
                // activation.
                activatedInspectPointTypes.Add(currentActiveTriggerModel.pointType);
                ConversationManager.Instance.PlayInpectPoint(currentActiveTriggerModel.pointType);
            }
            Publish(new Event_ActivateInspectPoint(currentActiveTriggerModel.pointType));
        }

        /// <summary>
        /// 销毁质询
        /// </summary>
        /// <param name="pointType"></param>
        public void DestoryInspectPoint(InspectPointType pointType)
        {
            // Clears whichever slot holds the point, checking the active slot first, and publishes
            // the destroy event. A point found in neither slot causes nothing.
            if (currentActiveTriggerModel is not null && currentActiveTriggerModel.pointType == pointType)
            {
                currentActiveTriggerModel = null;
                Publish(new Event_DestoryInspectPoint(pointType));
            }
            else if (waittingTriggerModel is not null && waittingTriggerModel.pointType == pointType)
            {
                waittingTriggerModel = null;
                Publish(new Event_DestoryInspectPoint(pointType));
            }
        }

        /// <summary>
        /// Returns the active point to the waiting slot and discards any point that was waiting;
        /// this reverses ActivateTriggerPoint's move.
        /// </summary>
        public void DeActivateTriggerPoint(InspectPointType pointType)
        {
            // Throws if the point is None or is not the one currently active.
            if (pointType == InspectPointType.None || pointType != currentActiveTriggerModel.pointType)
            {
                throw new Exception("???");
            }
            // The old waiting point gets a destroy event before it is overwritten, unlike the
            // replacement done in TriggerInspectPoint.
            if (waittingTriggerModel is not null)
            {
                Publish(new Event_DestoryInspectPoint(waittingTriggerModel.pointType));
                waittingTriggerModel = null;
            }

            waittingTriggerModel = currentActiveTriggerModel;
            currentActiveTriggerModel = null;
            Publish(new Event_DeActivateInspectPoint(pointType));
        }

        #endregion

        #region Misc Method
        /// <summary>
        /// Picks the point type that a character's planted faults would raise, checking model kinds
        /// in a fixed order. Field-plus-requirement and requirement-only models match by
        /// requirement, two-field models by the fault fields' runtime types, custom models by
        /// CheckCharacter, and global models by requirement or by first fault field. The first hit
        /// is returned.
        /// </summary>
        public InspectPointType GetWarningLabelId(CharacterEntity characterEntity)
        {
            var model = characterEntity.faultModel;
            
            // Here field-plus-requirement models match on the requirement alone; their field type
            // is not compared.
            foreach (var item in _triggerModel2)
            {
                foreach (var item1 in model.requirementList)
                {
                    if (item.requirement == item1)
                    {
                        return item.pointType;
                    }
                }
            }
            foreach (var item in _triggerModel3)
            {
                foreach (var item1 in model.requirementList)
                {
                    if (item.requirement == item1)
                    {
                        return item.pointType;
                    }
                }
            }
            foreach (var item in _triggerModel1)
            {
                foreach (var item1 in model.documentFaultList)
                {
                    // Only FaultTemplateDocumentFaultComponent entries supply fault fields; other
                    // fault components are skipped.
                    if (item1 is FaultTemplateDocumentFaultComponent faultTemplateDocumentFaultComponent)
                    {
                        foreach (var item3 in faultTemplateDocumentFaultComponent.faultFields)
                        {
                            if (item.fieldType == item3.GetType())
                            {
                                return item.pointType;
                            }
                        }
                    }
                }
            }
            foreach (var item in _customTriggerModel)
            {
                if (item.CheckCharacter(characterEntity))
                {
                    return item.pointType;
                }
            }
            foreach (var item in _triggerModel4)
            {
                foreach (var item1 in model.requirementList)
                {
                    if (item.requirement == item1)
                    {
                        return item.pointType;
                    }
                }

                foreach (var item2 in model.documentFaultList)
                {
                    // Global models compare only the first fault field of each template component.
                    // Components with no fault fields are skipped.
                    if (item2 is FaultTemplateDocumentFaultComponent faultTemplateDocumentFaultComponent &&
                        faultTemplateDocumentFaultComponent.faultFields.Count != 0)
                    {
                        if (item.fieldType == faultTemplateDocumentFaultComponent.faultFields[0].GetType())
                        {
                            return item.pointType;
                        }
                    }
                }
            }

            // None means no registered model covers any of the character's faults.
            return InspectPointType.None;
        }
        #endregion
    }
}
