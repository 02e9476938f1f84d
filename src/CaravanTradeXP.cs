using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace CaravansTradeXP
{
    /// <summary>
    /// Gives trade XP when a caravan completes a sale in a town.
    /// </summary>
    class CaravanTradeXP : CampaignBehaviorBase
    {
        //function every campaign behavior use (part of the normal structure)
        public override void SyncData(IDataStore dataStore)
        { }

        public override void RegisterEvents()
        {
            //register an event that call function addXPOnCaravanSell
            CampaignEvents.OnCaravanTransactionCompletedEvent.AddNonSerializedListener(this, this.addXPOnCaravanSell);
        }



        private void addXPOnCaravanSell(TaleWorlds.CampaignSystem.MobileParty seller, TaleWorlds.CampaignSystem.Town town, List<(ItemObject, int)> soldItems)
        {
            // Only caravan parties count, since the event can report other sellers.
            if (seller.IsCaravan)
            {
                
                int totalPrice = 0;  
                foreach ((ItemObject, int) itemStack in soldItems)
                {
                    // Each entry adds one item's Value times the number of units sold.
                    totalPrice = totalPrice + itemStack.Item1.Value * itemStack.Item2;
                }
                // Caravans without a leader grant no XP to anyone.
                if(seller.LeaderHero != null)
                {
                    
                    //Reading configuration data
                    ConfigurationManager cfg_manager = new ConfigurationManager();
                    // Settings are read again on every sale, so edits to the file apply without
                    // restarting.
                    cfg_manager.gatherConfigurationData();

                    float sell_percent = cfg_manager.CARAVAN_PERCENTAGE;
                    // Worked example: goods totalling 1000 with a share of 0.3 give 300 trade XP,
                    // to the leader and again to the player.
                    float skillXP = totalPrice * sell_percent;
                    //Give XP to the caravan leader

                    seller.LeaderHero.AddSkillXp(DefaultSkills.Trade, skillXP);
                    //Give XP to the player


                    if (seller.LeaderHero.Clan == Hero.MainHero.Clan)
                    {
                        // The player gets the same amount as the leader, only for caravans of the
                        // player's own clan.
                        Hero.MainHero.AddSkillXp(DefaultSkills.Trade, skillXP);
                        Tools.userLog(seller.LeaderHero.Name + " grants " + Hero.MainHero.Name + " " + skillXP + " trade XP.");
                    }
                    
                }
            }
        }     

    }
}
