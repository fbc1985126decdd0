using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Startup
{
    // Start-up's and the title's jobs against the server stand-in in each state it can be set to (the host's settings):
    // maintenance, the online limit, the version-up, a second start, the account transfer, the platform restore, the
    // cache clear and the back key.
    [Collection("EngineLoop")]
    public class TitleJobsTests
    {
        const string LoginWin = "Login/dialogRoot_/ResourcesSimpleWindow(Clone)/contentRoot_/";
        const string TitleWin = "Title/ui_/dialogRoot_/ResourcesSimpleWindow(Clone)/contentRoot_/";
        const string Dialog = TitleWin + "ResourcesSimpleDialog(Clone)/btnBasePositive_(Clone)";

        static bool titleBuilt_;

        // The login scene, and the title's scene either as the host builds it or as a mark that it was loaded.
        static void login(bool withTitle = false)
        {
            Singleton<Boot.LoginHostSelector>.clear();
            // The window prefab an earlier test loaded went with its objects; the title's dialogs as the host gives them.
            Title.ResourcesSimpleWindow.clear();
            Host.WindowPrefab.Provide();
            titleBuilt_ = false;
            LoginSceneTests.scene("login", new[] { typeof(GameInitializer) }, new[] { typeof(Login) });
            if (withTitle) LoginSceneTests.scene("title", new[] { typeof(Foreground) }, new[] { typeof(Title.Title) });
            else SceneManager.RegisterScene("title", () => titleBuilt_ = true);
            SceneManager.LoadScene("login");
        }

        // A window's button is clicked a second after it shows, once the window has opened and set it up (as the host taps).
        internal static bool tap(string path)
        {
            Assert.True(LoginHostTests.pump(() => ScreenView.Find(path) != null));
            EngineLoop.RunUntil(() => false, 30);
            return ScreenView.Click(path);
        }

        [Fact]
        public void MaintenanceOpensItsWindowAgainAfterItCloses()
        {
            LoginHostTests.withServer(server =>
            {
                server.Maintenance = true;
                login();
                Assert.True(tap(LoginWin + "MaintenanceWindow(Clone)/closeBtn_"));
                var closed = ScreenView.Find(LoginWin + "MaintenanceWindow(Clone)");
                // The check runs again: a new window opens.
                Assert.True(LoginHostTests.pump(() => ScreenView.Find(LoginWin + "MaintenanceWindow(Clone)") is GameObject w && w != closed));
                Assert.False(titleBuilt_);
            });
        }

        [Fact]
        public void TheLimitScreenShowsTheCountAndLetsTheUserInOnceItDrops()
        {
            LoginHostTests.withServer(server =>
            {
                server.LimitCount = 1;
                server.Online = 1;
                login();
                Assert.True(LoginHostTests.pump(() => ScreenView.Find("Login/limitUi_/statusLabel_")?.GetComponent<Text>().text == "1.0.0  1/1"));
                // A tap asks again once the status kept for 30 seconds is old: one has left by then.
                for (int i = 0; i < 20 && !titleBuilt_; i++) EngineLoop.RunUntil(() => titleBuilt_, LoginSceneTests.tap("Login/limitUi_/nextArea_") ? 100 : 0);
                Assert.True(titleBuilt_);
            });
        }

        [Theory]
        [InlineData(2, "nextBtn_", true)]
        [InlineData(3, "storeBtn_", false)]
        public void ARecommendedVersionUpGoesOnToTheTitleAForcedOneDoesNot(long status, string button, bool goesOn)
        {
            LoginHostTests.withServer(server =>
            {
                PlayerPrefs.DeleteKey("LastVersionupCheck");
                server.VersionupStatus = status;
                login();
                Assert.True(tap(LoginWin + "VersionupWindow(Clone)/" + button));
                Assert.Equal(goesOn, LoginHostTests.pump(() => titleBuilt_));
            });
        }

        // The title tapped until the scene changes (taps count once the title has set up), and the home page.
        static bool home(string terms = null)
        {
            install(terms);
            return LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>() != null);
        }

        static void install(string terms)
        {
            for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != "install"; i++)
                if (LoginSceneTests.tap("Title/ui_/nextArea_") && terms != null && EngineLoop.RunUntil(() => ScreenView.Find(terms + "agreeBtn_") != null, 30))
                    Assert.True(LoginSceneTests.tap(terms + "toggle_") && LoginSceneTests.tap(terms + "torvatraToggle_") && LoginSceneTests.tap(terms + "agreeBtn_"));
                else EngineLoop.RunUntil(() => false, 30);
        }

        // A device with no account through the title, the terms and the install to the home page, with its new account.
        static void newAccountHome()
        {
            LoginSceneTests.scene("install", new[] { typeof(Install) });
            LoginSceneTests.scene("game", new[] { typeof(GameInitializer) }, new[] { typeof(Foreground) }, new[] { typeof(Foreground).Assembly.GetType("Game") }, new[] { typeof(global::Common.AegisHeader.Root) });
            login(true);
            Assert.True(home(TitleWin + "TermsWindow(Clone)/"));
        }

        /// <summary>A new account goes home; the next run's stand-in, on the port kept, knows it and the device logs in again.</summary>
        static void secondStart(System.Action<GameServer.Server, int> then)
        {
            var file = System.IO.Path.Combine(AppInfo.DiskPath, "server-kept.json");
            System.IO.File.Delete(file);
            LoginHostTests.withServer(server =>
            {
                server.Keep(file);
                newAccountHome();
                var user = Configs.UserId;
                server.Dispose();

                using (var again = new GameServer.Server(GameServer.Server.KeptPort(file)))
                {
                    again.Keep(file);
                    login(true);
                    then(again, user);
                }
            });
            System.IO.File.Delete(file);
        }

        [Fact]
        public void ASecondStartLogsTheKeptAccountInAndGoesHomeWithoutTheTerms()
        {
            secondStart((again, user) =>
            {
                // The device went past the title before: the title shows the inquiry button instead of the account menu.
                Assert.True(LoginHostTests.pump(() => ScreenView.Find("Title/ui_/inquiryBtn_") != null));
                Assert.True(home());
                Assert.Equal(user, Configs.UserId);
                Assert.Contains("api/v2/account/login", again.Calls);
                Assert.DoesNotContain("api/v2/account/agree_tos", again.Calls);
            });
        }

        [Fact]
        public void AfterTheInquiryMailOnASecondStartTheTitleStillGoesHome()
        {
            secondStart((again, user) =>
            {
                // The title's inquiry button, Yes in its dialog (the mail opens), then the title is tapped as before.
                Assert.True(tap("Title/ui_/inquiryBtn_"));
                Assert.True(tap(Dialog));
                Assert.True(home());
            });
        }

        [Fact]
        public void ASecondAccountOnAServerThatHoldsOneGoesHomeWithItsOwnParty()
        {
            LoginHostTests.withServer(server =>
            {
                newAccountHome();
                var first = Configs.UserId;

                // A new device on the same server: no account of its own (nor its copy, which Login would recover).
                Configs.resetPlayerToken();
                System.IO.File.Delete(System.IO.Path.Combine(AppInfo.DiskPath, "account.dat"));
                newAccountHome();
                Assert.NotEqual(first, Configs.UserId);
                // Its two characters, the starter and the second, none of the first account's.
                Assert.Equal(2, UserStatus.Instance.characterList.Count);
                Assert.Equal(2, server.Account(Configs.UserId).Party.Count);
            });
        }

        // The clear deletes every file in the app's folder: the test has a data folder of its own, which goes at its end
        // with Configs' paths to it and the settings read from it.
        [Fact]
        public void TheCacheClearDeletesTheInstalledFilesAndTheNextInstallDownloadsThemAgain()
        {
            var paths = new[] { "Data", "PersistentData", "TemporaryCache", "StreamingAssets" }.Select(n => typeof(Configs).GetField("application" + n + "PathCache_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)).ToArray();
            var kept = paths.Select(f => f.GetValue(null)).ToArray();
            var root = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
            var own = System.IO.Directory.CreateTempSubdirectory("cache-clear-").FullName;
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", own);
            try
            {
                LoginHostTests.withServer(server =>
                {
                    var gameBuilt = false;
                    LoginSceneTests.scene("install", new[] { typeof(Install) });
                    SceneManager.RegisterScene("game", () => gameBuilt = true);
                    login(true);
                    install(TitleWin + "TermsWindow(Clone)/");
                    Assert.True(LoginHostTests.pump(() => gameBuilt && !SceneChanger.IsRunning));
                    var files = ((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(Configs.FileListJSON)).Keys
                        .Select(k => System.IO.Path.Combine(Configs.PersistentDataPath, System.IO.Path.GetFileName(k))).ToArray();
                    Assert.NotEmpty(files);
                    Assert.All(files, f => Assert.True(System.IO.File.Exists(f)));

                    // The clear's yes and its OK, then the options' reset, yes and its OK: an option set before is back at its default.
                    Config.OptionParameters.Instance.BattleCameraSetting.Value = Config.OptionParameters.BattleCameraEnum.Far;
                    login(true);
                    Assert.True(tap("Title/ui_/cacheClearBtn_"));
                    Assert.True(tap(Dialog));
                    Assert.True(LoginHostTests.pump(() => ScreenView.Find(Dialog) == null));
                    Assert.True(tap(Dialog));
                    const string no = TitleWin + "ResourcesSimpleDialog(Clone)/btnBaseNegative_(Clone)";
                    Assert.True(LoginHostTests.pump(() => ScreenView.Find(no) != null));
                    Assert.True(tap(Dialog));
                    Assert.True(LoginHostTests.pump(() => ScreenView.Find(no) == null));
                    Assert.True(tap(Dialog));
                    Assert.Equal(Config.OptionParameters.BattleCameraEnum.Near, Config.OptionParameters.Instance.BattleCameraSetting.Value);
                    Assert.False(PlayerPrefs.HasKey(Config.OptionParameters.getKey("BattleCameraSetting")));
                    Assert.All(files, f => Assert.False(System.IO.File.Exists(f)));
                    gameBuilt = false;
                    install(TitleWin + "TermsWindow(Clone)/");
                    Assert.True(LoginHostTests.pump(() => gameBuilt));
                    Assert.All(files, f => Assert.True(System.IO.File.Exists(f)));
                    // The scene change runs to its end (left running, it would hold back the next one).
                    Assert.True(LoginHostTests.pump(() => !SceneChanger.IsRunning));
                });
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", root);
                EngineLoop.Reset();
                for (int i = 0; i < paths.Length; i++) paths[i].SetValue(null, kept[i]);
                System.IO.Directory.Delete(own, true);
            }
        }

        // The title's account menu on a device with no account yet, and the transfer window opened from it.
        static void transferWindow()
        {
            Assert.True(tap("Title/ui_/accountBtn_"));
            Assert.True(tap(TitleWin + "AccountMenuWindow(Clone)/aliceAccountBtn_"));
        }

        static void type(string box, string text, string window = "AliceAccountWindow(Clone)/")
        {
            Assert.True(LoginHostTests.pump(() => ScreenView.Find(TitleWin + window + box + "/input_") != null));
            ScreenView.Find(TitleWin + window + box + "/input_").GetComponent<InputField>().text = text;
        }

        [Fact]
        public void TheInquiryFormsMailCarriesTheTypedNameAndLevel()
        {
            LoginHostTests.withServer(server =>
            {
                string mail = null;
                Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("OpenURL: mailto:")) mail = text; };
                Application.logMessageReceived += log;
                try
                {
                    login(true);
                    Assert.True(tap("Title/ui_/accountBtn_"));
                    Assert.True(tap(TitleWin + "AccountMenuWindow(Clone)/inquiryBtn_"));
                    type("name_", "Alice", "InquiryWindow(Clone)/");
                    type("lv_", "42", "InquiryWindow(Clone)/");
                    Assert.True(tap(TitleWin + "InquiryWindow(Clone)/decideBtn_"));
                    Assert.True(LoginHostTests.pump(() => mail != null));
                }
                finally { Application.logMessageReceived -= log; }
                Assert.StartsWith("OpenURL: mailto:inquiry@example.com?subject=Inquiry&body=", mail);
                var body = System.Uri.UnescapeDataString(mail.Substring(mail.IndexOf("&body=") + 6));
                Assert.Contains("Name: Alice\n", body);
                Assert.Contains("Level: 42\n", body);
            });
        }

        // An account made by another device (signed in through the game's host selector): its user id.
        static int otherDevice()
        {
            bool? made = null;
            Singleton<Boot.LoginHostSelector>.Instance.process(r => Singleton<Boot.LoginHostSelector>.Instance.login().Subscribe(m => made = m), null, true);
            Assert.True(LoginHostTests.pump(() => made == true));
            return Configs.UserId;
        }

        [Fact]
        public void ATransferNumberAndPasswordMoveTheirAccountToThisDeviceAWrongPairIsRefused()
        {
            LoginHostTests.withServer(server =>
            {
                // Another device made the account; this one has none.
                var user = otherDevice();
                var transfer = server.Transfer(user);
                Configs.resetPlayerToken();
                login(true);

                transferWindow();
                type("migrateNumber_", (transfer.Key + 1).ToString());
                type("password_", transfer.Value);
                Assert.True(tap(TitleWin + "AliceAccountWindow(Clone)/decideBtn_"));
                Assert.True(tap(Dialog));
                Assert.Equal(0, Configs.UserId);

                transferWindow();
                type("migrateNumber_", transfer.Key.ToString());
                type("password_", transfer.Value);
                Assert.True(tap(TitleWin + "AliceAccountWindow(Clone)/decideBtn_"));
                Assert.True(LoginHostTests.pump(() => Configs.UserId == user));
                Assert.Equal(2, server.Calls.Count(c => c == "api/v2/account/migrate"));
            });
        }

        [Fact]
        public void PlatformRestoreShowsTheGamesDialogWithNoSavedGameAndRestoresTheAccountSavedThere()
        {
            LoginHostTests.withServer(server =>
            {
                // The account another device made and saved to the platform (the account copy, as the game saves it).
                var user = otherDevice();
                Singleton<Config.AccountHolder>.Instance.save();
                var copy = System.IO.Path.Combine(AppInfo.DiskPath, "account.dat");
                var account = System.IO.File.ReadAllText(copy);
                System.IO.File.Delete(copy);
                Configs.resetPlayerToken();
                var saved = System.IO.Path.Combine(Application.persistentDataPath, "..", "SavedGame.txt");
                System.IO.File.Delete(saved);
                Host.StartPrefab.Device();
                login(true);

                Assert.True(tap("Title/ui_/accountBtn_"));
                Assert.True(tap(TitleWin + "AccountMenuWindow(Clone)/platformAccountBtn_"));
                Assert.True(tap(Dialog));
                Assert.Equal(0, Configs.UserId);

                var social = Configs.SocialServiceUtility;
                bool? done = null;
                Assert.True(social.IsLogin && social.save(account, r => done = r));
                Assert.True(LoginHostTests.pump(() => done == true));
                Assert.True(tap(TitleWin + "AccountMenuWindow(Clone)/platformAccountBtn_"));
                Assert.True(LoginHostTests.pump(() => Configs.UserId == user));
                System.IO.File.Delete(saved);
            });
        }

        [Fact]
        public void TheBackKeyOnTheTitleQuitsTheApp()
        {
            LoginHostTests.withServer(server =>
            {
                Host.StartPrefab.Quit = false;
                Host.StartPrefab.Device();
                login(true);
                Assert.True(LoginHostTests.pump(() => ScreenView.Find("Title/ui_/nextArea_") != null));
                EngineLoop.RunUntil(() => false, 30);
                UnityEngine.Input.PressKey(KeyCode.Escape);
                Assert.True(LoginHostTests.pump(() => Host.StartPrefab.Quit));
            });
        }
    }
}
