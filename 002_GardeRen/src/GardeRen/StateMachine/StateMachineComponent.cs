/*
 * Component that wraps a state machine entity handed to it in Setup and exposes that entity's
 * Stateless machine through a shortcut property, so a component and an entity share one machine
 * instance.
 */
using GardeRen.Core;
using Stateless;

namespace GardeRen.StateMachine
{
    public class StateMachineComponent<State,Command>:Component where State : System.Enum
    {
        public StateMachineEntity<State,Command> stateEntity;
        public StateMachineComponent()
        {
            
        }
        
        /// <summary>
        /// Reads through stateEntity on every access, so using it before Setup has stored an entity
        /// fails with a NullReferenceException.
        /// </summary>
        public StateMachine<State, Command> stateMachine => stateEntity.StateMachine;

        /// <summary>
        /// 状态机组件初始化
        /// 保存从外部传入的状态机实体
        /// </summary>
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // 状态机实体必须从外部传入
            if (initData.Length == 0 || !(initData[0] is StateMachineEntity<State,Command>))
            {
                // Rejects an empty argument list or a first argument of any other type before
                // anything is stored.
                throw new System.ArgumentException($"Initial state must be provided and must be of type CombatState");
            }

            stateEntity = (StateMachineEntity<State,Command>)initData[0];
        }
    }
}
