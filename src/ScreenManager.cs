/*
 * Keeps an ordered list of screens, with the last one on top, and drives it as a game component.
 * Update walks a copy of the list from top to bottom. The first screen that is transitioning on or
 * active gets the input, and any non-popup screen of that kind marks every screen under it as
 * covered. Draw goes bottom-up and skips hidden screens. Screens added before Initialize get their
 * content in LoadContent, and screens added later load it when they are added.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Holds the stack of screens: updates them top-down, hands input to the top active one and
    /// draws the visible ones bottom-up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        InputState input = new InputState();
        Texture2D blankTexture;
        bool isInitialized;

        public SpriteBatch SpriteBatch { get; private set; }

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // This is set after base.Initialize, which runs LoadContent for the screens already
            // listed. From here on, AddScreen and RemoveScreen load and unload content themselves.
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            // A 1x1 white texture that FadeBackBufferToBlack stretches over the viewport and
            // tints.
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });

            foreach (GameScreen screen in screens)
                screen.LoadContent();
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
                screen.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            screensToUpdate.Clear();
            // The walk uses a copy, so screens added or removed by a screen's Update do not upset
            // it. RemoveScreen also drops the screen from this copy, so a removed screen is not
            // updated later in the same frame.
            screensToUpdate.AddRange(screens);

            // While the game window is inactive, no screen receives input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        // Only the topmost screen that is on or coming on gets the input, because
                        // focus is taken here.
                        otherScreenHasFocus = true;
                    }

                    // A popup leaves coveredByOtherScreen false, so the screens below it are still
                    // updated as uncovered.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawing goes bottom-up, so later screens draw over earlier ones.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;
                screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
                screen.LoadContent();

            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        public SpriteFont GetFont(string name)
        {
            return Game.Content.Load<SpriteFont>(name);
        }

        public Texture2D GetTexture(string name)
        {
            return Game.Content.Load<Texture2D>(name);
        }

        /// <summary>
        /// Draws a black rectangle over the whole screen at the given opacity.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            SpriteBatch.Begin();
            // Color.Black * alpha scales all four channels. For example, alpha 0.5 gives
            // half-opaque black over the whole viewport.
            SpriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alpha);
            SpriteBatch.End();
        }
    }
}
