#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace EscapeHellPrison2
{
    class MainMenuScreen : MenuScreen
    {

        MenuEntry playGameMenuEntry;
        MenuEntry PurchaseMenuEntry;
        MenuEntry CreditMenuEntry;
        MenuEntry optionsMenuEntry;
        MenuEntry exitMenuEntry;


        public MainMenuScreen()
            : base("Main Menu")
        {
            CurrentFontPosition = FontPosition.Center;

            playGameMenuEntry = new MenuEntry("Play Game", "mainmenu");
#if WINDOWS
            if (Guide.IsTrialMode)
            PurchaseMenuEntry = new MenuEntry("Purchase", "mainmenu");
#endif
            CreditMenuEntry = new MenuEntry("Credits", "mainmenu");
            optionsMenuEntry = new MenuEntry("Options", "mainmenu");
            exitMenuEntry = new MenuEntry("Exit", "mainmenu");

            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            if (Guide.IsTrialMode)
            PurchaseMenuEntry.Selected += PurchaseMenuEntrySelected;
            CreditMenuEntry.Selected += CreditMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            MenuEntries.Add(playGameMenuEntry);
            
            if (Guide.IsTrialMode)
            MenuEntries.Add(PurchaseMenuEntry);


            MenuEntries.Add(CreditMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }


        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new DifficultyScreen(), e.PlayerIndex);
        }

        void PurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (CanPurchase(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)))
            Guide.ShowMarketplace(e.PlayerIndex);
            else
            {
                MessageBoxScreen confirmBuyScreen = new MessageBoxScreen("You must be sighned into xbox live", "\n A ok") ;
                
                ScreenManager.AddScreen(confirmBuyScreen, e.PlayerIndex);
                 
            }
        }

   
        public bool CanPurchase(PlayerIndex CurrPlayer)
        {
              
                    foreach (SignedInGamer signedinGamer in SignedInGamer.SignedInGamers)
                    {
                        if (signedinGamer.PlayerIndex == CurrPlayer && signedinGamer.Privileges.AllowPurchaseContent)
                            return true;
                        
                          
                    }
                    return false;
        }

        void CreditMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CreditScreen(), e.PlayerIndex);
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

         protected override void OnCancel(PlayerIndex playerIndex)
        {
            MessageBoxScreen confirmExitMessageBox =
                         new MessageBoxScreen("Are you sure?", "\n A ok\n B cancel");

             confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }


        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }


    }
}
