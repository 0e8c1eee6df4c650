/*
 * Checks that player progress in RPUserManager survives a restart. Each test loads the save
 * through LoadSave, changes values, saves them through RPPlayerPrefs and runs a frame, then calls
 * Restart and LoadSave again and reads the values back. Other tests cover hearts refilling over
 * time with a pending push, dates read under another locale and the daily clear-count reset.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ProgressTests : TestEngine
{
    [Fact]
    public void NewPlayerDefaultsAndSavedProgressComeBackAtTheNextStart()
    {
        LoadSave();
        RPUserManager user = GSingletonMono<RPUserManager>.Inst;
        RPPlayerPrefs prefs = GSingletonMono<RPPlayerPrefs>.Inst;
        Assert.True(user.isInit);
        Assert.Equal(30, user.gold);
        Assert.Equal(3, user.heart);
        Assert.Equal(-1, user.nStageIDNow);
        Assert.Equal(0, user.GetItemAmount(RPCSVItem.E_ITEM.Hammer));
        Assert.Equal(RPConfig.PLAYER_FOOT_COUNT, user.PlayerFootCount);

        user.gold = 123;
        prefs.SaveGold();
        user.heart = 1;
        prefs.SaveHeart();
        // Two updates of 2 and 1 hammers are expected to add up to 3 after the reload.
        user.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
        user.UpdateItem(RPCSVItem.E_ITEM.Hammer, 1, true);
        prefs.SaveItem(RPCSVItem.E_ITEM.Hammer);
        // Of the two normal scores for stage 1, the higher one (500) should stay. The reward score
        // of 700 is read back under map ID 10001, which the quest table gives as level 1's reward
        // map.
        user.SetScore(1, false, 500);
        user.SetScore(1, false, 300);
        user.SetScore(1, true, 700);
        prefs.SaveScore();
        user.nStageIDNow = 2;
        prefs.SaveStageIdNow();
        user.nStageIDNext = 3;
        prefs.SaveStageIDNext();
        user.myLanguage = "KO";
        prefs.SaveLang();
        EngineHost.Frame();

        Restart();
        LoadSave();
        user = GSingletonMono<RPUserManager>.Inst;
        Assert.Equal(123, user.gold);
        Assert.Equal(1, user.heart);
        Assert.Equal(3, user.GetItemAmount(RPCSVItem.E_ITEM.Hammer));
        Assert.Equal(500, user.GetScore(1, false));
        Assert.Equal(700, user.GetScore(10001));
        Assert.Equal(2, user.nStageIDNow);
        Assert.Equal(3, user.nStageIDNext);
        Assert.Equal("KO", user.myLanguage);
    }

    [Fact]
    public void HeartsComeBackOverTimeUpToTheMaximumWithAPushForTheNext()
    {
        LoadSave();
        RPUserManager user = GSingletonMono<RPUserManager>.Inst;
        GVBNotificationManager push = GSingletonMono<GVBNotificationManager>.Inst;

        user.heart = 0;
        Assert.Single(push.dicNotification);

        // Going 1300 seconds back is expected to give one heart with about 100 seconds carried
        // over, which implies a charge interval of 1200 seconds.
        user.dtCharge = DateTime.UtcNow.AddSeconds(-1300);
        EngineHost.Frame();
        Assert.Equal(1, user.heart);
        Assert.InRange(DateTime.UtcNow.Subtract(user.dtCharge).TotalSeconds, 99, 101);
        Assert.Single(push.dicNotification);

        // 10000 seconds covers more than the cap, so hearts stop at 3 and no push is left pending.
        user.dtCharge = DateTime.UtcNow.AddSeconds(-10000);
        EngineHost.Frame();
        Assert.Equal(3, user.heart);
        Assert.Empty(push.dicNotification);

        EngineHost.Frame();
        Restart();
        LoadSave();
        Assert.Equal(3, GSingletonMono<RPUserManager>.Inst.heart);
    }

    [Fact]
    public void SavedDatesComeBackUnderAnotherLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The charge date is written under en-US and read under de-DE, whose date order and
            // separators differ, so the test fails if the save format follows the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            LoadSave();
            DateTime dtCharge = new DateTime(2026, 1, 25, 10, 0, 0);
            GSingletonMono<RPUserManager>.Inst.dtCharge = dtCharge;
            GSingletonMono<RPPlayerPrefs>.Inst.SaveCharge();
            EngineHost.Frame();

            Restart();
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            LoadSave();
            Assert.Equal(dtCharge, GSingletonMono<RPUserManager>.Inst.dtCharge);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DailyClearCountIsResetOnANewDay()
    {
        // Seeds the save with today's login time in invariant format, so LoadSave sees the same
        // day and keeps the count.
        GCryptPlayerPrefs.SetString("login", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        GCryptPlayerPrefs.SetInt("dailyLvClearCount", 5);
        LoadSave();
        RPUserManager user = GSingletonMono<RPUserManager>.Inst;
        Assert.Equal(5, user.dayClearLvCount);
        Assert.False(user.isLvCountReset);

        // Moving the login back one day is expected to make the next frame reset the count to 0
        // and write that 0 back to the prefs.
        user.dtLogin = DateTime.Now.AddDays(-1);
        EngineHost.Frame();
        Assert.Equal(0, user.dayClearLvCount);
        Assert.True(user.isLvCountReset);
        Assert.Equal(0, GCryptPlayerPrefs.GetInt("dailyLvClearCount", -1));
    }
}
