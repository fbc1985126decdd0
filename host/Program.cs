// The host example: does Unity's part and no more. It builds each scene's root objects under the scene's name, loads
// "login", runs the frame loop, starts the game server stand-in on loopback and points GAME_SERVER_URL at it, prints the
// log, a line for each web API call the stand-in answers, a line when a scene loads or a page or sub-page opens, and the screen (UnityEngine.UI.ScreenView) every few frames, and taps the buttons named on the command line or
// standard input (their screen paths, key:Escape for the device's back key, text:PATH=VALUE to type VALUE into the input
// field at PATH, or at:PATH=X,Y to touch the object at PATH X, Y pixels right of and above its centre), each once its object
// has been on the screen at two prints in a row.
//   dotnet run --project host -- [--frames N] [--every N] [--scene NAME] [--dev] [button path]...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        // The scenes and their root objects, as the code reads them (Login.cs, Title/Title.cs, Install.cs, Game.cs).
        public static readonly Dictionary<string, string[][]> Scenes = new Dictionary<string, string[][]>
        {
            { "login", new[] { new[] { "GameInitializer" }, new[] { "Login", "Login" } } },
            { "title", new[] { new[] { "Foreground" }, new[] { "Title", "Title.Title" } } },
            { "install", new[] { new[] { "Install", "Install" } } },
            { "game", new[] { new[] { "GameInitializer" }, new[] { "Foreground" }, new[] { "Game" }, new[] { "AegisHeader", "Common.AegisHeader.Root" }, new[] { "Toast", "Common.Toast.Root" }, new[] { "TutorialMask", "Common.TutorialMask.Root" }, new[] { "WebSocketServer" }, new[] { "Synchronizer2" } } },
        };

        public static int Main(string[] args)
        {
            args = Tools.Take(args);
            int frames = 3000, every = 30;
            var saveGame = false;
            var clicks = new Queue<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames") frames = int.Parse(args[++i]);
                else if (args[i] == "--every") every = int.Parse(args[++i]);
                else if (args[i] == "--save-game") saveGame = true;
                else clicks.Enqueue(args[i]);
            }
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    if (line.Trim().Length > 0) lock (clicks) clicks.Enqueue(line.Trim());
            }) { IsBackground = true };
            input.Start();

            // A fresh install each run unless UNITY_DATA_DIR is set: the server stand-in starts with no users either.
            string fresh = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_DATA_DIR")))
                Environment.SetEnvironmentVariable("UNITY_DATA_DIR", fresh = System.IO.Directory.CreateTempSubdirectory("host-").FullName);
            using (var server = StartPrefab.Server(fresh == null, StartServer))
            using (OtherPlayer.Start(server, Environment.GetEnvironmentVariable("OTHER_PLAYER")))
            {
                var answered = new System.Collections.Concurrent.ConcurrentQueue<string>();
                var answeredPaths = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
                server.Answered += (path, status) => { answeredPaths[path] = true; answered.Enqueue("--- api " + path + " " + status); };
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
                Console.WriteLine("game server stand-in on " + server.BaseUrl);
                StoryPrefab.Provide();
                SetUpDevice();
                StartPrefab.Device();
                StartPrefab.WriteBuiltIn();
                // Beside the page bundle, the app holds the window bundles it loads at once by name (SceneResources.load): blank.
                HomePrefab.AppBundles("SimpleWindow", "BackBlackCurtain", "FullscreenWindowFrame", "CfgMenuWindow");
                WindowPrefab.Provide();
                HomePrefab.Provide();
                LabPrefab.Provide();
                GachaPrefab.Provide();
                RoomPrefab.Provide(Environment.GetEnvironmentVariable("ROOM_CHAT") == "stamp");
                ConfigPrefab.Provide();
                HomeTopPrefab.Provide();
                // The Unity stand-in's Debug writes the log to the console; exceptions get their stack here.
                Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Exception) Console.Error.WriteLine(trace); };

                Tools.Register(Scenes, Tools.Scene);
                SceneManager.LoadScene(Tools.Scene);
                Tools.Start(Tools.Scene, server);

                var scene = "";
                var seenBefore = false;
                var pages = new HashSet<MonoBehaviour>();
                for (int frame = 1; frame <= frames; frame++)
                {
                    EngineLoop.Frame();
                    if (StartPrefab.Quit) break;
                    Thread.Sleep(1);    // replies from the server stand-in come in on other threads
                    string line;
                    while (answered.TryDequeue(out line)) Console.WriteLine(line);
                    var active = SceneManager.GetActiveScene().name;
                    if (active != scene) Console.WriteLine("=== scene " + (scene = active) + " (frame " + frame + ")");
                    // The pages and the sub-pages inside them (a section's first sub-page shows what it opened on).
                    foreach (var page in UnityEngine.Object.FindObjectsOfType<Pages.PageBase>().Concat<MonoBehaviour>(UnityEngine.Object.FindObjectsOfType<Common.PageLayout.SubPageBase>()).OrderBy(Depth))
                        if (pages.Add(page)) Console.WriteLine("=== " + (page is Pages.PageBase ? "page " : "sub-page ") + page.GetType().FullName + " (frame " + frame + ")");
                    pages.RemoveWhere(p => p == null);
                    if (frame % every == 0)
                    {
                        Console.WriteLine("--- screen, frame " + frame);
                        ScreenView.Print(Console.Out);
                        // The next tap waits until its object was on the screen at the print before as well (seen, then tapped);
                        // "key:Escape" (the device's back key) is pressed at the second print from the step before.
                        string click = null;
                        lock (clicks) if (clicks.Count > 0) click = clicks.Peek();
                        var seen = Seen(click, answeredPaths);
                        if (seen && seenBefore)
                        {
                            lock (clicks) clicks.Dequeue();
                            answeredPaths.Clear();
                            if (click.StartsWith("api:") || click.StartsWith("wait:")) Console.WriteLine("--- waited " + click);
                            else if (click.StartsWith("key:"))
                            {
                                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), click.Substring(4)));
                                Console.WriteLine("--- " + click);
                            }
                            else if (click.StartsWith("at:"))
                            {
                                var xy = click.Substring(click.IndexOf('=') + 1).Split(',');
                                Console.WriteLine("--- touch " + click.Substring(3) + ": " + (ScreenView.Touch(TextPath(click), new Vector2(float.Parse(xy[0]), float.Parse(xy[1]))) ? "touched" : "not taken"));
                            }
                            else if (click.StartsWith("text:"))
                                Console.WriteLine("--- text " + click.Substring(5) + ": " + (ScreenView.Type(TextPath(click), click.Substring(click.IndexOf('=') + 1)) ? "typed" : "not taken"));
                            else Console.WriteLine("--- tap " + click + ": " + (ScreenView.Click(click) ? "ok" : ScreenView.Touch(click) ? "touched" : "not taken"));
                            lock (clicks) click = clicks.Count > 0 ? clicks.Peek() : null;
                            seen = Seen(click, answeredPaths);
                        }
                        seenBefore = seen;
                    }
                }
                if (saveGame) StartPrefab.SaveGame();
                // Quitting closes the relay connection, whose network threads would keep the process alive.
                Singleton<Brarovik.KtbWebSocket.KtbWebSocket3>.InstanceOrNull?.Dispose();
            }
            if (fresh != null) try { System.IO.Directory.Delete(fresh, true); } catch (Exception) { }
            return 0;
        }

        // Each root object: its name, then the components on it (classes of the game by name; the name alone when they
        // agree). The scene file is not here: an object is a blank prefab carrying the components, whose copy gets its
        // serialized references wired as the editor would have.
        public static List<GameObject> Prefabs(System.Reflection.Assembly game, string[][] roots)
        {
            var prefabs = new List<GameObject>();
            foreach (var root in roots)
            {
                var components = root.Length == 1 ? root : root.Skip(1).ToArray();
                var types = components.Select(n => game.GetType(n)).ToArray();
                if (types.Any(t => t == null))
                {
                    UnityEngine.Debug.LogError("scene object " + root[0] + ": class " + string.Join(", ", components.Where((n, i) => types[i] == null)) + " is not in the build");
                    continue;
                }
                // Game sits on the canvas: the full-screen windows open on its RectTransform (Game.setup, RootFrame.staticSetup).
                var prefab = root[0] == "Game" ? ((RectTransform)Resources.Load("scenes/Game", typeof(RectTransform))).gameObject
                    : (GameObject)Resources.Load("scenes/" + root[0], typeof(GameObject));
                foreach (var t in types) prefab.GetComponent(t);
                prefabs.Add(prefab);
            }
            return prefabs;
        }

        // A tap's object is on the screen (a key is always there to press); "api:PATH" waits until the web API call PATH
        // was answered after the step before, "wait:PATH" until the object at PATH is on the screen (nothing is tapped).
        static bool Seen(string click, System.Collections.Concurrent.ConcurrentDictionary<string, bool> answered)
        {
            if (click != null && click.StartsWith("api:")) return answered.ContainsKey(click.Substring(4));
            return click != null && (click.StartsWith("key:") || ScreenView.Find(click.StartsWith("text:") || click.StartsWith("at:") ? TextPath(click)
                : click.StartsWith("wait:") ? click.Substring(5) : click) != null);
        }

        // "text:PATH=VALUE", "at:PATH=X,Y": the object's path.
        static string TextPath(string step) { var start = step.IndexOf(':') + 1; return step.Substring(start, step.IndexOf('=') - start); }

        static int Depth(Component c) { int d = 0; for (var t = c.transform; t != null; t = t.parent) d++; return d; }

        // The Android device's answers that start-up asks for: the app's package and its version (AppCoreInfo.getAppVersion);
        // the safe area and the clipboard (DevicePrefab).
        static void SetUpDevice()
        {
            var packageInfo = AndroidDevice.NewObject("android.content.pm.PackageInfo").SetField("versionName", Tools.Version);
            var packageManager = AndroidDevice.NewObject("android.content.pm.PackageManager").SetMethod("getPackageInfo", a => packageInfo);
            var context = AndroidDevice.NewObject("android.content.Context")
                .SetMethod("getPackageManager", a => packageManager)
                .SetMethod("getPackageName", a => "host.example");
            var activity = AndroidDevice.NewObject("android.app.Activity").SetMethod("getApplicationContext", a => context);
            AndroidDevice.AddClass("com.unity3d.player.UnityPlayer").SetField("currentActivity", activity);
            DevicePrefab.Provide();
        }

        // The server stand-in on the port its listener could bind: one taken since it was found free is tried again.
        public static GameServer.Server StartServer()
        {
            for (;;) try { return new GameServer.Server(FreePort()); } catch (HttpListenerException) { }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
