using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using PartyHolder = global::Pages.Frame.PartyTop.PartyHolder;

namespace Game.Tests.Pages
{
    // The hanger as a player reaches it: the home menu's party button opens the party top, whose first party shows the
    // account's character (normal party 0, from user/get_property); the member's hanger button opens the hanger page on it.
    [Collection("Engine")]
    public class HangerPageTests
    {
        [Fact]
        public void APartyMembersHangerButtonOpensTheHangerOnIt()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                home(server);
                FramePageTests.tapMenu("btn_party");

                var starter = StrId.cnv(GameServer.Server.StarterId);
                PartyHolder.ElemMember member = null;
                Assert.True(Startup.LoginHostTests.pump(() => (member = Object.FindObjectsOfType<PartyHolder.ElemMember>().FirstOrDefault(m => m.CharaData?.Id == starter)) != null));
                get<global::UI.UIFlipButton>(member, "hangerBtn_").onClick.Invoke();

                global::Pages.Frame.Hanger.MainPage hanger = null;
                Assert.True(Startup.LoginHostTests.pump(() => (hanger = Object.FindObjectOfType<global::Pages.Frame.Hanger.MainPage>()) != null));
                Assert.Equal(starter, get<global::UserData.Chara>(hanger, "chara_").Id);
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>());
            });
        }

        // The home page of an account holding the starter, with the host's prefab data for the hanger and the party element.
        internal static void home(GameServer.Server server)
        {
            server.Guest.Party.Add(GameServer.Server.Starter());
            Host.ConfigPrefab.Provide();
            FramePageTests.openHome(server);
        }

        static global::Pages.Frame.Hanger.MainPage openHanger(uint charaId)
        {
            global::Pages.FramePageController.transHangerPage(charaId);
            global::Pages.Frame.Hanger.MainPage hanger = null;
            Assert.True(Startup.LoginHostTests.pump(() => (hanger = Object.FindObjectOfType<global::Pages.Frame.Hanger.MainPage>()) != null && get<bool>(hanger, "isInitialized_")));
            return hanger;
        }

        static void back(global::Pages.Frame.Hanger.MainPage hanger)
        {
            get<global::UI.UIButtonEx>(get<global::Pages.Frame.Hanger.UIRoot>(hanger, "uiRoot_"), "backBtn_").onClick.Invoke();
        }

        // At the tutorial's gear step the hanger takes the character's gear off for the player to put on, and back is refused;
        // the character loads and the guide's bubble shows its icon.
        [Fact]
        public void AtTheTutorialsGearStepTheGearIsOffAndBackIsRefused()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                home(server);
                Host.StoryPrefab.Battle();
                Dictionary<string, object> step(string id, long index) => new Dictionary<string, object> { { "id", id }, { "stepIndex", index }, { "next", 0L }, { "sectionId", 0L } };
                Tables.TableTests.writeTable("tutorial_progress", new Dictionary<string, Dictionary<string, object>> {
                    { "main_armaChg", step("main_armaChg", 5) }, { "frontier_end", step("frontier_end", 1) } });
                Tables.GameTableStartupTests.drop<Tutorial_ProgressTableAccessor>();
                UserStatus.Instance.tutorialData.reset(new global::WebApi.Decoder.CommonTutorialProgressType(new Dictionary<string, object> {
                    { "main_id", "main_armaChg" }, { "main_step", 0L }, { "frontier_id", "frontier_end" }, { "frontier_step", 0L }, { "flags", new List<object>() } }));
                try
                {
                    var hanger = openHanger(StrId.cnv(GameServer.Server.StarterId));
                    var chara = get<global::UserData.Chara>(hanger, "chara_");
                    Assert.Null(chara.WepShort);
                    Assert.Null(chara.LegEquip);
                    back(hanger);
                    for (int i = 0; i < 60; i++) EngineLoop.Frame();
                    Assert.True(hanger != null);
                    Assert.Null(Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>());
                    Assert.Null(Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>());
                    // The character is shown and the guide's bubble comes with its icon (no restart dialog over a failed load).
                    var avatar = get<global::Pages.Frame.Hanger.Avatar>(get<global::Pages.Frame.Hanger.Stage>(hanger, "stage_"), "avatar_");
                    Assert.True(Startup.LoginHostTests.pump(() => avatar.isLoaded && Object.FindObjectsOfType<global::Common.TutorialMask.Hitokoe>().Any(h =>
                        get<global::TexClusterForImage.ImageWithTexCluster>(h, "icon_").CurrentState == global::TexClusterForImage.ManagerRoot.HandlerState.Complete)));
                    Assert.False(GameRestarterDialog.IsValid);
                }
                finally
                {
                    Tables.GameTableStartupTests.drop<Tutorial_ProgressTableAccessor>();
                }
            });
        }

        // Opened with no character named, the hanger shows the first of the favourite party the server sent; back goes home.
        [Fact]
        public void WithNoCharacterTheHangerShowsTheFavouritePartysFirstAndGoesBackHome()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                home(server);
                var hanger = openHanger(0);
                Assert.Equal(StrId.cnv(GameServer.Server.StarterId), get<global::UserData.Chara>(hanger, "chara_").Id);
                back(hanger);
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTop.MainPage>() != null));
            });
        }
    }
}
