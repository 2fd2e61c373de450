/*
 * Coordinates three inspection controllers for basic, QA and spy checks. Awake creates them as
 * components, and SetState enables exactly one of them, or none for Score, then tells
 * onStateChanged subscribers the old and new state. Setup must run after Awake. It initializes
 * each controller and subscribes to Event_InterviewOperate, which clears both trigger-model fields
 * and returns to Basic; OnDisable removes that subscription. TakeInspect reads the click
 * detector's current selection and hands it to the basic controller.
 * GetCurrentCharacterWarningLabelId asks the basic controller first and falls back to the QA
 * controller.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Inspect;
using ResumePlease.Interview.InspectPoints;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.SpyCheck;
using ResumePlease.UI.Interview.Components;
using GardeRen4unity;
using VallaLio;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview
{
    public class InspectManager : Entity
    {
        private InspectState _inspectState;
        private BasicInspectController _basicInspectController;
        private QAInspectController _qaInspectController;
        private SpyCheckController _spyCheckController;

        /// <summary>
        /// Resolves through InterviewManager.Instance, so this accessor works only while an
        /// InterviewManager instance exists.
        /// </summary>
        public static InspectManager Instance => InterviewManager.Instance.inspectManager;
        public InspectState InspectState => _inspectState;

        public BasicInspectController BasicInspectController => _basicInspectController;

        public QAInspectController QAInspectController => _qaInspectController;

        public SpyCheckController SpyCheckController => _spyCheckController;

        /// <summary>
        /// Both trigger-model fields are public and shared with other code; each
        /// Event_InterviewOperate resets them to null.
        /// </summary>
        public BaseTriggerModel currentActiveTriggerModel;
        public BaseTriggerModel waittingTriggerModel;
        public event InspectStateChanged onStateChanged;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // The controllers are only created here; their Init calls are deferred to Setup, so
            // Setup must be called before they are used.
            _basicInspectController = AddComponent<BasicInspectController>();
            _qaInspectController = AddComponent<QAInspectController>();
            _spyCheckController = AddComponent<SpyCheckController>();

            AddComponent<UpdateComponent>();
        }

        public void Setup()
        {
            _basicInspectController.Init();
            _qaInspectController.Init();
            _spyCheckController.Init();
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            // The null-conditional skips unsubscribing when LevelManager.Instance is null at
            // disable time.
            LevelManager.Instance?.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        public void SetState(InspectState inspectType)
        {
            // Setting the current state again does nothing: no controller is toggled and no event
            // fires. Because _inspectState starts at the enum's default value, a first call with
            // that value also returns here without enabling any controller.
            if (_inspectState == inspectType) return;
            var oldState = _inspectState;
            _inspectState = inspectType;
            switch (inspectType)
            {
                case InspectState.Basic:
                    _basicInspectController.SetEnable(true);
                    _qaInspectController.SetEnable(false);
                    _spyCheckController.SetEnable(false);
                    break;
                case InspectState.QA:
                    _basicInspectController.SetEnable(false);
                    _qaInspectController.SetEnable(true);
                    _spyCheckController.SetEnable(false);
                    break;
                // Score disables all three controllers, so no inspection input is handled while
                // scoring.
                case InspectState.Score:
                    _basicInspectController.SetEnable(false);
                    _qaInspectController.SetEnable(false);
                    _spyCheckController.SetEnable(false);
                    break;
                case InspectState.SPYCheck:
                {
                    _basicInspectController.SetEnable(false);
                    _qaInspectController.SetEnable(false);
                    _spyCheckController.SetEnable(true);
                    break;
                }
                default:
                    // The field was already assigned before the switch, so an unknown value is
                    // stored, then this throws and onStateChanged is not raised.
                    throw new ArgumentOutOfRangeException(nameof(inspectType), inspectType, null);
            }

            // Reached only when the state actually changed, with handlers receiving the previous
            // state first.
            onStateChanged?.Invoke(oldState, inspectType);
        }

        private void InterviewOperate(Event_InterviewOperate operate)
        {
            currentActiveTriggerModel = null;
            waittingTriggerModel = null;
            // If the state is already Basic, SetState returns early and no state-change event is
            // raised for the new interview.
            SetState(InspectState.Basic);
        }

        /// <summary>
        /// 玩家进行检查
        /// </summary>
        public bool TakeInspect()
        {
            var clickDetector = InterviewManager.Instance.clickDetector;
            var selectingFields = clickDetector.GetSelectingFields();
            var selectingRequirement = clickDetector.GetSelectingRequirement();
            var selectingConversationBubble = clickDetector.GetSelectingConversationBubble();
            // The QA path is taken only when the selected requirement carries a qaRequirement; in
            // that case the selected conversation bubble supplies the answer instead of the
            // selected fields.
            if (selectingRequirement != null && selectingRequirement.qaRequirement != null)
            {
                if (selectingConversationBubble == null)
                {
                    // A QA requirement with no bubble selected inspects nothing.
                    return false;
                }

                _basicInspectController.TakeInspect(selectingConversationBubble.QAItemEnum,
                    selectingRequirement.qaRequirement);
            }
            else
            {
                // With no requirement selected, the ?. passes null, so the selected fields are
                // inspected without a requirement.
                _basicInspectController.TakeInspect(
                    selectingFields.Select(item => item.field).ToArray(),
                    selectingRequirement?.requirement);
            }

            return false;
        }

        /// <summary>
        /// 激活某个疑点
        /// </summary>
        public void ActivateTriggerPoint(InspectPointType triggerModel)
        {
            _basicInspectController.ActivateTriggerPoint(triggerModel);
        }

        public void DeActivateTriggerPoint(InspectPointType pointType)
        {
            _basicInspectController.DeActivateTriggerPoint(pointType);
        }

        /// <summary>
        /// 关闭某个疑点
        /// </summary>
        public void DeActivateTriggerPoint(BaseTriggerModel triggerModel)
        {
            // Forwards by the model's pointType; a null model throws NullReferenceException here.
            DeActivateTriggerPoint(triggerModel.pointType);
        }

        /// <summary>
        /// 最优先是文件上的角色检测
        /// 其次是角色说话的检测
        /// </summary>
        public string GetCurrentCharacterWarningLabelId()
        {
            var character = LevelManager.Instance.currentInterviewCharacter;
            var labelId = _basicInspectController.GetWarningLabelId(character).ToString();
            // The basic result is accepted only if it is neither empty nor the text of
            // InspectPointType.None. For example, when the basic controller yields None, "None" is
            // rejected and the QA controller's label id is returned instead.
            if (labelId != string.Empty && labelId != InspectPointType.None.ToString())
            {
                return labelId;
            }

            labelId = _qaInspectController.GetWarningLabelId();
            return labelId;
        }
    }
}
