/*
 * Runs the Test.DialogSystemTest view through whole dialogs. Harness starts the test world and
 * sets up English localization and the dialog manager. It then builds the view with a text and
 * three labelled option buttons. Each test loads a graph from data and starts it, and presses
 * buttons with a pointer click sent through ExecuteEvents. It then checks the printed transcript,
 * which buttons are shown, their labels, and that nothing was logged as an error.
 */
using System.Collections.Generic;
using GardeRen.Localization;
using GardeRen4unity.DialogSystem;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Framework
{
    public class DialogSystemTestHarnessTests
    {
        /// <summary>The harness on an object with its three option buttons and its text.</summary>
        private static Test.DialogSystemTest Harness()
        {
            TestWorld.Start();
            GameLocalizationManager.CreateInstance();
            GLM.Setup(Language.English);
            DialogSystemManager.CreateInstance();

            var root = new GameObject("DialogSystemTest");
            // The root stays inactive while text and buttons are filled in; in Unity a component
            // added to an inactive object is not woken until the object is activated, which
            // happens here at the end.
            root.SetActive(false);
            var harness = root.AddComponent<Test.DialogSystemTest>();
            harness.text = new GameObject("Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            harness.buttons = new List<Button>();
            for (int i = 0; i < 3; i++)
            {
                var button = new GameObject("Option" + i, typeof(Button));
                // The tests read an option's text through GetComponentInChildren on its button, so
                // each button needs this label child.
                new GameObject("Label", typeof(TextMeshProUGUI)).transform.SetParent(button.transform);
                button.transform.SetParent(root.transform);
                harness.buttons.Add(button.GetComponent<Button>());
            }
            root.SetActive(true);
            return harness;
        }

        private static void Click(Button button) =>
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        [Fact]
        public void DialogSystemTest_plays_a_graph_with_its_three_buttons()
        {
            var harness = Harness();
            harness.StartDialog(AssetReader.Load<DialogSystemNodeGraph>("Dialog/Demo"));
            // Right after StartDialog, before any click or frame, the second button already shows
            // the second option of the Demo graph's first choice.
            Assert.Equal("I hired someone today.", harness.buttons[1].GetComponentInChildren<TextMeshProUGUI>().text);
            Click(harness.buttons[1]);
            // Sixty frames run past the sub graph's timed line, which in DialogTests ends between
            // 45 and 55 frames after it plays.
            EngineLoop.Step(60);

            Assert.StartsWith("[开始]\n[对话]Welcome back. How did the interviews go?\n", harness.text.text);
            Assert.Contains("[对话]Good. The boss left you a message.\n[对话]\"Keep the pace. Fill the quota.\"\n[结束]\n", harness.text.text);
            Assert.Contains("[选择]I hired someone today.\n", harness.text.text);
            Assert.False(harness.buttons[0].gameObject.activeSelf);
            Assert.Empty(TestWorld.Errors);
            DialogSystemManager.DestroyInstance();
            GameLocalizationManager.DestroyInstance();
        }

        [Fact]
        public void A_choice_whose_labels_reach_the_next_selector_prints_its_own_option_and_leaves_the_next_buttons_shown()
        {
            var harness = Harness();
            harness.StartDialog(AssetReader.Load<DialogSystemNodeGraph>("Dialog/DemoAssessment"));
            Click(harness.buttons[1]);

            // The clicked option is printed after the choice tag, and its branch runs straight on
            // to the next selector, so the transcript ends with that selector's question.
            Assert.EndsWith("[选择]No. Rules are rules.\n[对话]And if a colleague bent one, would you report them?\n", harness.text.text);
            Assert.True(harness.buttons[0].gameObject.activeSelf);
            Assert.Equal("Yes, at once.", harness.buttons[0].GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Empty(TestWorld.Errors);
            DialogSystemManager.DestroyInstance();
            GameLocalizationManager.DestroyInstance();
        }
    }
}
