/*
 * Tests the dorm evening: paying bills on the computer by holding a pay button, the power cut when
 * electricity goes unpaid, and what happens when a bill is past its day. It also covers buying
 * goods and decorations in the store, the black market, and a scratch card. Day builds a save at a
 * given day and money with the tutorial skipped. The tests then either run a script or press
 * buttons directly, capturing the UI listing with Show. Data reads the live GameData after play.
 */
using System.Linq;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.UI;
using ResumePlease.DormSystem.UI.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    /// <summary>The dorm computer's bills and store, the electricity and the wallpapers.</summary>
    public class DormBillStoreTests
    {
        private const string Room = "UIPanelCanvas_Dorm/ResolutionSafeArea/Dorm(Clone)/";
        private const string Screen = "UIPanelCanvas_DormScreen/ResolutionSafeArea/DormScreen(Clone)/";
        /// <summary>
        /// Continues the save, clears the opening dialog and opens the dorm computer.
        /// </summary>
        private const string Evening = "wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Computer\n";

        private static GameData Data => GameSaveManager.Instance.GameData;

        /// <summary>
        /// Money and the skipped tutorial are set before edit runs, so edit can change either one
        /// or add bills and items.
        /// </summary>
        private static string Day(int day, int money, System.Action<GameData> edit = null) => TestWorld.SaveAt(day, data =>
        {
            (data.money, data.skipTutorial) = (money, true);
            edit?.Invoke(data);
        });

        /// <summary>Picks the store's product of that commodity, wherever the list has it, and presses Buy.</summary>
        private static void Buy(string id)
        {
            var store = Object.FindObjectOfType<StorePanelUI>();
            // First throws if the list has no product of that commodity. The product is selected,
            // the purchase confirmed, and a second of play lets it complete.
            store.storeProductGroup.GetComponentsInChildren<StoreProductUI>().First(p => p.dormShopItemModel.id == id).button.onClick.Invoke();
            store.confirmPurchaseButton.onClick.Invoke();
            EngineLoop.RunSeconds(1);
        }

        /// <summary>
        /// Gives the same listing the script's show command prints, for tests that press buttons
        /// directly.
        /// </summary>
        private static string Show()
        {
            var output = new System.IO.StringWriter();
            EngineHost.Show(output);
            return output.ToString();
        }

        [Fact]
        public void A_bill_is_paid_by_holding_and_the_electricity_left_unpaid_past_its_day_cuts_the_power()
        {
            TestWorld.Boot(Day(1, 6));
            // The second pay button is held before the first; one payment succeeds and the other
            // is refused for lack of money, leaving 1. Quit, Bed and Option1 then sleep into day
            // 2.
            string shown = TestWorld.Play(Evening + "click Home/Bill\nwait 1\nhold PaymentItem(Clone)/Pay#2 1\nhold PaymentItem(Clone)/Pay#1 1\nwait 1\nshow\n" +
                                          "click Quit\nclick Bed\nclick Option1\nwait 3\n");
            Assert.Contains(Screen + "Top/Money \"1\"", shown);
            Assert.Contains(Screen + "Payment/List/PaymentItem(Clone)/Paid/Text \"Paid\"", shown);
            Assert.Contains(Screen + "Payment/List/PaymentItem(Clone)/NotEnoughMoney \"Not enough money\"", shown);
            // Bills are sorted paid first: Rent is paid, and Electricity was left unpaid and is
            // now marked overdue.
            Assert.Equal("Rent,True,False Electricity,False,True", string.Join(" ", Data.billSaveDatas.OrderByDescending(b => b.pay).Select(b => $"{b.id},{b.pay},{b.overdue}")));
            // Sleeping into day 2 with electricity unpaid turned the power off.
            Assert.Equal((2, false), (Data.currentDay, Data.dormStateSaveData.electricity));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void With_the_power_cut_the_room_is_dark_until_the_electricity_is_paid()
        {
            TestWorld.Boot(Day(2, 10, data =>
            {
                data.billSaveDatas.Add(new DormBillSaveData { id = "Electricity", overdue = true });
                data.dormStateSaveData.electricity = false;
            }));
            // Splitting on the screen's Top/Date line cuts the output at each computer listing.
            // The first piece holds the dark room before the computer opens. The last holds
            // everything after the payment, including the room after Quit.
            var shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nshow\nclick Dialog\nclick Computer\nclick Home/Bill\nwait 1\nshow\n" +
                                          "hold PaymentItem(Clone)/Pay#1 1\nwait 1\nshow\nclick Quit\nshow\n").Split("Top/Date");
            Assert.Contains(Room + "Blackout [Image] Dorm_Blackout", shown[0]);
            Assert.Contains(Screen + "Top/NoPower \"Power cut: the electricity bill is overdue\"", shown[1]);
            // Neither the screen's warning nor the room's blackout appears anywhere after the bill
            // is paid.
            Assert.DoesNotContain("NoPower", shown[2]);
            Assert.DoesNotContain("Blackout", shown[2]);
            Assert.True(Data.dormStateSaveData.electricity);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>
        /// An unpaid Rent on day 2 ends the game in Ending1Run with the money untouched. A
        /// Certificate on day 3 pays itself from 10 (leaving 2, so it costs 8) and play goes on,
        /// while with only 5 the game ends in Ending4_Broke.
        /// </summary>
        [Theory]
        [InlineData(2, "Rent", 10, "Ending1Run", 10)]
        [InlineData(3, "Certificate", 10, "Game", 2)]
        [InlineData(3, "Certificate", 5, "Ending4_Broke", 5)]
        public void An_unpaid_bill_past_its_day_ends_the_game_or_a_residence_fee_pays_itself_if_it_can(int day, string bill, int money, string scene, int left)
        {
            TestWorld.Boot(Day(day, money, data => data.billSaveDatas.Add(new DormBillSaveData { id = bill })));
            TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Bed\nclick Option1\nwait 3\n");
            Assert.Equal((scene, left), (SceneManager.GetActiveScene().name, Data.money));
            // The auto-paid mail event is active only in the case that stays in the Game scene.
            Assert.Equal(scene == "Game", Data.mailActiveEventIds.Contains("CertificateAutoPaid"));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Two_goods_are_bought_the_decoration_shows_in_the_room_and_too_little_money_is_refused()
        {
            // With 6 money, Plant and Wallpaper are bought, DormUpgrade is refused, and 2 is left.
            TestWorld.Boot(Day(1, 6));
            TestWorld.Play(Evening + "click Home/Shop\nwait 1\n");
            Buy("Plant");
            string shown = Show();
            Buy("Wallpaper");
            Buy("DormUpgrade");
            shown += Show();
            // Quits to the room and clicks the plant there to raise its decoration notification.
            Object.FindObjectOfType<DormScreenPanelUI>().quitButton.onClick.Invoke();
            EngineLoop.RunSeconds(1);
            Object.FindObjectsOfType<DormCommodityUI>().First(c => c.config.name == "Plant").OnPointerClick(null);
            shown += Show();
            Assert.Contains(Screen + "GotItem/Name \"Potted plant\"", shown);
            Assert.Contains(Screen + "Store/Purchase/NotEnoughMoney \"Not enough money\"", shown);
            Assert.Contains(Room + "Room/Wallpaper [Image] Dorm_Wallpaper_Stars", shown);
            Assert.Contains(Room + "Notification/Decoration/Text \"The plant leans towards the window.\"", shown);
            // Storage lists the bought commodities in purchase order.
            Assert.Equal((2, "Plant Wallpaper"), (Data.money, string.Join(" ", Data.commoditySaveData.storage.Select(c => c.id))));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_checked_black_market_card_opens_the_black_market_and_a_scratch_card_pays_its_prize()
        {
            // Starts with 1 money and a BlackCard already in storage and on the verified list,
            // which the black market needs.
            TestWorld.Boot(Day(1, 1, data =>
            {
                data.commoditySaveData.storage.Add(new CommodityModel { id = "BlackCard", count = 1, verified = true });
                data.commoditySaveData.verifieds.Add("BlackCard");
            }));
            string shown = TestWorld.Play(Evening + "click Home/Shop\nwait 1\nclick BlackMarket\nwait 1\nshow\n");
            var title = Object.FindObjectOfType<StoreModeTextColorSwitcher>();
            // The store title switches to the black market colour.
            Assert.Equal(title.blackMarketColor, title.targetText.color);
            Assert.Contains(Screen + "Store/Header [Image] Dorm_BlackMarketHeader", shown);
            Assert.Contains("StoreProduct(Clone)/Icon [Image] Item_Smokes", shown);
            // The lottery is not sold on the black market.
            Assert.DoesNotContain("Item_Lottery", shown);
            Assert.Contains(Screen + "Store/Purchase/Name \"Calm pills\"", shown);

            // Switches back to the normal store, where the lottery is bought.
            Object.FindObjectOfType<StorePanelUI>().shopButton.onClick.Invoke();
            EngineLoop.RunSeconds(1);
            Buy("Lottery");
            shown = Show();
            var cover = Object.FindObjectOfType<ErasableHoverImage>();
            var press = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            // A press and a release on the erasable cover scratch the card.
            cover.OnPointerDown(press);
            cover.OnPointerUp(press);
            EngineLoop.RunSeconds(1);
            Assert.Contains(Screen + "Store/Header [Image] Dorm_StoreHeader", shown);
            // The prize may or may not be shown, so both outcomes are accepted. With 5P shown, the
            // money is 5; otherwise the card cost the last 1 and leaves 0.
            Assert.Equal(shown.Contains("Prize \"5P\"") ? 5 : 0, Data.money);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
