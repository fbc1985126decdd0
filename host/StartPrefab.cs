// The host's part for start-up and the title: the server stand-in's start-up states from the host's settings (environment
// variables, README "Settings"), the stand-in's accounts and port kept in the data folder when one is given, and the
// device's answers the title asks for: the app's quit (AppHelper), the platform's sign-in (NetworkHelper) and its saved
// game (SaveGames, kept in a file: none on a fresh device).
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class StartPrefab
    {
        /// <summary>Set once the app has asked the device to quit: the frame loop ends.</summary>
        public static bool Quit;

        static long setting(string name, long otherwise)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? otherwise : long.Parse(value);
        }

        /// <summary>The server stand-in as the settings make it; with a data folder given, on the port kept there and with the accounts kept there.</summary>
        public static GameServer.Server Server(bool kept, Func<GameServer.Server> start)
        {
            var file = Path.Combine(Environment.GetEnvironmentVariable("UNITY_DATA_DIR"), "GameServer.json");
            var server = kept && File.Exists(file) ? new GameServer.Server(GameServer.Server.KeptPort(file)) : start();
            server.Maintenance = setting("GAME_SERVER_MAINTENANCE", 0) != 0;
            server.VersionupStatus = setting("GAME_SERVER_VERSIONUP", 0);
            server.LimitCount = setting("GAME_SERVER_LIMIT", 100000);
            server.Online = setting("GAME_SERVER_ONLINE", 0);
            if (kept) server.Keep(file);
            return server;
        }

        /// <summary>
        /// The account this device holds saved to the platform's saved game, through the game's social service (--save-game at the
        /// run's end): nothing in this version saves, a version that saves would write the account's copy there (CloudSaveData reads it).
        /// </summary>
        public static void SaveGame()
        {
            var social = Configs.SocialServiceUtility;
            bool? saved = null;
            social.login(r => { if (!r || !social.save(File.ReadAllText(Path.Combine(AppInfo.DiskPath, "account.dat")), s => saved = s)) saved = false; });
            EngineLoop.RunUntil(() => saved != null, 300);
            Console.WriteLine("=== saved game " + (saved == true ? "saved" : "not saved"));
        }

        public static void Device()
        {
            // The app's quit ends the run, as the activity's finish would.
            Func<object[], object> quit = a =>
            {
                Console.WriteLine("=== quit");
                Quit = true;
                Application.Quit();
                return null;
            };
            AndroidDevice.AddClass("tw.telbetix.aga.AppHelper").SetMethod("quit", quit).SetMethod("quitForce", quit).SetMethod("quitChange", quit);

            // The platform's sign-in: the player signs in when asked.
            var signedIn = false;
            AndroidDevice.AddClass("tw.telbetix.aga.NetworkHelper")
                .SetMethod("isSignedIn", a => signedIn).SetMethod("signIn", a => signedIn = true).SetMethod("signOut", a => signedIn = false).SetMethod("connect", a => null);

            // The platform's saved game of the signed-in player, kept in a file; the result goes to the game's receiver
            // object (AppCoreInfoSaveGames) by message, as the platform's plugin sends it.
            var saved = Environment.GetEnvironmentVariable("SAVED_GAME");
            if (string.IsNullOrEmpty(saved)) saved = Path.Combine(Application.persistentDataPath, "..", "SavedGame.txt");
            Action<string, string> answer = (method, value) => EngineLoop.Post(() => GameObject.Find("AppCoreInfoSaveGames").SendMessage(method, value));
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
                .SetMethod("getSnapshotsClient", a => AndroidDevice.NewObject("com.google.android.gms.games.SnapshotsClient"));
            AndroidDevice.AddClass("tw.sonet.libs.gms.SaveGames")
                .SetMethod("save", a => { File.WriteAllText(saved, (string)a[2]); answer("save", "ok"); return true; })
                .SetMethod("load", a => { answer("load", File.Exists(saved) ? File.ReadAllText(saved) : ""); return true; });
        }
    }
}
