/*
 * Base for dialog choice nodes. On entry it clears any previous choice, rebuilds the option list
 * from the subclass and hands it to the dialog manager. Once SelectOption records a choice,
 * GetNextNodePort looks that option up and returns the output port it names.
 */
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using GardeRen4unity.Localization;
using XNode;

namespace GardeRen4unity.DialogSystem
{
    [System.Serializable]
    public class DialogSystemSelectorOption
    {
        public int index;
        public LocalizationLabel1 label;
        public bool skipShowLabel;
        public string nextNodePortName;
    }

    public abstract class DialogSystemBaseSelectorNode : DialogSystemNode
    {
        protected List<DialogSystemSelectorOption> options = new List<DialogSystemSelectorOption>();

        /// <summary>
        /// -1 means nothing is chosen yet; the field is not serialized, so it starts unset on load.
        /// </summary>
        [System.NonSerialized] protected int selectedIndex = -1;

        public abstract List<DialogSystemSelectorOption> GetOptions();

        public void SelectOption(int index)
        {
            selectedIndex = index;
        }

        void AddOption(LocalizationLabel1 optionlabel, int index)
        {
            options.Add(new DialogSystemSelectorOption()
            {
                index = index,
                label = optionlabel,
            });
        }

        public DialogSystemSelectorOption GetOption(int index)
        {
            // Matches on each option's index field, not its list position; duplicate indices
            // resolve to the first.
            var option = options.Find(item => { return item.index == index; });
            if (option == null)
            {
                throw new System.Exception($"{index} 选项未激活 却被访问");
            }
            return option;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            selectedIndex = -1;
            options = GetOptions();
            SingletonEntity<DialogSystemManager>.Instance.PlaySelector(options);
        }

        public override NodePort GetNextNodePort()
        {
            // Null until SelectOption is called after the latest OnEnter.
            if (selectedIndex == -1)
            {
                return null;
            }
            return GetOutputPort(GetOption(selectedIndex).nextNodePortName);
        }
    }
}
