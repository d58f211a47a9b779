// Stand-in for XNA's Xbox services (Microsoft.Xna.Framework.GamerServices): no store and no
// sign-in here. The game is unpaid and nobody is signed in; the on-screen keyboard reads one line
// from standard input.
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Always unpaid; only a test's own call may change it.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>Stored, and unlocks nothing.</summary>
        public static bool SimulateTrialMode { get; set; }

        public static bool IsVisible { get; private set; }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide.ShowMarketplace: no store here, the game stays unpaid");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide.ShowSignIn: no sign-in here");
        }

        /// <summary>Reads one line from standard input on a worker thread, then calls the callback.</summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            IsVisible = true;
            Task<string> input = new Task<string>(_ =>
            {
                Console.WriteLine(title + " " + description + ":");
                string line = Console.In.ReadLine();
                IsVisible = false;
                return line;
            }, state);
            input.ContinueWith(done => callback?.Invoke(done));
            input.Start();
            return input;
        }

        /// <summary>The typed line, or null when input has ended.</summary>
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamer
    {
        public bool IsSignedInToLive { get; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        /// <summary>Nobody is signed in.</summary>
        public SignedInGamer this[PlayerIndex index] => null;
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
