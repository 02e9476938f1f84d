/*
 * Exercises the CaravansTradeXP mod against the TaleWorlds stubs with xUnit. A static constructor
 * starts one campaign game through SubModule and registers its behaviors on the static caravan
 * event, so every sale test reaches the same listener. The helper run writes or deletes
 * CTXP.config and then returns the console output, which is where the stub's message log goes. The
 * helpers gather and sell build on run to check the config reader and the XP given for each sale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CaravansTradeXP;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using Xunit;

// All tests write the one CTXP.config, so they stay in one class and never run in parallel.
public class CaravanTradeXPTests
{
    //ConfigurationManager reads CTXP.config two folders above the loaded DLL
    static string configPath = Path.Combine(Path.GetDirectoryName(typeof(SubModule).Assembly.Location), "..", "..", "CTXP.config");
    /// <summary>
    /// The static constructor fills this once, and the game-start test expects exactly one behavior
    /// in it.
    /// </summary>
    static CampaignGameStarter starter = new CampaignGameStarter();

    static CaravanTradeXPTests()
    {
        //the event is static, so the behavior is registered once for the whole run
        new SubModule().OnGameStart(new Game(new Campaign()), starter);
        foreach (CampaignBehaviorBase behavior in starter.Behaviors)
            behavior.RegisterEvents();
    }

    //writes the config (none for null), then returns what the action showed in the message log
    static string run(string config, Action action)
    {
        // Deleting the file gives the missing-file case; File.Delete does not throw when the file
        // is already absent.
        if (config == null) File.Delete(configPath);
        else File.WriteAllText(configPath, config);
        StringWriter log = new StringWriter();
        // Output is redirected just before the action, so log holds only what this action printed
        // through DisplayMessage.
        Console.SetOut(log);
        action();
        return log.ToString();
    }

    //gathers the settings from the config, checks the status and share, and returns the log
    static string gather(string config, bool status, float share)
    {
        ConfigurationManager cfg_manager = new ConfigurationManager();
        string log = run(config, () => Assert.Equal(status, cfg_manager.gatherConfigurationData()));
        // This is checked after the read, so a failed read must leave CARAVAN_PERCENTAGE at the
        // expected fallback value.
        Assert.Equal(share, cfg_manager.CARAVAN_PERCENTAGE);
        return log;
    }

    //sells items worth 1000 with a share of 0.5
    static string sell(MobileParty seller)
    {
        // The total value is 400 + 300 × 2 = 1000, and half of that gives the 500 XP the sale
        // tests expect.
        List<(ItemObject, int)> soldItems = new List<(ItemObject, int)> { (new ItemObject { Value = 400 }, 1), (new ItemObject { Value = 300 }, 2) };
        return run("tradeSellPercentage=0.5", () => CampaignEvents.OnCaravanTransactionCompletedEvent.Invoke(seller, new Town(), soldItems));
    }

    [Fact]
    public void startCheckTellsWhetherConfigIsUsable()
    {
        Assert.Contains("CTXP is ready to go !", run("tradeSellPercentage=0.3", () => new SubModule().OnBeforeInitialModuleScreenSetAsRoot()));
        Assert.Contains("CTXP configuration file is missing or broken. Please check your installation.", run(null, () => new SubModule().OnBeforeInitialModuleScreenSetAsRoot()));
    }

    [Fact]
    public void gameStartAddsCaravanTradeXPToCampaignOnly()
    {
        Assert.IsType<CaravanTradeXP>(Assert.Single(starter.Behaviors));
        CampaignGameStarter otherStarter = new CampaignGameStarter();
        // A plain GameType is not a Campaign, so no behavior may be added.
        new SubModule().OnGameStart(new Game(new GameType()), otherStarter);
        Assert.Empty(otherStarter.Behaviors);
    }

    [Fact]
    public void saleOfPlayersClanGivesLeaderAndPlayerXP()
    {
        Clan clan = new Clan();
        Hero.MainHero = new Hero { Name = "Player", Clan = clan };
        Hero leader = new Hero { Name = "Leader", Clan = clan };
        string log = sell(new MobileParty { IsCaravan = true, LeaderHero = leader });
        Assert.Equal(500f, leader.GetSkillXp(DefaultSkills.Trade));
        Assert.Equal(500f, Hero.MainHero.GetSkillXp(DefaultSkills.Trade));
        Assert.Contains("Leader grants Player 500 trade XP.", log);
    }

    [Fact]
    public void saleGivesPlayerNoXPFromOtherClanAndNoneWithoutLeaderOrCaravan()
    {
        Hero.MainHero = new Hero { Name = "Player", Clan = new Clan() };
        Hero otherLeader = new Hero { Clan = new Clan() };
        Hero ownLeader = new Hero { Clan = Hero.MainHero.Clan };
        // An empty log shows that nothing is announced when the player gets no XP.
        Assert.Equal("", sell(new MobileParty { IsCaravan = true, LeaderHero = otherLeader }));
        sell(new MobileParty { IsCaravan = true });
        sell(new MobileParty { LeaderHero = ownLeader });
        // The leader from another clan still earns his own 500 XP; only the player's share depends
        // on sharing a clan.
        Assert.Equal(500f, otherLeader.GetSkillXp(DefaultSkills.Trade));
        Assert.Equal(0f, ownLeader.GetSkillXp(DefaultSkills.Trade));
        Assert.Equal(0f, Hero.MainHero.GetSkillXp(DefaultSkills.Trade));
    }

    [Fact]
    public void configReadsShareAfterComment()
    {
        gather("# share\ntradeSellPercentage=0.25\n", true, 0.25f);
    }

    [Fact]
    public void configFallsBackToDefaultWhenMissingOrBroken()
    {
        // A missing file makes the read fail, logs an error and keeps the default share of 0.3.
        Assert.Contains("ERROR > Config file not found.", gather(null, false, 0.3f));
        gather("share=2", false, 0.3f);
        gather("tradeSellPercentage=lots", false, 0.3f);
    }

    [Fact]
    public void configClampsShareAndSkipsShortAndCommentLines()
    {
        // "#x=1" is skipped as a comment and "=" as too short; 60 is expected to come back as 50,
        // and -1 as 0.
        gather("#x=1\n=\ntradeSellPercentage=60", true, 50f);
        gather("tradeSellPercentage=-1", true, 0f);
    }
}
