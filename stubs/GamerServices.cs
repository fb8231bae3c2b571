// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (the console's purchase, sign-in and
// system-dialog services), which MonoGame lacks. Nobody signs in, the marketplace sells nothing,
// and a message box is written to the console and answered with its focus button, as a player
// accepting the default would. The game is always in trial mode: only a test's own call may set
// SimulateTrialMode.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public class Gamer
    {
        public string Gamertag { get; protected set; }

        public static ReadOnlyCollection<SignedInGamer> SignedInGamers { get; } =
            new ReadOnlyCollection<SignedInGamer>(new List<SignedInGamer>());
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive => false;
    }

    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode => SimulateTrialMode;

        public static bool IsVisible => false;

        public static void ShowMarketplace(PlayerIndex player) { }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + Environment.NewLine + text);
            IAsyncResult result = new CompletedResult(state, (int?)focusButton);
            callback?.Invoke(result);
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result) => (int?)((CompletedResult)result).Value;
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
