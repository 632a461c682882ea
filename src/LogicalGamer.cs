using Microsoft.Xna.Framework;

namespace EscapeHellPrison2
{
    /// <summary>
    /// This class explains what is used in place of LogicalGamers in this sample
    /// This is required because LogicalGamers were only available on the xbox360
    /// and not the windows version of xna. This lets us emulate LogicalGamers.
    /// </summary>
    public enum LogicalGamerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    /// <summary>
    /// Maps logical gamer slots to controller indices. The table is static, so a change made
    /// through SetPlayerIndex holds for the rest of the process.
    /// </summary>
    public static class LogicalGamer
    {
        /// <summary>
        /// Instead of using a logical gamer store an internal list of playerindices
        /// the index of playerindices is treated like the gamer index
        /// this means that gamer one will always be player one
        /// </summary>
        private static readonly PlayerIndex[] playerIndices = {
            PlayerIndex.One,
            PlayerIndex.Two,
            PlayerIndex.Three,
            PlayerIndex.Four
        };

        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            // The enum value indexes the array directly, so LogicalGamerIndex must keep the values
            // 0 to 3 in the same order.
            return playerIndices[(int)index];
        }

        public static void SetPlayerIndex(LogicalGamerIndex gamerIndex,
                                          PlayerIndex playerIndex)
        {
            playerIndices[(int)gamerIndex] = playerIndex;
        }
    }
}
