using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// An armour pick-up. Level sets Player.HaveArmour when it is collected; the armour halves the
    /// damage of each hit.
    /// </summary>
    class Armour : Collectible
    {
        public Armour(Level level, Vector2 position)
            : base(level, position, "Sprites/Objects/Armour")
        {
        }

        public void OnCollected(Player collectedBy)
        {
            PlayCollectSound("HitMetal");
        }
    }
}
