/*
 * Runs a level loaded from a numbered text file, updates it only while this screen is active, and
 * makes the A button take the next step once the player has died or the clock has run out.
 * LoadLevel disposes the old Level and moves its lives and score into the new one, so both run on
 * across levels and restarts. The HUD and any waiting prompt are drawn over the level, and the
 * frame fades with the screen's transition.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Plays the levels in turn, carrying lives and score from one to the next, and draws the HUD.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        /// <summary>
        /// The next-level index wraps modulo this, so finishing level 1 goes back to level 0.
        /// </summary>
        const int NumberOfLevels = 2;
        const int StartingLives = 3;

        ContentManager content;
        SpriteFont hudFont;
        Level level;
        /// <summary>
        /// Stays -1 until LoadContent loads level 0.
        /// </summary>
        int levelIndex = -1;
        int difficulty;

        internal Level Level
        {
            get { return level; }
        }

        public GameplayScreen(int difficulty)
        {
            this.difficulty = difficulty;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Created once, so a second LoadContent reuses the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            hudFont = ScreenManager.GetFont("Fonts\\GameInfoFont");
            Accelerometer.Initialize();

            LoadLevel(0);
            // Keeps the time spent loading from being counted as elapsed in the next update.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            level.Dispose();
        }

        /// <summary>
        /// Loads Levels/index.txt. The player keeps the lives and score of the level before.
        /// </summary>
        void LoadLevel(int index)
        {
            int lives = StartingLives;
            int score = 0;
            // Null only on the first load; after that, the current level's lives and score are
            // read before it is disposed.
            if (level != null)
            {
                lives = level.Player.CurrentLife;
                score = level.LevelScore;
                level.Dispose();
            }

            levelIndex = index;
            // Index 1 opens Content/Levels/1.txt; the stream is closed once the Level constructor
            // returns.
            using (Stream stream = TitleContainer.OpenStream(Path.Combine(content.RootDirectory, "Levels", index + ".txt")))
                level = new Level(content, stream, index, ScreenManager.SpriteBatch, ScreenManager.Game, difficulty);

            // These are set after construction, so they override whatever the new Level gives the
            // player.
            level.Player.CurrentLife = lives;
            level.LevelScore = score;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Not covered: the information screen is drawn over the level.
            base.Update(gameTime, otherScreenHasFocus, false);

            // IsActive is false while another screen, such as the info screen, has focus, so the
            // level stands still then.
            if (IsActive)
                level.Update(gameTime, TouchPanel.GetState(), Accelerometer.GetState(), ScreenManager.Game.Window.CurrentOrientation);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Pausing flags the level and pushes the information screen under the same controlling
            // player.
            if (input.IsPauseGame(ControllingPlayer))
            {
                level.IsInfoScreen = true;
                ScreenManager.AddScreen(new GameInfoScreen(level), ControllingPlayer);
            }
            else if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
            {
                // A does nothing while the player is alive and time remains.
                if (!level.Player.IsAlive)
                {
                    if (level.Player.CurrentLife > 0)
                        level.StartNewLife();
                    else
                        LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
                }
                else if (level.TimeRemaining == TimeSpan.Zero)
                {
                    // Either way LoadLevel carries the current lives and score, so a restart keeps
                    // them too.
                    if (level.ReachedExit)
                        LoadLevel((levelIndex + 1) % NumberOfLevels);
                    else
                        LoadLevel(levelIndex);
                }
            }
        }

        /// <summary>
        /// What A does while the level waits for it, or null while it plays.
        /// </summary>
        string WaitingFor()
        {
            if (!level.Player.IsAlive)
                return level.Player.CurrentLife > 0 ? "You died. Press A to try again" : "Game over. Press A";
            if (level.TimeRemaining == TimeSpan.Zero)
                return level.ReachedExit ? "Level complete. Press A to continue" : "Time is up. Press A to restart the level";
            return null;
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            level.Draw(gameTime);

            Player player = level.Player;
            Rectangle safeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;
            // The "> " marks the selected throw weapon: 0 means stars and any other value means
            // axes. With 125 seconds left, the line reads "TIME: 02:05".
            string hud =
                "TIME: " + level.TimeRemaining.Minutes.ToString("00") + ":" + level.TimeRemaining.Seconds.ToString("00") +
                "\nSCORE: " + level.LevelScore +
                "\nHEALTH: " + player.CurrentHealth +
                "\nLIVES: " + player.CurrentLife +
                "\n" + (player.SelectedThrowWeapon == 0 ? "> " : "   ") + "STARS: " + player.STAR +
                "\n" + (player.SelectedThrowWeapon != 0 ? "> " : "   ") + "AXES: " + player.AXE +
                "\nDRAGON: " + (player.HaveDragon ? "YES" : "NO");

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.DrawString(hudFont, hud, new Vector2(safeArea.X + 10, safeArea.Y + 10), Color.Yellow);
            string waiting = WaitingFor();
            if (waiting != null)
            {
                Vector2 size = hudFont.MeasureString(waiting);
                spriteBatch.DrawString(hudFont, waiting, new Vector2(safeArea.Center.X, safeArea.Center.Y) - size / 2, Color.White);
            }
            spriteBatch.End();

            // TransitionPosition equals 1 - TransitionAlpha. For example, halfway through the 1.5
            // s fade-on, the drawn frame is faded toward black by 0.5.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(1f - TransitionAlpha);
        }
    }
}
