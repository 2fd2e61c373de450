/*
 * Exercises the generic UI manager's panel stack with three test panels built from prefabs.
 * Pushing instantiates a copy and hides the canvas of the panel beneath it. Popping or disposing
 * the top panel resumes the one below, while global panels are kept apart from the stack.
 * TestUIManager serves prefabs by panel type from a dictionary that Manager fills, and TestWidget
 * counts its lifecycle callbacks so the tests can see when a panel's children wake, are re-enabled
 * and are destroyed. Each test creates the singleton and destroys it when done.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GardeRen4unity.UI;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public enum TestPanel { Main, Other, Global }

    public class TestPanelBhv : BaseUIPanelBhv<TestPanel, TestWidget> { }

    public class TestWidget : BaseUIComponentBhv<TestPanel>
    {
        public int awakes, enables, destroys;
        public override void OnCmpAwake() => awakes++;
        public override void OnCmpEnable() => enables++;
        public override void OnCmpDestroy() => destroys++;
    }

    public class TestUIManager : BaseUnityUIManager<TestPanel, TestPanelBhv, TestUIManager>
    {
        public Dictionary<TestPanel, GameObject> prefabs = new();
        /// <summary>
        /// A panel type with no registered prefab yields null here, and the last test expects the
        /// push to throw in that case.
        /// </summary>
        public override GameObject GetPanelPrefab(TestPanel panelEnum) => prefabs.GetValueOrDefault(panelEnum);
    }

    public class PanelStackTests
    {
        /// <summary>A manager with the three test panels' prefabs from Data/ui.</summary>
        private static TestUIManager Manager()
        {
            TestWorld.Start(Path.Combine(System.AppContext.BaseDirectory, "Data"));
            var manager = TestUIManager.CreateInstance();
            // Each prefab is keyed by the PanelType its own TestPanelBhv declares. A second prefab
            // of the same type would replace the first.
            foreach (var prefab in AssetReader.LoadAll<GameObject>("ui"))
                manager.prefabs[prefab.GetComponent<TestPanelBhv>().PanelType] = prefab;
            return manager;
        }

        [Fact]
        public void Push_instantiates_the_prefab_Pop_resumes_and_DisposeAll_keeps_globals()
        {
            var manager = Manager();

            var global = manager.AddGlobalPanel(TestPanel.Global);
            var main = manager.PushPanel(TestPanel.Main);
            // The pushed panel is a new instance, not the prefab asset itself.
            Assert.NotSame(manager.prefabs[TestPanel.Main], main.gameObject);
            Assert.True(main.CanvasGameObject.activeSelf);
            var widget = main.GetComponentInChildren<TestWidget>();
            Assert.Equal(1, widget.awakes);

            var other = manager.PushPanel(TestPanel.Other);
            Assert.Same(other, manager.GetTopmostPanel());
            // Main stays on the stack under Other, but its canvas is deactivated.
            Assert.False(main.CanvasGameObject.activeSelf);

            manager.PopPanel();
            Assert.Same(main, manager.GetTopmostPanel());
            Assert.True(main.Enable);
            Assert.True(main.CanvasGameObject.activeSelf);
            // Two enables: one when Main was first shown, and one when the pop resumed it.
            Assert.Equal(2, widget.enables);

            var mainCanvas = main.CanvasGameObject;
            manager.DisposeAllPanel();
            // Unity destroys objects only at the end of a frame, so one step must run before the
            // destroy count and the null check can be seen.
            EngineLoop.Step();
            Assert.Equal(1, widget.destroys);
            // Unity's overloaded == reports a destroyed object as null even though the reference
            // is still held.
            Assert.True(mainCanvas == null);
            Assert.Same(global, manager.GetGlobalPanel(TestPanel.Global));
            Assert.True(global.CanvasGameObject != null);
            // After DisposeAllPanel, only the global panel is left in panelDict.
            Assert.Equal(new[] { TestPanel.Global }, manager.panelDict.Keys.ToArray());
            TestUIManager.DestroyInstance();
        }

        [Fact]
        public void Disposing_the_top_resumes_the_panel_below_and_a_disposed_global_can_be_added_again()
        {
            var manager = Manager();
            var main = manager.PushPanel(TestPanel.Main);
            manager.PushPanel(TestPanel.Other);
            // Disposing the top panel by type acts like a pop: Main becomes topmost again and its
            // canvas is reactivated.
            manager.DisposePanel(TestPanel.Other);
            Assert.Same(main, manager.GetTopmostPanel());
            Assert.True(main.CanvasGameObject.activeSelf);
            manager.PopPanel();
            // An empty stack gives null rather than throwing.
            Assert.Null(manager.GetTopmostPanel());

            var global = manager.AddGlobalPanel(TestPanel.Global);
            manager.DisposeGlobalPanel(global);
            // A disposed global is forgotten, so adding the same type again builds a fresh
            // instance.
            Assert.NotSame(global, manager.AddGlobalPanel(TestPanel.Global));
            TestUIManager.DestroyInstance();
        }

        [Fact]
        public void Push_without_a_prefab_throws()
        {
            TestWorld.Start(Path.Combine(System.AppContext.BaseDirectory, "Data"));
            var manager = TestUIManager.CreateInstance();
            // No prefabs were registered, so the push fails. Assert.Throws matches only the exact
            // System.Exception type.
            Assert.Throws<System.Exception>(() => manager.PushPanel(TestPanel.Other));
            TestUIManager.DestroyInstance();
        }
    }
}
