using UnityEngine;

using System;
using System.Text;
using Steamworks;

/// <summary>
/// Persistent Steam bridge: initializes the API once, pumps callbacks every frame and shuts down on
/// destroy. Every Steam call is gated by m_bInitialized.
/// </summary>
internal class SteamManager : MonoBehaviour {
    // persistent variable
    private static SteamManager m_instance;

    public Callback<UserStatsReceived_t> userStatsReceivedCallback;

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> userStatsStored;
    protected Callback<UserAchievementStored_t> userAchievementStored;

    private CGameID gameID;
    private bool m_bInitialized = false;
    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    /// <summary>
    /// Reads the static instance, so access before any SteamManager has woken throws
    /// NullReferenceException.
    /// </summary>
    public static bool Initialized
    {
        get
        {
            return m_instance.m_bInitialized;
        }

    }


    /// <summary>
    /// Native code calls this static method back; under AOT the attribute is what makes that
    /// possible.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(SteamAPIWarningMessageHook_t))]
    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText) {
        Debug.LogWarning(pchDebugText);
    }

    private void Awake() {

        // Only one instance of SteamManager at a time!
        Debug.Log( "[STEAM CONTROLLER] Awake" );
        // A second copy destroys itself, keeping a single Steam owner across scene loads.
        if (m_instance != null) {
                Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);

        try {
            Debug.Log( "[STEAM CONTROLLER] check RestartAppIfNecessary" );
                // When this returns true, Steam starts the game again itself, so this process
                // quits at once.
                if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
                {
                Debug.Log( "[STEAM CONTROLLER] check RestartAppIfNecessary returned true, quitting" );
                Application.Quit();
                return;
            }
        }
        catch (System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurence of it.
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

                Application.Quit();
                return;
        }

        Debug.Log( "[STEAM CONTROLLER] trying to init steam" );

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        m_bInitialized = SteamAPI.Init(); // this is the only place where it should be called!
        // After a failed init the object stays alive with m_bInitialized false, so Update,
        // OnEnable and OnDestroy skip Steam calls and steamIsAvailable is never set.
        if (!m_bInitialized) {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);


            
            return;
        }

        ConsoleText.Log("[STEAM CONTROLLER] steamworks did initialize");

        // Kept for filtering callbacks down to this game's ID.
        gameID = new CGameID(SteamUtils.GetAppID());

        // set callback function on receiving message from steam
        userStatsReceivedCallback = Callback < UserStatsReceived_t >.Create(OnUserStatsReceived);

        userStatsStored = Callback < UserStatsStored_t >.Create(OnUserStatsStored);
        userAchievementStored = Callback < UserAchievementStored_t >.Create(OnAchievementStored);

        // Set only after init and callback registration have succeeded.
        BBSteamController.instance.steamIsAvailable = true;
    }

    //The enabling/disabling of this method does not depend on the 'enabled' value of the class, so this works even if we disable Steam Manager.
    private void OnEnable() {
        // Restores the instance when it is null, e.g. after an assembly reload clears statics.
        if (m_instance == null) {
            m_instance = this;
        }

        if (!m_bInitialized) {
            return;
        }

        // Installed once; the field keeps the delegate referenced while native code holds it.
        if (m_SteamAPIWarningMessageHook == null) {
            // Set up our callback to recieve warning messages from Steam.
            // You must launch with "-debug_steamapi" in the launch args to recieve warnings.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }



    // This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
    private void OnDestroy() {
        if (!m_bInitialized) {
            return;
        }



        // Shutdown pairs with the successful Init in Awake.
        SteamAPI.Shutdown();
    }


    // Update is called once per frame
    private void Update() {
        // Without RunCallbacks each frame, none of the handlers below would ever fire.
        if (!m_bInitialized) {
            return;
        }

        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }




    private void OnUserStatsReceived(UserStatsReceived_t pCallback) {

        // we may get callbacks for other games' stats arriving, 
        // ignore them  
        if ((ulong)gameID != pCallback.m_nGameID) {
            return;
        }

        // Only a successful stats load for this game triggers loadUserStats.
        if (pCallback.m_eResult != EResult.k_EResultOK) {
            return;
        }



        BBSteamController.instance.loadUserStats();

    }

    private void OnUserStatsStored(UserStatsStored_t pCallback) {
        if ((ulong)gameID == pCallback.m_nGameID) {
            if (pCallback.m_eResult == EResult.k_EResultOK) {
                Debug.Log("StoreStats - success");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInvalidParam) {
                // One or more stats we set broke a constraint. They've been reverted.
                Debug.Log("StoreStats - some failed to validate");
            }
            else {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback) {
        // we may get callbacks for other games' stats arriving, ignore them

        if (pCallback.m_nGameID == (ulong)gameID) {
            // A max progress of 0 marks a full unlock; otherwise the callback reports partial
            // progress.
            if (pCallback.m_nMaxProgress == 0) {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName +
                "' progress callback, (" + pCallback.m_nCurProgress + "," +
                pCallback.m_nMaxProgress + ")");
            }
        }
    }
}
