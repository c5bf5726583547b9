// Stand-in for the Play Game Services plug-in (sign-in and leaderboards). Nothing is sent:
// sign-in succeeds at once (or fails, when AuthenticationFails is set), submitted scores are recorded.
using System;
using UnityEngine;

public class PlayGameServices
{
    private static bool signedIn;

    /// <summary>For tests: authenticate fails instead of succeeding.</summary>
    public static bool AuthenticationFails;

    public static void enableDebugLog(bool shouldEnable)
    {
        EngineHost.Record("PlayGameServices.enableDebugLog " + shouldEnable);
    }

    public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
    {
        EngineHost.Record("PlayGameServices.init " + clientId);
    }

    public static void authenticate()
    {
        signedIn = !AuthenticationFails;
        EngineHost.Record("PlayGameServices.authenticate " + (signedIn ? "succeeded" : "failed"));
        // The success or failure event fires inside this call here, while the real plug-in
        // finishes sign-in later, after the Google sign-in flow, and reports it through a
        // callback.
        GPGManager.Authenticated(signedIn);
    }

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void submitScore(string leaderboardId, long score)
    {
        EngineHost.Record("PlayGameServices.submitScore " + leaderboardId + " " + score);
    }

    public static void showLeaderboards()
    {
        EngineHost.Record("PlayGameServices.showLeaderboards");
    }

    internal static void Reset()
    {
        signedIn = false;
        AuthenticationFails = false;
        GPGManager.Reset();
    }
}

public class GPGManager : MonoBehaviour
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string> authenticationFailedEvent;

    internal static void Authenticated(bool succeeded)
    {
        Action<string> handler = succeeded ? authenticationSucceededEvent : authenticationFailedEvent;
        if (handler != null)
        {
            handler(succeeded ? "player" : "sign-in failed");
        }
    }

    internal static void Reset()
    {
        authenticationSucceededEvent = null;
        authenticationFailedEvent = null;
    }
}
