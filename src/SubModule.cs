/*
 * Hooks the mod into the game: it reads the config once at startup to tell the player whether it
 * loaded, and adds the caravan XP behavior to each campaign.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace CaravansTradeXP {
    public class SubModule : MBSubModuleBase {
        protected override void OnBeforeInitialModuleScreenSetAsRoot()
        {
            ConfigurationManager cfg_manager = new ConfigurationManager();
            bool status = cfg_manager.gatherConfigurationData();
            // This result only picks the message, since CaravanTradeXP rereads the file on every
            // transaction.
            if(status)
            {
                Tools.userLog("CTXP is ready to go !");
            }
            else
            {
                Tools.userLog("CTXP configuration file is missing or broken. Please check your installation.");
            }
            
        }
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject) {
            // Other game types get no behavior, and the cast is done only after this check.
            if (game.GameType is TaleWorlds.CampaignSystem.Campaign) {
                ((CampaignGameStarter)gameStarterObject).AddBehavior(new CaravanTradeXP());
            }
        }
    }
}
