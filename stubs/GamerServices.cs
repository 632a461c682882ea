// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (sign-in and marketplace services,
// not in MonoGame and not rebuilt): the game is in trial mode (unpaid) unless a test sets
// Guide.IsTrialMode, nobody is signed in, and the marketplace and dispatcher do nothing.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class SignedInGamer
    {
        public static IList<SignedInGamer> SignedInGamers { get; } = new List<SignedInGamer>().AsReadOnly();

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }
    }

    public static class GamerServicesDispatcher
    {
        public static bool IsInitialized { get; internal set; }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            GamerServicesDispatcher.IsInitialized = true;
            base.Initialize();
        }
    }
}
