// Stand-in for the game's TaleWorlds assemblies: only the members that the mod, the example and the
// tests call, so that the mod builds and runs without the game. It is not the game.
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace TaleWorlds.Core
{
    public class InformationMessage
    {
        public string Information;
        public InformationMessage(string information) { Information = information; }
    }

    public static class InformationManager
    {
        //the game's on-screen message log, one line a message
        public static void DisplayMessage(InformationMessage message)
        {
            // This stub writes the message to standard output, which the tests capture with
            // Console.SetOut; the game shows it in its on-screen log instead.
            Console.WriteLine(message.Information);
        }
    }

    public class ItemObject { public int Value { get; set; } }
    public class SkillObject { }
    public static class DefaultSkills { public static readonly SkillObject Trade = new SkillObject(); }
    public class GameType { }
    public interface IGameStarter { }

    public class Game
    {
        public GameType GameType { get; }
        public Game(GameType gameType) { GameType = gameType; }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public class Campaign : GameType { }
    public class Clan { }
    public class Town { }
    public interface IDataStore { }

    public class Hero
    {
        public static Hero MainHero { get; set; }
        public string Name { get; set; }
        public Clan Clan { get; set; }
        Dictionary<SkillObject, float> skillXp = new Dictionary<SkillObject, float>();

        public void AddSkillXp(SkillObject skill, float xp)
        {
            skillXp[skill] = GetSkillXp(skill) + xp;
        }

        public float GetSkillXp(SkillObject skill)
        {
            float xp;
            return skillXp.TryGetValue(skill, out xp) ? xp : 0f;
        }
    }

    public class MobileParty
    {
        public bool IsCaravan { get; set; }
        public Hero LeaderHero { get; set; }
    }

    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();
        public abstract void SyncData(IDataStore dataStore);
    }

    public class CampaignGameStarter : IGameStarter
    {
        public List<CampaignBehaviorBase> Behaviors = new List<CampaignBehaviorBase>();
        public void AddBehavior(CampaignBehaviorBase behavior) { Behaviors.Add(behavior); }
    }

    public class CampaignEvent<T1, T2, T3>
    {
        List<Action<T1, T2, T3>> listeners = new List<Action<T1, T2, T3>>();
        /// <summary>
        /// The owner argument is ignored in this stub; in the game it records who owns the listener
        /// so that owner's listeners can be cleared later.
        /// </summary>
        public void AddNonSerializedListener(object owner, Action<T1, T2, T3> listener) { listeners.Add(listener); }

        //calls every listener in the order they were added
        public void Invoke(T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Action<T1, T2, T3> listener in listeners) listener(arg1, arg2, arg3);
        }
    }

    public static class CampaignEvents
    {
        public static readonly CampaignEvent<MobileParty, Town, List<(ItemObject, int)>> OnCaravanTransactionCompletedEvent =
            new CampaignEvent<MobileParty, Town, List<(ItemObject, int)>>();
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnBeforeInitialModuleScreenSetAsRoot() { }
        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarterObject) { }
    }
}
