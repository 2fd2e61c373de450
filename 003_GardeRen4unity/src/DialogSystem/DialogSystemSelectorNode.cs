/*
 * Dialog selector with up to four fixed choices. Each slot pairs an enable flag, a skip-showlabel
 * flag, a localized label and an output port named next1 to next4. GetOptions turns the enabled
 * slots into DialogSystemSelectorOption entries that carry the slot's index and output port name.
 */
using System.Collections.Generic;
using GardeRen4unity.Localization;
using XNode;
namespace GardeRen4unity.DialogSystem
{
    [NodeWidthAttribute(300)]
    [Node.CreateNodeMenu("Core/对话选择节点")]
    public class DialogSystemSelectorNode: DialogSystemBaseSelectorNode
    {
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;

        /// <summary>
        /// A disabled slot is left out of GetOptions, but its output port stays on the node.
        /// </summary>
        public bool option1 = false;
        public bool skipShowLabel1 = false;
        public LocalizationLabel1 optionlabel1;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next1;
        
        public bool option2 = false;
        public bool skipShowLabel2 = false;
        public LocalizationLabel1 optionlabel2;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next2;
        
        public bool option3 = false;
        public bool skipShowLabel3 = false;
        public LocalizationLabel1 optionlabel3;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next3;
        
        public bool option4 = false;
        public bool skipShowLabel4 = false;
        public LocalizationLabel1 optionlabel4;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next4;
        
        
        
        public override object GetValue(NodePort port)
        {
            return null;
        }

        void Reset()
        {
            name = "对话选择节点";
        }

        public override List<DialogSystemSelectorOption> GetOptions()
        {
            DialogSystemSelectorOption GetOption(LocalizationLabel1 optionlabel, int index,bool skipShowLabel,string nextNodePortName)
            {
                var option=new DialogSystemSelectorOption();
                // index is the slot's fixed position, not its place in the list: with only slots 2
                // and 4 enabled, the list holds indexes 1 and 3.
                option.index = index;
                option.label = optionlabel;
                option.skipShowLabel = skipShowLabel;
                option.nextNodePortName = nextNodePortName;
                return option;
            }

            // Slots are checked in order, so the list is sorted by index and is empty when no slot
            // is enabled.
            var list = new List<DialogSystemSelectorOption>();

            if (option1)
            {
                list.Add(GetOption(optionlabel1,0,skipShowLabel1,"next1"));
            }

            if (option2)
            {
                list.Add(GetOption(optionlabel2,1,skipShowLabel2,"next2"));
            }
            if (option3)
            {
                list.Add(GetOption(optionlabel3,2,skipShowLabel3,"next3"));
            }
            if (option4)
            {
                list.Add(GetOption(optionlabel4,3,skipShowLabel4,"next4"));
            }

            return list;
        }

    }
}
