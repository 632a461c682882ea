/*
 * Shows three option entries (music level, sound level, vibrations) and a Back entry. Each entry
 * changes a static index that is shared by every instance of this screen. The constructor reads
 * the four saved values from the options file if it exists, then builds the entry labels. OnCancel
 * writes the values back as four lines in the same order before leaving the screen. The load order
 * in the constructor and the write order in OnCancel must match.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace EscapeHellPrison2
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        
        #region Variables

        /// <summary>
        /// No menu entry changes this value, but it is still read and written so the options file
        /// keeps its four-line layout.
        /// </summary>
        private static int currentLanguage = 0;

        private static int currentMusicLevel = 0;
        /// <summary>
        /// Each array position is the stored index, so 0 means "High" and 2 means "Low".
        /// </summary>
        private static string[] MusicLevel = { "High", "Medium", "Low"};


        private static int currentSoundLevel = 0;
        private static string[] SoundLevel = { "High", "Medium", "Low" };


        private static int currentVibrations = 0;
        /// <summary>
        /// Index 0 is "On" and 1 is "Off".
        /// </summary>
        private static string[] Vibration = { "On", "Off" };

        #region Menu Entries
        MenuEntry musicMenuEntry;
        MenuEntry soundEffectMenuEntry;
        MenuEntry vibrationsMenuEntry;

        #endregion

        #region Constants

        enum Music
        {
            Low,
            Med,
            High
        }

        enum SoundEffect
        {
            Low,
            Med,
            High
        }

           #endregion

        #endregion

        
        public OptionsMenuScreen()
            : base("Options")
        {
            

                // Create our menu entries.
                musicMenuEntry = new MenuEntry(string.Empty, "mainmenu");
                soundEffectMenuEntry = new MenuEntry(string.Empty, "mainmenu");
                vibrationsMenuEntry = new MenuEntry(string.Empty, "mainmenu");

                MenuEntry back = new MenuEntry("Back", "mainmenu");
                
                // Hook up menu event handlers.
                musicMenuEntry.Selected += musicMenuEntrySelected;
                soundEffectMenuEntry.Selected += soundEffectMenuEntrySelected;
                vibrationsMenuEntry.Selected += vibrationsMenuEntrySelected;
                back.Selected += OnCancel;

                // Add entries to the menu.
                MenuEntries.Add(musicMenuEntry);
                MenuEntries.Add(soundEffectMenuEntry);
                MenuEntries.Add(vibrationsMenuEntry);
                MenuEntries.Add(back);


                // Loading here overwrites the static values each time the screen is built.
                // Int32.Parse throws if a line is missing or is not a number.
                if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                {
                    Global.SaveDevice.Load(Global.containerName, Global.fileName_options, delegate(Stream stream)
                    {
                        using (StreamReader fileIn = new StreamReader(stream))
                        {
                            currentLanguage = Int32.Parse(fileIn.ReadLine());
                            currentMusicLevel = Int32.Parse(fileIn.ReadLine());
                            currentSoundLevel = Int32.Parse(fileIn.ReadLine());
                            currentVibrations = Int32.Parse(fileIn.ReadLine());
                        }
                    });
                }


                // Update the displayed text.
                SetMenuEntryText();
        }

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
                // Each index must lie inside its array. A saved value such as 3 for music would
                // throw here.
                musicMenuEntry.Text = "Music: " + MusicLevel[currentMusicLevel];
                soundEffectMenuEntry.Text = "Sound Effect: " + SoundLevel[currentSoundLevel];
                vibrationsMenuEntry.Text = "Vibrations:" + Vibration[currentVibrations];
        }


        #region Handle Input
        /// <summary>
        /// Event handler for when the Vibrations menu entry is selected.
        /// </summary>
        void vibrationsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            
                // Alternates between the two states: 0 becomes 1, and 1 becomes (1+1)%2 = 0.
                currentVibrations = (currentVibrations + 1) % Vibration.Length;

                SetMenuEntryText();
        }


        void soundEffectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            
            // Cycles by the length of MusicLevel, which holds three items like SoundLevel, so the
            // order is 0, 1, 2, 0.
            currentSoundLevel = (currentSoundLevel + 1) % MusicLevel.Length;

                SetMenuEntryText();
        }


        void musicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // From "Low" (2), (2+1)%3 gives 0, which wraps back to "High".
            currentMusicLevel = (currentMusicLevel + 1) % MusicLevel.Length;
                
                SetMenuEntryText();
        }

        /// <summary>
        /// Saves the current options when the user leaves the screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // If the save device is not ready, nothing is written and the choices last only as
            // long as the static fields do.
            if (Global.SaveDevice.IsReady)
            {
                // The delegate reads the static fields when the device calls it, so the values
                // written are the ones current at that moment.
                Global.SaveDevice.SaveAsync(Global.containerName, Global.fileName_options, delegate(Stream stream)
                {
                    using (StreamWriter fileOut = new StreamWriter(stream))
                    {
                        fileOut.WriteLine(currentLanguage);
                        fileOut.WriteLine(currentMusicLevel);
                        fileOut.WriteLine(currentSoundLevel);
                        fileOut.WriteLine(currentVibrations);
                    }
                });
            }
            // Runs after the save request is made, whether or not the save has finished.
            base.OnCancel(playerIndex);
        }

        #endregion
    }
}
