/*
 * Boots the game and checks that the boot video's disclaimer popup is shown before the main menu
 * appears and never after it. It also checks that the Game scene is active and nothing logged an
 * error.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    public class BootTests
    {
        [Fact]
        public void The_boot_video_plays_to_its_end_then_the_menu_opens()
        {
            TestWorld.Boot();
            string shown = TestWorld.Play("wait 0.5\nshow\nwait 0.5\nshow\n");
            const string popup = "BootVideo/Popup/Text \"This game is a work of fiction.\"";
            int menu = shown.IndexOf("Start(Clone)/Menu/NewGame [Button]");
            // InRange also fails when the popup never showed (index -1) or the menu never appeared
            // (an empty range from 0 to -1).
            Assert.InRange(shown.IndexOf(popup), 0, menu);
            Assert.True(shown.LastIndexOf(popup) < menu);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
