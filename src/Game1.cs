using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// The game: a 1280x720 window whose screens are run by the ScreenManager, starting with the
    /// menu backdrop and the rating splash.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            screenManager.AddScreen(new BackgroundScreen(), null);
            screenManager.AddScreen(new GameRatingScreen(), null);
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
        }

        protected override void LoadContent()
        {
            AudioManager.Initialize(this);
            base.LoadContent();
        }
    }
}
