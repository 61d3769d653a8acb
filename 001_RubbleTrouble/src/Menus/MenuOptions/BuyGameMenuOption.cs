/*
 * A menu entry labelled "Buy Full Game". When the main player is signed in to Live, it opens the
 * marketplace for that player; otherwise it asks the title screen to show its cannot-buy message.
 * Both paths then fire transition event 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using RubbleTrouble.Screens;
using Microsoft.Xna.Framework.GamerServices;

namespace RubbleTrouble.Menus.MenuOptions
{
    internal class BuyGameMenuOption : MenuOption
    {
        public BuyGameMenuOption(SpriteFont aFont, float aDrawLevel, Microsoft.Xna.Framework.Color aHighlightColor, Microsoft.Xna.Framework.Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Buy Full Game", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        public override void Selected()
        {
            PlayerIndex playerIndex = GameServicesObjects.GetInstance().MainPlayerIndex;
            // The signed-in gamers list yields null for a player index with nobody signed in,
            // which the check below covers.
            SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[playerIndex];

            // In the else branch the menu's screen must be a TitleScreen, or the cast throws.
            if ((gamer != null) && (gamer.IsSignedInToLive == true))
            {
                Guide.ShowMarketplace(GameServicesObjects.GetInstance().MainPlayerIndex);
            }
            else
            {
                ((TitleScreen)((Menu)this.Menu).Screen).DisplayCantBuy();
            }
            ((Menu)this.Menu).Screen.TransitionEvent(1);
        }
    }
}
