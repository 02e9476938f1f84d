// Does the game's part for the mod: loads the module, starts a campaign and fires caravan sales.
// Usage: Example.exe <module folder> <value of each item sold>...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

class Program
{
    static void Main(string[] args)
    {
        //load the submodule named in the module's SubModule.xml
        XElement subModule = XDocument.Load(Path.Combine(args[0], "SubModule.xml")).Descendants("SubModule").First();
        string dllName = subModule.Element("DLLName").Attribute("value").Value;
        Assembly assembly = Assembly.LoadFrom(Path.Combine(args[0], "bin", "Win64_Shipping_Client", dllName));
        Type subModuleType = assembly.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value);
        MBSubModuleBase module = (MBSubModuleBase)Activator.CreateInstance(subModuleType);
        module.OnBeforeInitialModuleScreenSetAsRoot();

        //start a campaign game
        Hero.MainHero = new Hero { Name = "Player", Clan = new Clan() };
        CampaignGameStarter starter = new CampaignGameStarter();
        module.OnGameStart(new Game(new Campaign()), starter);
        foreach (CampaignBehaviorBase behavior in starter.Behaviors)
            behavior.RegisterEvents();

        //one sale by a caravan of the player's clan, one by a caravan of another clan
        List<(ItemObject, int)> soldItems = args.Skip(1).Select(value => (new ItemObject { Value = int.Parse(value) }, 1)).ToList();
        Hero ownLeader = new Hero { Name = "Own caravan leader", Clan = Hero.MainHero.Clan };
        Hero otherLeader = new Hero { Name = "Other caravan leader", Clan = new Clan() };
        foreach (Hero leader in new[] { ownLeader, otherLeader })
            CampaignEvents.OnCaravanTransactionCompletedEvent.Invoke(new MobileParty { IsCaravan = true, LeaderHero = leader }, new Town(), soldItems);
        foreach (Hero hero in new[] { ownLeader, otherLeader, Hero.MainHero })
            Console.WriteLine(hero.Name + ": " + hero.GetSkillXp(DefaultSkills.Trade) + " trade XP");
    }
}
