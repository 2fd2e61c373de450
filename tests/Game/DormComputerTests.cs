/*
 * Drives day 1's dorm evening through TestWorld. Each test boots a save built by Day1 and plays a
 * newline-separated script of waits, clicks, key presses and show commands. It then checks the
 * text the shows returned, along with the save data, the trigger state and the errors TestWorld
 * collected. Evening is the shared prefix that continues into the dorm and clicks its first
 * dialog, so every script here starts with it. AskCheck reopens the assistant and picks the option
 * that ends on the check's item list, so a test appends it once per check it wants. ForumRecord
 * reads the live save, so it only works after Boot.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GardeRen.UTrigger;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.UI.Forum;
using ResumePlease.Interview;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>Day 1's evening: the computer's mail and forum, A02's dialog and security check, the dorm tutorial.</summary>
    public class DormComputerTests
    {
        /// <summary>
        /// Full hierarchy prefix of the room canvas, so an assertion can match an exact line of the
        /// show output rather than a bare name.
        /// </summary>
        private const string Dorm = "UIPanelCanvas_Dorm/ResolutionSafeArea/Dorm(Clone)/";
        /// <summary>
        /// Prefix of the computer screen's canvas, which opens as its own panel on top of the room.
        /// </summary>
        private const string Screen = "UIPanelCanvas_DormScreen/ResolutionSafeArea/DormScreen(Clone)/";
        /// <summary>
        /// Waits for the menu, clicks Continue, waits for the dorm and clicks the dialog, leaving
        /// the player in the room.
        /// </summary>
        private const string Evening = "wait 1\nclick Continue\nwait 2\nclick Dialog\n";
        /// <summary>
        /// Talks to the assistant and takes Option2; the following show in the check test lists
        /// Kettle as Option1 and Heater as Option2, so this ends with the item list open.
        /// </summary>
        private const string AskCheck = "click Assistant/Body\nwait 2\nclick Dialog\nclick Option2\n";

        /// <summary>A day-1 save after 3 applicants, with the day's bills paid and a kettle and a heater bought (or 50P to buy them), not yet checked.</summary>
        private static string Day1(bool skipTutorial = true, bool bought = true) => TestWorld.SaveAt(1, data =>
        {
            // Only the tutorial test passes false; every other test keeps the tutorial out of the
            // shows it checks.
            data.skipTutorial = skipTutorial;
            // The 3 here is what the assistant reads back in "You screened 3 applicants today".
            data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 1, totalCount = 3 });
            // Bought items carry buyDay 1 and no verified flag, so both start out waiting for the
            // assistant's check.
            if (bought)
            {
                // Without this branch the save instead holds 50 money, which the assistant test
                // spends in the shop and expects 10 of after sleeping.
                data.commoditySaveData.storage.Add(new CommodityModel { id = "Kettle", count = 1, buyDay = 1 });
                data.commoditySaveData.storage.Add(new CommodityModel { id = "Heater", count = 1, buyDay = 1 });
            }
            else data.money = 50;
            // Both bills are saved as paid, so the evening starts with nothing owed.
            data.billSaveDatas.AddRange(new[] { "Electricity", "Rent" }.Select(id => new DormBillSaveData { id = id, pay = true }));
        });

        /// <summary>
        /// An expression-bodied property, so each access looks the D1A02 record up again in
        /// whatever save is loaded at that moment.
        /// </summary>
        private static ForumItemRecord ForumRecord => GameSaveManager.Instance.GameData.forumItemsDailyList.GetRecordByID("D1A02");

        [Fact]
        public void A_mails_option_runs_its_event()
        {
            TestWorld.Boot(Day1());
            // Opens the mail app, shows the list, opens the second mail icon, shows it, then
            // answers with Option1 and shows the result.
            string shown = TestWorld.Play(Evening + "click Computer\nwait 1\nclick Home/Mail\nwait 1\nshow\nclick MailIcon(Clone)#2\nshow\nclick Option1\nwait 1\nshow\n");
            Assert.Contains(Screen + "Mail/Content/Body/Title \"Welcome to Block 7\"", shown);
            Assert.Contains(Screen + "Mail/Content/Body/Options/Option2 [Button] \"All good, don't worry.\"", shown);
            // The reply text appears only after Option1 was clicked, proving the option ran its
            // event.
            Assert.Contains(Screen + "Mail/Content/Body/Reply \"Sent you 100. Eat properly!\"", shown);
            // The top bar reads 100 once the event has run, the amount the reply names.
            Assert.Contains(Screen + "Top/Money \"100\"", shown);
            // Day1 defaults skipTutorial to true, so no tutorial element may appear in any of the
            // shows.
            Assert.DoesNotContain("Tutorial", shown);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_forum_topic_takes_a_vote_and_the_players_reply()
        {
            TestWorld.Boot(Day1());
            // Votes Up on the second reply, expands the choices and picks Reply2, then opens the
            // second topic and returns to the first to show it again.
            string shown = TestWorld.Play(Evening + "click Computer\nwait 1\nclick Home/Forum\nwait 1\nclick ForumTopic(Clone)#1\nclick Up#2\nclick ShowReplies\n" +
                                          "click Reply2\nshow\nclick Back\nwait 1\nclick ForumTopic(Clone)#2\nwait 1\nshow\nclick Back\nwait 1\nclick ForumTopic(Clone)#1\nwait 1\nshow\n");
            Assert.Contains(Screen + "ForumDetail/Detail/Post/Title \"Rent went up again\"", shown);
            Assert.Contains(Screen + "ForumDetail/Replies/List/ForumReply(Clone)/Name \"You\"", shown);
            Assert.Contains(Screen + "ForumDetail/Replies/List/ForumReply(Clone)/Text \"I just want to sleep.\"", shown);
            // once the player has replied, the reply and its choices are gone, also when the topic is opened again
            Assert.DoesNotContain("ShowReplies", shown);
            var replies = Object.FindObjectsOfType<ForumReplyItemUI>();
            // FindObjectsOfType counts the reply items the reopened topic built.
            Assert.Equal(4, replies.Length);
            // The Up sprite on the second item is still lit after reopening, so the vote was saved
            // and redrawn.
            Assert.Equal("Forum_UpOn", replies[1].transform.Find("Up").GetComponent<UnityEngine.UI.Image>().sprite.name);
            // The script's #2 and Reply2 are one-based, while the record stores zero-based keys:
            // Up#2 becomes votes[1] = true and Reply2 becomes playerReplyIndex 1.
            Assert.Equal((1, true), (ForumRecord.playerReplyIndex, ForumRecord.votes[1]));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_vote_counts_for_its_reply_after_the_topic_is_opened_again_and_the_last_vote_stands()
        {
            TestWorld.Boot(Day1());
            // Votes Up on reply 1, leaves and reopens, then on reply 3 clicks Down, Up, Down
            // before leaving and reopening once more.
            TestWorld.Play(Evening + "click Computer\nwait 1\nclick Home/Forum\nwait 1\nclick ForumTopic(Clone)#1\nclick Up#1\nclick Back\nwait 1\n" +
                           "click ForumTopic(Clone)#1\nclick Down#3\nclick Up#3\nclick Down#3\nclick Back\nwait 1\nclick ForumTopic(Clone)#1\nwait 1\n");
            // true means Up and false means Down. Up#1 stores (0, true), and of the three clicks
            // on reply 3 only the last, Down, remains as (2, false). OrderBy sorts the tuples by
            // key, so the pair compares independent of dictionary order.
            Assert.Equal(new[] { (0, true), (2, false) }, ForumRecord.votes.Select(v => (v.Key, v.Value)).OrderBy(v => v));
            var replies = Object.FindObjectsOfType<ForumReplyItemUI>();
            // The sprites are read after the final reopen, so they come from the saved record and
            // not from the clicks just made.
            Assert.Equal("Forum_UpOn", replies[0].transform.Find("Up").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("Forum_DownOn", replies[2].transform.Find("Down").GetComponent<UnityEngine.UI.Image>().sprite.name);
            // Switching reply 3 to Down turned its Up back to the plain sprite, so one reply never
            // shows both votes lit.
            Assert.Equal("Forum_Up", replies[2].transform.Find("Up").GetComponent<UnityEngine.UI.Image>().sprite.name);
        }

        [Fact]
        public void The_assistant_talks_to_the_end_passes_the_bought_kettle_and_fails_the_heater_then_sleep()
        {
            // Starts with 50 money and nothing bought, so the shop purchases are the items the
            // assistant later checks.
            TestWorld.Boot(Day1(bought: false));
            // Each purchase clicks Buy, then closes the got-item popup before the next click can
            // reach the shop.
            const string buy = "wait 1\nclick Buy\nwait 1\nclick GotItem/Close\n";
            // Buys product 2 and then product 1, quits the computer and talks to the assistant
            // once. It then runs three checks: the first picks Option1 (the kettle), the second
            // picks Option1 again, which is now the heater, and the third has nothing left. Last,
            // it goes to bed and sleeps.
            string shown = TestWorld.Play(Evening + "click Computer\nclick Home/Shop\nwait 1\nclick StoreProduct(Clone)#2\n" + buy + "click StoreProduct(Clone)#1\n" + buy + "click Quit\n" +
                                          "click Assistant/Body\nwait 2\nshow\nclick Dialog\nshow\nclick Option1\nwait 3\nshow\nclick Dialog\n" +
                                          AskCheck + "wait 1\nshow\nclick Option1\nwait 2\nclick Dialog\nwait 3\nshow\nclick Dialog\n" +
                                          AskCheck + "click Option1\nwait 2\nclick Dialog\nwait 3\nshow\nclick Dialog\n" +
                                          AskCheck + "wait 3\nshow\nclick Dialog\nshow\nclick Bed\nclick Option1\nwait 2\n");
            Assert.Contains(Dorm + "Dialog/Text \"It's clear tonight. What do you need?\"", shown);
            Assert.Contains(Dorm + "Dialog/Options/Option3 [Button] \"Nothing. Good night.\"", shown);
            Assert.Contains(Dorm + "Dialog/Text \"You screened 3 applicants today. Rest well.\"", shown);
            Assert.Contains(Dorm + "Dialog/Options/Option2 [Button] \"Heater\"", shown);
            Assert.Contains(Dorm + "Dialog/Options/Option3 [Button] \"Never mind.\"", shown);
            Assert.Contains(Dorm + "Dialog/Text \"Scanned. It's safe, you can keep it.\"", shown);
            Assert.Contains(Dorm + "Dialog/Text \"This fails the check: no heaters in the dorm. I have to report it.\"", shown);
            Assert.Contains(Dorm + "Dialog/Text \"Nothing of yours needs a check.\"", shown);
            // each dialog played to its end closes the box: the show after the last one has none
            Assert.DoesNotContain("Dialog/Text", shown.Substring(shown.LastIndexOf("needs a check.")));
            // Failing the heater completes the VerifyFailed trigger that the mail test uses to
            // bring the fine.
            Assert.True(UTriggerManager.Instance.WasCompleted("VerifyFailed"));
            // Sleeping moved the save to day 2, and the money left is the 50 start minus the two
            // purchases: 50 - 15 - 25 = 10.
            Assert.Equal((2, 50 - 15 - 25), (GameSaveManager.Instance.GameData.currentDay, GameSaveManager.Instance.GameData.money));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_security_check_verifies_only_the_chosen_thing()
        {
            TestWorld.Boot(Day1());
            // The first check is cancelled with Option3, then a second check shows the list and
            // verifies the heater with Option2.
            string shown = TestWorld.Play(Evening + AskCheck + "click Option3\nwait 2\nclick Dialog\n" + AskCheck + "show\nclick Option2\nwait 2\nclick Dialog\nwait 3\nclick Dialog\n");
            // backing out of the check verified nothing: both are listed again
            Assert.Contains(Dorm + "Dialog/Options/Option1 [Button] \"Kettle\"", shown);
            Assert.Contains(Dorm + "Dialog/Options/Option2 [Button] \"Heater\"", shown);
            var storage = DormCommodityContext.Instance.saveData.storage;
            // Only the item chosen in the second check is verified; the kettle keeps its
            // unverified flag.
            Assert.Equal(new[] { "Heater" }, storage.Where(item => item.verified).Select(item => item.id));
            // The kettle is the one item still waiting, so the count is 1.
            Assert.Equal(1, DormCommodityContext.Instance.GetNeedVerifyCount());
            // The heater fails the check here too, just as it does in the assistant test.
            Assert.True(UTriggerManager.Instance.WasCompleted("VerifyFailed"));
        }

        [Fact]
        public void Mail_events_bring_the_next_days_mails_and_a_fine_waits_for_the_money()
        {
            TestWorld.Boot(Day1());
            // Only the evening is played, so no mail option has been answered and no trigger has
            // completed yet.
            TestWorld.Play(Evening);
            // The same list object is read again after each NewDay, so later asserts see the mails
            // appended to it.
            var mails = DormMailContext.Instance.mails;
            // With no event done, the new day adds no mail and the list keeps day 1's two.
            DormMailContext.Instance.NewDay(2);
            Assert.Equal(new[] { "D1Dorm", "D1Mom" }, mails.Select(mail => mail.config.id));

            var mom = mails.Single(mail => mail.config.id == "D1Mom");
            // Options are indexed from zero: answering with the second option locks the first, so
            // each mail takes one answer.
            mom.options[1].Select();
            Assert.False(mom.options[0].CanSelect());
            // Completes the trigger directly, as the heater's failed check does in the other
            // tests.
            UTriggerManager.Instance.CompleteUTrigger(GameConfigManager.Instance.utriggerDict["VerifyFailed"]);
            DormMailContext.Instance.NewDay(2);
            // Skip(2) drops day 1's mails; the ids are sorted because the two new mails need not
            // arrive in a fixed order.
            Assert.Equal(new[] { "D2Fine", "D2Mom" }, mails.Skip(2).Select(mail => mail.config.id).OrderBy(id => id));

            var fine = mails.Single(mail => mail.config.id == "D2Fine").options[0];
            // The fine cannot be paid before money is added.
            Assert.False(fine.CanSelect());
            DormContext.Instance.AddMoney(40);
            fine.Select();
            // After 40 is added the fine can be paid, and paying it leaves 10 in the save.
            Assert.Equal(10, GameSaveManager.Instance.GameData.money);
        }

        [Fact]
        public void The_first_evening_runs_the_dorm_tutorial_from_the_room_through_the_computer()
        {
            TestWorld.Boot(Day1(skipTutorial: false));
            // Shows the room's first tutorial step, presses Escape and opens the computer, then
            // steps through Tutorial2, Tutorial3 and Tutorial17, showing each. Finally it presses
            // Escape back to the room and shows once more.
            string shown = TestWorld.Play(Evening + "show\nkey escape\nclick Computer\nshow\nclick Tutorial2\nclick Tutorial3\nshow\nclick Tutorial17\nshow\nkey escape\nwait 1\nshow\n");
            // Regex.Escape makes the quotes, slashes and dots in the text match literally, so this
            // counts plain occurrences.
            int Count(string text) => Regex.Matches(shown, Regex.Escape(text)).Count;
            // Each step shows exactly once across all the shows, so no step lingers into the next
            // show.
            Assert.Equal(1, Count(Dorm + "Tutorial/Window/Text \"This is your room. Click the computer.\""));
            Assert.Equal(1, Count(Screen + "Tutorial2/Text \"Your money and today's date.\""));
            Assert.Equal(1, Count(Screen + "Tutorial17/Text"));
            // Escape during the tutorial never opened the pause menu.
            Assert.Equal(0, Count("Pause/Resume"));
            // A02's welcome ends with the tutorial: back in the room (Escape leaves the computer) the dialog is closed
            Assert.Equal(1, Count(Dorm + "Dialog/Text"));
            // The room is listed by the first show and by the last, after the computer was left.
            Assert.Equal(2, Count(Dorm + "Room/Bed/Label"));
            // The computer's Shut down button is present in each of the three shows taken while
            // the computer was open.
            Assert.Equal(3, Count("Quit [Button] \"Shut down\""));
            // The tutorial flag is off by the end, so it does not continue into later play.
            Assert.False(DormContext.Instance.tutorial.InTutorialing);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
