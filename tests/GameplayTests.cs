/*
 * Runs end-to-end tests of the game through GameHost. Some tests drive the real menus and
 * GameplayScreen with the virtual pad. The rest build small levels from text maps and update them
 * directly. Every body runs on the game thread. The checks read state the level and player expose,
 * a few private fields read by reflection, and pixels read back from the back buffer or a render
 * target.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;
using static EscapeHellPrison2.Tests.GameHost;

namespace EscapeHellPrison2.Tests
{
    public class GameplayTests
    {
        /// <summary>Holds the left stick at x (and y, up positive) for a number of level updates.</summary>
        static void Stick(Level level, float x, float y, int frames)
        {
            Pad.Axis(0, x);
            // The stick's Y axis grows downward, so an upward value is sent negated.
            Pad.Axis(1, -y);
            Update(level, frames);
            // The stick is released afterwards, so later updates start centred.
            Pad.Release();
        }

        static GameplayScreen StartPlaying(int difficultyPresses)
        {
            // Presses A, then DPadDown difficultyPresses times, then A again, with each Press
            // taking two frames. The result is null if the top screen is not then a
            // GameplayScreen.
            Reset(new BackgroundScreen(), new MainMenuScreen());
            Step(40);
            Press(Pad.A);
            Step(40);
            for (int i = 0; i < difficultyPresses; i++)
                Press(Pad.DPadDown);
            Press(Pad.A);
            Step(80);
            return Top<GameplayScreen>();
        }

        [Fact]
        public void PlayGameChoosesDifficultyLoadsLevelZeroAndItsEnemiesUseIt()
        {
            Run(game =>
            {
                GameplayScreen screen = StartPlaying(3);
                Assert.NotNull(screen);
                // Three DPadDown presses give difficulty 3.
                Assert.Equal(3, screen.Level.Difficulty);
                Enemy enemy = screen.Level.enemies[0];
                enemy.OnDamaged(2);
                // At difficulty 3, weapon 2 costs 3 health, so 100 - 3 = 97. This matches the
                // hardest row in EnemyDamageDependsOnWeaponAndDifficulty.
                Assert.Equal(97, enemy.EnemyHealth);
            });
        }

        [Fact]
        public void PlayerPlaysLevelZeroThroughDragonAndExitIntoTheNextLevel()
        {
            Run(game =>
            {
                GameplayScreen screen = StartPlaying(0);
                Level level = screen.Level;
                Player player = level.Player;
                Step(100);

                // Walk right to the dragon's container, break it and take the dragon.
                Pad.Axis(0, 1);
                // Holds right until the player is within 40 pixels left of the first dragon, up to
                // 600 frames (ten seconds).
                for (int i = 0; i < 600 && player.Position.X < level.dragon[0].Position.X - 40; i++)
                    Step();
                Pad.Release();
                // The camera, read from a private field, has scrolled right.
                Assert.True(Field<Vector2>(level, "cameraPosition").X > 0);
                var spriteBatch = game.ScreenManager.SpriteBatch;
                spriteBatch.Begin();
                // Draws a background layer at a negative offset; the test only needs this to
                // finish without throwing.
                new Layer(level.Content, "Backgrounds/Layer0_0", 1).Draw(spriteBatch, new Vector2(-100, 0));
                spriteBatch.End();
                Assert.Equal(6, player.STAR);
                Assert.Equal(6, player.AXE);
                Step(10);
                Press(Pad.X);
                Step(200);
                Pad.Axis(0, 1);
                for (int i = 0; i < 600 && !level.ReachedExit; i++)
                    Step();
                Pad.Release();
                Assert.True(player.HaveDragon);
                Assert.True(level.ReachedExit);

                // Steps, up to 20 seconds, until the remaining time has run down to zero after the
                // exit.
                for (int i = 0; i < 1200 && level.TimeRemaining > TimeSpan.Zero; i++)
                    Step();
                int score = level.LevelScore;
                Assert.True(score > 500);

                // A moves on to a new Level object, and the score and lives carry over into it.
                Press(Pad.A);
                Assert.NotSame(level, screen.Level);
                Assert.Equal(score, screen.Level.LevelScore);
                Assert.Equal(player.CurrentLife, screen.Level.Player.CurrentLife);
            });
        }

        [Fact]
        public void DeathCostsALifeAndTheLastOneEndsTheGame()
        {
            Run(game =>
            {
                GameplayScreen screen = StartPlaying(0);
                Step(100);
                Player player = screen.Level.Player;
                Vector2 start = player.Position;
                Stick(screen.Level, 1, 0, 20);
                player.OnKilled(null);
                // Both kills pass no killer, and the second comes while the player is already
                // dead; together they leave 2 lives.
                player.OnKilled(null);
                Assert.Equal(2, player.CurrentLife);
                Step();
                // A after the death starts the next life back at the level's start position.
                Press(Pad.A);
                Assert.True(player.IsAlive);
                Assert.Equal(start, player.Position);

                // With no lives left, one more death and A end the game, leaving the main menu on
                // top of the background screen.
                player.CurrentLife = 0;
                player.OnKilled(null);
                Press(Pad.A);
                Step(40);
                Assert.IsType<MainMenuScreen>(Top<GameScreen>());
                Assert.IsType<BackgroundScreen>(game.ScreenManager.GetScreens()[0]);
            });
        }

        static Color[] HudLine(Game1 game, int line)
        {
            int spacing = game.ScreenManager.GetFont("Fonts\\GameInfoFont").LineSpacing;
            var pixels = new Color[300 * spacing];
            game.GraphicsDevice.GetBackBufferData(new Rectangle(0, 10 + line * spacing, 300, spacing), pixels, 0, pixels.Length);
            return pixels;
        }

        [Fact]
        public void HudShowsTheValuesAsTheyChange()
        {
            Run(game =>
            {
                GameplayScreen screen = StartPlaying(0);
                Step(100);
                Color[] stars = HudLine(game, 4), dragon = HudLine(game, 6);
                // The star line must contain yellow pixels.
                Assert.Contains(Color.Yellow, stars);
                screen.Level.Player.STAR = 12;
                screen.Level.Player.HaveDragon = true;
                screen.Level.dragon.Clear();
                Step();
                Assert.NotEqual(stars, HudLine(game, 4));
                Assert.NotEqual(dragon, HudLine(game, 6));
            });
        }

        [Fact]
        public void PauseOpensTheInformationPagesAndResumeReturnsToTheLevel()
        {
            Run(game =>
            {
                GameplayScreen screen = StartPlaying(0);
                Step(100);
                // Start opens the information screen, and the level's remaining time stays still
                // while it is open.
                Press(Pad.Start);
                var info = Top<GameInfoScreen>();
                Assert.True(screen.Level.IsInfoScreen);
                TimeSpan time = screen.Level.TimeRemaining;
                Step(40);
                Assert.Equal(time, screen.Level.TimeRemaining);

                // Each DPadDown and A moves on one page. The third pair closes the screen, and the
                // time runs again.
                Press(Pad.DPadDown);
                Press(Pad.A);
                Assert.Equal(GameInfoScreen.ScreenInfoState.Instructions, info.CurrentScreenState);
                Press(Pad.DPadDown);
                Press(Pad.A);
                Assert.Equal(GameInfoScreen.ScreenInfoState.Story, info.CurrentScreenState);
                Press(Pad.DPadDown);
                Press(Pad.A);
                Assert.False(screen.Level.IsInfoScreen);
                Step(40);
                Assert.Same(screen, Top<GameScreen>());
                Assert.True(screen.Level.TimeRemaining < time);

                Press(Pad.Start);
                // B closes the information screen at once.
                Press(Pad.B);
                Assert.False(screen.Level.IsInfoScreen);
                Step(40);
                Assert.Same(screen, Top<GameScreen>());
            });
        }

        [Fact]
        public void PlayerWalksJumpsAndClimbsLadders()
        {
            Run(game =>
            {
                // Four rows above a solid floor: column 4 holds the ladder tiles H, and the player
                // 1 and exit X are on the bottom row.
                Level level = LoadLevel("#...H.. #...H.. #...H.. #1..H.X #######");
                Player player = level.Player;
                Update(level, 10);
                Assert.True(player.IsOnGround);
                Vector2 start = player.Position;

                // Twelve frames at full right move the player more than 30 pixels on flat ground
                // without changing height.
                Stick(level, 1, 0, 12);
                Assert.True(player.Position.X > start.X + 30);
                Assert.Equal(start.Y, player.Position.Y);

                float ground = player.Position.Y;
                // B is held for one update to jump. Three more updates must put the player over 20
                // pixels up, and 60 after that bring the player back to the same ground.
                Pad.Button(Pad.B, true);
                Update(level);
                Pad.Button(Pad.B, false);
                Update(level, 3);
                Assert.True(player.Position.Y < ground - 20);
                Update(level, 60);
                Assert.Equal(ground, player.Position.Y);

                // Climbing starts within 12 pixels of the ladder's middle.
                for (int i = 0; i < 60 && (level.GetTileCollisionBehindPlayer(player.Position) != TileCollision.Ladder ||
                    Math.Abs((int)player.Position.X % Tile.Width - Tile.Width / 2) > 12); i++)
                    Stick(level, 1, 0, 1);
                // Holding up on the ladder for 20 frames must climb more than 40 pixels.
                Stick(level, 0, 1, 20);
                Assert.True(player.Position.Y < ground - 40);
            });
        }

        [Fact]
        public void PickUpsGiveAmmoArmourHealthAndPower()
        {
            Run(game =>
            {
                // Walking right crosses the pickups in a row. Health goes from 50 to 75, and the
                // expected score is 30 × 5 = 150.
                Level level = LoadLevel("#......... #1YEWFPS.X ##########");
                Player player = level.Player;
                player.CurrentHealth = 50;
                Update(level, 5);
                Stick(level, 1, 0, 60);
                Assert.Equal(6, player.STAR);
                Assert.Equal(6, player.AXE);
                Assert.True(player.HaveArmour);
                Assert.Equal(75, player.CurrentHealth);
                Assert.True(player.IsPoweredUp);
                Assert.Equal(30 * 5, level.LevelScore);
            });
        }

        [Fact]
        public void GemBarrelBreaksOnlyUnderAttackThenTheGemScores()
        {
            Run(game =>
            {
                // Walking into the barrel G and waiting leaves the score at 0. One frame of X then
                // breaks it, and 200 more frames end at 100. Every update is drawn too.
                Level level = LoadLevel("#.... #1G.X #####");
                Pad.Axis(0, 1);
                Update(level, 8, true);
                Pad.Release();
                Update(level, 60, true);
                Assert.Equal(0, level.LevelScore);
                Pad.Button(Pad.X, true);
                Update(level, 1, true);
                Pad.Button(Pad.X, false);
                Update(level, 200, true);
                Assert.Equal(100, level.LevelScore);
            });
        }

        /// <summary>The middle row of what a draw puts on an empty picture.</summary>
        static float DrawnMiddle(Game1 game, Action<Microsoft.Xna.Framework.Graphics.SpriteBatch> draw)
        {
            // The render target is cleared to transparent, so any pixel with alpha above 0 was
            // drawn.
            var target = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(game.GraphicsDevice, 1280, 720);
            game.GraphicsDevice.SetRenderTarget(target);
            game.GraphicsDevice.Clear(Color.Transparent);
            game.ScreenManager.SpriteBatch.Begin();
            draw(game.ScreenManager.SpriteBatch);
            game.ScreenManager.SpriteBatch.End();
            game.GraphicsDevice.SetRenderTarget(null);
            var pixels = new Color[1280 * 720];
            target.GetData(pixels);
            target.Dispose();
            // Each drawn pixel's row is its index / 1280. The middle adds half a pixel to the mean
            // of the first and last rows, so rows 100 to 119 give 110.
            int[] rows = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].A > 0).Select(i => i / 1280).ToArray();
            return (rows.Min() + rows.Max() + 1) / 2.0f;
        }

        [Fact]
        public void HazardsHurtAndKill()
        {
            Run(game =>
            {
                Level trap = LoadLevel("#..... #1.Z.X ######");
                Update(trap, 5);
                Stick(trap, 1, 0, 20);
                Assert.True(trap.Player.CurrentHealth < 100);

                Level lava = LoadLevel("#..... #1.3.X ######");
                Update(lava, 5);
                Stick(lava, 1, 0, 20);
                Assert.True(lava.Player.CurrentHealth < 100);

                Level bull = LoadLevel("#..... #1.L.X ######");
                Bullskull skull = Field<System.Collections.Generic.List<Bullskull>>(bull, "bullskull")[0];
                // The total time t is chosen so that 3t − 0.75·X equals π/2 for the skull's X
                // position.
                skull.Update(new GameTime(TimeSpan.FromSeconds((Math.PI / 2 + skull.Position.X * 0.75) / 3), Frame));
                // The drawn sprite's vertical middle must be within 1 pixel of the bounding
                // circle's centre.
                Assert.Equal(skull.BoundingCircle.Center.Y, DrawnMiddle(game, spriteBatch => skull.Draw(null, spriteBatch)), 1f);
                Update(bull, 5);
                Stick(bull, 1, 0, 20);
                Assert.False(bull.Player.IsAlive);

                // The floor has a two-tile gap, and walking into it must kill the player.
                Level pit = LoadLevel("#..... #1...X ##..##");
                Update(pit, 5);
                Stick(pit, 1, 0, 60);
                Assert.False(pit.Player.IsAlive);
            });
        }

        [Fact]
        public void CheckpointIsWhereTheNextLifeStarts()
        {
            Run(game =>
            {
                Level level = LoadLevel("#...... #1....X ###p###");
                Update(level, 5);
                Stick(level, 1, 0, 30);
                // The checkpoint p sits in column 3 of row 2 and is stored as column × Tile.Width,
                // row × Tile.Height.
                Assert.Equal(new Vector2(3 * Tile.Width, 2 * Tile.Height), level.checkpoint);
                level.Player.OnKilled(null);
                level.StartNewLife();
                Assert.Equal(level.checkpoint, level.Player.Position);
            });
        }

        [Fact]
        public void MovingPlatformCarriesThePlayerAndTurnsAtWalls()
        {
            Run(game =>
            {
                // A walled room with a moving tile M under the player. The tile carries the player
                // right, and within 120 more frames its velocity is negative.
                Level level = LoadLevel("######## #......# #.1....# #.M....# #.....X# ########");
                Update(level, 5);
                float x = level.Player.Position.X;
                Update(level, 30);
                Assert.True(level.Player.Position.X > x + 20);
                Assert.True(level.movableTiles[0].PlayerIsOn);
                Update(level, 120);
                Assert.True(level.movableTiles[0].Velocity.X < 0);
            });
        }

        [Fact]
        public void EnemyDamageDependsOnWeaponAndDifficulty()
        {
            Run(game =>
            {
                // Expected health lost for weapons 0, 1 and 2 at difficulties 0 and 3. For
                // example, weapon 1 at difficulty 3 leaves 99.
                float[] easy = { 11, 10, 12 }, hardest = { 2, 1, 3 };
                for (int weapon = 0; weapon < 3; weapon++)
                {
                    Enemy enemy = LoadLevel("1A.X", 0).enemies[0];
                    enemy.OnDamaged(weapon);
                    Assert.Equal(100 - easy[weapon], enemy.EnemyHealth);
                    enemy = LoadLevel("1A.X", 3).enemies[0];
                    enemy.OnDamaged(weapon);
                    Assert.Equal(100 - hardest[weapon], enemy.EnemyHealth);
                }
            });
        }

        [Fact]
        public void EnemyChasesAttacksDiesAndItsBodyGoesAway()
        {
            Run(game =>
            {
                Level level = LoadLevel("#........ #1....A.X #########");
                Enemy enemy = level.enemies[0];
                float x = enemy.Position.X;
                Update(level);
                // One chase step a frame, at 94 pixels a second.
                Assert.Equal(x - 94 * (float)Frame.TotalSeconds, enemy.Position.X, 0.01f);
                // Updates until the enemy attacks, for at most four seconds.
                for (int i = 0; i < 240 && !enemy.IsAttacking; i++)
                    Update(level);
                Assert.True(enemy.Position.X < x);
                Assert.True(enemy.IsAttacking);
                Update(level, 3);
                Assert.True(level.Player.CurrentHealth < 100);

                // With health at 0 and the player powered up, the next update must kill the enemy
                // for 100 points.
                enemy.EnemyHealth = 0;
                level.Player.PowerUp();
                Update(level);
                Assert.False(enemy.IsAlive);
                Assert.Equal(100, level.LevelScore);
                // Five seconds and one frame later, deathTime must be back to 0.
                Update(level, 5 * 60 + 1);
                Assert.Equal(0, enemy.deathTime);
            });
        }

        [Fact]
        public void ExitNeedsTheDragonThenTimeTurnsIntoScoreAndALifeIsEarned()
        {
            Run(game =>
            {
                Level level = LoadLevel("#.... #1.X. #####");
                Update(level, 5);
                // Walks until X reaches 135, which must put the exit tile's centre inside the
                // player.
                for (int i = 0; i < 60 && level.Player.Position.X < 135; i++)
                    Stick(level, 1, 0, 1);
                Update(level, 10);
                Assert.True(level.Player.BoundingRectangle.Contains(level.GetBounds(3, 1).Center));
                // Without the dragon, standing on the exit does not count.
                Assert.False(level.ReachedExit);

                level.Player.HaveDragon = true;
                level.LevelScore = 1000;
                int lives = level.Player.CurrentLife;
                Update(level, 2);
                Assert.True(level.ReachedExit);
                Update(level, 600);
                Assert.Equal(TimeSpan.Zero, level.TimeRemaining);
                // The expected range follows from 115 to 120 seconds left at 5 points a second:
                // 575 to 600 added to 1000.
                Assert.InRange(level.LevelScore, 1000 + 5 * 115, 1000 + 5 * 120);
                Assert.Equal(lives + 1, level.Player.CurrentLife);
            });
        }

        [Fact]
        public void PlayStopsWhenTheTimeIsUp()
        {
            Run(game =>
            {
                Level level = LoadLevel("#...... #1....X #######");
                // Runs 121 × 60 = 7260 frames, 121 seconds, and the clock must then be at zero.
                Update(level, 121 * 60);
                Assert.Equal(TimeSpan.Zero, level.TimeRemaining);
                float x = level.Player.Position.X;
                level.Player.HaveDragon = true;
                Stick(level, 1, 0, 60);
                // Once time is up, the stick moves nothing and the exit is not reached, even with
                // the dragon.
                Assert.Equal(x, level.Player.Position.X);
                Assert.False(level.ReachedExit);
            });
        }

        [Fact]
        public void FallingPlaysTheFallingTrackAndAnEnemyKillTheDyingSound()
        {
            Run(game =>
            {
                // Reads AudioManager's private static sound table by reflection.
                var sounds = Field<System.Collections.Generic.Dictionary<string, SoundEffectInstance>>(typeof(AudioManager), "sounds");
                Level level = LoadLevel("1A.X");
                // A death with no killer must play the falling sound but not the dying sound. A
                // death by an enemy must play the dying sound.
                level.Player.OnKilled(null);
                Assert.Equal(SoundState.Playing, sounds["PlayerFalling"].State);
                Assert.NotEqual(SoundState.Playing, sounds["man-dying"].State);
                level.Player.OnKilled(level.enemies[0]);
                Assert.Equal(SoundState.Playing, sounds["man-dying"].State);
            });
        }

        [Theory]
        [InlineData("1X. ##", "length of line 2")]
        [InlineData("..X ###", "starting point")]
        [InlineData("1XX ###", "only have one exit")]
        [InlineData("1X? ##!", "Unsupported tile type character '!'")]
        public void BadMapsAreRefused(string map, string message)
        {
            // Any exception type passes, as long as its message contains the given text.
            Run(game => Assert.Contains(message, Assert.ThrowsAny<Exception>(() => LoadLevel(map)).Message));
        }
    }
}
