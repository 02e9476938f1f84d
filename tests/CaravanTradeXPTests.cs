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
    static CampaignGameStarter starter = new CampaignGameStarter();

    static CaravanTradeXPTests()
    {
        //the event is static, so the behavior is registered once for the whole run
        new SubModule().OnGameStart(new Game(new Campaign()), starter);
        foreach (CampaignBehaviorBase behavior in starter.Behaviors)
            behavior.RegisterEvents();
    }

    //writes the config, then returns what the action showed in the message log
    static string run(string config, Action action)
    {
        File.WriteAllText(configPath, config);
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        action();
        return log.ToString();
    }

    [Fact]
    public void startCheckShowsReadyWithGoodConfig()
    {
        string log = run("tradeSellPercentage=0.3", () => new SubModule().OnBeforeInitialModuleScreenSetAsRoot());
        Assert.Contains("CTXP is ready to go !", log);
    }

    [Fact]
    public void campaignGameStartAddsCaravanTradeXP()
    {
        Assert.IsType<CaravanTradeXP>(Assert.Single(starter.Behaviors));
    }

    [Fact]
    public void saleOfPlayersClanGivesLeaderAndPlayerXP()
    {
        Clan clan = new Clan();
        Hero.MainHero = new Hero { Name = "Player", Clan = clan };
        Hero leader = new Hero { Name = "Leader", Clan = clan };
        List<(ItemObject, int)> soldItems = new List<(ItemObject, int)> { (new ItemObject { Value = 400 }, 1), (new ItemObject { Value = 600 }, 1) };
        string log = run("tradeSellPercentage=0.5", () =>
            CampaignEvents.OnCaravanTransactionCompletedEvent.Invoke(new MobileParty { IsCaravan = true, LeaderHero = leader }, new Town(), soldItems));
        Assert.Equal(500f, leader.GetSkillXp(DefaultSkills.Trade));
        Assert.Equal(500f, Hero.MainHero.GetSkillXp(DefaultSkills.Trade));
        Assert.Contains("Leader grants Player 500 trade XP.", log);
    }

    [Fact]
    public void configReadsShareAfterComment()
    {
        ConfigurationManager cfg_manager = new ConfigurationManager();
        run("# share\ntradeSellPercentage=0.25\n", () => Assert.True(cfg_manager.gatherConfigurationData()));
        Assert.Equal(0.25f, cfg_manager.CARAVAN_PERCENTAGE);
    }
}
