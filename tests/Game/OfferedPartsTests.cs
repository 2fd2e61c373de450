using ResumePlease;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>Parts the code offers that play reaches once the data (or the stand-in) lets it.</summary>
    public class OfferedPartsTests
    {
        private const string Dorm = "UIPanelCanvas_Dorm/ResolutionSafeArea/Dorm(Clone)/";

        [Fact]
        public void After_ES2_the_gallery_opens_its_entry()
        {
            FinalDaysTests.StartedRun();
            GameManager.Instance.EndGame(GameEndingEnum.ES2);
            string shown = TestWorld.Play("wait 2\nclick Dialog\nwait 1\nclick Option2\nwait 3\n" + string.Concat(System.Linq.Enumerable.Repeat("click Dialog\nwait 1\n", 4))
                + "wait 8\nclick BackToMain\nwait 3\nclick CG\nclick CGEntry(Clone)#2\nshow\n");
            Assert.Contains("CGPanel(Clone)/Display [Image] CG_Ending3_1", shown);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>Days 4 and 5 with overtime after three such days: the fifth evening's sleep ends the run.</summary>
        [Fact]
        public void Overtime_on_five_days_in_a_row_ends_in_the_overtime_death()
        {
            string day = "hold SecondaryPanel/Left/End 1\nwait 1\n" + TestWorld.Applicant("Hire") + "wait 200\nclick Next\nwait 1\nhold SecondaryPanel/Left/Overtime 1\nwait 200\nclick Next\nwait 2\n"
                + "hold SecondaryPanel/Left/End 1\nwait 3\nclick NextDay\nwait 3\nclick Next\nwait 3\nclick Dialog\nclick Bed\nclick Option1\nwait 5\n";
            TestWorld.Boot(TestWorld.SaveAt(3, data => data.consecutiveOTDays = 3));
            string shown = TestWorld.Play(TestWorld.Sleep + day + day + "show\n");
            Assert.Contains("Ending2LayOff(Clone)", shown);
            Assert.Equal(1, GameSaveManager.Instance.PlayerData.statisticData.endingData[GameEndingEnum.Ending5OTdeath]);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>Day 4's Mail tab shows T4B's letter; on day 5 (T4A settled) the stapler serves T4B and day 5 scores.</summary>
        [Fact]
        public void Referral_task_T4B_is_read_on_day_4_and_done_on_day_5()
        {
            const string clockIn = "hold SecondaryPanel/Left/End 1\nwait 1\n", dayEnd = "wait 200\nclick Next\nwait 2\nhold SecondaryPanel/Left/End 1\nwait 3\n";
            TestWorld.Boot(TestWorld.SaveAt(3));
            string shown = TestWorld.Play(TestWorld.Sleep + clockIn + "click Top/News\nclick MailTab\nshow\nclick Top/News\n" + TestWorld.Applicant("Trash") + dayEnd
                + "click NextDay\nwait 3\nclick Next\nwait 3\nclick Dialog\nclick Bed\nclick Option1\nwait 5\n" + clockIn + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire")
                + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick ScoreBtn\nclick GradCert(Clone)/DepartmentScore\ndrag CV(Clone) Stapler/InBox\nclick Stapler/Button\nwait 4\n"
                + "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n" + dayEnd + "show\n");
            Assert.Contains("SecondaryPanel/Right/Mail/T4BTitle \"One more for tomorrow\"", shown);
            Assert.Contains("InterviewSettlement(Clone)/Referral/Title \"Referral bonus\"", shown);
            var task = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.completedTasks.Find(t => t.taskId == "T4B");
            Assert.Equal(ResumePlease.Interview.Department.InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed, task.state);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>Shortcut key 1 bought in the evening's shop opens the school stamps at the next interview; key 2, not bought, does nothing.</summary>
        [Fact]
        public void A_bought_shortcut_makes_its_key_act()
        {
            TestWorld.Boot(TestWorld.SaveAt(1, data => data.money = 3));
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Computer\nclick Home/Shop\nwait 1\nclick StoreProduct(Clone)#10\nshow\nclick Buy\nwait 1\nclick GotItem/Close\nclick Quit\n"
                + "click Bed\nclick Option1\nwait 5\nhold SecondaryPanel/Left/End 1\nwait 1\nkey 2\nshow\nkey 1\nshow\n");
            // the shop lists it tenth, after day 1's goods; key 2 opens no company stamps, key 1 the school stamps (one show lists them)
            Assert.Contains("Store/Purchase/Name \"Shortcut key 1: school stamps\"", shown);
            Assert.DoesNotContain("RightToolbar/CompanyStamp/", shown);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(shown, "RightToolbar/SchoolStamp/Stamp1/Name \"Northgate University\""));
            Assert.Equal(new[] { (int)ResumePlease.DormSystem.Config.CTRLType.CTRL_1 }, GameSaveManager.Instance.GameData.unlockCTRLs);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>A dorm track (shop) and an interview track (black market) bought: the room's music player and the desk's Music button show and switch the music.</summary>
        [Fact]
        public void Bought_tracks_show_the_music_item_and_switch_the_dorm_and_interview_music()
        {
            TestWorld.Boot(TestWorld.SaveAt(1, data =>
            {
                data.money = 6;
                data.commoditySaveData.storage.Add(new ResumePlease.DormSystem.CommodityModel { id = "BlackCard", count = 1, verified = true });
                data.commoditySaveData.verifieds.Add("BlackCard");
            }));
            var clips = new System.Collections.Generic.HashSet<string>();
            void Record() => clips.Add(GameAudioManager.Instance.bgmSource.clip?.name);
            EngineLoop.onEndOfFrame += Record;
            const string buy = "click Buy\nwait 1\nclick GotItem/Close\n";
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nshow\nclick Computer\nclick Home/Shop\nwait 1\nclick StoreProduct(Clone)#15\n" + buy
                + "click BlackMarket\nwait 1\nclick StoreProduct(Clone)#3\n" + buy + "click Quit\nshow\nclick Mp3\nwait 3\nclick Bed\nclick Option1\nwait 5\nhold SecondaryPanel/Left/End 1\nwait 1\nclick Next\nwait 3\nshow\nclick Top/Music\nwait 3\n");
            EngineLoop.onEndOfFrame -= Record;
            // the first show, with the one dorm track, has no music player; the one after the purchases has it
            Assert.Equal(2, shown.Split(Dorm + "Room/Mp3/Label \"Music player\"").Length);
            Assert.Contains("Interview(Clone)/Top/Music [Button] \"Music\"", shown);
            Assert.Contains("Dormitory2", clips);
            Assert.Contains("Interview2", clips);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>
        /// Evening 1 (clear): the window shows the default background and the clear weather, and 20P buy the room upgrade;
        /// an evening after it (day 2, rain) shows the city background and the city's rain.
        /// </summary>
        [Fact]
        public void The_window_shows_the_evenings_weather_and_the_city_after_the_upgrade()
        {
            const string window = "wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Window\nwait 1\nshow\nclick Window\n", view = "DormWindows(Clone)/Window/Outside/";
            TestWorld.Boot(TestWorld.SaveAt(1, data => data.money = 20));
            string shown = TestWorld.Play(window + "click Computer\nclick Home/Shop\nwait 1\nclick StoreProduct(Clone)#9\nshow\nclick Buy\nwait 1\n");
            Assert.Contains(view + "Background/Background_Default(Clone) [Image] Window_Background", shown);
            Assert.Contains(view + "Weather/Weather_Clear(Clone) [Image] Window_Clear", shown);
            Assert.Contains("Store/Purchase/Price \"20P\"", shown);
            Assert.Contains(GameSaveManager.Instance.GameData.commoditySaveData.storage, c => c.id == "DormUpgrade");
            Assert.Empty(TestWorld.Errors);

            TestWorld.Boot(TestWorld.SaveAt(2, data => data.commoditySaveData.storage.Add(new ResumePlease.DormSystem.CommodityModel { id = "DormUpgrade", count = 1 })));
            shown = TestWorld.Play(window);
            Assert.Contains(view + "Background/Background_City(Clone) [Image] Window_Background_City", shown);
            Assert.Contains(view + "Weather/City_Rain(Clone) [Image] Window_City_Rain", shown);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
