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
        [Fact]
        public void DialogSystemTest_plays_a_graph_with_its_three_buttons()
        {
            TestWorld.Start();
            GameLocalizationManager.CreateInstance();
            GLM.Setup(Language.English);
            DialogSystemManager.CreateInstance();

            var root = new GameObject("DialogSystemTest");
            root.SetActive(false);
            var harness = root.AddComponent<Test.DialogSystemTest>();
            harness.text = new GameObject("Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            harness.buttons = new List<Button>();
            for (int i = 0; i < 3; i++)
            {
                var button = new GameObject("Option" + i, typeof(Button));
                new GameObject("Label", typeof(TextMeshProUGUI)).transform.SetParent(button.transform);
                button.transform.SetParent(root.transform);
                harness.buttons.Add(button.GetComponent<Button>());
            }
            root.SetActive(true);

            harness.StartDialog(AssetReader.Load<DialogSystemNodeGraph>("Dialog/Demo"));
            Assert.Equal("I hired someone today.", harness.buttons[1].GetComponentInChildren<TextMeshProUGUI>().text);
            ExecuteEvents.Execute(harness.buttons[1].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineLoop.Step(60);

            Assert.StartsWith("[开始]\n[对话]Welcome back. How did the interviews go?\n", harness.text.text);
            Assert.Contains("[对话]Good. The boss left you a message.\n[对话]\"Keep the pace. Fill the quota.\"\n[结束]\n", harness.text.text);
            Assert.Contains("[选择]I hired someone today.\n", harness.text.text);
            Assert.False(harness.buttons[0].gameObject.activeSelf);
            Assert.Empty(TestWorld.Errors);
            DialogSystemManager.DestroyInstance();
            GameLocalizationManager.DestroyInstance();
        }
    }
}
