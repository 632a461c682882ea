using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// An axe pick-up: adds 6 throwing axes to the player, as the star pick-up adds stars.
    /// </summary>
    class Axe : Collectible
    {
        public Axe(Level level, Vector2 position)
            : base(level, position, "Sprites/Objects/AxePickup")
        {
        }

        public void OnCollected(Player collectedBy)
        {
            PlayCollectSound("HitMetal");
            level.Player.AXE = level.Player.AXE + 6;
        }
    }
}
