/*
 * Shows a text message to the player through the game's information messages.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace CaravansTradeXP
{
    class Tools
    {
        public static void userLog(string message)
        {
            //give message to player
            InformationManager.DisplayMessage(new InformationMessage(message));
        }
    }
}
