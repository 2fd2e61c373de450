/*
 * Covers encrypted save files and the UTrigger system. FlagCondition is a one-step condition whose
 * component listens for FlagRaised on the UTriggerManager singleton and completes when the
 * published flag matches its own. CountItem counts completed items in a static counter, which each
 * test resets before use. Config builds a trigger with one condition per flag and a single
 * CountItem. The tests run Setup, then an optional Load, then InitializeUTriggerEntities, and then
 * publish flags through the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GardeRen.Core.Singletons;
using GardeRen.Save;
using GardeRen.UTrigger;
using Xunit;

namespace Tests.Framework
{
    public class FlagRaised
    {
        public string flag;
    }

    [Serializable]
    public class FlagCondition : UTriggerCondition
    {
        public string flag;
        /// <summary>
        /// One progress step, so a single matching flag completes the condition.
        /// </summary>
        public override int MaxProgressCount => 1;
        public override Type ComponentType() => typeof(FlagConditionComponent);
        public override string Label() => flag;
    }

    public class FlagConditionComponent : UTriggerConditionComponent
    {
        public override void Setup(UTriggerCondition condition)
        {
            // The component subscribes through the singleton when it is set up, so the manager
            // must already exist when entities are initialized. OnDestroy removes the same
            // handler, so a destroyed component stops receiving flags.
            SingletonEntity<UTriggerManager>.Instance.Subscribe<FlagRaised>(OnFlag);
        }

        private void OnFlag(FlagRaised e)
        {
            // The ConditionComplete guard makes a repeated flag harmless instead of completing the
            // condition twice.
            if (e.flag == ((FlagCondition)Condition).flag && !ConditionComplete) Complete();
        }

        public override void OnDestroy()
        {
            SingletonEntity<UTriggerManager>.Instance.UnSubscribe<FlagRaised>(OnFlag);
        }
    }

    [Serializable]
    public class CountItem : UTriggerItem
    {
        /// <summary>
        /// Static, so it outlives each manager instance; tests that read it zero it first.
        /// </summary>
        public static int completed;
        public override string Label() => "count";
        public override void OnComplete() => completed++;
    }

    public class SaveSample
    {
        public string text;
        public List<int> values = new();
    }

    public class SaveAndTriggerTests
    {
        private static UTriggerConfig Config(string id, params string[] flags)
        {
            var config = new UTriggerConfig { Id = id };
            foreach (var flag in flags) config.UTriggerModel.ConditionList.Add(new FlagCondition { flag = flag });
            config.UTriggerModel.ItemList.Add(new CountItem());
            return config;
        }

        [Fact]
        public void GameSaveHelper_saves_encrypted_and_loads_back()
        {
            string save = TestWorld.Start();
            // 5000 repeated characters make plain text easy to spot, so if no "xxxx" appears in
            // the file, the text was not stored readably.
            var sample = new SaveSample { text = new string('x', 5000), values = { 1, 2, 3 } };
            GameSaveHelper.SaveFile(sample, "sample.sav");

            // The file lands in a Save folder inside the directory that TestWorld.Start returned.
            var bytes = File.ReadAllBytes(Path.Combine(save, "Save", "sample.sav"));
            Assert.DoesNotContain("xxxx", Encoding.UTF8.GetString(bytes));
            var loaded = GameSaveHelper.LoadFile<SaveSample>("sample.sav");
            Assert.Equal(sample.text, loaded.text);
            Assert.Equal(sample.values, loaded.values);
            // Loading a file that does not exist returns null rather than throwing.
            Assert.Null(GameSaveHelper.LoadFile<SaveSample>("missing.sav"));
        }

        [Fact]
        public void UTrigger_completes_when_its_conditions_do_and_stays_completed_after_save_and_load()
        {
            TestWorld.Start();
            CountItem.completed = 0;
            var configs = new List<UTriggerConfig> { Config("both", "a", "b"), Config("later", "c") };
            var manager = UTriggerManager.CreateInstance();
            manager.Setup(configs);
            manager.InitializeUTriggerEntities();
            var completedEvents = 0;
            manager.Subscribe<Evnet_UTriggerComplete>(_ => completedEvents++);

            manager.Publish(new FlagRaised { flag = "a" });
            // With only one of its two flags raised, "both" is not yet complete.
            Assert.False(manager.WasCompleted("both"));
            manager.Publish(new FlagRaised { flag = "b" });
            Assert.True(manager.WasCompleted("both"));
            // Once completed, the trigger's entity is removed.
            Assert.False(manager.HasEntity("both"));
            Assert.Equal(1, CountItem.completed);
            Assert.Equal(1, completedEvents);

            GameSaveHelper.SaveFile(manager.Save(), "trigger.sav");
            UTriggerManager.DestroyInstance();

            manager = UTriggerManager.CreateInstance();
            manager.Setup(configs);
            // Load runs between Setup and InitializeUTriggerEntities, so the restored record
            // decides which entities are created: none for the completed "both", one for "later".
            manager.Load(GameSaveHelper.LoadFile<UTriggerContextSaveData>("trigger.sav"));
            manager.InitializeUTriggerEntities();
            Assert.True(manager.WasCompleted("both"));
            Assert.False(manager.HasEntity("both"));
            Assert.True(manager.HasEntity("later"));

            manager.Publish(new FlagRaised { flag = "c" });
            Assert.True(manager.WasCompleted("later"));
            // Only "later" ran its item here. "both" did not run its item again after loading, so
            // the count is 2, not 3.
            Assert.Equal(2, CountItem.completed);
            UTriggerManager.DestroyInstance();
        }

        [Fact]
        public void CompleteUTrigger_onlyRecord_skips_the_items()
        {
            TestWorld.Start();
            CountItem.completed = 0;
            var config = Config("quiet", "never");
            var manager = UTriggerManager.CreateInstance();
            manager.Setup(new List<UTriggerConfig> { config });
            manager.InitializeUTriggerEntities();
            // The "never" flag is never raised, so the record comes from onlyRecord alone. That
            // mode marks the trigger completed without running its items, which leaves the counter
            // at 0.
            manager.CompleteUTrigger(config, onlyRecord: true);
            Assert.True(manager.WasCompleted(config));
            Assert.Equal(0, CountItem.completed);
            UTriggerManager.DestroyInstance();
        }
    }
}
