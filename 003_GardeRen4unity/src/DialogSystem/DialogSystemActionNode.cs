/*
 * Base for dialog graph nodes that perform a side effect in DoAction, chained by one strict Empty
 * input and one Empty output; AutoNext defaults to true.
 */
using GardeRen.UTrigger;
using GardeRen4unity.Configs;

namespace GardeRen4unity.DialogSystem
{
    public abstract class DialogSystemActionNode:DialogSystemNode
    {
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next;
        public abstract void DoAction();

        public virtual bool AutoNext => true;

        public override object GetValue(XNode.NodePort port)=>null;
    }
}
