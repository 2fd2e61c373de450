/*
 * Drives DialogSystemManager through the Demo graph without a view. Each callback appends one
 * trace line to _seen, and the tests compare that trace after StartDialog, NextNode and
 * SelectOption. xUnit builds a new instance for each test and calls Dispose after it, so both
 * managers are destroyed after every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GardeRen.Localization;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    /// <summary>Plays data/Dialog/Demo.json through the manager, as a dialog view drives it.</summary>
    public class DialogTests : IDisposable
    {
        private readonly DialogSystemManager _manager;
        private readonly List<string> _seen = new List<string>();
        private readonly DialogSystemNodeGraph _graph;

        public DialogTests()
        {
            TestWorld.Start();
            GameLocalizationManager.CreateInstance();
            GLM.Setup(Language.English);
            _manager = DialogSystemManager.CreateInstance();
            _manager.startDialogCallback += g => _seen.Add("start " + g.name);
            // The speaker is printed as given, which for Demo is "0", and the callback's third
            // argument is not used.
            _manager.playLabelCallback += (speaker, label, _) => _seen.Add(speaker + ": " + label.Value);
            _manager.playSelectorCallback += options => _seen.Add("options: " + string.Join(" | ", options.Select(o => o.label.Value)));
            _manager.dialogCompleteCallback += () => _seen.Add("complete");
            _graph = AssetReader.Load<DialogSystemNodeGraph>("Dialog/Demo");
        }

        public void Dispose()
        {
            DialogSystemManager.DestroyInstance();
            GameLocalizationManager.DestroyInstance();
        }

        [Fact]
        public void Second_option_sets_the_variable_takes_the_true_branch_and_plays_the_sub_graph()
        {
            _manager.StartDialog(_graph);
            // StartDialog raises the start callback and plays the first line at once, before any
            // NextNode.
            Assert.Equal(new[] { "start Demo", "0: Welcome back. How did the interviews go?" }, _seen);

            _manager.NextNode();
            Assert.Equal("options: Don't ask. | I hired someone today.", _seen.Last());

            // The chosen option is played back as a line of its own before the dialog moves on.
            _manager.SelectOption(1);
            Assert.Equal("0: I hired someone today.", _seen.Last());

            _manager.NextNode();
            // The NextNode after the chosen option sets the temp var "hired" to true and takes the
            // true branch.
            Assert.True(_manager.TryGetTempVar("hired", out bool hired) && hired);
            Assert.Equal("0: Good. The boss left you a message.", _seen.Last());

            _manager.NextNode();
            Assert.Equal("0: \"Keep the pace. Fill the quota.\"", _seen.Last());

            // the sub graph's line goes on by itself after its 1 s
            EngineLoop.Step(45);
            // The quoted line is still running after 45 frames and has ended by frame 55, and only
            // then is "complete" added.
            Assert.True(_manager.InDialoging);
            EngineLoop.Step(10);
            Assert.False(_manager.InDialoging);
            Assert.Equal(new[]
            {
                "start Demo", "0: Welcome back. How did the interviews go?", "options: Don't ask. | I hired someone today.",
                "0: I hired someone today.", "0: Good. The boss left you a message.", "0: \"Keep the pace. Fill the quota.\"", "complete"
            }, _seen);
        }

        [Fact]
        public void First_option_leaves_the_variable_unset_and_takes_the_false_branch()
        {
            _manager.StartDialog(_graph);
            // Starting a second dialog while one runs throws; Assert.Throws<Exception> passes only
            // for exactly Exception, not for a subclass.
            Assert.Throws<Exception>(() => _manager.StartDialog(_graph));

            _manager.NextNode();
            _manager.SelectOption(0);
            Assert.Equal("0: Then rest. Tomorrow is another day.", _seen.Last());

            _manager.NextNode();
            Assert.Equal(new[] { "start Demo", "0: Welcome back. How did the interviews go?", "options: Don't ask. | I hired someone today.",
                "0: Then rest. Tomorrow is another day.", "complete" }, _seen);
            // On this path "hired" is never set, so TryGetTempVar returns false.
            Assert.False(_manager.TryGetTempVar("hired", out bool _));
        }
    }
}
