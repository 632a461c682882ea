/*
 * Loads a tile-based level from a text map with one character per cell. It builds the collision
 * grid and spawns the player, enemies and pickups at cell positions, then runs the per-frame game
 * rules and draws the scene in layered sprite batches. The constructor loads textures and shaders,
 * reads saved options into static fields, and only then parses the map. Parsing fills the tile
 * array and the per-kind object lists that Update and Draw walk every frame. Update advances the
 * timer, player, objects and contact rules in a fixed order, and turns the time left into score
 * once the exit is reached. Draw scrolls the camera to follow the player and renders background
 * layers, tiles, characters, pickups and foreground layers in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using EasyStorage;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Owns the tile grid, the spawned objects and the level timer; disposing it unloads the
    /// content manager it was given.
    /// </summary>
    class Level : IDisposable
    {
        const int EntityLayer = 2;

        // Physical structure of the level.
        private Tile[,] tiles;
        private Layer[] backgroundlayers;
        private Layer[] foregroundlayers;

        /// <summary>
        /// Sentinel meaning no exit has been placed; LoadExitTile and the final check in LoadTiles
        /// compare against it, and no real cell centre can have negative coordinates.
        /// </summary>
        private static readonly Point InvalidPosition = new Point(-1, -1);
        /// <summary>
        /// Pixel position at the bottom centre of the '1' cell, where the player respawns when no
        /// checkpoint is set.
        /// </summary>
        private Vector2 start;
        /// <summary>
        /// Respawn point assigned from outside this class; StartNewLife treats Vector2.Zero as no
        /// checkpoint, so a checkpoint at exactly the origin falls back to start.
        /// </summary>
        public Vector2 checkpoint;
        /// <summary>
        /// Holds the variant-0 name of the most recently loaded variety tile; movable ('M') and
        /// checkpoint ('p') cells borrow it, so their look depends on which variety tile came
        /// before them in row-by-row, left-to-right reading order.
        /// </summary>
        private string varietyTileName;
        /// <summary>
        /// Pixel centre of the exit cell; the player's bounding rectangle must contain this point
        /// to leave the level.
        /// </summary>
        private Point exit = InvalidPosition;
        /// <summary>
        /// Points awarded for each second of time still left when the exit is reached.
        /// </summary>
        const int PointsPerSecond = 5;

        /// <summary>
        /// Top-left of the view in world pixels; ScrollCamera keeps it inside the level.
        /// </summary>
        private Vector2 cameraPosition;
        private Effect WallEffect;
        private Effect objectEffect;
        private Effect desaturateEffect;
        private Effect disappearEffect;
        private Effect normalmapEffect;
        private Effect torchEffect;
        private Effect refractionEffect;

        private Texture2D waterfallTexture;

        /// <summary>
        /// Accumulates points from enemy hits and kills, pickups and the end-of-level time bonus;
        /// LevelScore exposes it for reading and writing.
        /// </summary>
        private int score;
        private int iDifficulty;
        public int LevelScore
        {
            get { return score; }
            set { score = value; }
        }
        public int Difficulty
        {
            get { return iDifficulty; }
            set { iDifficulty = value; }
        }

        private Player player;
        private Random rand = new Random();
        /// <summary>
        /// Each Level gets a fresh generator with the same seed, so the variety tiles of a given
        /// map come out identical every time it is loaded.
        /// </summary>
        private Random random = new Random(354668); // Arbitrary, but constant seed
        private bool paused;
        private bool bInfoScreen;
        private bool reachedExit;
        private bool lifeearned = false;
        private bool pausedForGuide = false;
        /// <summary>
        /// Counts down from two minutes while playing; Update clamps it at zero, and at zero only
        /// player physics keeps running.
        /// </summary>
        private TimeSpan timeRemaining;

        private ContentManager content;
        private bool bAxe;
        private SpriteBatch LevelspriteBatch;

        /// <summary>
        /// One list per spawnable kind, filled while the map is parsed. Collected pickups, gems and
        /// the dragon are removed from their lists, while enemies, bullskulls, traps, lava, torches
        /// and movable tiles stay for the whole level.
        /// </summary>
        private List<Bullskull> bullskull = new List<Bullskull>();
        private List<Gem> gems = new List<Gem>();
        public List<Enemy> enemies = new List<Enemy>();
        private List<Enemy_Trap> trap = new List<Enemy_Trap>();
        public List<MovableTile> movableTiles = new List<MovableTile>();
        private List<Basket> basket = new List<Basket>();
        private List<Skull> skull = new List<Skull>();
        public List<Dragon> dragon = new List<Dragon>();
        private List<Armour> armour = new List<Armour>();
        private List<Axe> axe = new List<Axe>();
        private List<Spear> spear = new List<Spear>();
        private List<Star> star = new List<Star>();
        private List<Torch> torch = new List<Torch>();
        private List<Lava> lava = new List<Lava>();

        public Player Player
        {
            get { return player; }
        }

        public bool IsPaused
        {
            get { return paused; }
            set { paused = value; }
        }
        public bool IsPausedForGuide
        {
            get { return pausedForGuide; }
            set { pausedForGuide = value; }
        }
        public bool IsInfoScreen
        {
            get { return bInfoScreen; }
            set { bInfoScreen = value; }
        }
        public bool ReachedExit
        {
            get { return reachedExit; }
        }        

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }
        public ContentManager Content
        {
            get { return content; }
        }
        public bool isAxe
        {
            get { return bAxe; }
            set { bAxe = value; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return LevelspriteBatch; }
        }

        // Level content.
        public Level(ContentManager mycontent, Stream fileStream, int levelIndex, SpriteBatch spriteBatch, Game game, int difficulty = 0)
        {
            content = mycontent;
            // Enemies read the difficulty while the map loads.
            iDifficulty = difficulty;
            LevelspriteBatch = spriteBatch;
            // Every level starts with a two-minute limit, whatever its index or difficulty.
            timeRemaining = TimeSpan.FromMinutes(2.0);

            // Load background layer textures for this level.
            backgroundlayers = new Layer[3];
            // Asset names combine layer index and level index, so level 2 loads Layer0_2, Layer1_2
            // and Layer2_2 from Backgrounds, and likewise from Foreground below.
            for (int i = 0; i < backgroundlayers.Length; ++i)
            {
                backgroundlayers[i] = new Layer(Content, "Backgrounds/Layer" + i + "_" + levelIndex, 1);
            }

            foregroundlayers = new Layer[3];
            for (int i = 0; i < foregroundlayers.Length; ++i)
            {
                foregroundlayers[i] = new Layer(Content, "Foreground/Layer" + i + "_" + levelIndex, 1.0f);
            }

            // Load shader effect
            WallEffect = Content.Load<Effect>(@"Shaders\Wall");
            objectEffect = Content.Load<Effect>(@"Shaders\Objects");
            torchEffect = Content.Load<Effect>(@"Shaders\Effect4");
            desaturateEffect = Content.Load<Effect>(@"Shaders\desaturate");
            disappearEffect = Content.Load<Effect>(@"Shaders\disappear");
            normalmapEffect = Content.Load<Effect>(@"Shaders\normalmap");
            refractionEffect = Content.Load<Effect>(@"Shaders\refraction");

            // Load texture
            waterfallTexture = Content.Load<Texture2D>("waterfall");

            // Reads four integer lines from the options file, in the order language, music, sound
            // and vibration, into static fields shared by every Level. Any failure, such as no
            // save device, no file or a line that isn't a number, is swallowed: lines parsed
            // before the failure still apply, and the rest keep their earlier values, which are 0
            // on first use.
            try
            {
                if (Global.SaveDevice != null)
                {
                    if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                    {
                        Global.SaveDevice.Load(Global.containerName, Global.fileName_options,
                            (Stream stream) =>
                            {
                                using (StreamReader sr = new StreamReader(stream))
                                {
                                    language = int.Parse(sr.ReadLine());
                                    musiclevel = int.Parse(sr.ReadLine());
                                    soundlevel = int.Parse(sr.ReadLine());
                                    vibrations = int.Parse(sr.ReadLine());
                                }
                            });
                    }
                }
            }
            catch { }

            // The player's Reset reads the music level, so the map loads after the options.
            LoadTiles(fileStream);
        }

        // Iterates over every tile in the structure file and loads its
        // appearance and behavior. This method also validates that the
        // file is well-formed with a player start point, exit, etc.
        private void LoadTiles(Stream fileStream)
        {
            // Load the level and ensure all of the lines are the same length.
            int width;
            // Every map row must be as wide as the first one; rows are collected first because the
            // grid can't be allocated until the row count is known.
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                width = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    if (line.Length != width)
                        throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
                    line = reader.ReadLine();
                }
            }

            // Allocate the tile grid.
            tiles = new Tile[width, lines.Count];

            // Loop over every tile position,
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    // The grid is indexed [column, row] while the text is read as
                    // lines[row][column]; each LoadTile call may also spawn an object as a side
                    // effect.
                    tiles[x, y] = LoadTile(tileType, x, y);
                }
            }

            // Verify that the level has a beginning and an end.
            if (Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            // Player is set only by a '1' cell and exit only by an 'X' cell, so a map lacking
            // either is rejected once the whole grid is parsed.
            if (exit == InvalidPosition)
                throw new NotSupportedException("A level must have an exit.");
        }

        // Loads an individual tile's appearance and behavior.
        private Tile LoadTile(char tileType, int x, int y)
        {
            // Plain terrain characters give a textured tile with its collision; object characters
            // add an entity to its list and leave an empty passable cell behind. Any other
            // character, including a space, aborts loading with its position.
            switch (tileType)
            {
                // --Blank space
                case '.':
                    return new Tile(null, TileCollision.Passable);

                // \-- Platform block
                case '-':
                    return LoadTile("Platform", TileCollision.Platform);

                // \-- Platform block B
                case '~':
                    // Uses the same BlockB art as '@' and ':' but with Platform collision instead
                    // of Impassable.
                    return LoadVarietyTile("BlockB", 2, TileCollision.Platform);

                // \-- Box A
                case 'b':
                    return LoadVarietyTile("BoxA", 2, TileCollision.Impassable);

                // \-- Player 1 start point
                case '1':
                    return LoadStartTile(x, y);

                // \-- Stone#
                case '#':
                    // Stone picks among seven texture variants; the other variety tiles pick among
                    // two.
                    return LoadVarietyTile("BlockA", 7, TileCollision.Impassable);

                // \-- Brick@
                case '@':
                    return LoadVarietyTile("BlockB", 2, TileCollision.Impassable);

                // \-- Brick:
                case ':':
                    return LoadVarietyTile("BlockB", 2, TileCollision.Impassable);

                // \-- Grass*
                case '*':
                    return LoadVarietyTile("BlockC", 2, TileCollision.Impassable);

                // \-- Catacomb Left%
                case '%':
                    return LoadVarietyTile("BlockD", 2, TileCollision.Impassable);

                // \-- Catacomb Right?
                case '?':
                    return LoadVarietyTile("BlockE", 2, TileCollision.Impassable);

                // \-- BlockF
                case '&':
                    return LoadVarietyTile("BlockF", 2, TileCollision.Impassable);

                 // \-- Exit
                case 'X':
                    return LoadExitTile(x, y);


                //Enemy spawn A  
                case 'A':
                    return LoadEnemyTile(x, y, "Enemy0");

                //Enemy spawn B  
                case 'B':
                    return LoadEnemyTile(x, y, "Enemy1");

                //Enemy spawn C  
                case 'C':
                    return LoadEnemyTile(x, y, "Enemy2");

                //Enemy spawn D  
                case 'D':
                    return LoadEnemyTile(x, y, "Enemy3");

                //Dragon
                case 'R':
                    return LoadDragonTile(x, y);

                // \-- Gem
                case 'G':
                    return LoadGemTile(x, y);

                // \-- Ladder
                case 'H':
                    return LoadTile("ladder", TileCollision.Ladder);

                // \-- SKull
                case 'S':
                    return LoadSkullTile(x, y, true);

                // \-- SKull 2
                case 'L':
                    return LoadBullskullTile(x, y);

                //Axe
                case 'E':
                    return LoadAxeTile(x, y);

                case 'F':
                    return LoadBasketTile(x, y);

                //Spear
                case 'P':
                    return LoadSpearTile(x, y);

                //Armour
                case 'W':
                    return LoadArmourTile(x, y);

                //Star
                case 'Y':
                    return LoadStarTile(x, y);

                //Trap
                case 'Z':
                    return LoadTrapTile(x, y);

                //Torch
                case '2':
                    return LoadTorchTile(x, y);

                //Lava
                case '3':
                    return LoadLavaTile(x, y);

                //Movable
                 case 'M':
                    // Movable and checkpoint cells take their texture name from the last variety
                    // tile parsed before them.
                    return LoadMovableTile(x, y, TileCollision.Platform,varietyTileName);

                 //Checkpoint
                 case 'p':
                     return LoadTile(varietyTileName, TileCollision.Checkpoint);

                // Unknown tile type character
                default:
                    throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }
        }

        /// <summary>
        /// Pickups sit at the cell centre; the cell itself becomes empty and passable, so the
        /// object rather than the grid handles contact with the player.
        /// </summary>
        private Tile LoadStarTile(int x, int y)
        {
            Point center = GetBounds(x,y).Center;
            star.Add(new Star(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        // Instantiates a player, puts him in the level, and remembers where to put him when he is resurrected.
        private Tile LoadStartTile(int x, int y)
        {
            // A second '1' is rejected because the first one has already created the player.
            if (Player != null)
                throw new NotSupportedException("A level may only have one starting point.");

            // Bottom centre puts the player's feet on the floor line of its cell.
            start = GetBounds(x, y).GetBottomCenter();
            player = new Player(this, start);

            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadSpearTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            spear.Add(new Spear(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadLavaTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            lava.Add(new Lava(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadAxeTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            axe.Add(new Axe(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// The 'S' character always passes true for IsPowerUp.
        /// </summary>
        private Tile LoadSkullTile(int x, int y, bool IsPowerUp)
        {
            Point center = GetBounds(x, y).Center;
            skull.Add(new Skull(this, new Vector2(center.X, center.Y), IsPowerUp));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadArmourTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            armour.Add(new Armour(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadTrapTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            trap.Add(new Enemy_Trap(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadTorchTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            torch.Add(new Torch(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadBullskullTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            bullskull.Add(new Bullskull(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadBasketTile(int x, int y)
        {
             Point center = GetBounds(x, y).Center;
            basket.Add(new Basket(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// The moving platform is its own object with the given collision and texture, while its
        /// grid cell stays passable.
        /// </summary>
        private Tile LoadMovableTile(int x, int y, TileCollision collision, string tileUsed)
        {
            Point center = GetBounds(x, y).Center;
            movableTiles.Add(new MovableTile(this, new Vector2(center.X, center.Y), collision, tileUsed));
            return new Tile(null, TileCollision.Passable);
        }
        
        private Tile LoadDragonTile(int x, int y)
        {
            Point center = GetBounds(x,y).Center;
            dragon.Add(new Dragon(this, new Vector2(center.X, center.Y)));
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Textures come from the Tiles folder, so "Platform" loads Tiles/Platform.
        /// </summary>
        private Tile LoadTile(string name, TileCollision collision)
        {
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
        }

        private Tile LoadVarietyTile(string baseName, int variationCount, TileCollision collision)
        {
            // Picks an index in [0, variationCount): BlockA with 7 variants loads one of BlockA0
            // to BlockA6. Whatever index is chosen, baseName plus "0" is recorded in
            // varietyTileName for later 'M' and 'p' cells.
            int index = random.Next(variationCount);
            varietyTileName = baseName + 0;
            return LoadTile(baseName + index, collision);
        }

        private Tile LoadExitTile(int x, int y)
        {
            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // Only the exit's centre point is kept; its cell stays passable and shows the buda
            // texture.
            exit = GetBounds(x, y).Center;
            return LoadTile("buda", TileCollision.Passable);
        }

        private Tile LoadEnemyTile(int x, int y, string spriteSet)
        {
            // Enemies, like the player, are placed at the bottom centre so they stand on their
            // cell's floor.
            Vector2 position = GetBounds(x, y).GetBottomCenter();
            enemies.Add(new Enemy(this, position, spriteSet));

            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadGemTile(int x, int y)
        {
            Point center = GetBounds(x, y).Center;
            gems.Add(new Gem(this, new Vector2(center.X, center.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Unloads the level content.
        /// </summary>
        public void Dispose()
        {
            // ContentManager.Unload releases every asset loaded through this manager, so anything
            // else sharing the same manager loses its assets too.
            Content.Unload();
        }

        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// This method handles tiles outside of the levels boundries by making it
        /// impossible to escape past the left or right edges, but allowing things
        /// to jump beyond the top of the level and fall off the bottom.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            if (x < 0 || x >= Width)
                return TileCollision.Impassable;

            if (y < 0 || y >= Height)
                return TileCollision.Passable;

            // Inside the map the stored collision of the cell is returned as is.
            return tiles[x, y].Collision;
        }

        /// <summary>
        /// Gets the collision mode of the tile that player is in behind.
        /// </summary>
        public TileCollision GetTileCollisionBehindPlayer(Vector2 playerPosition)
        {
            // X is cast before the division, so pixel X becomes a column by integer division. Y is
            // moved up one pixel first so that feet resting exactly on a cell boundary map to the
            // cell the player occupies. With 32-pixel tiles, Y 64 gives row 1 here but row 2 in
            // GetTileCollisionBelowPlayer.
            int x = (int)playerPosition.X / Tile.Width;
            int y = (int)(playerPosition.Y - 1) / Tile.Height;

            // Only the exact one-past-the-end index is turned into Impassable; other indexes read
            // the grid directly.
            if (x == Width)
                return TileCollision.Impassable;

            if (y == Height)
                return TileCollision.Impassable;

            return tiles[x, y].Collision;
        }

        public TileCollision GetTileCollisionBelowPlayer(Vector2 playerPosition)
        {
            int x = (int)playerPosition.X / Tile.Width;
            // Uses Y unchanged, so a player standing exactly on a boundary reads the cell beneath
            // the feet.
            int y = (int)playerPosition.Y / Tile.Height;

            if (x == Width)
                return TileCollision.Impassable;

            if (y == Height)
                return TileCollision.Impassable;

            return tiles[x, y].Collision;
        }


        /// <summary>
        /// Gets the bounding rectangle of a tile in world space.
        /// </summary>        
        public Rectangle GetBounds(int x, int y)
        {
            // Cell (3, 2) starts 3 tile widths across and 2 tile heights down, and spans one tile.
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        // Width of level measured in tiles.
        public int Width
        {
            // Dimension 0 of the grid is the column count, matching the [x, y] indexing used by
            // LoadTiles.
            get { return tiles.GetLength(0); }
        }

        // Height of the level measured in tiles.
        public int Height
        {
            get { return tiles.GetLength(1); }
        }

        /// <summary>
        /// Updates all objects in the world, performs collision between them,
        /// and handles the time limit with scoring.
        /// </summary>
        public void Update(GameTime gameTime, TouchCollection touchState, AccelerometerState accelState, DisplayOrientation orientation)
        {
            // Pause while the player is dead or time is expired.
            if (!Player.IsAlive || TimeRemaining == TimeSpan.Zero)
            {
                // Still want to perform physics on the player.
                Player.ApplyPhysics(gameTime);
            }
            else if (ReachedExit)
            {
                // Animate the time being converted into points.
                int seconds = (int)Math.Round(gameTime.ElapsedGameTime.TotalSeconds * 100.0f);
                // Drains about a hundred seconds of clock per second of game time. A 1/60 s frame
                // gives round(1.67) = 2 seconds, worth 10 points. The cap limits the last step to
                // the ceiling of what is left: with 0.4 s remaining only 1 second is taken, and
                // the clamp at the end of Update brings the negative remainder back to zero.
                seconds = Math.Min(seconds, (int)Math.Ceiling(TimeRemaining.TotalSeconds));
                timeRemaining -= TimeSpan.FromSeconds(seconds);
                score += seconds * PointsPerSecond;

                // A life is earned only once, the first time the score passes 1400.
                if (score > 1400 && lifeearned == false)
                {
                    lifeearned = true;
                    player.CurrentLife++;
                }

            }
            else
            {
                // While playing, the timer falls by real frame time. The player moves first, so
                // movable tiles can then carry it, and pickups and enemies test against its new
                // position.
                timeRemaining -= gameTime.ElapsedGameTime;
                Player.Update(gameTime);

                // Movable tiles add their velocity to the player after the player's own update for
                // this frame.
                UpdateMovableTiles(gameTime);
                UpdateGems(gameTime);

                // Falling off the bottom of the level kills the player.
                if (!(Player.BoundingRectangle.Top < Height * Tile.Height))
                    OnPlayerKilled(null);

                // Enemies update after the fall check, so contact tests see the player's final
                // position for the frame.
                UpdateEnemies(gameTime);

                // The player has reached the exit if they are standing on the ground and
                // his bounding rectangle contains the center of the exit tile. They can only
                // exit when they have collected the dragon.
                if (Player.IsAlive && Player.IsOnGround && Player.BoundingRectangle.Contains(exit))
                {
                    // Standing on the exit without the dragon only triggers the confused reaction;
                    // HaveDragon is set in UpdateDragon.
                    if (player.HaveDragon == true)
                    {
                        OnExitReached();
                    }
                    else
                    {
                        player.OnConfused();
                    }
                }
                // These still run on the frame the exit is reached; from the next frame the exit
                // branch takes over and none of them runs again.
                UpdateTrap(gameTime);
                UpdateBasket(gameTime);
                UpdatePowerSymbol(gameTime);
                UpdateBullSkull(gameTime);
                UpdateDragon(gameTime);                   
                UpdateAxe(gameTime);
                UpdateSpear(gameTime);
                UpdateArmour(gameTime);
                UpdateStars(gameTime);
                UpdateLavaFire(gameTime);
            }

            // Clamp the time remaining at zero.
            if (timeRemaining < TimeSpan.Zero)
                timeRemaining = TimeSpan.Zero;
        }

        /// <summary>
        /// Updates each basket and collects it on contact with the player's rectangle.
        /// RemoveAt(i--) keeps the index right after the shift: removing element 2 of 5 sets i to
        /// 1, and the loop's ++ visits the former element 3 next. The other pickup loops use the
        /// same pattern.
        /// </summary>
        private void UpdateBasket(GameTime gameTime)
        {
            for (int i = 0; i < this.basket.Count; ++i)
            {
                Basket basket = this.basket[i];

                basket.Update(gameTime);

                if (basket.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.basket.RemoveAt(i--);
                    this.OnBasketCollected(basket, this.Player);
                }
            }
        }
        
        /// <summary>
        /// Touching a spear scores Spear.PointValue and removes it from the level.
        /// </summary>
        private void UpdateSpear(GameTime gameTime)
        {
            for (int i = 0; i < this.spear.Count; ++i)
            {
                Spear spear = this.spear[i];

                spear.Update(gameTime);

                if (spear.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.spear.RemoveAt(i--);
                    this.OnSpearCollected(spear, this.Player);
                }
            }
        }        
        
        /// <summary>
        /// Axe pickup adds no score here; the only effect in this class is the call to the axe's
        /// OnCollected.
        /// </summary>
        private void UpdateAxe(GameTime gameTime)
        {
            for (int i = 0; i < this.axe.Count; ++i)
            {
                Axe axe = this.axe[i];

                axe.Update(gameTime);

                if (axe.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.axe.RemoveAt(i--);
                    this.OnAxeCollected(axe, this.Player);
                }
            }
        }

        private void UpdateArmour(GameTime gameTime)
        {
            for (int i = 0; i < this.armour.Count; ++i)
            {
                Armour armour = this.armour[i];

                armour.Update(gameTime);

                if (armour.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.armour.RemoveAt(i--);
                    // HaveArmour is set before the armour's own OnCollected runs.
                    this.Player.HaveArmour = true;
                    this.OnArmourCollected(armour, this.Player);
                }
            }
        }

        /// <summary>
        /// Handles the skulls spawned by 'S' cells; each one collected scores Skull.PointValue.
        /// </summary>
        private void UpdatePowerSymbol(GameTime gameTime)
        {
            for (int i = 0; i < this.skull.Count; ++i)
            {
                Skull powerSymbol = this.skull[i];

                powerSymbol.Update(gameTime);

                if (powerSymbol.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.skull.RemoveAt(i--);
                    this.OnPowerSymbolCollected(powerSymbol, this.Player);
                }
            }
        }
        
        private void UpdateStars(GameTime gameTime)
        {
            for (int i = 0; i < this.star.Count; ++i)
            {
                Star star = this.star[i];

                star.Update(gameTime);

                if (star.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.star.RemoveAt(i--);
                    this.OnStarCollected(star, player);
                }
            }
        }

        /// <summary>
        /// Collection takes two stages. While the chest shows, touching it during an attack only
        /// opens it. Once open, touching it after Complete becomes true removes it and sets
        /// HaveDragon, which the exit check needs. Contact uses the player's body rectangle.
        /// </summary>
        private void UpdateDragon(GameTime gameTime)
        {
            for (int i = 0; i < this.dragon.Count; ++i)
            {
                Dragon dragon = this.dragon[i];

                dragon.Update(gameTime);

                if (dragon.CHEST_SHOWING == true)
                {
                    if (dragon.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                    {
                        if (player.IsAttacking == true)
                        {
                            dragon.CHEST_SHOWING = false;
                        }
                    }
                }
                else
                {
                    if (dragon.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                    {
                        if (dragon.Complete == true)
                        {
                            this.dragon.RemoveAt(i--);
                            this.OnDragonCollected(dragon, this.Player);
                            this.Player.HaveDragon = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bullskulls stay in the list; any overlap with one kills the player regardless of
        /// remaining health.
        /// </summary>
        private void UpdateBullSkull(GameTime gameTime)
        {
            for (int i = 0; i < this.bullskull.Count; ++i)
            {
                Bullskull bullSkull = this.bullskull[i];

                bullSkull.Update(gameTime);

                if (bullSkull.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    this.OnPlayerKilled(null);
                }
            }
        }

        /// <summary>
        /// Overlap deals damage while health is above zero and kills once it reaches zero;
        /// OnPlayerDamage itself does nothing for a dead player.
        /// </summary>
        private void UpdateLavaFire(GameTime gameTime)
        {
            for (int i = 0; i < this.lava.Count; ++i)
            {
                Lava lava = this.lava[i];

                lava.Update(gameTime);

                if (lava.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    if (this.Player.CurrentHealth > 0)
                    {
                        this.OnPlayerDamage();
                    }
                    else
                    {
                        this.OnPlayerKilled(null);
                    }
                }
            }
        }

        // Updates all movable tiles
        private void UpdateMovableTiles(GameTime gameTime)
        {
            for (int i = 0; i < this.movableTiles.Count; ++i)
            {
                MovableTile movableTile = this.movableTiles[i];
                movableTile.Update(gameTime);

                // PlayerIsOn comes from the tile's own update; adding its velocity carries the
                // player along with the platform.
                if(movableTile.PlayerIsOn)
                {
                    player.Position += movableTile.Velocity;
                }
            }
        }

        /// <summary>
        /// Same two-stage scheme as the dragon, breaking the barrel and then collecting the gem,
        /// but contact is tested against Player.MeleeRectangle instead of the body rectangle.
        /// </summary>
        private void UpdateGems(GameTime gameTime)
        {
            for (int i = 0; i < this.gems.Count; ++i)
            {
                Gem gem = this.gems[i];

                gem.Update(gameTime);

                if (gem.BARREL_SHOWING == true)
                {
                    // Breaking the barrel reveals the gem.
                    if (gem.BoundingCircle.Intersects(this.Player.MeleeRectangle))
                    {
                        if (player.IsAttacking == true)
                        {
                            gem.BARREL_SHOWING = false;
                        }
                    }
                }
                else
                {
                    if (gem.BoundingCircle.Intersects(this.Player.MeleeRectangle))
                    {
                        if (gem.Complete == true)
                        {
                            this.gems.RemoveAt(i--);
                            this.OnGemCollected(gem, this.Player);
                        }
                    }
                }
            }
        }

        private void UpdateEnemies(GameTime gameTime)
        {
            // A powered-up player kills any living enemy it touches. Otherwise, while the enemy
            // has health, an attacking enemy hurts an idle player, or kills it at zero health. An
            // attacking player deals 2 damage to an idle enemy and has its attack flag cleared, so
            // the following frame deals nothing unless the flag is set again. When both or neither
            // attack, nothing happens. A touched enemy with no health left is killed.
            foreach (Enemy enemy in enemies)
            {
                enemy.Update(gameTime);

                // Touching an enemy attack one another.
                if (enemy.IsAlive &&
                    enemy.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    if (Player.IsPoweredUp == true)
                    {
                        OnEnemyKilled(enemy, Player);
                    }

                    else
                    {
                        if (enemy.EnemyHealth > 0)
                        {
                            if (enemy.IsAttacking == true && Player.IsAttacking == false)
                            {
                                if (player.CurrentHealth > 0)
                                {
                                    this.OnPlayerDamage();
                                }
                                else
                                {
                                    this.OnPlayerKilled(enemy);
                                }
                            }

                            if (enemy.IsAttacking == false && Player.IsAttacking == true)
                            {
                                this.OnEnemyDamage(enemy, 2);
                                Player.IsAttacking = false;
                            }
                        }

                        else
                        {
                            OnEnemyKilled(enemy, Player);
                            AudioManager.StopSound("punchesandslaps");
                        }
                    }
                }
                else
                {
                    // Reached for every enemy that is dead or not touching the player.
                    AudioManager.StopSound("punchesandslaps");
                }
            }
        }

        private void UpdateTrap(GameTime gameTime)
        {
            for (int i = 0; i < this.trap.Count; ++i)
            {
                Enemy_Trap trap = this.trap[i];

                trap.Update(gameTime);

                if (trap.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    // The trap is marked as sprung before damage or death is applied, with the
                    // same health rule as lava.
                    trap.Trap = true;
                    if (this.Player.CurrentHealth > 0)
                    {
                        this.OnPlayerDamage();
                    }
                    else
                    {
                        this.OnPlayerKilled(null);
                    }
                }
            }
        }

        private void OnArmourCollected(Armour armour, Player collectedBy)
        {
            // Armour is worth a flat 30 points.
            score += 30;
            armour.OnCollected(collectedBy);
        }

        public void OnPlayerDamage()
        {
            // Damage only applies to a living player.
            if(player.IsAlive)
                player.OnDamage();
        }

        /// <summary>
        /// Called when the player is killed.
        /// </summary>
        private void OnPlayerKilled(Enemy killedBy)
        {
            Player.OnKilled(killedBy);
        }

        private void OnEnemyDamage(Enemy enemy, int iWeapon)
        {
            // Each landed hit scores Enemy.DamageValue, separate from the KillValue awarded on the
            // kill.
            score += Enemy.DamageValue;
            enemy.OnDamaged(iWeapon);
        }

        private void OnEnemyKilled(Enemy enemy, Player killedBy)
        {
            score += Enemy.KillValue;
            enemy.OnKilled(killedBy);
        }

         private void OnDragonCollected(Dragon dragon, Player collectedBy)
        {
            dragon.OnCollected(collectedBy);
        }

        /// <summary>
        /// Called when a gem is collected.
        /// </summary>
        /// <param name="gem">The gem that was collected.</param>
        /// <param name="collectedBy">The player who collected this gem.</param>
        private void OnGemCollected(Gem gem, Player collectedBy)
        {
            // Gems score a flat 100 points.
            score += 100;
        }

        private void OnPowerSymbolCollected(Skull powerSymbol, Player collectedBy)
        {
            score += Skull.PointValue;
            powerSymbol.OnCollected(collectedBy);
        }
        
        private void OnSpearCollected(Spear spear, Player collectedBy)
        {
            score += Spear.PointValue;
            spear.OnCollected(collectedBy);
        }

        /// <summary>
        /// Called when the player reaches the level's exit.
        /// </summary>
        private void OnExitReached()
        {
            // Setting reachedExit switches Update to the time-to-score branch from the next frame.
            Player.OnReachedExit();
            AudioManager.PlayMusic("exitreached", false);
            reachedExit = true;
        }
        
        private void OnStarCollected(Star star, Player collectedBy)
        {
            score += Star.PointValue;
            star.OnCollected(collectedBy);
        }
        
        private void OnAxeCollected(Axe axe, Player collectedBy)
        {
            axe.OnCollected(collectedBy);
        }
        
        private void OnBasketCollected(Basket basket, Player collectedBy)
        {
            score += Basket.PointValue;
            basket.OnCollected(collectedBy);
        }

        /// <summary>
        /// Restores the player to the starting point to try the level again.
        /// </summary>
        public void StartNewLife()
        {
            // A set checkpoint always wins over the '1' start cell.
            if (checkpoint != Vector2.Zero)
                Player.Reset(checkpoint);
            else
                Player.Reset(start);
        }

        /// <summary>
        /// Options live in static fields filled by the constructor's options read, so they are
        /// shared by all levels and outlive any single Level; only Language has a static accessor.
        /// </summary>
        static int language = 0;

        public static int Language
        {
            get { return language; }
        }

        static int musiclevel = 0;

        public int MusicLevel
        {
            get { return musiclevel; }
        }

        static int soundlevel = 0;
        
        public int SoundLevel
        {
            get { return soundlevel; }
        }

        static int vibrations = 0;

        public int Vibrations
        {
            get { return vibrations; }
        }

        /// <summary>
        /// Draws the entire background of the level
        /// </summary>
        public void DrawBackgroundLayers()
        {
            // Draw layers
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, WallEffect);

            // Background layers are drawn in screen space: no transform matrix is given, and each
            // layer receives the camera position instead.
            for (int i = 0; i <= 2; i++ )
                backgroundlayers[i].Draw(LevelspriteBatch, cameraPosition);

            LevelspriteBatch.End();

        }

        /// <summary>
        /// Returns the point on the unit circle at an angle of total seconds times speed, in
        /// radians; with speed 1, after about 1.57 s it is (0, 1).
        /// </summary>
        private static Vector2 MoveInCircleEffect(GameTime gameTime, float speed)
        {
            double time = gameTime.TotalGameTime.TotalSeconds * speed;

            float x = (float)Math.Cos(time);
            float y = (float)Math.Sin(time);

            return new Vector2(x, y);
        }

        /// <summary>
        /// Uses several sprite batches because each Begin fixes one effect and one transform. Later
        /// batches paint over earlier ones, so the stacking is background, tiles with movables and
        /// torches, player and enemies, pickups, then foreground.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            // Draw layers
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, 
                null, null, WallEffect);

            // The background uses the camera position from before this frame's scroll, because
            // ScrollCamera runs only afterwards.
            for (int i = 0; i <= 2; i++)
                backgroundlayers[i].Draw(LevelspriteBatch, cameraPosition);

            LevelspriteBatch.End();

            // Draw everything else
            ScrollCamera(LevelspriteBatch.GraphicsDevice.Viewport);
            // Negating the camera position shifts the world so that the camera's top-left lands at
            // the screen origin.
            Matrix cameraTransform = Matrix.CreateTranslation(-cameraPosition.X,
                                                            -cameraPosition.Y, 0.0f);
            
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, 
                WallEffect, cameraTransform);

            for (int i = 3; i < backgroundlayers.Length; ++i)
                backgroundlayers[i].Draw(LevelspriteBatch, cameraPosition);

            LevelspriteBatch.End();

            // Tiles, movable tiles and torches share objectEffect.
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                objectEffect, cameraTransform);
            //Shader Effect for object.
       
            DrawTiles(LevelspriteBatch);

            foreach (MovableTile movableTile in movableTiles)
                movableTile.Draw(gameTime, LevelspriteBatch);

            foreach (Torch torch in torch)
                torch.Draw(gameTime, LevelspriteBatch);

            LevelspriteBatch.End();

            // Player and enemies are drawn with no effect.
            LevelspriteBatch.Begin(SpriteSortMode.Deferred , BlendState.AlphaBlend, null, null, null, null, cameraTransform);

            // Active Characters Effect
            Player.Draw(gameTime, LevelspriteBatch);

            // Dead enemies keep drawing while deathTime is above zero.
            foreach (Enemy enemy in enemies)
                if (enemy.IsAlive || enemy.deathTime > 0)
                    enemy.Draw(gameTime, LevelspriteBatch);

            LevelspriteBatch.End();

            // Pickups, traps, bullskulls, the dragon and lava use objectEffect again and cover the
            // characters.
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null,
                objectEffect, cameraTransform);

            foreach (Gem gem in gems)
                gem.Draw(gameTime, LevelspriteBatch);

            foreach (Enemy_Trap trap in trap)
                trap.Draw(gameTime, LevelspriteBatch);

            foreach (Basket basket in basket)
                basket.Draw(gameTime, LevelspriteBatch);

            foreach (Star star in star)
                star.Draw(gameTime, LevelspriteBatch);

            foreach (Skull powerSymbol in skull)
                powerSymbol.Draw(gameTime, LevelspriteBatch);

            foreach (Bullskull bullskull in bullskull)
                bullskull.Draw(gameTime, LevelspriteBatch);

            foreach (Dragon dragon in dragon)
                dragon.Draw(gameTime, LevelspriteBatch);

            foreach (Armour armour in armour)
                armour.Draw(gameTime, LevelspriteBatch);

            foreach (Axe axe in axe)
                axe.Draw(gameTime, LevelspriteBatch);

            foreach (Spear spear in spear)
                spear.Draw(gameTime, LevelspriteBatch);

            foreach (Lava lava in lava)
                lava.Draw(gameTime, LevelspriteBatch);

            LevelspriteBatch.End();

            // Draw layers
            LevelspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null);

            //Forerground objects like waterfalls and movable pillars do not have shader effect

            for (int i = 0; i <= 2; i++)
                foregroundlayers[i].Draw(LevelspriteBatch, cameraPosition);

            // Foreground layers are drawn last, in screen space and with no shader, so they cover
            // everything drawn before.
            LevelspriteBatch.End();
        }

        /// <summary>
        /// Same unit-circle calculation as MoveInCircleEffect.
        /// </summary>
        private static Vector2 MoveInCircle(GameTime gameTime, float speed)
        {
            double time = gameTime.TotalGameTime.TotalSeconds * speed;

            float x = (float)Math.Cos(time);
            float y = (float)Math.Sin(time);

            return new Vector2(x, y);
        }

        private void ScrollCamera(Viewport viewport)
        {
            
            // Calculate the edges of the screen.
            float marginWidth = viewport.Width * 0.35f;
            // The player moves freely within a central window, and crossing an edge scrolls by the
            // overshoot. With an 800×480 viewport the window spans camera X+280 to X+520 and
            // camera Y+144 to Y+432.
            float marginLeft = cameraPosition.X + marginWidth;
            float marginRight = cameraPosition.X + viewport.Width - marginWidth;

            float marginTop = cameraPosition.Y + viewport.Height * 0.3f;
            float marginBottom = cameraPosition.Y + viewport.Height - viewport.Height * 0.1f;
            // Calculate how far to scroll when the player is near the edges of the screen.
            Vector2 cameraMovement = new Vector2();
            
            // Only Player.Position, a single point, is tested against the window.
            if (Player.Position.X < marginLeft)
                cameraMovement.X = Player.Position.X - marginLeft;
            else if (Player.Position.X > marginRight)
                cameraMovement.X = Player.Position.X - marginRight;

            if (Player.Position.Y < marginTop)
                cameraMovement.Y = Player.Position.Y - marginTop;
            else if (Player.Position.Y > marginBottom)
                cameraMovement.Y = Player.Position.Y - marginBottom;

            // Update the camera position, but prevent scrolling off the ends of the level.
            float maxCameraPositionX = Tile.Width * Width - viewport.Width;
            // Clamping to 0 through level size minus viewport keeps the view inside the level; 50
            // tiles of 32 pixels with an 800-wide view allow X up to 800.
            float maxCameraPositionY = (Tile.Height * Height) - viewport.Height;
            cameraPosition.X = MathHelper.Clamp(cameraPosition.X + cameraMovement.X, 0.0f, maxCameraPositionX);
            cameraPosition.Y = MathHelper.Clamp(cameraPosition.Y + cameraMovement.Y, 0.0f, maxCameraPositionY);
        }

        /// <summary>
        /// Draws each tile in the level.
        /// </summary>
        /// <param name="spriteBatch">
        /// Helper class for rendering sprites and text. 
        /// </param>
        private void DrawTiles(SpriteBatch spriteBatch)
        {
            // Cells with no texture, the blank and object cells, are skipped; the others draw at
            // their cell index times Tile.Size, untinted.
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {

                    Texture2D texture = tiles[x, y].Texture;
                    if (texture != null)
                    {
                        Vector2 position = new Vector2(x, y) * Tile.Size;
                        spriteBatch.Draw(texture, position, Color.White);
                    }
                }
            }
        }
    }
}
