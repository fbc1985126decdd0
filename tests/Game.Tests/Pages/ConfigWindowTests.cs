/*
 * Drives the windows of the home's config menu against a test server. Each test opens the menu
 * through the menu helper and presses one of its buttons, either by invoking onClick or by
 * clicking its screen path. It then pumps frames until the expected window, element count or
 * recorded server call appears. Assertions check client state in UserStatus.Instance, the server's
 * recorded Calls and the server's guest data, so a test fails if either side misses the change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UniRx;
using static Game.Tests.Common.Wiring;
using CfgMenu = global::Pages.Frame.HomeTop.CfgMenu;

namespace Game.Tests.Pages
{
    // The config menu's windows as a player opens them from the home menu, against the server stand-in.
    [Collection("Engine")]
    public class ConfigWindowTests
    {
        // The home menu's config menu, open.
        static CfgMenu.Body menu(GameServer.Server server)
        {
            // (The menu's header shows the rental party's character: the account holds the starter.)
            server.Guest.Party.Add(GameServer.Server.Starter());
            // The window setup and bundles are prepared before openHome, so the config menu window
            // can load as soon as btn_config is tapped.
            UI.FadingWindowTests.windows();
            ConfigPageTests.windowBundles();
            FramePageTests.openHome(server);
            FramePageTests.tapMenu("btn_config");
            CfgMenu.Body body = null;
            // The Assert fails the test if pumping ends without a menu body being found.
            Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<CfgMenu.Body>()) != null));
            return body;
        }

        [Fact]
        public void TheItemWindowListsTheItemsTheAccountHolds()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // GiveNewHoldings supplies the account holdings that the counts below rely on.
                server.Guest.GiveNewHoldings();
                get<global::UI.UIButtonEx>(menu(server), "itemBtn_").onClick.Invoke();
                global::Common.ItemWin.ItemWindow items = null;
                Assert.True(Startup.LoginHostTests.pump(() => (items = Object.FindObjectOfType<global::Common.ItemWin.ItemWindow>()) != null));
                // The list is reached through two private fields: the normal item holder, then its
                // scroll holder.
                var holder = get<global::Common.ItemWin.ScrollHolder>(get<global::Common.ItemWin.ItemHolder>(items, "normalItemHolder_"), "scrollHolder_");
                // The materials tab lists the account's material and its memoca, once again after a refresh.
                Assert.True(Startup.LoginHostTests.pump(() => holder.ElemNum == 2));
                // refresh(1f) rebuilds the list. The count is checked at once without pumping, so
                // the rebuilt list must already hold the same 2 elements.
                items.refresh(1f);
                Assert.Equal(2, holder.ElemNum);
            });
        }

        [Fact]
        public void TheMissionsAreListedAndTheAchievementReachedIsReceived()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                // The mission window opens from the menu's missionBtn_, as the item window did
                // from itemBtn_.
                get<global::UI.UIButtonEx>(menu(server), "missionBtn_").onClick.Invoke();
                global::Common.MissionWin.Body missions = null;
                Assert.True(Startup.LoginHostTests.pump(() => (missions = Object.FindObjectOfType<global::Common.MissionWin.Body>()) != null));
                var daily = get<global::Common.MissionWin.OfbHolder.ScrollHolder>(missions, "dailyHolder_");
                var achv = get<global::Common.MissionWin.AchvHolder.ScrollHolder>(missions, "achvHolder_");
                // The daily mission is under way (no analysis ordered); the achievement is reached (the account holds a character).
                Assert.Equal(global::Common.MissionWin.MissionTab.MissionRewardStatus.Re_ward, daily.Elements.Single().RewardStatus);
                // TotalAmount is 1 before the achievement is received and must drop to 0
                // afterwards, as asserted at the end.
                Assert.Equal(1, missions.TotalAmount);
                // The material count is taken before the touch so the reward can be checked as
                // exactly one more.
                var materials = UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Server.MaterialId));
                get<global::UI.UIButtonEx>(missions, "achvTab_").onClick.Invoke();
                // The row path is the achievement holder's screen path plus the name of its first
                // cloned element. The pump waits until that row exists.
                var row = ScreenView.PathOf(achv.transform) + "/elementPrefab_(Clone)_1";
                Assert.True(Startup.LoginHostTests.pump(() => ScreenView.Find(row) != null));
                // (The tab's rows are laid out over some frames before a touch finds them.)
                for (var i = 0; i < 30; i++) EngineLoop.Frame();
                // Touch returns false if nothing is found at the path, so a missed hit fails here
                // and not later.
                Assert.True(ScreenView.Touch(row));
                // Receiving the achievement adds one material on the client; the element then
                // reads Recieved.
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Server.MaterialId)) == materials + 1));
                Assert.Equal(global::Common.MissionWin.MissionTab.MissionRewardStatus.Recieved, achv.Elements.Single().RewardStatus);
                Assert.Equal(0, missions.TotalAmount);
            });
        }

        [Fact]
        public void AUserFoundByIdIsFollowedAndListed()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // Called before the menu opens, so it is in place when the friend button is
                // tapped.
                Host.HomeTopPrefab.Follow();
                get<global::UI.UIButtonEx>(menu(server), "friendBtn_").onClick.Invoke();
                global::Common.FollowWin.Body follows = null;
                Assert.True(Startup.LoginHostTests.pump(() => (follows = Object.FindObjectOfType<global::Common.FollowWin.Body>()) != null));
                get<global::UI.UIButtonEx>(follows, "addFriendBtn_").onClick.Invoke();
                var add = UI.FadingWindowTests.shown<global::Common.FollowWin.AddFollowWindow>();
                // The search is started only after the add window's recommend-users call is
                // recorded and its iconHandle_ reads null.
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/user/get_recommend_users")));
                Assert.True(Startup.LoginHostTests.pump(() => get<object>(add, "iconHandle_") == null));
                get<global::UI.UIButtonEx>(add, "searchBtn_").onClick.Invoke();
                var search = UI.FadingWindowTests.shown<global::Common.FollowWin.NameSearchWindow>();
                // The other user's id is typed as text into the InputField inside the InputBox.
                // The find_by_name call that follows must yield exactly one listed element.
                Assert.True(ScreenView.Type(ScreenView.PathOf(get<InputField>(get<global::InputBox>(search, "input_"), "input_").transform), GameServer.Home.OtherUser.ToString()));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(search, "searchBtn_").transform));
                // The user found by its id is listed; its row opens its detail, whose follow button follows it.
                var found = get<global::Common.FollowWin.ScrollHolder>(add, "holder_");
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/user/find_by_name") && found.ElemNum == 1));
                var row = ScreenView.PathOf(found.transform) + "/elemPrefab_(Clone)_1";
                Assert.True(Startup.LoginHostTests.pump(() => ScreenView.Find(row) != null));
                // The same 30-frame layout wait as in the missions test, so the touch hits the
                // laid-out row.
                for (var i = 0; i < 30; i++) EngineLoop.Frame();
                Assert.True(ScreenView.Touch(row));
                var detail = UI.FadingWindowTests.shown<global::Common.FollowWin.FollowDetailWindow>();
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(detail, "followBtn_").transform));
                // The follow is confirmed by the server's recorded api/v2/user/follow call.
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/user/follow")));
                // Back in the follow window, the follow list and the follower list (it follows back) show it.
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(add, "closeBtn_").transform));
                // The follow list is the holder inside followMng_; it must reach one element once
                // the follow is recorded.
                var list = get<global::Common.FollowWin.ScrollHolder>(get<global::Common.FollowWin.SequentialHolderManager>(follows, "followMng_"), "holder_");
                Assert.True(Startup.LoginHostTests.pump(() => list.ElemNum == 1));
            });
        }

        [Fact]
        public void ABirthdayEnteredIsSaved()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // The header's birthday button first shows a confirmation; only its yes opens the
                // input window.
                get<global::UI.UIButtonEx>(get<CfgMenu.Header>(menu(server), "header_"), "birthdayBtn_").onClick.Invoke();
                var confirm = UI.FadingWindowTests.shown<CfgMenu.BirthdayInputWin.CaptainBirthdayConfirmWindow.Body>();
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(confirm, "yesBtn_").transform));
                var input = UI.FadingWindowTests.shown<CfgMenu.BirthdayInputWin.CaptainBirthdayInputWindow.Body>();
                // Month and day are typed as strings ("3" and "14"). After decide, the pump
                // requires getFreeBirthday to report Month 3 and Day 14.
                Assert.True(ScreenView.Type(ScreenView.PathOf(get<InputField>(get<global::InputBox>(input, "monthInput_"), "input_").transform), "3"));
                Assert.True(ScreenView.Type(ScreenView.PathOf(get<InputField>(get<global::InputBox>(input, "dayInput_"), "input_").transform), "14"));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(input, "decideBtn_").transform));
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.userData.getFreeBirthday().Month == 3 && UserStatus.Instance.userData.getFreeBirthday().Day == 14));
            });
        }

        [Fact]
        public void CopyIdShowsItsToast()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // The device's clipboard helper (Native.CopyToClipboard), as the host gives it: the text copied.
                string copied = null;
                // The registered copyToClipboard stores its first argument in copied, so the
                // copied text can be compared after the toast hides. For example, a user code of
                // 1234 is expected as "0000001234", because D10 pads with zeros.
                AndroidDevice.AddClass("tw.telbetix.aga.AppHelper").SetMethod("copyToClipboard", a => copied = (string)a[0]);
                get<global::UI.UIButtonEx>(get<CfgMenu.Header>(menu(server), "header_"), "idCopyBtn_").onClick.Invoke();
                global::Common.Toast.Body toast = null;
                // Several toast bodies can exist, so the one active in the hierarchy is taken.
                Assert.True(Startup.LoginHostTests.pump(() => (toast = Object.FindObjectsOfType<global::Common.Toast.Body>().FirstOrDefault(t => t.gameObject.activeInHierarchy)) != null));
                // Its animation (the host's: shown for 2 s) reaches Hidden and the toast hides.
                Assert.True(Startup.LoginHostTests.pump(() => !toast.Visible));
                // The account's code in ten digits.
                Assert.Equal(UserStatus.Instance.userData.UserCode.ToString("D10"), copied);
            });
        }

        [Fact]
        public void ATitleWonIsPickedSavedAndShownInTheHeader()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // (The list lays its rows out on the canvas Game sits on.)
                Host.HomeTopPrefab.Title();
                FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
                var header = get<CfgMenu.Header>(menu(server), "header_");
                // (The starter's actress wins her title by a present, as the dress menu gives it; the account takes it from the inventory sent.)
                global::WebApi.Decoder.Api.Unit.Present given = null;
                // The present is sent with the starter's unit id, the present item id and amount
                // 1. The callback stores the decoded result, and the pump waits until it is set.
                global::WebApi.Caller.api_unit_present(new System.Collections.Generic.Dictionary<string, object> { { "unit_id", GameServer.Server.StarterId },
                    { "item_id", GameServer.Home.Present }, { "amount", 1 } }, r => given = r);
                Assert.True(Startup.LoginHostTests.pump(() => given != null));
                // The returned inventory is applied to UserStatus, so the client holds the won
                // title before the select window lists it. The other two arguments are null.
                UserStatus.Instance.updateUserParams(given.Result.Inventory, null, null);

                get<global::UI.UIButtonEx>(header, "plTitleBtn_").onClick.Invoke();
                var win = UI.FadingWindowTests.shown<CfgMenu.SelectTitleWin.Body>();
                var holder = get<CfgMenu.SelectTitleWin.Holder.ScrollHolder>(win, "holder_");
                // The account's two titles are listed; the one won is picked and saved, and the header loads its image.
                Assert.True(Startup.LoginHostTests.pump(() => holder.ElemNum == 2));
                // Touches the element whose Info id equals the won title's id; Info?. passes over
                // elements that have no Info.
                HomeStageTests.touch<CfgMenu.SelectTitleWin.Holder.Elem>(e => e.Info?.id == StrId.cnv(GameServer.Home.Title));
                // titleId_ holds the picked title before submit is clicked.
                Assert.True(Startup.LoginHostTests.pump(() => get<uint>(win, "titleId_") == StrId.cnv(GameServer.Home.Title)));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(win, "submitBtn_").transform));
                // The header is expected to show the saved title only after set_title is recorded
                // and UserStatus holds the new Title.
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.userData.Title == StrId.cnv(GameServer.Home.Title)));
                Assert.True(server.Calls.Contains("api/v2/user/set_title"));
                // The expected key uses the title's file name for both arguments; a title "t1"
                // would give calcKey("t1.unity3d", "t1.unity3d").
                var image = GameServer.Home.Title + ".unity3d";
                Assert.Equal(TexClusterForImage.ImageWithTexCluster.calcKey(image, image), get<TexClusterForImage.ImageWithTexCluster>(header, "plTitleImg_").TexKey);
            });
        }

        [Fact]
        public void HelpShowsItsPageFromTheWebApisHost()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                get<global::UI.UIButtonEx>(menu(server), "helpBtn_").onClick.Invoke();
                var view = get<WebViewObjectEx>(UI.FadingWindowTests.shown<global::WebView.Manager>(), "webView_");
                // The help page must be served from the server's own base URL under /help with a
                // query string, and the page text must contain the help title.
                Assert.StartsWith(server.BaseUrl + "/help?", view.Url);
                Assert.Contains("<title>help</title>", view.Page);
                Assert.True(view.IsVisible);
            });
        }

        [Fact]
        public void ChangeCharacterSetsTheRentalCharacterTheAccountKeeps()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // GiveNewHoldings gives the second character that the folder choice below relies
                // on. ConfigPrefab is provided before the menu opens.
                server.Guest.GiveNewHoldings();
                Host.ConfigPrefab.Provide();
                var header = get<CfgMenu.Header>(menu(server), "header_");
                // The second actress's folder, then her character, decided: the rental party's first unit.
                var body = PartyChoiceTests.choose(get<global::UI.UIButtonEx>(header, "cngCharaBtn_"));
                var lists = get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_");
                // Picks the second folder (clone _2), then the first sample inside it (clone _1).
                PartyChoiceTests.touch(get<Component>(lists, "fld_"), "fldPrefab_(Clone)_2");
                PartyChoiceTests.touch(get<Component>(get<Component>(lists, "folders_"), "holder_"), "smplPrefab_(Clone)_1");
                PartyChoiceTests.decide(body);
                // The server side is checked first: the guest's PartyFirst["rental"] must equal
                // SecondId. Then the client's rental party must show the same character as its
                // first unit.
                Assert.True(Startup.LoginHostTests.pump(() => server.Guest.PartyFirst.TryGetValue("rental", out var id) && id == GameServer.Server.SecondId));
                Assert.Equal(StrId.cnv(GameServer.Server.SecondId), UserStatus.Instance.partySetting.getParty(global::UserData.PlayerParty.Mode.Rental, 0).Units[0].Character.Id);
            });
        }
    }
}
