/*
 * Dialog selector node listing every not-yet-verified commodity plus a trailing back entry.
 * Commodity options route to the next port and the back entry routes to the back port. When a
 * commodity is chosen, the graph returned by DormCommodityContext.VerifyCommodity is stored in
 * nextGraph and handed out through that output port.
 */
using System.Collections.Generic;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/商品验证选择器"),Node.NodeWidthAttribute(250)]
    public class DormVerifySelectorNode : DialogSystemBaseSelectorNode
    {
        public class VerifySelectorOption : DialogSystemSelectorOption
        {
            public CommodityConfig itemConfig;
        }
        
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;
        public LocalizationLabel1 backLabel;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next;
        [Output] public DialogSystemNodeGraph nextGraph;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty back;
        
        /// <summary>
        /// Built by GetOptions and read by GetOptionPort, so GetOptions must run before any port
        /// lookup.
        /// </summary>
        private List<DialogSystemSelectorOption> _options;
        public override object GetValue(NodePort port)
        {
            if (port.fieldName == nameof(nextGraph))
            {
                return nextGraph;
            }
            
            return base.GetValue(port);
        }

        /// <summary>
        /// Indices run from 0 in list order, so each index equals its list position and the last
        /// one is the back entry. With two unverified items, options 0 and 1 go to next and option
        /// 2 goes to back.
        /// </summary>
        private string GetOptionPort(int index)
        {
            DialogSystemSelectorOption option = _options[index];
            if (index == _options.Count - 1)
            {
                return nameof(back);
            }
            
            {
                return nameof(next);
            }
        }
        public override NodePort GetNextNodePort()
        {
            // 选中商品时才安检，不在GetOptions里安检全部商品
            if (selectedIndex != -1 && GetOption(selectedIndex) is VerifySelectorOption { itemConfig: not null } option)
            {
                nextGraph = SingletonEntity<DormCommodityContext>.Instance.VerifyCommodity(option.itemConfig.id);
            }
            return base.GetNextNodePort();
        }

        private void Reset()
        {
            name = "商品验证选择器";
        }
        
        public override List<DialogSystemSelectorOption> GetOptions()
        {
            _options = new List<DialogSystemSelectorOption>();
            int index = 0;
            SingletonEntity<DormCommodityContext>.Instance.ForEachNotVerified(item=>
            {
                var commodityConfig = SingletonEntity<GameConfigManager>.Instance.commodityDict[item.id];
                _options.Add(new VerifySelectorOption()
                {
                    index = index,
                    label = commodityConfig.name,
                    itemConfig = commodityConfig
                });
                index++;
            });
            
            // With nothing left to verify, this back option is the only one and gets index 0.
            _options.Add(new VerifySelectorOption()
            {
                index = index,
                label = backLabel,
            });
            
            foreach (DialogSystemSelectorOption option in _options)
            {
                option.nextNodePortName = GetOptionPort(option.index);
            }
            return _options;
        }
    }
}
