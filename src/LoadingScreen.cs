using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Bridges from one set of screens to another. Load tells every existing screen to exit and
    /// then adds a LoadingScreen. When Draw finds the loading screen active and alone, it raises a
    /// flag. The next Update then removes the loading screen, adds the requested screens and resets
    /// elapsed time. For slow loads it draws the background and a centered "Loading..." message
    /// meanwhile.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        /// <summary>
        /// When true, Draw shows the loading message while the other screens leave.
        /// </summary>
        private bool loadingIsSlow;
        /// <summary>
        /// Set in Draw and read in Update, so the switch happens on the update after a frame drawn
        /// alone.
        /// </summary>
        private bool otherScreensAreGone;

        private GameScreen[] screensToLoad;

        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
            {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
            {
                GameScreen[] screens = screenManager.GetScreens();
                // Each screen starts exiting here and may still be transitioning off when the
                // loading screen arrives.
                foreach (GameScreen screen in screens)
                    screen.ExitScreen();

                LoadingScreen loadingScreen = new LoadingScreen(
                screenManager, loadingIsSlow, screensToLoad);

                screenManager.AddScreen(loadingScreen, controllingPlayer);
            }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
            {
                base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (otherScreensAreGone)
                    {
                    ScreenManager.RemoveScreen(this);

                    // Null entries are skipped, so callers can pass null in the array.
                    foreach (GameScreen screen in screensToLoad)
                        {
                        if (screen != null)
                            {
                            ScreenManager.AddScreen(screen, ControllingPlayer);
                            }
                        }

                    // Resetting elapsed time keeps the time spent loading from counting as one
                    // very long frame.
                    ScreenManager.Game.ResetElapsedTime();
                    }
            }


        public override void Draw(GameTime gameTime)
            {
            // if we are the only screen that is active, ready to load.
                if (ScreenState == ScreenState.Active &&
                    ScreenManager.GetScreens().Length == 1)
                    {
                    otherScreensAreGone = true;
                    }

            // If we are loading a graphics heavy screen, we should put a loading message on screen.
                if (loadingIsSlow)
                    {
                    SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                    SpriteFont font = ScreenManager.GetFont("Fonts\\MainMenuFont");
                    Texture2D backgroundTexture = ScreenManager.GetTexture("Images\\background");
                    Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                    Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                    Vector2 textSize = font.MeasureString("Loading...");
                    // Half the leftover space on each axis centers the text. On an 800x480
                    // viewport with text 160x40, it lands at (320, 220).
                    Vector2 textPosition = (viewportSize - textSize) / 2;
                    Color color = Color.White * TransitionAlpha;
                    Rectangle fullscreen = new Rectangle(0, 0,
                                                         viewport.Width, viewport.Height);

                    
                    spriteBatch.Begin();
                    spriteBatch.Draw(backgroundTexture, fullscreen,
                                     new Color(TransitionAlpha,TransitionAlpha,TransitionAlpha));
                    spriteBatch.DrawString(font, "Loading...", textPosition, color);
                    spriteBatch.End();
                    }
            }
    }
}
