/*
 * These xUnit tests drive the menu screens through the shared GameHost helpers. Each test rebuilds
 * the screen stack with Reset, advances frames with Step, and feeds pad input with Press. It then
 * asserts on the top screen or reads private fields by reflection. Tests that change global state,
 * such as trial mode or the exit flag, put it back before ending.
 */
using System.IO;
using System.Linq;
using EasyStorage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static EscapeHellPrison2.Tests.GameHost;

namespace EscapeHellPrison2.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Reads AudioManager's private sound table by reflection; the dictionary indexer throws if
        /// no sound is registered under that key.
        /// </summary>
        static bool Playing(string sound)
        {
            var sounds = Field<System.Collections.Generic.Dictionary<string, SoundEffectInstance>>(typeof(AudioManager), "sounds");
            return sounds[sound].State == SoundState.Playing;
        }

        [Fact]
        public void SplashesHandOverOnceEachThenPressStart()
        {
            Run(game =>
            {
                Reset(new BackgroundScreen(), new GameRatingScreen());
                bool drumAfterHandOver = false;
                // Runs 17 * 60 steps. Every step checks that no splash or press-start screen is
                // stacked twice, which would happen if a screen handed over more than once.
                for (int frame = 0; frame < 17 * 60; frame++)
                {
                    Step();
                    GameScreen[] screens = game.ScreenManager.GetScreens();
                    Assert.True(screens.OfType<CompanySplashScreen>().Count() <= 1);
                    Assert.True(screens.OfType<GameSplashScreen>().Count() <= 1);
                    Assert.True(screens.OfType<PressStartScreen>().Count() <= 1);
                    // Records whether the drum is still playing while the game splash is on
                    // screen, meaning the company splash's sound outlived its hand-over.
                    if (screens.OfType<GameSplashScreen>().Any() && Playing("Drum"))
                        drumAfterHandOver = true;
                }
                Assert.False(drumAfterHandOver);
                Assert.IsType<PressStartScreen>(game.ScreenManager.GetScreens().Last());
                // Only the background and the press-start screen remain, so both splashes removed
                // themselves.
                Assert.Equal(2, game.ScreenManager.GetScreens().Length);
            });
        }

        [Fact]
        public void PressStartSelectsTheSaveDeviceAndOpensTheMainMenu()
        {
            Run(game =>
            {
                Reset(new BackgroundScreen(), new PressStartScreen());
                Step(40);
                // B is not a start input here, so the press-start screen must still be on top
                // afterwards.
                Press(Pad.B);
                Step(40);
                Assert.IsType<PressStartScreen>(Top<GameScreen>());
                SelectSaveDevice();
                Assert.True(Global.SaveDevice.IsReady);
                Assert.IsType<MainMenuScreen>(Top<GameScreen>());

                // A forced prompt again, as after a disconnect, selects the device without a second menu.
                Field<SaveDevice>(game.ScreenManager.GetScreens().OfType<PressStartScreen>().Single(), "saveDevice").PromptForDevice();
                Step();
                Assert.Single(game.ScreenManager.GetScreens().OfType<MainMenuScreen>());
            });
        }

        [Fact]
        public void MainMenuMovesWrapsAndOffersPurchaseOnlyInTrial()
        {
            Run(game =>
            {
                Reset(new MainMenuScreen());
                Step(40);
                // Moving down once reaches the second entry. In trial mode it opens a sign-in
                // message box instead of a screen.
                Press(Pad.DPadDown);
                Press(Pad.A);
                var box = Top<MessageBoxScreen>();
                // The Replace call lets the check match either spelling of the word in the
                // message.
                Assert.Contains("signed", Field<string>(box, "message").Replace("sighned", "signed"));
                Press(Pad.A);
                Step(20);
                Assert.IsType<MainMenuScreen>(Top<GameScreen>());

                // From the second entry, two moves up pass the first entry and wrap to the last
                // one, which asks for exit confirmation.
                Press(Pad.DPadUp);
                Press(Pad.DPadUp);
                Press(Pad.A);
                Assert.Contains("Are you sure?", Field<string>(Top<MessageBoxScreen>(), "message"));

                // With trial mode off, the same second entry opens the credits. The finally block
                // restores trial mode for later tests.
                Guide.IsTrialMode = false;
                try
                {
                    Reset(new MainMenuScreen());
                    Step(40);
                    Press(Pad.DPadDown);
                    Press(Pad.A);
                    Assert.IsType<CreditScreen>(Top<GameScreen>());
                }
                finally { Guide.IsTrialMode = true; }
            });
        }

        [Fact]
        public void CreditsScrollPauseWhileAIsHeldAndBackReturns()
        {
            Run(game =>
            {
                Reset(new MainMenuScreen(), new CreditScreen());
                var credits = Top<CreditScreen>();
                Step(40);
                // Watches the first credit line; its Y falling over ten steps shows the text
                // scrolls upward.
                var first = Field<System.Collections.Generic.List<TextLine>>(Field<TextBlock>(credits, "mText"), "mTextLines")[0];
                float y = first.Position.Y;
                Step(10);
                Assert.True(first.Position.Y < y);

                // Holding A down across steps must freeze the scroll, so Y stays equal.
                Pad.Button(Pad.A, true);
                Step();
                y = first.Position.Y;
                Step(10);
                Assert.Equal(y, first.Position.Y);
                Pad.Button(Pad.A, false);

                Press(Pad.B);
                Assert.True(credits.IsExiting);
            });
        }

        [Fact]
        public void OptionsCycleSaveTheFourLineFileAndAreReadBack()
        {
            Run(game =>
            {
                SelectSaveDevice();
                string file = Path.Combine(SaveFolder, Global.containerName, Global.fileName_options);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // The four-line file holds one value per line, and the second line is music. Here
                // music 2 shows as Low, sound 1 as Medium, and vibrations 1 as Off.
                File.WriteAllLines(file, new[] { "0", "2", "1", "1" });

                var options = new OptionsMenuScreen();
                Reset(new MainMenuScreen(), options);
                Assert.Equal("Music: Low", Field<MenuEntry>(options, "musicMenuEntry").Text);
                Assert.Equal("Sound Effect: Medium", Field<MenuEntry>(options, "soundEffectMenuEntry").Text);
                Assert.Equal("Vibrations:Off", Field<MenuEntry>(options, "vibrationsMenuEntry").Text);

                Step(40);
                // One A on each of the three entries turns music 2 into 0 ("High"), sound 1 into
                // 2, and vibrations 1 into 0. B then saves "0","0","2","0".
                Press(Pad.A);
                Press(Pad.DPadDown);
                Press(Pad.A);
                Press(Pad.DPadDown);
                Press(Pad.A);
                Assert.Equal("Music: High", Field<MenuEntry>(options, "musicMenuEntry").Text);
                Press(Pad.B);
                Assert.Equal(new[] { "0", "0", "2", "0" }, File.ReadAllLines(file));

                // Loading a level reads the file's second line as its music level and the third as
                // its sound level.
                File.WriteAllLines(file, new[] { "0", "1", "2", "0" });
                Level level = LoadLevel("1X");
                Assert.Equal(1, level.MusicLevel);
                Assert.Equal(2, level.SoundLevel);
            });
        }

        [Fact]
        public void ExitAsksFirstCancelReturnsAcceptEndsTheGame()
        {
            Run(game =>
            {
                Reset(new MainMenuScreen());
                Step(40);
                // The first B opens the exit prompt and the second cancels it, so the menu returns
                // and the exit flag stays false.
                Press(Pad.B);
                Press(Pad.B);
                Step(20);
                Assert.IsType<MainMenuScreen>(Top<GameScreen>());
                Assert.False(Field<bool>(game, "_shouldExit"));

                Press(Pad.B);
                Press(Pad.A);
                Assert.True(Field<bool>(game, "_shouldExit"));
                // Clears the game's private exit flag that accepting set, so it does not carry
                // past this test.
                typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", (System.Reflection.BindingFlags)36).SetValue(game, false);
            });
        }
    }
}
