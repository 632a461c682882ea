/*
 * Reports whether a touch collection has any point pressed or moving; an empty collection gives
 * false.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace EscapeHellPrison2
{
    public static class TouchCollectionExtensions
    {
        public static bool AnyTouch(this TouchCollection touchState)
        {
            foreach (TouchLocation location in touchState)
                if (location.State == TouchLocationState.Pressed || location.State == TouchLocationState.Moved)
                    return true;
            return false;
        }
    }
}
