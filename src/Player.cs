/*
 * Runs the player character. Each Update reads the gamepad into movement and one-frame flags, then
 * applies gravity, the jump and flip curves, drag and tile collisions. It then picks a
 * PlayerState, plays the matching animation, and moves the pooled stars and axes against enemies
 * and tiles. GetInput sets isJumping, isFliping, isClimbing and mgameTime; ApplyPhysics reads them
 * in the same Update; and the flags are cleared at its end, so that order must be kept. OnDamage,
 * OnKilled, OnReachedExit and PowerUp are called from outside, and Draw renders the projectiles
 * and the sprite.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Our fearless adventurer!
    /// </summary>
    class Player
    {

        /// <summary>
        /// States chosen in Update; the closing switch plays clips for most of them, while hit and
        /// attacking get their clips earlier in Update and running has no case at all.
        /// </summary>
        private enum PlayerState
        {
            killed, celebrate, idle, confused, walking, running, attacking, spear, jumping, ladderUp, ladderDown, IdleLadder, hit,flip,thowing
        }

        public Level Level
        {
            get { return level; }
        }
        /// <summary>
        /// Set once by the constructor and never replaced; it supplies Content for loading, the
        /// enemy list, movable tiles, tile collision queries and the checkpoint.
        /// </summary>
        Level level;

        public bool IsAlive
        {
            get { return isAlive; }
        }
        /// <summary>
        /// True after Reset and false after OnKilled; while false, ApplyPhysics skips hit knockback
        /// and Update skips state and animation selection.
        /// </summary>
        bool isAlive;

        // Physics state
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        Vector2 position;

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        Vector2 velocity;

        /// <summary>
        /// Stars left to throw; ShootStars spends one per throw and does nothing at zero.
        /// </summary>
        public int STAR
        {
            get { return m_iStar; }
            set { m_iStar = value; }
        }
        int m_iStar;
        /// <summary>
        /// Axes left to throw; ThrowAxes spends one per throw and does nothing at zero.
        /// </summary>
        public int AXE
        {
            get { return m_iAxe; }
            set { m_iAxe = value; }
        }
        int m_iAxe;
        public int FIREBALL
        {
            get { return m_iFireball; }
            set { m_iFireball = value; }
        }
        int m_iFireball;
        public int LIGHTNING
        {
            get { return m_iLightning; }
            set { m_iLightning = value; }
        }
        int m_iLightning;
        /// <summary>
        /// Bottom edge of the bounds saved at the end of HandleCollisions, used next frame to tell
        /// whether the player came down onto a tile top from above.
        /// </summary>
        float previousBottom;

        bool isOnGround;
        /// <summary>
        /// Set when X is released and cleared in Update once the sword clip reports 8, ending the
        /// two-stage attack.
        /// </summary>
        bool isattacking = false;
        public bool IsOnGround
        {
            get { return isOnGround; }
        }

        // Constants for controlling horizontal movement
        private const float MoveAcceleration = 14000.0f;
        private const float MaxMoveSpeed = 1950.0f;
        /// <summary>
        /// With a full stick at 60 frames per second, each frame adds about 14000 * 0.0167 = 233
        /// before drag, so on the ground speed settles near 233 * 0.48 / 0.52 = 215 per second,
        /// well under MaxMoveSpeed.
        /// </summary>
        private const float GroundDragFactor = 0.48f;
        /// <summary>
        /// The same trace in the air settles near 233 * 0.58 / 0.42 = 322 per second, so the player
        /// drifts faster airborne than on the ground.
        /// </summary>
        private const float AirDragFactor = 0.58f;

        // Constants for controlling vertical movement
        private const float MaxJumpTime = 0.55f;
        private const float MaxFlipTime = 1.35f;
        /// <summary>
        /// Negative because screen Y grows downward, so upward launches use negative velocities.
        /// </summary>
        private const float JumpLaunchVelocity = -3500.0f;
        private const float FlipLaunchVelocity = -3500.0f;
        /// <summary>
        /// Added each frame as 3400 * elapsed, about 57 per frame at 60 frames per second, so a
        /// fall from rest reaches the MaxFallSpeed clamp after about ten frames.
        /// </summary>
        private const float GravityAcceleration = 3400.0f;
        private const float MaxFallSpeed = 550.0f;
        /// <summary>
        /// Exponent of the jump power curve in DoJump; a small value makes the curve rise steeply
        /// at the start of the jump.
        /// </summary>
        private const float JumpControlPower = 0.14f;
        private const float FlipControlPower = 0.14f;

        // WP7 Input Processing Constants and Members
        private const float MoveStickScale = 1.0f;
        private const float AccelerometerScale = 1.5f;


        public const int EnemyDamagePointValue = 30;
        /// <summary>
        /// Reset uses this value as the starting health, so a fresh player has 100 health.
        /// </summary>
        public const int EnemyKillPointValue = 100;

        /// <summary>
        /// Serves two roles: the most pixels the player may sit off a ladder's center and still
        /// snap onto it, and the number of slots in each projectile pool.
        /// </summary>
        private const int LadderAlignment = 12;

        // Animations
        private Animation idleAnimation;
        private Animation walkAnimation;
        private Animation runAnimation;
        private Animation SoftDamageAnimation;
        private Animation HardDamageAnimation;
        private Animation confusedAnimation;
        private Animation flipAnimation;
        private Animation jumpAnimation;
        private Animation celebrateAnimation;
        private Animation dieAnimation;
        private Animation ladderUpAnimation;
        private Animation ladderDownAnimation;
        private Animation ladderIdleAnimation;
        private Animation attackAnimation;
        private Animation swordAnimation;
        private Animation throwAnimation;
        /// <summary>
        /// Null while no hit is being played; Update rolls a hit and sets this, and clears it when
        /// the damage clip reports 4, so the next hit rolls again.
        /// </summary>
        private Animation SelectedDamageAnimation;
        private AnimationPlayer sprite;
        /// <summary>
        /// Compared with PreviousGamePadState to fire button actions on the frame a button is
        /// released, not while it is held.
        /// </summary>
        GamePadState CurrentGamePadState;
        GamePadState PreviousGamePadState;
        /// <summary>
        /// Seconds of power-up that PowerUp grants; Update counts it down.
        /// </summary>
        private const float MaxPowerUpTime = 6.0f;
        /// <summary>
        /// FlipHorizontally marks facing toward positive X, because Draw sets it when Velocity.X is
        /// positive; projectiles spawn and the melee box sits on that side.
        /// </summary>
        private SpriteEffects flip = SpriteEffects.None;
        /// <summary>
        /// Total game milliseconds at the last throw; GetInput throws only when more than 400 have
        /// passed since.
        /// </summary>
        private double mdblLastThrowTime = 0;
        Random randDamage = new Random();
        /// <summary>
        /// Only its rotation, taken from the right stick, and its position, set in Update, are
        /// read, to aim and place thrown projectiles.
        /// </summary>
        private GameObject arm;
        private GameObject[] throwingStars;
        private GameObject[] throwingAxes;
        /// <summary>
        /// Stored at the start of Update so GetInput can read the total game time for the throw
        /// cooldown.
        /// </summary>
        private GameTime mgameTime;
        /// <summary>
        /// Cycled by Draw to flash the sprite while powered up.
        /// </summary>
        private readonly Color[] poweredUpColors = new Color[] {
            Color.Red, Color.Blue, Color.Orange, Color.Yellow };

        PlayerState playerState = PlayerState.idle;
        bool isJumping;
        bool wasJumping;
        float jumpTime;
        float DamageAcceleration;
        /// <summary>
        /// Roll from 0 to 2 made when a hit starts; 2 picks the hard-hit clip and the stronger
        /// knockback.
        /// </summary>
        int SoftOrHardHit;

        /// <summary>
        /// Counts flips started in the air; DoFlip allows at most two, and Update resets the count
        /// whenever the player ends a frame on the ground.
        /// </summary>
        int numberOfFlips = 0;
        bool isFliping;
        bool wasFliping;
        float flipTime;

        bool isClimbing;
        bool wasClimbing;
        /// <summary>
        /// Stage of the melee combo: 0 plays the punch-kick clip and 1 the sword clip.
        /// </summary>
        int attack = 0;
        int hitValue;

        /// <summary>
        /// Left-stick input after the dead zone, or forced to plus or minus 1 while climbing; it is
        /// cleared at the end of every Update.
        /// </summary>
        Vector2 movement;

        // Collision bounds
        Rectangle localBounds;
        /// <summary>
        /// Built like localBounds but from the attack sheet's frame size.
        /// </summary>
        Rectangle localBoundsCombat;
        /// <summary>
        /// Gets a rectangle which bounds this player in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Position is the sprite's origin point, so subtracting sprite.Origin gives the
                // frame's top-left, and adding localBounds gives the body box; an origin of (40,
                // 128) at Position (200, 300) with localBounds at (24, 64) gives left 184 and top
                // 236.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        public Rectangle MeleeRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                // Same size as the body box, placed one body width to the right when facing
                // positive X and one body width to the left otherwise.
                if (flip == SpriteEffects.FlipHorizontally)
                    return new Rectangle(left + localBounds.Width, top, localBounds.Width, localBounds.Height);
                else
                    return new Rectangle(left - localBounds.Width, top, localBounds.Width, localBounds.Height);
            }
        }

        public bool IsClimbing
        {
            get { return isClimbing; }
        }
        public bool IsAttacking
        {
            get { return isattacking; }
            set { isattacking = value; }
        }

        public bool IsPoweredUp
        {
            // Stays true until Update's countdown brings powerUpTime to exactly zero.
            get { return powerUpTime > 0.0f; }
        }
        float powerUpTime = 0;
        public int CurrentHealth
        {
            get { return mCurrentHealth; }
            set { mCurrentHealth = value; }
        }
        public int CurrentLife
        {
            get { return mCurrentLife; }
            set { mCurrentLife = value; }
        }
        public bool HaveDragon
        {
            get { return bHaveDragon; }
            set { bHaveDragon = value; }
        }
        public bool HaveArmour
        {
            get { return bHaveArmour; }
            set { bHaveArmour = value; }
        }
        public int SelectedThrowWeapon
        {
            get { return iSelectThrowWeapon; }
        }
        private int mCurrentHealth;
        private int mCurrentLife;
        private bool bHaveDragon;
        private bool bHaveArmour;
        private int iSelectThrowWeapon;
        /// <summary>
        /// Constructors
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            this.level = level;


            // LoadContent must come before Reset, because Reset plays idleAnimation and needs it
            // loaded.
            LoadContent();

            Reset(position);
        }

        /// <summary>
        /// Loads the player sprite sheet and sounds.
        /// </summary>
        public void LoadContent()
        {
            // Load animated textures.
            idleAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerIdle"), 0.2f, false);

            walkAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerWalking"), 0.1f, true);
            // Reuses the walking sheet with a shorter 0.07 value than walk's 0.1, giving a faster
            // cycle from the same frames.
            runAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerWalking"), 0.07f, true);
            flipAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerFlip"), 0.2f, false);

            jumpAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerJump"), 0.1f, false);
            celebrateAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PLayerCelibrate_0"), 0.2f, false);
            ladderUpAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerClimbUp"), 0.2f, true);
            ladderDownAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerClimbDown"), 0.2f, true);
            ladderIdleAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerLadderIdle"), 0.2f, false);
            attackAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerPunchKick_0"), 0.05f, true);
            swordAnimation =
               new Animation(
               Level.Content.Load<Texture2D>("Sprites/Player/PlayerSword_1"), 0.05f, true);
            throwAnimation =
               new Animation(
               Level.Content.Load<Texture2D>("Sprites/Player/PlayerThrowing"), 0.1f, false);
            SoftDamageAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerSoftDamage"), 0.1f, true);
            HardDamageAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerHardDamage"), 0.3f, true);
            confusedAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/PlayerConfused"), 0.2f, true);
            dieAnimation =
                new Animation(
                Level.Content.Load<Texture2D>("Sprites/Player/Player_Killed"), 0.3f, false);
            arm = new GameObject(Level.Content.Load<Texture2D>("Sprites/Player/Arm"));

            // The body box is 40% of the frame width, centered horizontally and resting on the
            // frame's bottom; a 80x128 frame gives width 32, left 24, height 64 and top 64.
            int width = (int)(idleAnimation.FrameWidth * 0.4);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.8);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            width = (int)(attackAnimation.FrameWidth * 0.4);
            left = (attackAnimation.FrameWidth - width) / 2;
            height = (int)(attackAnimation.FrameWidth * 0.8);
            top = attackAnimation.FrameHeight - height;
            localBoundsCombat = new Rectangle(left, top, width, height);
            // Each pool slot is loaded once here and reused by toggling its alive flag, so at most
            // 12 stars and 12 axes fly at once.
            throwingStars = new GameObject[LadderAlignment];
            for (int i = 0; i < LadderAlignment; ++i)
            {
                throwingStars[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Objects/Star"));
            }
            throwingAxes = new GameObject[LadderAlignment];
            for (int i = 0; i < LadderAlignment; ++i)
            {
                throwingAxes[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Objects/axe"));
            }
            playerState = PlayerState.idle;
            // Seeds the current pad state so the first GetInput has a previous state to compare
            // against.
            CurrentGamePadState = GamePad.GetState(PlayerIndex.One);

        }
        /// <summary>
        /// Spends one axe and launches the first idle pool slot from 42 pixels out along the aim
        /// direction at 15 pixels per Update. When all slots are in flight, nothing is thrown and
        /// the count is kept.
        /// </summary>
        private void ThrowAxes()
        {
            if (m_iAxe > 0)
            {
                foreach (GameObject axeGO in throwingAxes)
                {
                    if (!axeGO.alive)
                    {
                        m_iAxe--;

                        AudioManager.PlaySound("Shuriken");
                        axeGO.alive = true;
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            // Facing positive X, with the stick pushed right, arm.rotation is
                            // pi/2, so rotation minus pi/2 is 0; cos 1 and sin 0 place the axe at
                            // arm + (42, 0) moving (15, 0).
                            float cos = (float)Math.Cos(arm.rotation - MathHelper.PiOver2);
                            float sin = (float)Math.Sin(arm.rotation - MathHelper.PiOver2);
                            axeGO.position = new Vector2(arm.position.X + 42 * cos, arm.position.Y + 42 * sin);
                            axeGO.velocity = new Vector2(
                               (float)Math.Cos(arm.rotation - MathHelper.PiOver2),
                               (float)Math.Sin(arm.rotation - MathHelper.PiOver2)) * 15;
                        }
                        else
                        {
                            // Facing the other way, with the stick pushed left, rotation is -pi/2,
                            // so rotation plus pi/2 is 0; the negated offset puts the axe at arm -
                            // (42, 0) moving (-15, 0).
                            float cos = (float)Math.Cos(arm.rotation + MathHelper.PiOver2);
                            float sin = (float)Math.Sin(arm.rotation + MathHelper.PiOver2);
                            axeGO.position = new Vector2(arm.position.X - 42 * cos, arm.position.Y - 42 * sin);
                            axeGO.velocity = new Vector2(-cos, -sin) * 15;
                        }
                        // Stops after the first free slot, so each call launches at most one axe.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Works like ThrowAxes on the star pool and count, and also switches the player into the
        /// throwing state so the throw clip plays.
        /// </summary>
        private void ShootStars()
        {
            if (m_iStar > 0)
            {



                foreach (GameObject starGO in throwingStars)
                {
                    if (!starGO.alive)
                    {
                        m_iStar--;
                        playerState = PlayerState.thowing;

                        AudioManager.PlaySound("Shuriken");
                        starGO.alive = true;
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            float cos = (float)Math.Cos(arm.rotation - MathHelper.PiOver2);
                            float sin = (float)Math.Sin(arm.rotation - MathHelper.PiOver2);
                            starGO.position = new Vector2(arm.position.X + 42 * cos, arm.position.Y + 42 * sin);
                            starGO.velocity = new Vector2(
                               (float)Math.Cos(arm.rotation - MathHelper.PiOver2),
                               (float)Math.Sin(arm.rotation - MathHelper.PiOver2)) * 15;
                        }
                        else
                        {
                            float cos = (float)Math.Cos(arm.rotation + MathHelper.PiOver2);
                            float sin = (float)Math.Sin(arm.rotation + MathHelper.PiOver2);
                            starGO.position = new Vector2(arm.position.X - 42 * cos, arm.position.Y - 42 * sin);
                            starGO.velocity = new Vector2(-cos, -sin) * 15;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Moves each live star by its velocity once per call, not scaled by elapsed time, then
        /// tests it against enemies and solid tiles.
        /// </summary>
        private void UpdateStars()
        {

            foreach (GameObject starGO in throwingStars)
            {
                if (starGO.alive)
                {
                    starGO.position += starGO.velocity;

                    // Hit box four times the sprite size, centered on the star's position; a 16x16
                    // sprite at (100, 100) gives a 64x64 box starting at (68, 68).
                    Rectangle starrectangle = new Rectangle((int)starGO.position.X - starGO.sprite.Width * 2,
                                                           (int)starGO.position.Y - starGO.sprite.Height * 2,
                                                           starGO.sprite.Width * 4,
                                                           starGO.sprite.Height * 4);

                    // A quarter-size box starting 6 pixels up and left of the hit box's center;
                    // its tile span sets which tiles the star is tested against.
                    Rectangle bounds = new Rectangle(
                starrectangle.Center.X - 6,
                starrectangle.Center.Y - 6,
                starrectangle.Width / 4,
                starrectangle.Height / 4);

                    // Converts the small box to the range of tile columns and rows it covers, with
                    // the right and bottom edges treated as exclusive.
                    int left = (int)Math.Floor(bounds.Left / (float)Tile.Width);
                    int right = (int)Math.Ceiling(bounds.Right / (float)Tile.Width) - 1;
                    int top = (int)Math.Floor(bounds.Top / (float)Tile.Height);
                    int bottom = (int)Math.Ceiling(bounds.Bottom / (float)Tile.Height) - 1;
                    // The enemy loop does not stop when the star dies, so one star can damage
                    // several overlapping enemies in the same pass; SelectedThrowWeapon, 0 or 1,
                    // is passed to OnDamaged.
                    foreach (Enemy enemy in level.enemies)
                    {
                        if (enemy.EnemyHealth > 0)
                        {
                            if (starrectangle.Intersects(enemy.BoundingRectangle))
                            {

                                enemy.OnDamaged(level.Player.SelectedThrowWeapon);

                                starGO.alive = false;
                                AudioManager.StopSound("Shuriken");
                                AudioManager.PlaySound("HitWood");
                            }
                        }
                        else
                        {
                            // Each live star's pass calls OnKilled on every enemy whose health is
                            // zero or less.
                            enemy.OnKilled(level.Player);

                        }



                    }
                    // The star is retired when any tile in its range is Impassable or a Platform.
                    for (int y = top; y <= bottom; ++y)
                        for (int x = left; x <= right; ++x)
                        {
                            // If this tile is collidable,
                            TileCollision collision = Level.GetCollision(x, y);
                            if (collision == TileCollision.Impassable ||

                                collision == TileCollision.Platform)
                            {
                                if (starrectangle.Intersects(bounds))
                                    starGO.alive = false;

                            }
                        }
                }
            }

        }
        /// <summary>
        /// Moves live axes each call and tests them against a screen-sized area and the enemies.
        /// While any axe is live, it also holds the throwing state and replays the throw sound.
        /// </summary>
        private void UpdateAxe()
        {

            foreach (GameObject axeGO in throwingAxes)
            {
                if (axeGO.alive)
                {
                    axeGO.position += axeGO.velocity;
                    playerState = PlayerState.thowing;
                    AudioManager.PlaySound("Shuriken");

                    // Area from the origin out to 1920 pixels past the player's X and 1080 pixels
                    // down; with the player at X 500, an axe at X 2420 or beyond, or at negative
                    // coordinates, is retired.
                    Rectangle screenRectangle = new Rectangle(0, 0,
                                                             (int)level.Player.Position.X + 1920,
                                                              1080);

                    if (!screenRectangle.Contains(new Point((int)axeGO.position.X, (int)axeGO.position.Y)))
                    {
                        axeGO.alive = false;
                    }
                    else
                    {
                        // Same four-times-sprite hit box used for stars.
                        Rectangle axeRectangle = new Rectangle((int)axeGO.position.X - axeGO.sprite.Width * 2,
                                                          (int)axeGO.position.Y - axeGO.sprite.Height * 2,
                                                           axeGO.sprite.Width * 4,
                                                           axeGO.sprite.Height * 4);

                        // The same enemy handling as the star loop: live enemies that overlap take
                        // damage and retire the axe, and enemies at zero health get OnKilled.
                        foreach (Enemy enemy in level.enemies)
                        {
                            if (enemy.EnemyHealth > 0)
                            {
                                if (axeRectangle.Intersects(enemy.BoundingRectangle))
                                {

                                    enemy.OnDamaged(level.Player.SelectedThrowWeapon);
                                    AudioManager.PlaySound("HitWood");

                                    axeGO.alive = false;

                                }

                            }
                            else
                            {
                                enemy.OnKilled(level.Player);

                            }



                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restores position, stops motion, revives the player, clears any power-up and sets health
        /// to 100; lives, ammo and the selected weapon are left as they are.
        /// </summary>
        public void Reset(Vector2 position)
        {
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            powerUpTime = 0;
            mCurrentHealth = EnemyKillPointValue;
            sprite.PlayAnimation(idleAnimation);
            // MusicLevel picks the volume: 0 plays at 1, 1 at 0.5 and 2 at 0.2; any other value
            // makes no music call.
            switch (level.MusicLevel)
            {
                case 0:
                    AudioManager.PlayMusic("sci_fi_horror_sndtrk_01", 1);
                    break;
                case 1:
                    AudioManager.PlayMusic("sci_fi_horror_sndtrk_01", 0.5f);
                    break;
                case 2:
                    AudioManager.PlayMusic("sci_fi_horror_sndtrk_01", 0.2f);
                    break;

            }

        }

        /// <summary>
        /// Handles input and sets the movement and menu input act.
        /// </summary>
        private void GetInput()
        {

            // Get analog horizontal movement.

            CurrentGamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            // Readings under 0.5 in magnitude are zeroed below, while larger ones pass through
            // unscaled, so 0.4 becomes 0 and 0.6 stays 0.6.
            movement.X = CurrentGamePadState.ThumbSticks.Left.X * MoveStickScale;
            movement.Y = CurrentGamePadState.ThumbSticks.Left.Y * MoveStickScale;
            if (Math.Abs(movement.X) < 0.5f)
                movement.X = 0;
            if (Math.Abs(movement.Y) < 0.5f)
                movement.Y = 0;



            // Pushing up past 0.75 starts climbing only when the player is aligned to a ladder and
            // a ladder tile is behind them; IsAlignedToLadder may also snap X to the tile center.
            if (CurrentGamePadState.ThumbSticks.Left.Y > .75)
            {
                // Cleared first so that a failed ladder check leaves the player not climbing this
                // frame.
                isClimbing = false;
                if (IsAlignedToLadder())
                {


                    if (level.GetTileCollisionBehindPlayer(position) == TileCollision.Ladder)
                    {


                        isClimbing = true;
                        isJumping = false;
                        isFliping = false;
                        isOnGround = false;
                        // Negative Y is up, so -1 drives ApplyPhysics's climb velocity upward.
                        movement.Y = -1;
                    }

                }
            }
            else if (CurrentGamePadState.ThumbSticks.Left.Y < -.75)
            {
                isClimbing = false;
                if (IsAlignedToLadder())
                {

                    // Pushing down needs a ladder tile below the player instead of behind.
                    if (level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Ladder)
                    {
                        isClimbing = true;
                        isJumping = false;
                        isFliping = false;
                        isOnGround = false;
                        movement.Y = 1;
                    }

                }
            }
            // The attack starts on release of X, and not while a hit is playing or an attack is
            // already running.
            if (PreviousGamePadState.IsButtonDown(Buttons.X) && CurrentGamePadState.IsButtonUp(Buttons.X))
            {
                if (playerState != PlayerState.hit)
                {
                    if (playerState != PlayerState.attacking)
                    {
                        playerState = PlayerState.attacking;

                        isattacking = true;
                    }
                }
            }
            // Atan2 with X first measures the angle from stick-up, clockwise: right gives pi/2,
            // left gives -pi/2, and a centered stick gives 0.
            arm.rotation = (float)Math.Atan2(CurrentGamePadState.ThumbSticks.Right.X, CurrentGamePadState.ThumbSticks.Right.Y);
            // Aiming to one side turns the player that way. A centered stick, read as rotation 0
            // with length under 0.5, points the arm straight out on the current facing side
            // instead.
            if (flip == SpriteEffects.FlipHorizontally)
            {
                if (arm.rotation < 0)
                    flip = SpriteEffects.None;
                if (arm.rotation == 0 && Math.Abs(CurrentGamePadState.ThumbSticks.Right.Length()) < 0.5f)
                    arm.rotation = MathHelper.PiOver2;
            }
            else
            {
                if (arm.rotation > 0)
                    flip = SpriteEffects.FlipHorizontally;
                if (arm.rotation == 0 && Math.Abs(CurrentGamePadState.ThumbSticks.Right.Length()) < 0.5f)
                    arm.rotation = -MathHelper.PiOver2;
            }
            // Pushing the right stick past 0.75 sideways throws, at most once per 400
            // milliseconds; weapon 0 throws stars and weapon 1 throws axes.
            if (CurrentGamePadState.ThumbSticks.Right.X > .75 || CurrentGamePadState.ThumbSticks.Right.X < -.75)
            {
                if (mgameTime.TotalGameTime.TotalMilliseconds - mdblLastThrowTime > 400)
                {
                    mdblLastThrowTime = mgameTime.TotalGameTime.TotalMilliseconds;
                    if (iSelectThrowWeapon == 0)
                    {
                        level.Player.ShootStars();
                    }
                    else
                    {
                        level.Player.ThrowAxes();
                    }
                }
            }
            // Because Update clears isJumping at its end, a B release drives DoJump for one
            // physics pass; after that, the launch velocity decays under gravity.
            if (PreviousGamePadState.IsButtonDown(Buttons.B) && CurrentGamePadState.IsButtonUp(Buttons.B))
            {

                playerState = PlayerState.jumping;

                isJumping = true;
            }
            // Like B, a Y release raises isFliping for one physics pass only.
            if (PreviousGamePadState.IsButtonDown(Buttons.Y) && CurrentGamePadState.IsButtonUp(Buttons.Y))
            {

                playerState = PlayerState.flip;

                isFliping = true;
            }
            // With only weapons 0 and 1, DPadUp and DPadDown both just toggle between them.
            if (PreviousGamePadState.IsButtonDown(Buttons.DPadUp) && CurrentGamePadState.IsButtonUp(Buttons.DPadUp))
            {
                if (iSelectThrowWeapon < 1)
                    iSelectThrowWeapon++;
                else
                    iSelectThrowWeapon = 0;

            }
            if (PreviousGamePadState.IsButtonDown(Buttons.DPadDown) && CurrentGamePadState.IsButtonUp(Buttons.DPadDown))
            {
                if (iSelectThrowWeapon > 0)
                    iSelectThrowWeapon--;
                else
                    iSelectThrowWeapon = 1;
            }
            // Saved after all edge checks so the next call can detect releases.
            PreviousGamePadState = CurrentGamePadState;
        }

        /// <summary>
        /// Check if we're sufficiently aligned with the ladder top/bottom to climb up/down.
        /// </summary>
        /// <returns>True if aligned; false otherwise.</returns>
        private bool IsAlignedToLadder()
        {
            // Offset from the tile's horizontal center; if Tile.Width were 40, X 130 gives 130 %
            // 40 - 20 = -10, within 12, so X snaps to 140.
            int difference = ((int)position.X % Tile.Width) - (Tile.Width / 2);
            // The alignment limit guards both ladder checks, below the feet (Y + 1) and at them
            // (Y - 1).
            if (Math.Abs(difference) <= LadderAlignment && (level.GetTileCollisionBelowPlayer(new Vector2(level.Player.position.X, level.Player.position.Y + 1))
                == TileCollision.Ladder || level.GetTileCollisionBelowPlayer(new Vector2(level.Player.position.X, level.Player.position.Y - 1))
                == TileCollision.Ladder))
            {
                // Returning true also moves the player, so a check can shift Position even when no
                // climb follows.
                position.X -= difference;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates the player's velocity and position based on input, gravity, etc.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            // Seconds since the last update; every speed and acceleration below is scaled by it.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            // Base velocity is a combination of horizontal movement control and
            // acceleration downward due to gravity.
            if (!isClimbing)
            {
                // On the first frame after leaving a ladder, vertical speed is zeroed instead of
                // gaining gravity, so the player does not carry the climb speed.
                if (wasClimbing)
                    velocity.Y = 0;
                else
                    velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

            }
            else
            {
                // Climb speed comes straight from input: plus or minus 1 * 14000 * 0.0167 is about
                // 233 pixels per second at 60 frames per second, with no gravity.
                velocity.Y = movement.Y * MoveAcceleration * elapsed;
            }

            velocity.X += movement.X * MoveAcceleration * elapsed;
            if (isAlive)
            {



                // While hit, the player is pushed against the stick direction, or toward positive
                // X when the stick is centered; at 60 frames per second that adds about 667 for a
                // hard hit or 500 for a soft one, before drag and the speed clamp.
                if (playerState == PlayerState.hit)
                {
                    if (SoftOrHardHit == 2)
                        DamageAcceleration = 200000.0f;
                    else
                        DamageAcceleration = 150000.0f;
                    if (movement.X > 0)
                        velocity.X += -0.2f * DamageAcceleration * elapsed;
                    else
                        velocity.X += 0.2f * DamageAcceleration * elapsed;
                }
            }
            // Flip runs after jump, so a flip's velocity replaces a jump's on the same frame.
            velocity.Y = DoJump(velocity.Y, gameTime);
            velocity.Y = DoFlip(velocity.Y, gameTime);



            // Apply pseudo-drag horizontally.
            if (IsOnGround)
                velocity.X *= GroundDragFactor;
            else
                velocity.X *= AirDragFactor;

            // Prevent the player from running faster than his top speed.            
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += velocity * elapsed;
            // Rounding to whole pixels keeps collision math on integers and lets the equality
            // checks below detect a blocked axis.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // If the player is now colliding with the level, separate them.
            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            // Also zeroes speed when rounding leaves Y unchanged, so very slow vertical motion
            // stops.
            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Detects and resolves all collisions between the player and his neighboring
        /// tiles. When a collision is detected, the player is pushed away along one
        /// axis to prevent overlapping. There is some special logic for the Y axis to
        /// handle platforms which behave differently depending on direction of movement.
        /// </summary>
        private void HandleCollisions()
        {


            // Tile range covered by the body; with Tile.Width 40, left 70 and right 110 give
            // columns floor(1.75) = 1 through ceil(2.75) - 1 = 2.
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // Reset flag to search for ground collision.

            isOnGround = false;

            // Movable tiles are resolved before the grid; each one is marked as carrying the
            // player when the player's bottom is exactly one pixel into its top and the player
            // overhangs it by no more than half the body width on either side.
            foreach (var tile in level.movableTiles)
            {
                tile.PlayerIsOn = false;

                if (BoundingRectangle.Bottom == tile.BoundingRectangle.Top + 1)
                {
                    if (BoundingRectangle.Left >= tile.BoundingRectangle.Left - (BoundingRectangle.Width / 2) &&
                        BoundingRectangle.Right <= tile.BoundingRectangle.Right + (BoundingRectangle.Width / 2))
                    {
                        tile.PlayerIsOn = true;
                    }
                }
                // Takes the bounds HandleCollision returns, so later tiles test against the
                // position after this push.
                bounds = HandleCollision(bounds, tile.Collision, tile.BoundingRectangle);
            }
            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);

                    // Records the checkpoint tile's top-left in world pixels whenever the body
                    // overlaps one.
                    if (collision == TileCollision.Checkpoint)
                        // Save the nearest checkpoint.
                        level.checkpoint = new Vector2(x, y) * Tile.Size;

                    if (collision != TileCollision.Passable)
                    {
                        // Determine collision depth (with direction) and magnitude.
                        Rectangle tileBounds = Level.GetBounds(x, y);
                        // Signed overlap of the two rectangles; zero means they do not overlap.
                        Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);

                            // Resolve the collision along the shallow axis.
                            if (absDepthY < absDepthX || collision == TileCollision.Platform)
                            {
                                // If we crossed the top of a tile, we are on the ground.
                                if (previousBottom <= tileBounds.Top)
                                {
                                    // A ladder top holds the player only when they are neither
                                    // climbing nor jumping, so climbing down through it is not
                                    // stopped.
                                    if (collision == TileCollision.Ladder)
                                    {
                                        if (!isClimbing && !isJumping)
                                        {
                                            isOnGround = true;
                                        }
                                    }
                                    else
                                    {
                                        isOnGround = true;
                                        isClimbing = false;
                                        isJumping = false;
                                    }
                                }



                                // Ignore platforms, unless we are on the ground.
                                if (collision == TileCollision.Impassable || IsOnGround)
                                {
                                    // Resolve the collision along the Y axis.
                                    Position = new Vector2(Position.X, Position.Y + depth.Y);

                                    // Perform further collisions with the new bounds.
                                    bounds = BoundingRectangle;
                                }
                            }
                            else if (collision == TileCollision.Impassable) // Ignore platforms.
                            {
                                // Resolve the collision along the X axis.
                                Position = new Vector2(Position.X + depth.X, Position.Y);

                                // Perform further collisions with the new bounds.
                                bounds = BoundingRectangle;
                            }

                        }
                    }

                }
            }

            // Save the new bounds bottom.
            previousBottom = bounds.Bottom;
        }
        /// <summary>
        /// Resolves one tile rectangle with the same rules as the grid loop and returns the bounds
        /// after any push, so the caller can chain tiles.
        /// </summary>
        private Rectangle HandleCollision(Rectangle bounds, TileCollision collision, Rectangle tileBounds)
        {

            // Determine collision depth (with direction) and magnitude.

            Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
            if (depth != Vector2.Zero)
            {
                float absDepthX = Math.Abs(depth.X);
                float absDepthY = Math.Abs(depth.Y);

                // Resolve the collision along the shallow axis.
                if (absDepthY < absDepthX || collision == TileCollision.Platform)
                {
                    // If we crossed the top of a tile, we are on the ground.
                    if (previousBottom <= tileBounds.Top)
                    {
                        if (collision == TileCollision.Ladder)
                        {
                            if (!isClimbing && !isJumping)
                            {
                                isOnGround = true;
                            }
                        }
                        else
                        {
                            isOnGround = true;
                            isClimbing = false;
                            isJumping = false;
                        }
                    }



                    // Ignore platforms, unless we are on the ground.
                    if (collision == TileCollision.Impassable || IsOnGround)
                    {
                        // Resolve the collision along the Y axis.
                        Position = new Vector2(Position.X, Position.Y + depth.Y);

                        // Perform further collisions with the new bounds.
                        bounds = BoundingRectangle;
                    }
                }
                else if (collision == TileCollision.Impassable) // Ignore platforms.
                {
                    // Resolve the collision along the X axis.
                    Position = new Vector2(Position.X + depth.X, Position.Y);

                    // Perform further collisions with the new bounds.
                    bounds = BoundingRectangle;
                }
                else if (collision == TileCollision.Ladder && !isClimbing) // Ignore platforms.
                {
                    // Resolve the collision along the X axis.
                    Position = new Vector2(Position.X, Position.Y);

                    // Perform further collisions with the new bounds.
                    bounds = BoundingRectangle;
                }
            }
            return bounds;
        }
        /// <summary>
        /// Calculates the Y velocity accounting for flippping
        /// </summary>
        private float DoFlip(float velocityY, GameTime gameTime)
        {

            if (isFliping)
            {
                // Begin or continue a flip.
                if ((!wasFliping && IsOnGround) || flipTime > 0.0f)
                {

                    // A flip from the ground starts the timer; at 60 frames per second the first
                    // pass gives (0.0167 / 1.35)^0.14 of about 0.54, so velocity is about -3500 *
                    // 5.3 * 0.54 = -10000.
                    flipTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }


                if (0.0f < flipTime && flipTime <= MaxFlipTime)
                {
                    // Calculates the velocity of the flip
                    velocityY =
                      FlipLaunchVelocity *
                        (5.3f * (float)
                      (Math.Pow(flipTime / MaxFlipTime, FlipControlPower)));
                }
                else
                {
                    // A flip pressed in the air can fire when falling slower than 275
                    // upward-speed; numberOfFlips, reset on landing, caps these air flips at two.
                    if (velocityY > -275.0f && (!wasFliping) && numberOfFlips < 2)
                    {
                        // Calculates the velocity of the flip
                        velocityY =
                         FlipLaunchVelocity *
                           (0.5f - (float)
                         (Math.Pow(flipTime / MaxFlipTime, FlipControlPower)));
                        // In the air flipTime starts at 0, and 0^0.14 is 0, so the velocity set
                        // just above is -3500 * 0.5 = -1750.
                        flipTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        numberOfFlips++;
                    }
                    else
                    {
                        // Resets the timer when no flip can fire, so a later ground flip starts
                        // fresh.
                        flipTime = 0;
                    }
                }
            }
            else
            {

                flipTime = 0;
            }
            // Remembered so a flip only begins on the first frame of a request.
            wasFliping = isFliping;

            return velocityY;
        }

        /// <summary>
        /// Calculates the Y velocity accounting for jumping and
        /// animates accordingly.
        /// </summary>
        /// <remarks>
        /// During the accent of a jump, the Y velocity is completely
        /// overridden by a power curve. During the decent, gravity takes
        /// over. The jump velocity is controlled by the jumpTime field
        /// which measures time into the accent of the current jump.
        /// </remarks>
        /// <param name="velocityY">
        /// The player's current velocity along the Y axis.
        /// </param>
        /// <returns>
        /// A new Y velocity if beginning or continuing a jump.
        /// Otherwise, the existing Y velocity.
        /// </returns>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // If the player wants to jump
            if (isJumping)
            {
                // Begin or continue a jump
                if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
                {
                    // The jump clip is also started here, before Update's state logic runs.
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    sprite.PlayAnimation(jumpAnimation);
                }

                // If we are in the ascent of the jump
                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                {
                    // Fully override the vertical velocity with a power curve that gives players more control over the top of the jump
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                }
                else
                {
                    // Reached the apex of the jump
                    jumpTime = 0.0f;
                }
            }
            else
            {

                // Any frame without a jump request resets the timer; since the request flag is
                // cleared every Update, each launch covers one pass of the curve.
                jumpTime = 0.0f;
            }
            wasJumping = isJumping;

            return velocityY;
        }

        /// <summary>
        /// Called when the player takes damage.
        /// </summary>
        public void OnDamage()
        {
            // Damage is applied only while health is positive, so health can go negative by up to
            // one hit. A new hit's amount is rolled and taken in the next Update; later calls
            // during that hit take the same roll.
            if (mCurrentHealth > 0)
            {
                if (SelectedDamageAnimation != null)
                    mCurrentHealth -= hitValue;
                // Puts the player in the hit state, so Update rolls the damage and plays the clip;
                // the left motor vibrates at full strength until the clip ends.
                playerState = PlayerState.hit;
                GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 1, 0);


            }
        }
        public void OnConfused()
        {
            // Plays the clip directly without changing playerState, so Update's closing switch can
            // replace it on the next frame.
            sprite.PlayAnimation(confusedAnimation);
        }

        /// <summary>
        /// Called when the player has been killed.
        /// </summary>
        /// <param name="killedBy">
        /// The enemy who killed the player. This parameter is null if the player was
        /// not killed by an enemy (fell into a hole).
        /// </param>
        public void OnKilled(Enemy killedBy)
        {
            // Enemy kills play the dying sound, and other deaths (falls) play the falling track.
            if (killedBy != null)
                AudioManager.PlaySound("man-dying");
            else
                AudioManager.PlayMusic("PlayerFalling", false);
            // The isAlive guard takes at most one life per death, and the count never drops below
            // zero.
            if (isAlive)
            {
                if (mCurrentLife > 0)
                    mCurrentLife--;
                else
                    mCurrentLife = 0;
            }

            isAlive = false;

            sprite.PlayAnimation(dieAnimation);

            // Stops any vibration left from a hit.
            GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0, 0);
        }

        /// <summary>
        /// Called when the player has reached the level's exit.
        /// </summary>
        public void OnReachedExit()
        {
            GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0, 0);
            sprite.PlayAnimation(celebrateAnimation);
        }

        /// <summary>
        /// Called when the player collects a powerup.
        /// </summary>
        public void PowerUp()
        {
            // Restarts the full six seconds even when already powered up.
            powerUpTime = MaxPowerUpTime;
        }

        /// <summary>
        /// Updates the player's full state and animation.
        /// </summary>
        public void Update(
            GameTime gameTime)
        {
            // Stored before GetInput, which needs total game time for the throw cooldown.
            mgameTime = gameTime;
            // Get analog horizontal movement.
            GetInput();

            // Apply physics to the player.
            ApplyPhysics(gameTime);

            if (IsAlive)
            {


                if (playerState == PlayerState.hit)
                {
                    // Rolls once per hit: Next(3) yields 0, 1 or 2. Armour halves each value: 4 or
                    // 2, 8 or 4, and 16 or 8 for the hard hit.
                    if (SelectedDamageAnimation == null)
                    {

                        SoftOrHardHit = randDamage.Next(3);
                        switch (SoftOrHardHit)
                        {

                            case 0:
                                SelectedDamageAnimation = SoftDamageAnimation;
                                if (!bHaveArmour)
                                    hitValue = 4;
                                else
                                    hitValue = 2;
                                break;
                            case 1:
                                SelectedDamageAnimation = SoftDamageAnimation;
                                if (!bHaveArmour)
                                    hitValue = 8;
                                else
                                    hitValue = 4;
                                break;
                            case 2:
                                SelectedDamageAnimation = HardDamageAnimation;
                                if (!bHaveArmour)
                                    hitValue = 16;
                                else
                                    hitValue = 8;
                                break;


                        }
                        // Health is taken here once per roll; further OnDamage calls during the
                        // same clip take hitValue again.
                        mCurrentHealth -= hitValue;
                    }

                    sprite.PlayAnimation(SelectedDamageAnimation);
                    // When the damage clip reports 4, the hit ends: state returns to idle,
                    // vibration stops and the selection clears for the next roll.
                    if (sprite.IsPlaying(SelectedDamageAnimation) == 4)
                    {
                        playerState = PlayerState.idle;
                        GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0, 0);
                        SelectedDamageAnimation = null;
                    }


                }
                else
                {
                    GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0, 0);
                    if (playerState == PlayerState.jumping)
                    {
                        sprite.PlayAnimation(jumpAnimation);
                        // The jump state ends when the jump clip reports 7.
                        if (sprite.IsPlaying(jumpAnimation) == 7)
                            playerState = PlayerState.idle;
                    }
                    else
                    {
                        if (IsOnGround)
                        {
                            if (isattacking)
                            {
                                // The combo plays the punch-kick clip until it reports 8, then the
                                // sword clip, whose sound is started every frame, until that
                                // reports 8 and the attack ends.
                                switch (attack)
                                {
                                    case 0:
                                        sprite.PlayAnimation(attackAnimation);
                                        if (sprite.IsPlaying(attackAnimation) == 8)
                                            attack = 1;
                                        break;
                                    case 1:
                                        sprite.PlayAnimation(swordAnimation);
                                        AudioManager.PlaySound("aircut");
                                        if (sprite.IsPlaying(swordAnimation) == 8)
                                        {
                                            attack = 0;
                                            isattacking = false;
                                        }
                                        break;


                                }
                            }
                            else
                            {
                                // Any horizontal speed above 0.02 counts as walking; otherwise the
                                // ladder-idle or idle pose is chosen, and a throwing pose is left
                                // alone until its clip reaches frame 8.
                                if (Math.Abs(Velocity.X) - 0.02f > 0)
                                    playerState = PlayerState.walking;
                                else
                                {
                                    if (level.GetTileCollisionBehindPlayer(position) == TileCollision.Ladder)
                                        playerState = PlayerState.IdleLadder;
                                    else
                                    {
                                        if (playerState != PlayerState.thowing || sprite.IsPlaying(throwAnimation) == 8)
                                            playerState = PlayerState.idle;
                                    }



                                }
                            }
                        }
                        else if (isClimbing)
                        {
                            // Climb direction follows vertical speed; a speed within 0.02 of zero
                            // keeps the previous ladder state.
                            if (Velocity.Y - 0.02f > 0)
                                playerState = PlayerState.ladderDown;
                            else if (Velocity.Y - 0.02f < 0)
                                playerState = PlayerState.ladderUp;
                        }
                    }
                }
                // Plays the clip for the chosen state; confused, killed and spear have no clip
                // here, and hit and attacking get theirs above.
                switch (playerState)
                {

                    case PlayerState.celebrate:

                        sprite.PlayAnimation(celebrateAnimation);

                        break;
                    case PlayerState.confused:

                        break;
                    case PlayerState.flip:
                        sprite.PlayAnimation(flipAnimation);

                        break;
                    case PlayerState.idle:

                        sprite.PlayAnimation(idleAnimation);

                        break;
                    case PlayerState.IdleLadder:
                        sprite.PlayAnimation(ladderIdleAnimation);

                        break;
                    case PlayerState.jumping:

                        sprite.PlayAnimation(jumpAnimation);

                        break;
                    case PlayerState.killed:

                        break;
                    case PlayerState.ladderDown:

                        sprite.PlayAnimation(ladderDownAnimation);

                        break;
                    case PlayerState.ladderUp:

                        sprite.PlayAnimation(ladderUpAnimation);

                        break;
                    case PlayerState.walking:

                        sprite.PlayAnimation(walkAnimation);

                        break;
                    case PlayerState.spear:

                        break;
                    case PlayerState.thowing:

                        sprite.PlayAnimation(throwAnimation);

                        break;

                }
            }
            // Projectiles keep moving even while the player is dead.
            UpdateStars();
            UpdateAxe();
            if (flip == SpriteEffects.FlipHorizontally)
                arm.position = new Vector2(position.X + 5, position.Y - 60);
            else
                arm.position = new Vector2(position.X - 5, position.Y - 60);



            // Update Power

            if (IsPoweredUp)
                powerUpTime =
                  Math.Max(0.0f,
                    powerUpTime - (float)gameTime.ElapsedGameTime.TotalSeconds);

            // Clear input.
            movement = Vector2.Zero;

            // Clearing these one-frame flags means holding an input must set them again in each
            // GetInput; wasClimbing lets the next ApplyPhysics zero vertical speed after a climb
            // ends.
            wasClimbing = IsClimbing;
            isClimbing = false;
            isJumping = false;
            isFliping = false;
            if (isOnGround)
            {
                // Landing restores both air flips.
                numberOfFlips = 0;
            }

            // Placed 150 pixels above Position and 5 pixels to the facing side; the next GetInput
            // throws from here.
            if (flip == SpriteEffects.FlipHorizontally)
                arm.position = new Vector2(position.X + 5, position.Y - 150);
            else
                arm.position = new Vector2(position.X - 5, position.Y - 150);
        }

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Flip the sprite to face the way we are moving.
            if (Velocity.X > 0)
                flip = SpriteEffects.FlipHorizontally;
            else if (Velocity.X < 0)
                flip = SpriteEffects.None;

            // Facing follows horizontal speed, and zero speed keeps the current facing;
            // projectiles are submitted before the player sprite.
            foreach (GameObject starGO in throwingStars)
            {
                if (starGO.alive)
                {
                    spriteBatch.Draw(starGO.sprite, starGO.position, Color.White);
                }
            }
            foreach (GameObject axeGO in throwingAxes)
            {
                if (axeGO.alive)
                {
                    spriteBatch.Draw(axeGO.sprite, axeGO.position, Color.White);
                }
            }

            // Draw that sprite.
            Color color;
            // The flash index comes from time and the remaining power; at 10.3 seconds with 3 of 6
            // seconds left, t = (10.3 + 0.5) * 20 = 216, and 216 % 4 = 0 gives red. The color
            // changes about 20 times per second.
            if (IsPoweredUp)
            {
                // If the player is powered up, flash him to indicate the power.
                float t = ((float)gameTime.TotalGameTime.TotalSeconds +
                    (powerUpTime / MaxPowerUpTime)) * 20.0f;

                int i = (int)t %
                    poweredUpColors.Length;
                color = poweredUpColors[i];
            }
            else
            {
                color = Color.White;
            }

            // The player sprite is skipped while paused or on the info screen, though live
            // projectiles are still drawn.
            if (!level.IsPaused && !level.IsInfoScreen)
                sprite.Draw(gameTime, spriteBatch, Position, flip, color);
        }
    }
}
