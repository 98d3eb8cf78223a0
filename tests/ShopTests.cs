// The shop (premium, gems, boosts, resources, hero skins), the settings, the offer wall,
// achievements with their notices and the number formats, played from the start.
using System;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the game through a Play session to check the shop, the settings, the offer wall,
/// achievements and number formatting. Each test opens a fresh Play, sends it newline-separated
/// commands through Do, and then checks the returned text, the static Play.gm state or components
/// found in the scene. Purchases succeed only after StoreController.ApproveNextPurchase or
/// Stores.WebStore.ApproveNextPurchase; a click without that approval is refused. Restart is used
/// to prove that flags, counters and balances survive a reload. Header button #5 leads to the shop
/// panels and #6 to the settings, and several steps rely on reopening a tab to refresh its texts.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Server time that the sale test sets to make the gem sale appear, and then moves one day
    /// forward to end it.
    /// </summary>
    static readonly DateTime friday = new DateTime(2026, 12, 18, 12, 0, 0);

    /// <summary>
    /// Compares the button's Image colour exactly with UIManager.colorGreen, so any other colour,
    /// grey included, counts as not green.
    /// </summary>
    static bool Green(GameObject button) { return button.GetComponent<Image>().color == UIManager.colorGreen; }

    [Fact]
    public void PremiumTabShowsPricesAndABoughtUpgradeStaysPurchased()
    {
        using (Play play = new Play())
        {
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelPremiums");
            Assert.Contains("speed2xButtonDesc: \"$9.99\"", shown);
            Assert.Contains("emeralds3xButtonDesc: \"$14.99\"", shown);
            Assert.Contains("skipAdsButtonDesc: \"$5.99\"", shown);
            Assert.Contains("restorePaneliOS: hidden", shown);
            // Without this approval the click below would be refused and iapSkipAds would stay
            // false.
            StoreController.ApproveNextPurchase();
            play.Do("click IAPPanelPremiums.skipAdsButton");
            Assert.True(Play.gm.iapSkipAds);
            Assert.Contains("skipAdsButtonDesc: \"Purchased\"", play.Do("show IAPPanelPremiums"));
            // After purchase the button stays in place but is disabled, so a second click cannot
            // buy the upgrade again.
            Assert.Contains("(button disabled)", play.Do("click IAPPanelPremiums.skipAdsButton"));
            // Restart reloads the game, so the flag and the "Purchased" label must come from saved
            // state rather than from the earlier session.
            play.Restart();
            Assert.True(Play.gm.iapSkipAds);
            Assert.Contains("skipAdsButtonDesc: \"Purchased\"", play.Do("click ButtonHeaderMenu#5\nshow IAPPanelPremiums"));
        }
    }

    [Fact]
    public void RefusedPurchasesLeaveEverythingAsItWas()
    {
        using (Play play = new Play())
        {
            play.Do("click ButtonHeaderMenu#5");
            // Gem balance read before the refused clicks, so the test can check that nothing was
            // added or charged.
            int gems = Play.gm.gemsAmt;
            // No approval is queued, so both premium upgrades and the gems5 pack below are
            // refused.
            play.Do("click IAPPanelPremiums.emeralds3xButton\nclick IAPPanelPremiums.x2AdsRewardButton");
            play.Do("click IAPManagerMobile.clickedBuyProductButton gems5");
            Assert.False(Play.gm.iap3xEmeralds || Play.gm.iap2xAdRewards);
            Assert.Equal(gems, Play.gm.gemsAmt);
            string shown = play.Do("show IAPPanelPremiums");
            Assert.Contains("emeralds3xButtonDesc: \"$14.99\"", shown);
            Assert.Contains("x2AdsRewardButtonDesc: \"$9.99\"", shown);
            // A refused purchase must leave the button green, the colour it shows while still for
            // sale.
            Assert.True(Green(IAPPanelPremiumsOf().emeralds3xButton));
            play.Restart();
            Assert.False(Play.gm.iap3xEmeralds);
        }
    }

    /// <summary>
    /// FindObjectsOfType with true also searches inactive objects, so the panel is found even while
    /// its tab is closed; it throws if no such panel exists.
    /// </summary>
    static IAPPanelPremiums IAPPanelPremiumsOf() { return Object.FindObjectsOfType<IAPPanelPremiums>(true)[0]; }

    [Fact]
    public void PremiumTabOnIPhoneShowsTheRestorePanel()
    {
        // Runs as the iPhone player, where the premium tab must show the restore panel that stays
        // hidden on the default platform.
        using (Play play = new Play("IPhonePlayer"))
        {
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelPremiums");
            Assert.Contains("restorePaneliOS: shown", shown);
            Assert.Contains("mobileView: shown", shown);
        }
    }

    [Fact]
    public void WebBuildBuysThroughTheWebStoreAndLocksTheCloudSave()
    {
        // On the WebGL player the shop shows its Kong views in place of the mobile ones, and
        // purchases go through Stores.WebStore.
        using (Play play = new Play("WebGLPlayer"))
        {
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelPremiums\nshow IAPPanelGems");
            Assert.Contains("kongView: shown", shown);
            Assert.Contains("gameSpeedKong: shown", shown);
            Assert.DoesNotContain("mobileView: shown", shown);
            // This first speed purchase has no approval queued, so it is refused and the Kong buy
            // button stays shown.
            play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clicked2xIap");
            Assert.False(Play.gm.iap2xGameSpeed);
            Assert.Contains("gameSpeedIapButtonKong: shown", play.Do("show SettingsManager"));
            Stores.WebStore.ApproveNextPurchase();
            play.Do("click SettingsManager.clicked2xIap");
            Assert.True(Play.gm.iap2xGameSpeed);
            Assert.Contains("gameSpeedIapButtonKong: hidden", play.Do("show SettingsManager"));
            // Buying speed in the settings also hides the speed offer on the premium tab, so both
            // places read the same flag.
            Assert.Contains("gameSpeedKong: hidden", play.Do("click ButtonHeaderMenu#5\nshow IAPPanelPremiums"));
            play.Do("click IAPPanelPremiums.emeraldsKong");
            Assert.False(Play.gm.iap3xEmeralds);
            Stores.WebStore.ApproveNextPurchase();
            play.Do("click IAPPanelPremiums.emeraldsKong");
            Assert.True(Play.gm.iap3xEmeralds);
            // The web store's epic skins button lies over the app store's.
            Assert.Contains("(button hidden)", play.Do("click IAPPanelPremiums.clickedPreviewButton\nclick HeroSkinsPanel.epicButton"));
            Stores.WebStore.ApproveNextPurchase();
            play.Do("click HeroSkinsPanel.epicButtonKong");
            // Buying epic skins both records the purchase and switches the epic skin setting on.
            Assert.True(Play.gm.iapEpicSkins && Play.gm.settingsEpicSkins);
            // Once the web store purchases are done, the cloud save button in the settings is
            // disabled.
            Assert.Contains("(button disabled)", play.Do("click HeroSkinsPanel.clickedExitButton\nclick ButtonHeaderMenu#6\nclick InitSettingsPanel.cloudSaveButton"));
        }
    }

    [Fact]
    public void GemTabLoadsOffersAndShowsNoSaleOnOtherDays()
    {
        using (Play play = new Play())
        {
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelGems");
            // Until the offer wall has loaded, its button reads "Loading Offers" and cannot be
            // clicked.
            Assert.Contains("tjButtonText: \"Loading\\nOffers\"", shown);
            Assert.Contains("desc1: shown", shown);
            Assert.Contains("sale1: hidden", shown);
            Assert.Contains("(button disabled)", play.Do("click TapjoyManager.clickedViewOfferwallButton"));
            // Twelve seconds of play give the offer wall time to load, after which the label turns
            // to "View Offers" and the wall opens.
            play.Do("wait 12");
            Assert.Contains("tjButtonText: \"View\\nOffers\"", play.Do("show IAPPanelGems"));
            Assert.Contains("[offer wall] Offerwall shown", play.Do("click TapjoyManager.clickedViewOfferwallButton"));
            StoreController.ApproveNextPurchase();
            int gems = Play.gm.gemsAmt;
            // On a day without a sale the gems1 pack adds 200 gems.
            play.Do("click IAPManagerMobile.clickedBuyProductButton gems1");
            Assert.Equal(gems + 200, Play.gm.gemsAmt);
        }
    }

    [Fact]
    public void FridaySaleOnlyWhileConnectedAndDoublesGemPacks()
    {
        using (Play play = new Play())
        {
            // Setting the server time before opening the tab makes the gem panel render its sale
            // labels in place of the normal descriptions.
            Play.gm.currServerTime = friday;
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelGems");
            Assert.Contains("sale5: shown", shown);
            Assert.Contains("desc5: hidden", shown);
            StoreController.ApproveNextPurchase();
            int gems = Play.gm.gemsAmt;
            // With the sale on, gems2 adds 2200 gems; the step after the sale ends adds 3300 -
            // 2200 = 1100, so the sale doubles the pack.
            play.Do("click IAPManagerMobile.clickedBuyProductButton gems2");
            Assert.Equal(gems + 2200, Play.gm.gemsAmt);
            // The day ends while the tab stays open: the sale ends with it.
            Play.gm.currServerTime = friday.AddDays(1);
            // Waiting three seconds lets the open panel notice the new day and hide the sale
            // without the tab being reopened.
            shown = play.Do("wait 3\nshow IAPPanelGems");
            Assert.Contains("sale5: hidden", shown);
            StoreController.ApproveNextPurchase();
            play.Do("click IAPManagerMobile.clickedBuyProductButton gems2");
            Assert.Equal(gems + 3300, Play.gm.gemsAmt);
        }
        // An offline session gets no sale even on the sale day, so gems1 adds the plain 200.
        using (Play play = new Play(offline: true))
        {
            Play.gm.currServerTime = friday;
            string shown = play.Do("click ButtonHeaderMenu#5\nshow IAPPanelGems");
            Assert.Contains("sale1: hidden", shown);
            Assert.Contains("desc1: shown", shown);
            StoreController.ApproveNextPurchase();
            int gems = Play.gm.gemsAmt;
            play.Do("click IAPManagerMobile.clickedBuyProductButton gems1");
            Assert.Equal(gems + 200, Play.gm.gemsAmt);
        }
    }

    [Fact]
    public void SpeedBoughtInTheSettingsDoublesTheGameSpeed()
    {
        using (Play play = new Play())
        {
            // The first click has no approval, so the speed stays off and Time.timeScale stays at
            // 1.
            play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clicked2xIap");
            Assert.False(Play.gm.iap2xGameSpeed);
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("gameSpeedIapButtonMobile: shown", play.Do("show SettingsManager"));
            StoreController.ApproveNextPurchase();
            play.Do("click SettingsManager.clicked2xIap");
            Assert.True(Play.gm.iap2xGameSpeed && Play.gm.settings2xGameSpeed);
            // The bought speed is switched on at once, doubling Time.timeScale.
            Assert.Equal(2f, Time.timeScale);
            string shown = play.Do("show SettingsManager");
            Assert.Contains("gameSpeedIapButtonMobile: hidden", shown);
            Assert.Contains("gameSpeedCheck: shown", shown);
            // The check-mark toggle only switches the setting: timeScale returns to 1 while the
            // purchase flag stays true across the restart.
            Assert.Contains("gameSpeedCheck: hidden", play.Do("click SettingsManager.clickedSettingGameSpeed\nshow SettingsManager"));
            Assert.Equal(1f, Time.timeScale);
            play.Restart();
            Assert.True(Play.gm.iap2xGameSpeed);
        }
    }

    [Fact]
    public void BoostPricesRisePerTripleAndGreyOutWhenGemsAreShort()
    {
        using (Play play = new Play())
        {
            // 600 gems cover the first 500-gem boost and leave 100, too few for the next one at
            // 550 or for the combo boost.
            Play.gm.gemsAmt = 600;
            play.Do("click ButtonHeaderMenu#5");
            IAPPanelBoosts boosts = Object.FindObjectsOfType<IAPPanelBoosts>(true)[0];
            Assert.Equal("500", boosts.x3DpsHpButtonCost.text);
            Assert.True(Green(boosts.x3DpsHpButton));
            Assert.Contains("(button disabled)", play.Do("click IAPPanelBoosts.clicked3xComboButton"));
            play.Do("click IAPPanelBoosts.clicked3xDpsHpButton");
            Assert.Equal(100, Play.gm.gemsAmt);
            Assert.Equal(3, Play.gm.iap3xDpsHpBonus);
            // Each DPS/HP boost raises its price by 50 (500 to 550), and the first boost gives a
            // bonus of x3.
            Assert.Equal("550", boosts.x3DpsHpButtonCost.text);
            Assert.Equal("Boosts: 1 / Bonus: x3", boosts.x3DpsHpTotals.text);
            Assert.False(Green(boosts.x3DpsHpButton));
            Assert.Contains("(button disabled)", play.Do("click IAPPanelBoosts.clicked3xDpsHpButton"));
            // A combo boost counts for all three and costs 125 more each time.
            Play.gm.gemsAmt = 1250;
            // The short wait lets the panel refresh its buttons for the new balance before the
            // click.
            play.Do("wait 0.1\nclick IAPPanelBoosts.clicked3xComboButton");
            Assert.Equal(0, Play.gm.gemsAmt);
            Assert.Equal("1375", boosts.x3ComboButtonCost.text);
            // The combo counts as a second DPS/HP boost, so that bonus grows from x3 to x3·x3 =
            // x9, while gold, boosted only by the combo, shows x3.
            Assert.Equal("Boosts: 2 / Bonus: x9", boosts.x3DpsHpTotals.text);
            Assert.Equal("Boosts: 1 / Bonus: x3", boosts.x3GoldTotals.text);
            play.Restart();
            Assert.Equal(3, Play.gm.iap3xComboBonus);
        }
    }

    [Fact]
    public void ResourcePacksGiveTheAmountsShown()
    {
        using (Play play = new Play())
        {
            // From 1000 gems, the blueprint and skill point packs together cost 975, leaving 25,
            // too few for the 5k gold pack.
            Play.gm.gemsAmt = 1000;
            play.Do("click ButtonHeaderMenu#5");
            IAPPanelResources res = Object.FindObjectsOfType<IAPPanelResources>(true)[0];
            // The labels are read before buying, so the test checks that the amounts granted match
            // the text the player saw.
            string bp = res.blueprint3xAmt.text, sp = res.skillpoint15xAmt.text;
            play.Do("click IAPPanelResources.clicked3xBlueprintsButton\nclick IAPPanelResources.clicked15xSkillpointsButton");
            Assert.Equal(25, Play.gm.gemsAmt);
            Assert.Equal(bp, "+" + Play.gm.bpAmt);
            Assert.Equal(sp, "+" + Play.gm.spAmt);
            Assert.Contains("(button disabled)", play.Do("click IAPPanelResources.clicked5kGoldButton"));
        }
    }

    [Fact]
    public void EmeraldPacksTripleWithThe3xEmeraldsUpgrade()
    {
        using (Play play = new Play())
        {
            // 900 gems are enough for the 25-emerald pack, which gives exactly 25 without the
            // upgrade.
            Play.gm.gemsAmt = 900;
            play.Do("click ButtonHeaderMenu#5\nclick IAPPanelResources.clicked25xEmeraldsButton");
            Assert.Equal(25, Play.gm.medAmt);
            StoreController.ApproveNextPurchase();
            play.Do("click IAPPanelPremiums.emeralds3xButton");
            Assert.True(Play.gm.iap3xEmeralds);
            // Switching to the settings and back re-renders the shop, so the emerald labels pick
            // up the 3x upgrade.
            play.Do("click ButtonHeaderMenu#6\nclick ButtonHeaderMenu#5");
            IAPPanelResources res = Object.FindObjectsOfType<IAPPanelResources>(true)[0];
            Assert.Equal("+375", res.emerald125xText.text);
            Assert.Equal("+75", res.emerald25xText.text);
            play.Do("click IAPPanelResources.clicked25xEmeraldsButton");
            // The second pack now gives 75, so the total is 25 + 75 = 100.
            Assert.Equal(100, Play.gm.medAmt);
        }
    }

    [Fact]
    public void RareSkinsForGemsSwitchEveryHero()
    {
        using (Play play = new Play())
        {
            // At the starting balance the rare skins button is disabled.
            Assert.Contains("(button disabled)", play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedPreviewButton\nclick HeroSkinsPanel.clickedBuyRare"));
            play.Do("click HeroSkinsPanel.clickedExitButton");
            // Rare skins cost 1500 gems, so 1600 leaves 100.
            Play.gm.gemsAmt = 1600;
            play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedPreviewButton\nclick HeroSkinsPanel.clickedBuyRare");
            Assert.Equal(100, Play.gm.gemsAmt);
            Assert.True(Play.gm.iapRareSkins && Play.gm.settingsRareSkins);
            HeroManager hm = HeroManager.Instance;
            // Rare skins turn on every object in skinList2 and turn off every object in skinList1.
            Assert.All(hm.skinList2, s => Assert.True(s.activeSelf));
            Assert.All(hm.skinList1, s => Assert.False(s.activeSelf));
            Assert.Contains("rareButton: hidden", play.Do("show HeroSkinsPanel"));
            Assert.Contains("rareSkinsCheck: shown", play.Do("click ButtonHeaderMenu#6\nshow SettingsManager"));
            // Epic skins are bought in the app store and take the rare ones' place.
            StoreController.ApproveNextPurchase();
            // Buying epic skins turns the rare skin setting off, so skinList3 is shown and
            // skinList2 is hidden.
            play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedPreviewButton\nclick HeroSkinsPanel.epicButton");
            Assert.True(Play.gm.iapEpicSkins && Play.gm.settingsEpicSkins && !Play.gm.settingsRareSkins);
            Assert.All(hm.skinList3, s => Assert.True(s.activeSelf));
            Assert.All(hm.skinList2, s => Assert.False(s.activeSelf));
        }
    }

    [Fact]
    public void SettingsCheckMarksFollowTheirFlagsAndSoundAndMusicSwitch()
    {
        using (Play play = new Play())
        {
            play.Do("click ButtonHeaderMenu#6");
            // Each entry pairs the settings click suffix with the name of its check mark, split on
            // '|'.
            string[] toggles = { "SettingParticleEffects|particlesCheck", "HpManaBars|barsCheck", "SettingCombatTexts|textCheck", "SettingScientific|scientificCheck" };
            foreach (string t in toggles)
            {
                string[] p = t.Split('|');
                // The starting state is read before the click, so the test only requires the click
                // to flip it and does not fix a default.
                string before = play.Do("show SettingsManager").Contains(p[1] + ": shown") ? "shown" : "hidden";
                string after = before == "shown" ? "hidden" : "shown";
                Assert.Contains(p[1] + ": " + after, play.Do("click SettingsManager.clicked" + p[0] + "\nshow SettingsManager"));
            }
            // After one flip each, the three display effects are off and scientific notation is
            // on, so those effects started on and scientific notation started off.
            Assert.False(Play.gm.settingsParticleEffects || Play.gm.settingsHpManaBars || Play.gm.settingsCombatTexts);
            Assert.True(Play.gm.settingScientificNotation);

            // Clicking the music setting stops the music, and the next 130 seconds of play log no
            // song.
            string shown = play.Do("click SettingsManager.clickedSettingBgMusic\nshow SettingsManager\nshow MusicManager");
            Assert.Contains("musicCheck: hidden", shown);
            Assert.Contains("Currently playing:\\nNothing...", shown);
            Assert.DoesNotContain("[sound] Song", play.Do("wait 130"));
            // The next-song button switches the music back on and plays song settingsOnSongNum +
            // 1, so song numbers are shown counting from 1.
            shown = play.Do("click SettingsManager.clickedNextMusicButton\nshow SettingsManager\nshow MusicManager");
            Assert.Contains("musicCheck: shown", shown);
            Assert.Contains("Currently playing:\\nSong " + (Play.gm.settingsOnSongNum + 1), shown);
            Assert.Contains("[sound] Song " + (Play.gm.settingsOnSongNum + 1), shown);

            Assert.Contains("[sound]", play.Do("wait 10"));
            Assert.Contains("soundCheck: hidden", play.Do("click SettingsManager.clickedSettingSoundFx\nshow SettingsManager"));
            // With sound effects off, 20 seconds of play log no death sound, though sounds were
            // logged before.
            Assert.DoesNotContain("[sound] death", play.Do("wait 20"));
        }
    }

    [Fact]
    public void OfferWallCreditBecomesGemsOnceAndIsSavedToTheCloud()
    {
        using (Play play = new Play())
        {
            // The 11-second wait lets the offer wall connect and load the starting balance before
            // the gem tab opens.
            play.Do("wait 11\nclick ButtonHeaderMenu#5\nwait 3");
            Assert.True(Tapjoy.IsConnected && TapjoyManager.Instance.loadedInitBalance);
            Assert.True(TapjoyManager.Instance.tjWall.IsContentReady());
            play.Do("click TapjoyManager.clickedViewOfferwallButton");
            int gems = Play.gm.gemsAmt;
            // Only the log written after this point is searched, so an earlier cloud save cannot
            // satisfy the check.
            int start = play.Log.Length;
            Tapjoy.CreditCurrency(70);
            Assert.Equal(gems + 70, Play.gm.gemsAmt);
            Assert.Contains("saved to the cloud", play.Log.Substring(start));
            // A further 65 seconds, then a restart, must not add the 70 again: the credit turns
            // into gems only once.
            play.Do("wait 65");
            Assert.Equal(gems + 70, Play.gm.gemsAmt);
            play.Restart();
            Assert.Equal(gems + 70, Play.gm.gemsAmt);
        }
    }

    [Fact]
    public void AchievementCompletesWithANoticeThatExpiresAfter15Seconds()
    {
        using (Play play = new Play())
        {
            // 15 skill points pay for the five upgrades below; the first four leave no notice and
            // the fifth completes the "bought 5" tier.
            Play.gm.spAmt = 15;
            int gems = Play.gm.gemsAmt;
            play.Do("click ButtonHeaderMenu#3\nclick SkillTreeManager.clickedSkillButton SkillTreeSkill#1");
            for (int i = 0; i < 4; i++) play.Do("click SkillTreeManager.clickedUpgradeButton");
            Assert.Empty(NotificationsMenu.Instance.notifList);
            play.Do("click SkillTreeManager.clickedUpgradeButton");
            GameObject shown = Assert.Single(NotificationsMenu.Instance.notifList);
            Notification notif = shown.GetComponent<Notification>();
            Assert.Equal("Skill levels bought: 5", notif.descText.text);
            Assert.Equal("+10", notif.amtText.text);
            // Completing the tier adds the 10 gems shown on the notice.
            Assert.Equal(gems + 10, Play.gm.gemsAmt);
            play.Do("wait 14");
            Assert.Single(NotificationsMenu.Instance.notifList);
            // The notice is still shown at 14 seconds and gone at 15.1, so it lasts 15 seconds.
            play.Do("wait 1.1");
            Assert.Empty(NotificationsMenu.Instance.notifList);
            // Unity's == treats a destroyed object as null, so this checks that the notice object
            // was destroyed and not merely hidden.
            Assert.True(shown == null);
            play.Restart();
            // After reloading, achievement 13 keeps its count of 5 and now aims at the next goal
            // of 10.
            Assert.Equal(5, AchievementManager.Instance.listAch[13].currAmt);
            Assert.Equal(10, AchievementManager.Instance.listAch[13].goal);
        }
    }

    [Fact]
    public void NumbersShowShortOrScientificByTheSetting()
    {
        using (Play play = new Play())
        {
            UIManager ui = UIManager.Instance;
            Assert.Equal("999", ui.convertNumberFormat("999"));
            Assert.Equal("1.00K", ui.convertNumberFormat("1000"));
            // Digits after the second decimal are dropped, not rounded: 1999 gives 1.99K and
            // 12345678 gives 12.34M.
            Assert.Equal("1.99K", ui.convertNumberFormat("1999"));
            Assert.Equal("12.34M", ui.convertNumberFormat("12345678"));
            Assert.Equal("123.45B", ui.convertNumberFormat("123456789012"));
            Assert.Equal("1.00T", ui.convertNumberFormat("1000000000000"));
            // Above T the suffixes continue with letter pairs, starting at aa for 10^15.
            Assert.Equal("1.00aa", ui.convertNumberFormat("1000000000000000"));
            Assert.Equal("-1.50K", ui.convertNumberFormat("-1500"));
            // Formats the number 1234 with digit grouping first, so the converter must also read
            // grouped input.
            Assert.Equal("1.23K", ui.convertNumberFormat((1234.0).ToString("n0")));
            IAPPanelResources res = Object.FindObjectsOfType<IAPPanelResources>(true)[0];
            play.Do("click ButtonHeaderMenu#5");
            Assert.Equal("+5.00K", res.gold5kAmt.text);
            play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedSettingScientific\nclick ButtonHeaderMenu#5");
            // With scientific notation on, 5000 is shown as 5.00e3, while numbers under 1000 are
            // shown unchanged.
            Assert.Equal("+5.00e3", res.gold5kAmt.text);
            Assert.Equal("1.23e7", ui.convertNumberFormat("12345678"));
            Assert.Equal("999", ui.convertNumberFormat("999"));
        }
    }

    [Fact]
    public void ButtonColoursFollowTheColourName()
    {
        using (Play play = new Play())
        {
            GameObject b = IAPPanelPremiumsOf().speed2xButton;
            // Only colour names are passed; the third argument given with "green" must not change
            // the colour set.
            UIManager.Instance.changeButtonColorV2(b, "yellow");
            Assert.Equal(UIManager.colorYellow, b.GetComponent<Image>().color);
            UIManager.Instance.changeButtonColorV2(b, "green", true);
            Assert.Equal(UIManager.colorGreen, b.GetComponent<Image>().color);
            UIManager.Instance.changeButtonColorV2(b, "grey");
            Color grey = b.GetComponent<Image>().color;
            // Grey is checked only as neither green nor yellow and with equal red, green and blue
            // channels, not as one exact colour.
            Assert.True(grey != UIManager.colorGreen && grey != UIManager.colorYellow && grey.r == grey.g && grey.g == grey.b);
        }
    }
}
