/*
 * Plays A02's breakdown on the evening of day 7 by driving the game with text scripts, one command
 * per line, such as wait, click, hold, drag or show. Each show adds a listing of the UI to the
 * returned text as hierarchy paths with component, state and text, and the assertions search that
 * listing. The first test walks all three restore puzzles and their wrong moves in one script. The
 * second drives the desktop puzzle with EngineHost.Drag and checks the components directly. Both
 * end by requiring that no errors were logged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ResumePlease;
using ResumePlease.DormSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    public class A02BreakdownTests
    {
        private const string Panel = "UIPanelCanvas_A02SavePanel/ResolutionSafeArea/A02SavePanel(Clone)/";

        /// <summary>Continue of a save made on the evening of day 7, A02's breakdown (D17Dorm): A02's dialog opens its save panel.</summary>
        private static void BootOnBreakdownEvening()
        {
            // The first boot creates a save, and a second of play lets it settle. The new game's
            // day is then set to 7 and written to a slot, and the game boots again on that save,
            // so Continue lands on the breakdown evening.
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            GameSaveManager.Instance.NewGameData().currentDay = 7;
            GameSaveManager.Instance.SaveNewSolt();
            TestWorld.Boot(save);
        }

        /// <summary>
        /// Continues the save, clicks through the dialog and A02, captures the glitching dorm with
        /// show, and follows the dialog until the save panel opens.
        /// </summary>
        private const string ToSavePanel = "wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Assistant/Body\nwait 4\nshow\nclick Dialog\nwait 2\n";
        /// <summary>
        /// Restores the first save and presses Recover on its entry.
        /// </summary>
        private const string Save1 = "click Save1\nclick Yes\nwait 2\nclick Recover\n";
        /// <summary>
        /// Opens the second save, which is only possible once the first is restored.
        /// </summary>
        private const string OpenSave2 = "wait 4\nclick Save2\nclick Yes\nwait 2\n";

        /// <summary>
        /// Passing true makes the search include inactive objects. First throws if no component of
        /// that type has the given name.
        /// </summary>
        private static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.gameObject.name == name);

        [Fact]
        public void A02s_breakdown_restores_three_saves_refusing_each_wrong_move_and_goes_back_to_the_dorms_same_day()
        {
            BootOnBreakdownEvening();
            // Save2 is clicked before Save1 is restored to prove it is locked, and Submit is
            // pressed while Junk2 is still on the desktop. Then Piece1 is dropped on Slot2 before
            // Piece2 takes that slot, with a show between each wrong move and the right one.
            string shown = TestWorld.Play(ToSavePanel + "click Save2\nshow\n" + Save1 + "show\n" + OpenSave2 + "drag Junk1 Junk2\nshow\n"
                + "drag Junk1 TrashBin\nclick Submit\ndrag Junk2 TrashBin\nshow\nwait 4\nclick Save3\nclick Yes\nwait 2\n"
                + "drag Piece1 Slot2\ndrag Piece2 Slot2\nshow\ndrag Piece1 Slot1\nshow\nwait 4\nclick Delete\nwait 4\nshow\nclick Dialog\nwait 3\nshow\n");
            Assert.Contains("Dorm(Clone)/Assistant/Glitch [Image] A02_Glitch", shown);
            Assert.Contains("Dorm(Clone)/Dialog/Text \"M-my saves... c-corrupted. Please, restore them one by one.\"", shown);
            // the second save stays locked until the first is restored
            Assert.Contains(Panel + "Saves/Save2 [Button] \"Save 02\" (not interactable)", shown);
            // The click on locked Save2 opened no confirmation.
            Assert.DoesNotContain(Panel + "Confirm", shown);
            Assert.Contains(Panel + "Data1/Recovered \"Entry recovered.\"", shown);
            // a shortcut dropped on another one stays on the desktop
            Assert.Contains(Panel + "Data2/Desktop/Junk1 [Image]", shown);
            Assert.Contains(Panel + "Data2/Desktop/TrashBinFull [Image]", shown);
            Assert.Contains(Panel + "Data2/Done \"Desktop clean.\"", shown);
            // a piece dropped on the other's place is not placed: the photo is restored only by the last show
            Assert.Single(Regex.Matches(shown, "Data3/Restored \"Photo restored.\""));
            Assert.Contains(Panel + "Swap [Button]", shown);
            Assert.Contains(Panel + "Dialog/Text \"All three are back. Thank you. Let's go home.\"", shown);
            Assert.EndsWith("Dorm(Clone)/Dialog/ShowHistory [Button] \"Log\"\n", shown);
            // Day 7 and the D17Dorm config together show that the game returned to the same
            // evening's dorm instead of moving on.
            Assert.Equal((7, "D17Dorm"), (GameSaveManager.Instance.GameData.currentDay, DormContext.Instance.Config.id));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_shortcut_dropped_on_another_takes_the_nearest_free_cell_and_the_desktop_waits_for_the_report()
        {
            BootOnBreakdownEvening();
            TestWorld.Play(ToSavePanel + Save1 + OpenSave2);
            var junk1 = Find<A02TrashItem>("Junk1");
            GameObject junk2 = Find<A02TrashItem>("Junk2").gameObject, bin = Find<A02TrashBin>("TrashBin").gameObject;
            EngineHost.Drag(junk1.gameObject, () => junk2);
            Assert.False(junk1.HasBeenTrashed);
            // Dropped on Junk2, Junk1 is neither trashed nor stacked; it moves to (-200, 0).
            Assert.Equal(new Vector2(-200, 0), ((RectTransform)junk1.transform).anchoredPosition);
            EngineHost.Drag(junk1.gameObject, () => bin);
            EngineHost.Drag(junk2, () => bin);
            EngineLoop.RunSeconds(4);
            var save3 = Find<Button>("Save3");
            // Both shortcuts are in the bin, yet Save3 stays locked until Submit is pressed.
            Assert.False(save3.interactable);
            Find<Button>("Submit").onClick.Invoke();
            EngineLoop.RunSeconds(4);
            Assert.True(save3.interactable);
            // past A02's first blink (5 to 10 s after the panel opened) its image is still there
            Assert.True(Find<A02RandomBlink>("A02").gameObject.activeSelf);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
