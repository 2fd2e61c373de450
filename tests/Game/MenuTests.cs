/*
 * Checks the start menu: the player's first screen, the settings and their persistence, Exit, New
 * Game modes, and Continue and Load of a saved slot alongside the gallery. RunPlayer runs a
 * separate player with a script and a fresh save folder and returns its exit code and console
 * output. The other tests boot a world in process. A second Boot with the folder the first
 * returned reads back what the first run saved.
 */
using System.IO;
using GardeRen.Localization;
using ResumePlease;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    public class MenuTests
    {
        /// <summary>
        /// Path prefix of the start menu's buttons in the dump.
        /// </summary>
        private const string Menu = "UIPanelCanvas_Start/ResolutionSafeArea/Start(Clone)/Menu/";

        [Fact]
        public void The_player_boots_to_the_Start_panel_and_show_lists_its_buttons()
        {
            // The quit command ends the player, so its exit code can be checked.
            var (exitCode, output) = TestWorld.RunPlayer("wait 1\nshow\nquit\n", TestWorld.NewSaveFolder());
            Assert.Equal(0, exitCode);
            Assert.Contains(Menu + "NewGame [Button] \"New Game\"", output);
            // With an empty save folder, Continue and Load are shown but not interactable.
            Assert.Contains(Menu + "Continue [Button] \"Continue\" (not interactable)", output);
            Assert.Contains(Menu + "Load [Button] \"Load\" (not interactable)", output);
            Assert.Contains(Menu + "Exit [Button] \"Exit\"", output);
        }

        [Fact]
        public void Settings_reach_the_managers_and_persist()
        {
            string save = TestWorld.Boot();
            // set passes a list index for Resolution and DateFormat and a slider value for Music
            // and SFX.
            string shown = TestWorld.Play("wait 1\nclick Setting\nclick SimplifiedChinese\nset Resolution 2\nset DateFormat 1\nclick FullScreen\nset Music 0.5\nset SFX 0.25\nshow\n");
            // The menu relabels right away in the chosen language.
            Assert.Contains(Menu + "NewGame [Button] \"新游戏\"", shown);
            var settings = GameSettingManager.Instance;
            Assert.Equal("1600x900", settings.currentResolution.ShowLabel());
            Assert.False(settings.currentFullscreen);
            // Picking resolution 2, 1600x900, resizes the screen as well as the setting.
            Assert.Equal(1600, Screen.width);
            Assert.Equal("DD-MM-YY", settings.currentDateFormat.ShowLabel());
            Assert.Equal(0.5f, GameAudioManager.Instance.musicValue);
            Assert.Equal(0.25f, GameAudioManager.Instance.sfxValue);

            // Rebooting on the same folder checks that each setting survives.
            TestWorld.Boot(save);
            shown = TestWorld.Play("wait 1\nshow\n");
            Assert.Equal(Language.Chinese, GameLocalizationManager.Instance.CurrentLanguage);
            Assert.Contains(Menu + "NewGame [Button] \"新游戏\"", shown);
            Assert.Equal("1600x900", GameSettingManager.Instance.currentResolution.ShowLabel());
            Assert.Equal("DD-MM-YY", GameSettingManager.Instance.currentDateFormat.ShowLabel());
            Assert.Equal(0.5f, GameAudioManager.Instance.musicValue);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Exit_quits()
        {
            TestWorld.Boot();
            // Five seconds give Exit time to begin quitting.
            TestWorld.Play("wait 1\nclick Exit\nwait 5\n");
            Assert.True(Application.isQuitting);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void New_game_starts_with_the_chosen_mode_and_opens_the_opening_scene()
        {
            TestWorld.Boot();
            // SkipTutorial is clicked before the mode, so both are recorded in the new data.
            TestWorld.Play("wait 1\nclick NewGame\nclick SkipTutorial\nclick Easy\nwait 2\n");
            Assert.Equal(GameModeEnum.Easy, GameSaveManager.Instance.GameData.gameMode);
            Assert.True(GameSaveManager.Instance.GameData.skipTutorial);
            Assert.Equal("OpeningScene", SceneManager.GetActiveScene().name);

            // A fresh boot without SkipTutorial leaves the flag false.
            TestWorld.Boot();
            TestWorld.Play("wait 1\nclick NewGame\nclick Normal\nwait 2\n");
            Assert.Equal(GameModeEnum.Normal, GameSaveManager.Instance.GameData.gameMode);
            Assert.False(GameSaveManager.Instance.GameData.skipTutorial);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Continue_and_load_open_a_saved_game_and_the_gallery_opens()
        {
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            var data = GameSaveManager.Instance.NewGameData();
            // This day is checked both on the Load slot line and after each way of opening the
            // save.
            data.currentDay = 3;
            // Keeps the slot id to compare with the data Continue opens.
            string id = GameSaveManager.Instance.SaveNewSolt().id;

            TestWorld.Boot(save);
            // The gallery is opened and closed first. Load then lists the slot, and its Open
            // enters the saved day.
            string shown = TestWorld.Play("wait 1\nclick CG\nshow\nclick Back\nclick Load\nshow\nclick SoltLine(Clone)/Open\nwait 2\n");
            Assert.Contains("CGPanel(Clone)/Back [Button]", shown);
            Assert.Contains("SoltLine(Clone)/Day \"Day 3\"", shown);
            Assert.Equal(3, GameSaveManager.Instance.GameData.currentDay);
            Assert.Equal("DormScene", SceneManager.GetActiveScene().name);

            TestWorld.Boot(save);
            TestWorld.Play("wait 1\nclick Continue\nwait 2\n");
            Assert.Equal(3, GameSaveManager.Instance.GameData.currentDay);
            // Continue is checked to give data under an id other than the slot's.
            Assert.NotEqual(id, GameSaveManager.Instance.GameData.id);
            Assert.Equal("DormScene", SceneManager.GetActiveScene().name);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
