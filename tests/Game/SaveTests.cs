/*
 * Runs the save system end to end, both through the settlement and dorm menus by script and
 * directly through GameSaveManager's new, cover and delete calls. Each test writes into the save
 * folder returned by TestWorld.Boot and boots again on it, so a later part sees only what reached
 * disk. The game_*.sav files there are counted against the slot list after each change.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GardeRen.UTrigger;
using Newtonsoft.Json;
using ResumePlease;
using ResumePlease.DormSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    public class SaveTests
    {
        private const string Mug = "Dorm(Clone)/Room/Mug/Label \"Staff mug\"";

        /// <summary>
        /// Collects the money of every slot line in the order shown, joined with commas, for
        /// example "25,30" for two slots.
        /// </summary>
        private static string Moneys(string shown) =>
            string.Join(",", Regex.Matches(shown, @"SoltLine\(Clone\)/Money ""\$:(\d+)p""").Select(m => m.Groups[1].Value));

        private static string[] GameFiles(string save) => Directory.GetFiles(Path.Combine(save, "Save"), "game_*.sav");

        /// <summary>A save folder with one slot: day 1, 30p.</summary>
        private static string SaveAtDay1()
        {
            // Boots into an empty folder, waits one step for the menu, then writes one slot from
            // fresh game data holding 30p.
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            GameSaveManager.Instance.NewGameData().money = 30;
            GameSaveManager.Instance.SaveNewSolt();
            return save;
        }

        [Fact]
        public void Hiring_day_1s_first_applicant_unlocks_the_mug_in_the_dorm_and_the_settlements_save_keeps_it()
        {
            string save = TestWorld.Boot();
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash")
                + TestWorld.Applicant("Hire") + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\nclick Save\nclick NewSoltLine(Clone)\n"
                + "click Confirm/Yes\nclick SoltLine(Clone)/Open#1\nclick Cover/Yes\nshow\nclick Back\nclick NextDay\nwait 3\nclick Next\nwait 3\nshow\n");
            Assert.Contains("Save(Clone)/Slots/SoltLine(Clone)/ManualSave \"Saved\"", shown);
            Assert.Contains("Save(Clone)/Slots/SoltLine(Clone)/AutoSave \"Autosave\"", shown);
            Assert.Contains(Mug, shown);
            // Two game files remain alongside the two slot lines checked above.
            Assert.Equal(2, GameFiles(save).Length);
            Assert.Empty(TestWorld.Errors);

            TestWorld.Boot(save);
            shown = TestWorld.Play("wait 1\nclick Continue\nwait 3\nshow\n");
            Assert.Contains(Mug, shown);
            // The completed hire trigger is restored from the save, and its entity is not
            // recreated.
            Assert.True(UTriggerManager.Instance.WasCompleted("HireC1004"));
            Assert.False(UTriggerManager.Instance.HasEntity("HireC1004"));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_dorm_saves_overwrites_and_deletes_slots_and_the_menu_continues_and_loads_them()
        {
            string save = SaveAtDay1();
            TestWorld.Boot(save);
            // save in a new slot, buy the plant, save in a second slot, overwrite the first (the second line), delete the second (the first line)
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Computer\nclick Home/Save\nwait 1\nclick NewSoltLine(Clone)\n"
                + "click Confirm/Yes\nclick Back\nwait 1\nclick Home/Shop\nwait 1\nclick StoreProduct(Clone)#3\nclick Purchase/Buy\nwait 2\nclick Back\nwait 1\n"
                + "click Home/Save\nwait 1\nclick NewSoltLine(Clone)\nclick Confirm/Yes\nshow\nclick SoltLine(Clone)/Open#2\nclick Cover/Yes\n"
                + "click SoltLine(Clone)/Delete#1\nclick Delete/Yes\nwait 1\nshow\nclick Quit\nkey escape\nclick MainMenu\nwait 2\nclick Continue\nwait 3\nshow\n");
            // Takes the plant's price from the config, so the expected money holds whatever that
            // price is.
            int left = 30 - GameConfigManager.Instance.commodityDict["Plant"].price;
            // The first show lists three slots, newest first: the plant save at left, then the
            // dorm's first save and the day-1 save at 30 each. After the second line is covered
            // and the first deleted, the second show lists the covered slot at left and the day-1
            // slot at 30.
            Assert.Equal($"{left},30,30,{left},30", Moneys(shown));
            Assert.Contains("Dorm(Clone)/Room/Plant [Image]", shown);
            Assert.Equal(left, GameSaveManager.Instance.GameData.money);
            Assert.Equal(2, GameFiles(save).Length);
            Assert.Empty(TestWorld.Errors);

            TestWorld.Boot(save);
            // From the menu's Load list, deletes the second line, the 30p day-1 slot, and then
            // opens the one left.
            shown = TestWorld.Play("wait 1\nclick Load\nclick SoltLine(Clone)/Delete#2\nclick DeleteMenu/Confirm\nwait 1\nshow\nclick SoltLine(Clone)/Open\nwait 3\n");
            Assert.Equal($"{left}", Moneys(shown));
            Assert.Single(GameFiles(save));
            Assert.Equal((left, "DormScene"), (GameSaveManager.Instance.GameData.money, SceneManager.GetActiveScene().name));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_cover_keeps_one_file_a_delete_removes_its_file_continue_loads_the_latest_as_saved_an_unreadable_file_stays_on_the_menu_and_deleting_every_save_turns_continue_off()
        {
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            var saves = GameSaveManager.Instance;
            var data = saves.NewGameData();
            data.currentDay = 2;
            data.commoditySaveData.storage.Add(new CommodityModel { id = "Mug", count = 1, buyDay = 1 });
            data.uTriggerSaveData.completeIds.Add("HireC1004");
            // All three slots are saved before the money changes; only first is then covered with
            // the 20p data.
            string first = saves.SaveNewSolt().id, second = saves.SaveNewSolt().id, third = saves.SaveNewSolt().id;
            data.money = 20;
            saves.CoverSolt(first, false);
            saves.DeleteSolt(third);
            Assert.Equal(new[] { first, second }, saves.PlayerData.soltHeadDatas.Select(h => h.id));
            Assert.Equal(new[] { first, second }.Select(id => $"game_{id}.sav").Order(), GameFiles(save).Select(Path.GetFileName).Order());
            // The id is cleared on both sides so the comparison covers everything else, showing
            // that Continue loaded the covered slot exactly.
            data.id = null;
            string saved = JsonConvert.SerializeObject(data);

            TestWorld.Boot(save);
            TestWorld.Play("wait 1\n");
            // Invokes the button's handler directly rather than through a scripted click.
            UnityEngine.Object.FindObjectOfType<ResumePlease.UI.Start.StartUIPanel>().continueBtn.onClick.Invoke();
            GameSaveManager.Instance.GameData.id = null;
            Assert.Equal(saved, JsonConvert.SerializeObject(GameSaveManager.Instance.GameData));
            Assert.True(UTriggerManager.Instance.WasCompleted("HireC1004"));
            Assert.Empty(TestWorld.Errors);

            // Three bytes replace the covered slot's file, so reading it fails with a
            // CryptographicException that is logged as an error.
            File.WriteAllBytes(Path.Combine(save, "Save", $"game_{first}.sav"), new byte[] { 1, 2, 3 });
            TestWorld.Boot(save);
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 3\nclick Load\nclick SoltLine(Clone)/Delete#1\nclick DeleteMenu/Confirm\n"
                + "click SoltLine(Clone)/Delete\nclick DeleteMenu/Confirm\nclick Back\nwait 1\nshow\n");
            Assert.Contains(TestWorld.Errors, e => e.Contains("CryptographicException"));
            // The failed Continue leaves the scene named Game active and the game data at day 1.
            Assert.Equal(("Game", 1), (SceneManager.GetActiveScene().name, GameSaveManager.Instance.GameData.currentDay));
            // with the last save deleted, back on the menu Continue and Load are off
            Assert.Contains("Menu/Continue [Button] \"Continue\" (not interactable)", shown);
            Assert.Contains("Menu/Load [Button] \"Load\" (not interactable)", shown);
            Assert.Empty(GameFiles(save));
        }
    }
}
