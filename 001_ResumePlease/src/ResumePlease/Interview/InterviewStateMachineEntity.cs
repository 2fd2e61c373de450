/*
 * Builds the interview state machine. Awake adds the update component and each interview state
 * component, each given this entity, then configures the Awake state to move to Start on LetsGo.
 * LetsGo is fired on activation and also by InterviewManager.Setup. Each update fires the Update
 * command.
 */
using UnityEngine;
using Stateless;
using DG.Tweening;
using GardeRen;
using GardeRen.Core;
using GardeRen.StateMachine;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.UI;
namespace ResumePlease.Interview
{
    /// <summary>
    /// 面试状态机
    /// </summary>
    public class InterviewStateMachineEntity : StateMachineEntity<InterviewState, InterviewCommand>
    {
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
            AddComponent<InterviewStartStateComponent>(this); // 开始面试状态
            AddComponent<InterviewCharacterInStateComponent>(this); // 角色进场状态
            AddComponent<ReadyInspectStateComponent>(this); // 准备面试状态
            AddComponent<InterviewCharacterOutStateComponent>(this); // 角色离场状态
            AddComponent<InterviewInConversationStateComponent>(this); // 对话状态
            AddComponent<InterviewEndStateComponent>(this); // 结束面试状态
            AddComponent<InterviewClearInterviewStateComponent>(this);
            stateMachine.Configure(InterviewState.Awake)
                .OnActivate(() =>
                {
                    stateMachine.Fire(InterviewCommand.LetsGo);
                })
                .Permit(InterviewCommand.LetsGo, InterviewState.Start);
        }

        public override void Update()
        {
            base.Update();
            // Awake has no Update transition configured, so the Update command is held back until
            // LetsGo has moved the machine on; from then on it drives the per-state update
            // handlers.
            if (stateMachine.State == InterviewState.Awake) return;
            stateMachine.Fire(InterviewCommand.Update);
        }
    }
}
