/*
 * Entity that owns a Stateless state machine built in Awake from an initial state passed as the
 * first init argument. Active and Fire forward to that machine, so Awake must run before either is
 * called.
 */
using GardeRen.Core;
using Stateless;
using UnityEngine;

namespace GardeRen.StateMachine
{
    public class StateMachineEntity<State,Command> : Entity where State : System.Enum
    {
        /// <summary>
        /// 状态机
        /// </summary>
        protected StateMachine<State,Command> stateMachine;
        public StateMachine<State, Command> StateMachine => stateMachine;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // 初始状态必须从外部传入
            if (initData.Length == 0 || !(initData[0] is State))
            {
                throw new System.ArgumentException($"Initial state must be provided and must be of type CombatState");
            }
            State initialState = (State)initData[0];
            // The Stateless machine starts in the given state; transitions still have to be
            // configured on it before Fire can move anywhere.
            stateMachine = new StateMachine<State,Command>(initialState);
        }

        public void Active()
        {
            // Stateless runs the activation actions configured for the current state here.
            stateMachine.Activate();
        }
        
        public void Fire(Command command)
        {
            // With Stateless defaults, firing a command that the current state does not permit
            // throws an InvalidOperationException.
            stateMachine.Fire(command);
        }
    }
}
