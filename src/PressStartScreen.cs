#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

//easy
using EasyStorage;
#endregion

namespace EscapeHellPrison2
{
    /// <summary>
    /// Picks the controlling player from whichever pad holds A, then asks for a save device before
    /// opening the main menu.
    /// </summary>
    class PressStartScreen : MenuScreen
    {

          private IAsyncSaveDevice saveDevice;
    /// <summary>
    /// Note in constructor you could start storage device selection
    /// of simply call SaveDevice.PromptForDevice()
    /// </summary>
        public PressStartScreen()
            : base("")
        {
            CurrentFontPosition = FontPosition.Center;



            // The handler reads each pad's live A state, so A must still be held when the entry
            // fires.
            MenuEntry pressMenuEntry = new MenuEntry("Press and hold A to start", "start");

            pressMenuEntry.Selected += StartMenuEntrySelected;

            MenuEntries.Add(pressMenuEntry);

        }


        // process valid start threw raw input
        void StartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // make it player one based off the "most valid" start input.
            for (int index = 0; index < 4; index++)
            {


                // If several pads hold A, the highest index wins. If none does, logical player one
                // keeps its previous mapping.
                if (GamePad.GetState((PlayerIndex)index).Buttons.A == ButtonState.Pressed)
                {
                    LogicalGamer.SetPlayerIndex(LogicalGamerIndex.One, (PlayerIndex)index);
                }
            }

            PromptMe();
        }

        /// <summary>
        /// Cancel does nothing here, so the screen keeps waiting for A.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// NOT USED
        /// </summary>
        public bool CanPurchase(PlayerIndex CurrPlayer)
        {
                    foreach (SignedInGamer signedinGamer in SignedInGamer.SignedInGamers)
                    {
                        if (signedinGamer.PlayerIndex == CurrPlayer && signedinGamer.Privileges.AllowPurchaseContent)
                            return true;

                           
                    }
                    return false;
        }

        /// <summary>
        /// Registers a shared save device as a game component and opens the main menu for logical
        /// player one once a device is picked. A GamerServicesComponent is added only if gamer
        /// services are not initialized yet.
        /// </summary>
        void PromptMe()
        {

            //set languages to support
            EasyStorageSettings.SetSupportedLanguages(Language.English, Language.English);

            // shared make more sense than just a device 2 way versus an if else prompt
            SharedSaveDevice sharedsave = new SharedSaveDevice();
            
            //add the save device to your component list
            ScreenManager.Game.Components.Add(sharedsave);
            saveDevice = sharedsave;

            // Force makes EasyStorage prompt again, so the player cannot go on without a device
            // after cancelling or after a disconnect.
            sharedsave.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Force;
            sharedsave.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Force;

             // Prompt the user to select a device
            sharedsave.PromptForDevice();
                     

            // listen for the user selecting the device
            sharedsave.DeviceSelected += (s, e) =>{

                // set references for your save device , though this is optional and your implementation
                Global.SaveDevice = (SaveDevice)s;

                // go to main menu after device selection, only while this screen is in front: a
                // prompt forced again after a disconnect just selects the device
                if (IsActive)
                    ScreenManager.AddScreen(new MainMenuScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                                     
            };
            
            // add gamer services last
                if (!GamerServicesDispatcher.IsInitialized)
                    ScreenManager.Game.Components.Add(new GamerServicesComponent(ScreenManager.Game));



        }



    }
}
