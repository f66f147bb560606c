/*
 * Drives the road picker, the bike picker and the in-app coin shop reached from them, through
 * clicks, typing, the back key and time steps. It checks what each screen shows, which choices and
 * unlocks are written to the saved player record, and when the race scene loads. The store cases
 * call the purchase interface directly to test how product ids become coin counts and how a paid
 * order is recorded once. The final case repeats trips to the race and back, then checks that the
 * store still answers the shop.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityUtilities;
using UnityUtilities.Models;
using Xunit;

namespace Tests
{
    public class PickerTests : GameTest
    {
        const string Road = "UI Root/SelectScene/";
        const string Moto = "UI Root/SelectMoto/";

        static PlayerModel Player => DataManger.GetInstance().GetPlayerInfo();

        /// <summary>
        /// This reads the player record back from the data folder, proving a value was saved and
        /// not only changed in memory.
        /// </summary>
        static PlayerModel Saved => GameData.Load<PlayerModel>("Player");

        [Fact]
        public void RoadPickerBrowsesStreetsSavesTheNameAndStartsTheRace()
        {
            Do("click UI Root/HomePage/SelectRoad");
            Assert.False(Shown("UI Root/HomePage"));
            Assert.Equal(("City", "kuang_1", "lv.1", "0"), (Text(Road + "SceneName"), Get<UISprite>(Road + "Scene").spriteName, Text(Road + "Lv"), Text(Road + "Coins/Label")));
            // On the first street the Left arrow is hidden and no lock shows.
            Assert.False(Shown(Road + "Left"));
            Assert.False(Shown(Road + "Lock"));

            Do("click " + Road + "Right");
            // The second street needs level 3, so it shows a lock and disables Start for a new
            // player.
            Assert.Equal(("Walk Path", "kuang_2", "Lv.3 Unlock"), (Text(Road + "SceneName"), Get<UISprite>(Road + "Scene").spriteName, Text(Road + "UnlockLv")));
            Assert.True(Shown(Road + "Lock"));
            Assert.False(Get<UIButton>(Road + "Start").isEnabled);
            Do("click " + Road + "Right", "click " + Road + "Right", "click " + Road + "Right");
            Assert.Equal("Airport", Text(Road + "SceneName"));
            // The fifth street is the last one, so its Right arrow is hidden.
            Assert.False(Shown(Road + "Right"));

            // Typing a name saves it straight away, with no confirm button.
            Do("type " + Road + "Name Rider");
            Assert.Equal("Rider", Saved.name);

            Do("key Escape");
            Assert.True(Shown("UI Root/HomePage"));
            Assert.False(Shown("UI Root/SelectScene"));
            // Browsing to locked streets does not change the saved street, which stays 0.
            Assert.Equal(0, GameStatus.GetCurrentScene());

            Do("click UI Root/HomePage/SelectRoad", "click " + Road + "Start");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void BikePickerShowsBikesAndKeepsOnlyAnUnlockedOne()
        {
            Do("click UI Root/HomePage/SelectMoto");
            Assert.True(Shown("Motos/moto_0"));
            // The first bike is free, so it shows START with no bonus and no Left arrow.
            Assert.Equal("START", Text(Moto + "Start/Label"));
            Assert.False(Shown(Moto + "ScoreBonus"));
            Assert.False(Shown(Moto + "Left"));

            Do("click " + Moto + "Right");
            Assert.True(Shown("Motos/moto_1"));
            Assert.False(Shown("Motos/moto_0"));
            // The next bike is locked behind a 5000-coin price and shows its 10% score and coin
            // bonuses.
            Assert.Equal(("UNLOCK", "5000", "Score Bonus: 10%", "Coins Bonus: 10%"),
                (Text(Moto + "Start/Label"), Text(Moto + "UnlockPrice/Label"), Text(Moto + "ScoreBonus"), Text(Moto + "CoinsBonus")));
            Assert.True(Shown(Moto + "Lock"));

            Get<UIInput>(Moto + "Name").value = "Ace";
            // Here the name is saved only when the upload button is pressed, unlike the road
            // picker, which saves on typing.
            Do("click " + Moto + "UpUserName");
            Assert.Equal("Ace", Saved.name);

            Do("key Escape");
            Assert.True(Shown("UI Root/HomePage"));
            Assert.False(Shown("Motos"));
            Assert.Equal(0, GameStatus.GetCurrentMoto());

            Do("click UI Root/HomePage/SelectMoto", "click " + Moto + "Start");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ShopListsItemsAnswersUnpaidAndAddsAPaidPurchase()
        {
            // The coin button in the road picker opens the shop and hides the picker.
            Do("click UI Root/HomePage/SelectRoad", "click " + Road + "Coins");
            Do("run 0.05");
            Assert.True(Shown("Shop"));
            Assert.False(Shown("UI Root/SelectScene"));
            Assert.Equal("0", Get<UnityEngine.UI.Text>("Shop/bg/bg_coin/Text").text);
            // The shop items slide in: at 0.05 s item 5 is still at -550, and by about 1 s it has
            // reached 0.
            Assert.Equal(-550f, At("Shop/bg/item_5").transform.localPosition.x);
            Do("run 1");
            Assert.Equal(0f, At("Shop/bg/item_5").transform.localPosition.x);

            Do("click Shop/bg/item_0");
            Assert.True(Shown("IAPInterface/cvs_Info"));
            // An unpaid purchase shows an invalid-order message and adds no coins.
            Assert.Equal("Invalid order", Get<UnityEngine.UI.Text>("IAPInterface/cvs_Info/panel/bg/content").text);
            Assert.Equal("OK", Get<UnityEngine.UI.Text>("IAPInterface/cvs_Info/panel/bg/btn_stop/Text").text);
            Do("click IAPInterface/cvs_Info/panel/bg/btn_stop");
            Assert.False(Shown("IAPInterface/cvs_Info"));
            Assert.Equal(0, Player.totalCoins);

            // The next purchase is marked paid, so item 0 adds 3000 coins, saves them, and records
            // one order id.
            UnityPurchasing.MarkNextPurchasePaid();
            Do("click Shop/bg/item_0");
            Assert.Equal("3000", Get<UnityEngine.UI.Text>("Shop/bg/bg_coin/Text").text);
            Assert.Equal(3000, Saved.totalCoins);
            Assert.Single(Saved.historyOrderID);
            Do("click IAPInterface/cvs_Info/panel/bg/btn_stop");

            // The back key first closes the purchase dialog and leaves the shop open. A second
            // back key below destroys the shop and returns to the picker, which shows the new coin
            // total.
            Do("click Shop/bg/item_1", "key Escape");
            Assert.False(Shown("IAPInterface/cvs_Info/panel"));
            Assert.True(Shown("Shop"));

            Do("key Escape");
            Assert.Null(At("Shop"));
            Assert.True(Shown("UI Root/SelectScene"));
            Assert.Equal("3000", Text(Road + "Coins/Label"));
        }

        [Fact]
        public void StreetsUnlockByLevelAndFlagsSitAtEvenOffsets()
        {
            // The saved street flags are text, one digit per street, so the flag for street i is
            // at character 2i. Street 4 is already open.
            Player.unlockScene = "1,0,0,0,1";
            Do("click UI Root/HomePage/SelectRoad", "click " + Road + "Right");
            Assert.False(Get<UIButton>(Road + "Start").isEnabled);
            Do("click " + Road + "Right", "click " + Road + "Right", "click " + Road + "Right");
            Assert.True(Get<UIButton>(Road + "Start").isEnabled);
            Assert.False(Shown(Road + "UnlockLv"));
            // Back keeps the unlocked street as the current choice, which is 4.
            Do("click " + Road + "Back");
            Assert.Equal(4, GameStatus.GetCurrentScene());

            Player.playerLevel = 5;
            // The picker reopens on the saved street, Airport.
            Do("click UI Root/HomePage/SelectRoad");
            Assert.Equal("Airport", Text(Road + "SceneName"));
            Do("click " + Road + "Left");
            // Street 3 needs level 8, so it stays locked at level 5.
            Assert.Equal("Lv.8 Unlock", Text(Road + "UnlockLv"));
            Do("click " + Road + "Left");
            Assert.True(Get<UIButton>(Road + "Start").isEnabled);
            // Street 2 is unlocked by level 5 when it is shown, and its flag is written. Street 1
            // was not shown in this pass, so its flag stays 0.
            Assert.Equal("1,0,1,0,1", Saved.unlockScene);
            Do("click " + Road + "Start");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal(2, GameStatus.GetCurrentScene());
        }

        [Fact]
        public void BikesUnlockWithEnoughCoinsElseTheShopOpens()
        {
            // Exactly 5000 coins pays for the second bike, leaving 0 coins, setting its flag and
            // making Start race with it.
            Player.totalCoins = 5000;
            Do("click UI Root/HomePage/SelectMoto", "click " + Moto + "Right", "click " + Moto + "Start");
            Assert.Equal("Unlocked", Text("UI Root/Warning/Label"));
            Assert.Equal((0, "1,1,0,0,0"), (Saved.totalCoins, Saved.unlockMoto));
            Assert.Equal(("START", "0"), (Text(Moto + "Start/Label"), Text(Moto + "Coins/Label")));
            Assert.False(Shown(Moto + "Lock"));
            Do("click " + Moto + "Start");
            Assert.Equal(1, GameStatus.GetCurrentMoto());

            Start();
            Player.totalCoins = 9999;
            Do("click UI Root/HomePage/SelectMoto");
            // The picker opens on the saved bike.
            Assert.True(Shown("Motos/moto_1"));
            Do("click " + Moto + "Right", "click " + Moto + "Start");
            // The third bike costs more than 9999 coins, so nothing is spent or unlocked.
            Assert.Equal("Lack of coins", Text("UI Root/Warning/Label"));
            Assert.Equal((9999, "1,1,0,0,0"), (Player.totalCoins, Player.unlockMoto));
            // The shop opens by itself about a second after the warning: not yet at 0.9 s, but by
            // 1.1 s.
            Do("run 0.9");
            Assert.Null(At("Shop"));
            Do("run 0.2");
            Assert.True(Shown("Shop"));
            Assert.False(Shown("UI Root/SelectMoto"));
        }

        [Fact]
        public void StoreListsProductsByTheirCountAndBuyFindsTheProduct()
        {
            Do("run 0.1");
            // The product list is ordered by coin count, smallest first.
            Assert.Equal(new[] { 3000, 8000, 20800, 51200, 135000, 300000 }, IAPInterface.skusInfo.Select(s => s.Count));

            // A short number is taken as an index into that list, so "2" buys the 20800 pack. A
            // full store id buys that product directly.
            IAPInterface.Init.Buy("2");
            Assert.Contains(Log, l => l.Contains("com.melrarel.moto.coin.20800 purchase failed"));
            IAPInterface.Init.Buy("com.melrarel.moto.coin.8000");
            Assert.Contains(Log, l => l.Contains("com.melrarel.moto.coin.8000 purchase failed"));
            var failures = Log.Count(l => l.Contains("purchase failed"));
            IAPInterface.Init.Buy("6");
            // An index past the end, or text that is neither an index nor a known id, starts no
            // purchase and logs no failure.
            IAPInterface.Init.Buy("8000coin");
            Assert.Equal(failures, Log.Count(l => l.Contains("purchase failed")));

            IAPManager.Initialize(new IAPSettings
            {
                Products = new[] { "com.a.coin.20800", "com.a.special.5", "com.a.coin.3000" }
                    .Select(id => new MarketProduct { Id = id, GooglePlayProductId = id }).ToArray()
            });
            Do("run 0.02");
            IAPInterface.hasSkusDetails = false;
            IAPInterface.Init.GetProducts();
            // After a new setup, only products with a coin count are listed, still sorted. The
            // "special" product is left out.
            Assert.Equal(new[] { 3000, 20800 }, IAPInterface.skusInfo.Select(s => s.Count));
        }

        [Fact]
        public void PaidPurchaseAddsTheCoinsNamedInTheStoreId()
        {
            Do("run 0.1");
            // The coin count is read from the number after the last dot of the store id, so this
            // order adds 135000 coins.
            IAPInterface.Init.addProduct(new ProductDefinition("x", "com.melrarel.moto.coin.135000", ProductType.Consumable), "order-1");
            Assert.Equal(135000, Saved.totalCoins);
            Assert.Equal(new[] { "order-1" }, Saved.historyOrderID);

            // An id with no number adds no coins and does not record the order.
            IAPInterface.Init.addProduct(new ProductDefinition("y", "com.melrarel.moto.coin", ProductType.Consumable), "order-2");
            Assert.Equal(135000, Saved.totalCoins);
            Assert.Single(Saved.historyOrderID);
        }

        [Fact]
        public void StoreStillAnswersTheShopAfterAReturnFromTheRace()
        {
            // The home page's second copy of the store's singleton goes in Awake, before it could start.
            for (var i = 0; i < 2; i++)
            {
                // Each pass goes to the race, pauses, closes the ad, and returns to the main menu.
                Do("click UI Root/HomePage/Play", "run 0.5", "click UI Root/PlayUI/PauseBtn", "ad close", "click UI Root/Pause/MainMenu", "run 0.5");
            }
            Do("click UI Root/HomePage/SelectRoad", "click " + Road + "Coins", "run 1", "click Shop/bg/item_0");
            Assert.True(Shown("IAPInterface/cvs_Info"));
            Assert.Equal("Invalid order", Get<UnityEngine.UI.Text>("IAPInterface/cvs_Info/panel/bg/content").text);
            // Only one failure is logged for the click, so a single store copy answered it.
            Assert.Single(Log, l => l.Contains("purchase failed"));

            Do("click IAPInterface/cvs_Info/panel/bg/btn_stop");
            UnityPurchasing.MarkNextPurchasePaid();
            Do("click Shop/bg/item_0");
            Assert.Equal(3000, Saved.totalCoins);
            Assert.Single(Saved.historyOrderID);
        }
    }
}
