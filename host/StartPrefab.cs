// The host's part for start-up and the title: the server stand-in's start-up states from the host's settings (environment
// variables, README "Settings"), the stand-in's accounts and port kept in the data folder when one is given, and the
// device's answers the title asks for: the app's quit (AppHelper), the platform's sign-in (NetworkHelper) and its saved
// game (SaveGames, kept in a file: none on a fresh device), and the files the app's build holds (its built-in tables, its page bundle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>The server stand-in as the settings make it; with a data folder given, on the port kept there (another, kept
        /// from then on, when that one is taken) and with the accounts kept there.</summary>
        public static GameServer.Server Server(bool kept, Func<GameServer.Server> start)
        {
            var file = Path.Combine(Environment.GetEnvironmentVariable("UNITY_DATA_DIR"), "GameServer.json");
            GameServer.Server server = null;
            if (kept && File.Exists(file))
            {
                var port = GameServer.Server.KeptPort(file);
                try { server = new GameServer.Server(port); }
                catch (System.Net.HttpListenerException) { Console.WriteLine("game server stand-in: port " + port + " taken"); }
            }
            server = server ?? start();
            server.Maintenance = setting("GAME_SERVER_MAINTENANCE", 0) != 0;
            server.MaintenanceMessage = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE_MESSAGE") ?? "";
            server.MaintenanceEnd = setting("GAME_SERVER_MAINTENANCE_END", 0);
            server.VersionupStatus = setting("GAME_SERVER_VERSIONUP", 0);
            server.LimitCount = setting("GAME_SERVER_LIMIT", 100000);
            server.Online = setting("GAME_SERVER_ONLINE", 0);
            server.Tutorial = setting("GAME_SERVER_TUTORIAL", 0) != 0;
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

        // The tables the app's build holds (Resources) that start-up opens, with no rows but the ones below: the asset bundles' file data base
        // (read as a whole), the title's messages, sounds and settings and the error messages (missing rows read as defaults).
        static readonly string[] builtIn_g = { "assetbundle", "pregame_message", "pregame_sound", "error_message", "pregame_defines" };

        // The title's messages' rows the maintenance window reads, each column under its name's hash: its term, from the start to
        // the planned end or with none planned (year, month, day, time of each; a guess, as the tree holds no text); and the
        // inquiry form's mail (Title.InquiryWindow): its subject and its body, a place for each field in the order the form
        // fills them (name, level, year, month, start, login, device, then the app's version and the device's model).
        static readonly Dictionary<string, object> pregame_g = new[] { ("MAINTENANCE_TERM", "{0}/{1}/{2} {3} - {4}/{5}/{6} {7}"), ("MAINTENANCE_TERM_UNDECIDED", "{0}/{1}/{2} {3} -"),
            ("TITLE_INQUIRY_MAIL_SUBJECT", "Inquiry"),
            ("TITLE_INQUIRY_MAIL_BODY", "Name: {0}\nLevel: {1}\nYear: {2}\nMonth: {3}\nStarted: {4}\nLogin: {5}\nDevice: {6}\nVersion: {7}\nModel: {8}\n") }
            .ToDictionary(m => m.Item1, m => (object)new Dictionary<object, object> { { PMath.CRC32.compute("jp"), m.Item2 }, { "jp", m.Item2 } });

        // The title's settings' rows: the inquiry mail's address (made up), under "value", which the settings' getters read by name.
        static readonly Dictionary<string, object> pregameDefines_g = new Dictionary<string, object> { { "inquiry_url", new Dictionary<object, object> { { "value", "inquiry@example.com" } } } };

        /// <summary>
        /// Puts the files the app's build holds where the Unity stand-in reads them: the built-in tables
        /// in &lt;dataPath&gt;/Resources, the scene's page bundle (blank) in the streaming assets.
        /// </summary>
        public static void WriteBuiltIn()
        {
            var resourcesDir = Path.Combine(Application.dataPath, "Resources");
            Directory.CreateDirectory(resourcesDir);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "pageAssets.unity3d"), new byte[0]);
            foreach (var t in builtIn_g)
                File.WriteAllBytes(Path.Combine(resourcesDir, t + ".bytes"), new JsonTablePacker().Pack(new Dictionary<string, object> { { t, t == "pregame_message" ? pregame_g : t == "pregame_defines" ? pregameDefines_g : new Dictionary<string, object>() } }));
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

            // The tutorial page's background, a bundle the app holds: blank.
            HomePrefab.AppBundles(Pages.Frame.TutorialPageAutoGenerated.PrefabName);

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
