/*
 * A test harness that runs a dialog graph through DialogSystemManager and writes its output into
 * one text field. StartDialog assigns three callbacks and then starts the graph. Each label is
 * appended and the manager is advanced at once. Each selector shows one button per option, and
 * completion appends an end marker. A button click hands its fixed index back through Select.
 */
using System.Collections.Generic;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using UnityEngine.UI;
using GardeRen4unity.Localization;

namespace Test
{
    public class DialogSystemTest:MonoBehaviour
    {

        public List<Button> buttons;
        public TMPro.TextMeshProUGUI text;
        private List<DialogSystemSelectorOption> options;

        void Awake()
        {
            // Needs at least three buttons. Each lambda captures a constant index, which Select
            // then matches against option.index.
            buttons[0].onClick.AddListener(()=>Select(0));
            buttons[1].onClick.AddListener(()=>Select(1));
            buttons[2].onClick.AddListener(()=>Select(2));
        }

        public void StartDialog(DialogSystemNodeGraph graph)
        {
            
            text.text = "[开始]\n";
            // The callbacks are assigned, not added, so they replace whatever handlers the shared
            // manager held. They are set before StartDialog so the first output reaches them.
            SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback= PlaySelector;
            SingletonEntity<DialogSystemManager>.Instance.playLabelCallback = PlayLabel;
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback = Complete;
            SingletonEntity<DialogSystemManager>.Instance.StartDialog(graph, true);
        }

        private void Complete()
        {
            text.text += "[结束]\n";
        }

        private void PlayLabel(int index, LocalizationLabel1 label,object[] objParams)
        {
            
            text.text += "[对话]" +label.ValueFormat(objParams) + "\n";
            // Calling NextNode from inside the label callback makes labels advance with no user
            // input, until a selector or the end of the graph is reached.
            SingletonEntity<DialogSystemManager>.Instance.NextNode();
        }

        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            options = list;
            // Expects no more options than buttons. Buttons past list.Count keep whatever active
            // state they had before.
            for (int i = 0; i < list.Count; i++)
            {
                buttons[i].gameObject.SetActive(true);
                buttons[i].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = list[i].label.Value;
            }
        }

        private void Select(int index)
        {
            // The option is looked up and the buttons hidden before the choice goes to the
            // manager, which may show the next selector at once. Find matches on option.index,
            // not list position, and returns null when nothing matches.
            var option = options.Find(item => item.index == index);
            text.text += "[选择]" +option.label.Value+ "\n";
            foreach (var button in buttons)
            {
                button.gameObject.SetActive(false);
            }
            // The manager receives the button's index, the same value that was used to find the
            // option above.
            SingletonEntity<DialogSystemManager>.Instance.SelectOption(index);
        }
    }
}
