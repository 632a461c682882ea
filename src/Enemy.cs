/*
 * Drives one enemy through a small state machine each frame and draws it with a matching
 * animation. Update walks the enemy until the tile ahead is a wall or a drop, then pauses and
 * turns; otherwise it picks Wander, Chasing or Caught from the distance to the player. OnDamaged
 * and OnKilled push it into hit or killed from outside. Draw reads the state Update left and the
 * frame index of the shared AnimationPlayer, and Update reads that same frame index to leave hit,
 * so the hit state only clears once Draw has played the damage animation far enough. Damage per
 * weapon is fixed at load time by the level's difficulty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace EscapeHellPrison2
{
    /// <summary>
    /// An enemy who chases and attacks the player.
    /// </summary>
    class Enemy
    {
        public const int DamageValue = 20;
        public const int KillValue = 100;
        /// <summary>
        /// Phase of the chase animation in Draw: 0 plays the start-up clip until it reaches frame
        /// 4, 1 plays the looping clip, and Wander with 1 plays the wind-down clip until frame 4
        /// before returning to 0.
        /// </summary>
        private int iChasing = 0;

        /// <summary>
        /// Update sets Wander, Chasing, Caught and attacking; OnDamaged sets hit and OnKilled sets
        /// killed. Draw has cases only for Wander, Chasing, hit and killed, so in any other state
        /// the last started animation keeps playing.
        /// </summary>
        private enum EnemyAiState
        {
            Chasing,
            Caught,
            Wander,
            hit,
            killed,
            celibrate,
            wait,
            attacking,
        }

        private EnemyAiState enemyState = EnemyAiState.Wander;
        private FaceDirection direction = FaceDirection.Left;

        /// <summary>
        /// Collision box inside one frame, in frame pixels, built in LoadContent and shifted into
        /// world space by BoundingRectangle.
        /// </summary>
        private Rectangle localBounds;

        private Animation walkAnimation;
        private Animation idleAnimation;
        private Animation killed0Animation;
        private Animation killed1Animation;
        private Animation killed2Animation;
        private Animation damaged0Animation;
        private Animation damaged1Animation;
        private Animation damaged2Animation;
        private Animation attackAnimation;
        private Animation chasing0Animation;
        private Animation chasing1Animation;
        private Animation chasing2Animation;
        private Animation celibrateAnimation;
        private Animation waitAnimation;
        /// <summary>
        /// Damage clip chosen by the last OnDamaged call; Draw plays it in the hit state and Update
        /// clears it once that clip reaches frame 7.
        /// </summary>
        private Animation selectedDamagerAnim = null;

        AnimationPlayer sprite;

        FaceDirection PreviousDirection;

        /// <summary>
        /// Seconds left in the pause at a wall or ledge; while above zero the enemy neither moves
        /// nor re-evaluates its state, and Draw shows the idle animation.
        /// </summary>
        private float waitTime;
        private float DamageWaitTime;
        private const float MaxWaitTime = 0.6f;
        private const float MaxDamageWaitTime = 0.6f;

        private const float MoveSpeed = 64.0f;
        private const float ChaseSpeed = 94.0f;

        private const float deathTimeMax = 5.0f;
        public float deathTime = deathTimeMax;

        private Vector2 velocity;

        private Vector2 position;

        bool alive;
        private bool isattacking = false;
        public bool IsAlive { get { return alive; } set { alive = value; } }
        Random Damage = new Random();


        /// <summary>
        /// Health lost per hit for each weapon, set from the difficulty in LoadContent; a
        /// difficulty outside 0 to 3 leaves them all at zero.
        /// </summary>
        float SwordHit = 0.0f;
        float StarHit = 0.0f;
        float AxeHit = 0.0f;

        /// <summary>
        /// Distances in world units: chasing starts inside 250 and catching inside 20, before the
        /// hysteresis adjustment.
        /// </summary>
        const float EnemyChaseDistance = 1000.0f / 4;
        const float EnemyCaughtDistance = 80.0f / 4;
        const float EnemyHysteresis = 15.0f;

        // The thresholds for the next frame, each state widening its own range by half the
        // hysteresis so that the state does not flicker at a boundary.
        float chaseDistance = EnemyChaseDistance;
        float caughtDistance = EnemyCaughtDistance;

        Random randAttack = new Random();

        public Vector2 Position { get { return position; } }
        public bool IsAttacking { get { return isattacking; } }


        public Rectangle BoundingRectangle
        {
            get
            {
                // Position is the bottom centre of the frame, so subtracting the sprite origin
                // gives the frame's top-left corner, and localBounds then offsets into it. The
                // origin comes from whichever animation is playing.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        private Level level;
        

        public Level Level { get { return level; } }

        public Enemy(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;

            // LoadContent reads Level.Content, so level must be assigned before this call.
            this.LoadContent(spriteSet);
        }

        

        

        float mEnemyHealth;
        public float EnemyHealth 
        { 
            get { return mEnemyHealth; }
            set { mEnemyHealth = value; }
        }

        public void LoadContent(string spriteSet)
        {
            // Textures load from Sprites/<spriteSet>/, for example Sprites/<spriteSet>/enemy_walk.
            spriteSet = "Sprites/" + spriteSet + "/";

            // Load animations.

            walkAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_walk"), 0.1f, true);
            // The last argument sets looping: the damage clips, the killed clip and the first and
            // last chase clips stop on their final frame, which lets Update and Draw wait for a
            // given frame index.
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_attack_0"), 0.15f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_idle"), 0.15f, true);
            killed0Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_killed_0"), 0.2f, false);
            damaged0Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_damage_0"), 0.1f, false);
            damaged1Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_damage_1"), 0.1f, false);
            damaged2Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_damage_2"), 0.1f, false);
            chasing0Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_chase_0"), 0.1f, false);
            chasing1Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_chase_1"), 0.1f, true);
            chasing2Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_chase_2"), 0.1f, false);
            celibrateAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_celibrate_0"), 0.1f, true);
            waitAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "enemy_wait"), 0.1f, true);

            // Starting the walk clip here gives sprite an animation before the first Draw, which
            // throws when none is playing.
            sprite.PlayAnimation(walkAnimation);

            // Calculate bounds within texture size.
            int width = (int)(walkAnimation.FrameWidth*0.35);
            // The box is 35 percent of the frame width, centred, and 70 percent of the frame width
            // tall, resting on the frame's bottom edge. For a 64-pixel-wide frame: width 22, left
            // 21, height 44, top FrameHeight - 44.
            int left = (walkAnimation.FrameWidth - width) / 2;
            int height = (int)(walkAnimation.FrameWidth*0.70);
            int top = walkAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Higher difficulty numbers deal less damage: at 0 a sword hit takes 12 health, so
            // nine hits bring 100 below zero; at 3 it takes only 3.
            switch (level.Difficulty)
            {
                case 0:
                    SwordHit = 12f;
                    StarHit = 11f;
                    AxeHit = 10f;
                    break;
                case 1:
                    SwordHit = 9f;
                    StarHit = 8f;
                    AxeHit = 7f;
                    break;
                case 2:
                    SwordHit = 6f;
                    StarHit = 5f;
                    AxeHit = 4f;
                    break;
                case 3:
                    SwordHit = 3f;
                    StarHit = 2f;
                    AxeHit = 1f;
                    break;
                    
            }


            // OnDamaged subtracts from this without clamping at zero and does not call OnKilled.
            mEnemyHealth = 100;
        }

        

        /// <summary>
        /// Weapon 0 uses StarHit, 1 AxeHit and 2 SwordHit; any other value changes nothing. Each
        /// hit swaps in its own damage clip and forces the hit state, interrupting chasing or
        /// catching.
        /// </summary>
        public void OnDamaged(int iWeapon)
        {
            switch (iWeapon)
            {
                case 0:
                    mEnemyHealth -= StarHit;
                    selectedDamagerAnim = damaged2Animation;
                    enemyState = EnemyAiState.hit;
                    break;
                case 1:
                    mEnemyHealth -= AxeHit;
                    selectedDamagerAnim = damaged1Animation;
                    enemyState = EnemyAiState.hit;
                    break;
                case 2:
                    // The whole sword case, including the state change, is ignored unless
                    // DamageWaitTime is exactly zero.
                    if(DamageWaitTime==0)
                    {
                        mEnemyHealth -= SwordHit;
                        selectedDamagerAnim = damaged0Animation;
                        enemyState = EnemyAiState.hit;
                    }
                    break;
            }
        }

        /// <summary>
        /// Called when this enemy is killed.
        /// </summary>
        public void OnKilled(Player killedBy)
        {
            // Clearing IsAlive sends Update to the death timer instead of the AI, so Update never
            // changes this state again.
            enemyState = EnemyAiState.killed;
            IsAlive = false;
        }

        /// <summary>
        /// Updates the Enemy.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;


            // The point half a body width ahead of Position in the facing direction; subtracting
            // direction from its tile column makes x + direction, used below, the column that
            // point lies in, while y is the row containing the feet.
            float tileX = Position.X + (localBounds.Width / 2) * (int)direction;

            int x = (int)Math.Floor(tileX / Tile.Width) - (int)direction;
            int y = (int)Math.Floor(Position.Y / Tile.Height);




            if (IsAlive)
            {
                // Handle enemy wait.
                if (waitTime > 0)
                {
                    // Wait for some amount of time.
                    waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                    // The turn happens on the frame the wait reaches zero, so the next frame tests
                    // the tiles in the new direction.
                    if (waitTime <= 0.0f)
                    {
                        // Then turn around.
                        direction = (FaceDirection)(-(int)direction);
                    }
                }
                else
                {
                    // If the enemy ran into a wall, have it wait.
                    if (Level.GetCollision(x + (int)direction, y - 1) == TileCollision.Impassable ||
                        Level.GetCollision(x + (int)direction, y) == TileCollision.Passable)
                    {
                        // A wall at body height or empty ground ahead starts a 0.6 second pause
                        // before turning; this test runs before any chase logic, so a chasing
                        // enemy also stops at walls and edges.
                        waitTime = MaxWaitTime;
                    }
                    else
                    {
                        // A hit enemy stands still until Draw has advanced the damage clip to
                        // frame 7; IsPlaying returns 0 for any other clip. This check is skipped
                        // while waiting or facing a wall, leaving the enemy in hit until that
                        // clears.
                        if (enemyState == EnemyAiState.hit)
                        {
                            if (sprite.IsPlaying(selectedDamagerAnim)== 7)
                            {
                                enemyState = EnemyAiState.Chasing;

                               selectedDamagerAnim = null;
                            }
                        }
                        else
                        {
                            // Distances are tested against the thresholds left by the previous
                            // frame's state. A wandering enemy 245 away stays wandering because
                            // its limit is 242.5, while a chasing enemy at the same distance keeps
                            // chasing because its limit is 257.5.
                            float playerDistance = Vector2.Distance(position, level.Player.Position);
                            if (playerDistance > chaseDistance)
                                enemyState = EnemyAiState.Wander;
                            else if (playerDistance > caughtDistance)
                                enemyState = EnemyAiState.Chasing;
                            else
                                enemyState = EnemyAiState.Caught;

                           


                            
                            switch (enemyState)
                            {
                                case EnemyAiState.Wander:
                                    // Wander narrows only the chase threshold; caughtDistance
                                    // keeps whatever Chasing or Caught last set.
                                    chaseDistance = EnemyChaseDistance - EnemyHysteresis / 2.0f;
                                    velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                                    position = position + velocity;
                                    isattacking = false;
                                    break;
                                case EnemyAiState.Chasing:
                                   
                                    chaseDistance = EnemyChaseDistance + EnemyHysteresis / 2.0f;
                                    // While chasing, the enemy must come within 12.5 to be caught.
                                    caughtDistance = EnemyCaughtDistance - EnemyHysteresis / 2.0f;

                                    

                                   // One step a frame, in the direction the wall test above
                                   // checked; the turn towards the player counts from the next.
                                   velocity = new Vector2((int)direction * ChaseSpeed * elapsed, 0.0f);
                                   position = position + velocity;

                                   if (level.Player.Position.X > position.X)
                                       direction = FaceDirection.Right;
                                   else
                                       direction = FaceDirection.Left;

                                    isattacking = false;
                                    break;
                                case EnemyAiState.Caught:

                                    // Once caught, it stays caught out to 27.5.
                                    caughtDistance = EnemyCaughtDistance + EnemyHysteresis / 2.0f;

                                    // The first caught frame only switches on attacking; later
                                    // frames find IsAttacking set and stand still, since the
                                    // velocity is multiplied by zero. The attacking state lasts
                                    // only until the next Update, which reclassifies by distance
                                    // and sets Caught again.
                                    if (!IsAttacking)
                                    {
                                        enemyState = EnemyAiState.attacking;
                                        isattacking = true;
                                    }
                                    else
                                    {
                                        velocity = new Vector2((int)direction * 0.0f * elapsed, 0.0f);
                                        position = position + velocity;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Level.Draw shows a dead enemy until this runs out.
                deathTime = Math.Max(0.0f, deathTime - elapsed);
            }
        }

       

        /// <summary>
        /// Draws the animated Enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Idle overrides every state, including hit and killed, while the player is dead, the
            // exit has been reached or the enemy is pausing.
            if (!Level.Player.IsAlive ||
                Level.ReachedExit ||
                waitTime > 0)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else
            {
                switch (enemyState)
                {
                    case EnemyAiState.Wander:
                        if (iChasing == 1)
                        {
                            sprite.PlayAnimation(chasing2Animation);

                                // PlayAnimation does not restart a clip that is already playing,
                                // so the frame index keeps advancing across calls; it is read here
                                // before sprite.Draw advances it for this frame.
                                if (sprite.IsPlaying(chasing2Animation) == 4)
                                    iChasing = 0;
                        }
                        else
                        {
                        sprite.PlayAnimation(walkAnimation);
                        }
                        break;
                    case EnemyAiState.Chasing:
                        switch (iChasing)
                        {
                            case 0:
                                sprite.PlayAnimation(chasing0Animation);

                                // Once the start-up clip reaches frame 4, the next Draw switches
                                // to the looping chase clip; iChasing stays 1 until a return to
                                // Wander plays the wind-down clip.
                                if (sprite.IsPlaying(chasing0Animation) == 4 )
                                    iChasing = 1;
                                break;
                            case 1:
                                sprite.PlayAnimation(chasing1Animation);
                                break;
                        }
                        break;
                    case EnemyAiState.hit:
                        sprite.PlayAnimation(selectedDamagerAnim);
                        break;
                    case EnemyAiState.killed:
                        sprite.PlayAnimation(killed0Animation);
                        break;
                }
            }

            // A positive direction draws the sprite mirrored horizontally; otherwise it is drawn
            // as stored.
            SpriteEffects effect = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, effect);
        }
    }
}
