using System;
using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// A circle in world space, bounding the pick-ups.
    /// </summary>
    struct Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle(Vector2 position, float radius)
        {
            Center = position;
            Radius = radius;
        }

        /// <summary>
        /// True when the point of the rectangle nearest the centre lies within the radius.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            Vector2 nearest = new Vector2(MathHelper.Clamp(Center.X, rectangle.Left, rectangle.Right),
                                          MathHelper.Clamp(Center.Y, rectangle.Top, rectangle.Bottom));
            return Vector2.DistanceSquared(Center, nearest) < Radius * Radius;
        }
    }
}
