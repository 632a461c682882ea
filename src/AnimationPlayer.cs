using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Controls playback of an Animation.
    /// </summary>
    struct AnimationPlayer
    {
        /// <summary>
        /// Gets the animation which is currently playing.
        /// </summary>
        public Animation Animation
        {
            get { return animation; }
        }
        /// <summary>
        /// As a struct, the player's state lives in the owner's field. Owners must keep it in a
        /// writable field, since calls on a copy would lose frame progress.
        /// </summary>
        Animation animation;

        /// <summary>
        /// Gets the index of the current frame in the animation.
        /// </summary>
        public int FrameIndex
        {
            get { return frameIndex; }
        }
        int frameIndex;

        /// <summary>
        /// The amount of time in seconds that the current frame has been shown for.
        /// </summary>
        float time;

        /// <summary>
        /// Gets a texture origin at the bottom center of each frame.
        /// </summary>
        public Vector2 Origin
        {
            // A bottom-centre origin makes the draw position the feet: a 64 by 64 frame gives (32,
            // 64).
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }

        public Vector2 ObjectOrigin
        {
            // Centre origin, used by DrawObjects for items drawn around their middle.
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight/2); }
        }

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
                return;

            // Start the new animation.
            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }

        /// <summary>
        /// Returns the current frame index if this clip is playing, otherwise 0. A result of 0
        /// cannot tell frame 0 from another clip, so callers test for later frames.
        /// </summary>
        public int IsPlaying(Animation animation)
        {
            int ret = 0;
            if (this.Animation == animation)
                ret = this.frameIndex;

            return ret;
        }
        

        /// <summary>
        /// Advances the time position and draws the current frame of the animation.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color)
        {
            

            // Throws until PlayAnimation has been called. Frames are cut as squares as tall as the
            // texture, left to right: in a 64-high strip, frame 3 starts at x 192.
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Catches up several frames after a long update gap. FrameTime must be positive or
            // this loop never ends.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // Non-looping clips hold their last frame.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position, source, color,
                0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }

        /// <summary>
        /// Same frame advance as Draw, but positions the sprite by the frame centre.
        /// </summary>
        public void DrawObjects(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color)
        {
            
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);

            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position, source, color,
                0.0f, ObjectOrigin, 1.0f, spriteEffects, 0.0f);
        }

        /// <summary>
        /// Draws the current frame of the animation at the provided location.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            // A white tint draws the texture with its own colours.
            Draw(gameTime, spriteBatch, position, spriteEffects, Color.White);
        }
    }
}
