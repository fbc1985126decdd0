using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using PartyHolder = global::Pages.Frame.PartyTop.PartyHolder;
using SelectWin = global::Common.SelectCatWin.Body;

namespace Game.Tests.Pages
{
    // The party's edits as a player makes them, for a new account's holdings (a second character, spare gear): a member's
    // buttons open the choice window, whose lists take a touch on their elements (through the host's prefab data).
    [Collection("Engine")]
    public class PartyChoiceTests
    {
        static PartyHolder.ElemMember openParty(GameServer.Server server, System.Action holdings = null)
        {
            server.Guest.GiveNewHoldings();
            holdings?.Invoke();
            HangerPageTests.home(server);
            ConfigPageTests.windowBundles();
            FramePageTests.tapMenu("btn_party");
            var starter = StrId.cnv(GameServer.Server.StarterId);
            PartyHolder.ElemMember member = null;
            Assert.True(Startup.LoginHostTests.pump(() => (member = Object.FindObjectsOfType<PartyHolder.ElemMember>().FirstOrDefault(m => m.CharaData?.Id == starter)) != null));
            return member;
        }

        // A button (a page's class holding it, by its field) opens the choice window; the window once its list is set up.
        static SelectWin choose(object owner, string button)
        {
            var btn = owner.GetType().GetField(button, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
            return choose((global::UI.UIButtonEx)btn.GetType().GetField("button").GetValue(btn));
        }

        internal static SelectWin choose(global::UI.UIButtonEx button)
        {
            button.onClick.Invoke();
            SelectWin body = null;
            Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<SelectWin>()) != null && get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_").Elements.Any()));
            for (int i = 0; i < 30; i++) EngineLoop.Frame();
            return body;
        }

        // Touches a list's element as the host does, and lets the list take the tap.
        internal static void touch(Component list, string element)
        {
            Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(list.transform.Find(element))));
            for (int i = 0; i < 30; i++) EngineLoop.Frame();
        }

        internal static void decide(SelectWin body)
        {
            var decide = get<global::UI.UIButtonEx>(body, "decideButton_");
            Assert.True(decide.interactable);
            decide.onClick.Invoke();
        }

        static Dictionary<string, object> unit(GameServer.Server server, string id)
        {
            lock (server.Guest.Party) return server.Guest.Party.Select(m => (Dictionary<string, object>)m["unit"]).Single(u => (string)u["unit_id"] == id);
        }

        [Fact]
        public void AMembersCharacterButtonChangesItToTheSecondCharacterAndThePartyIsSaved()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var member = openParty(server);
                var body = choose(member, "characterBtn_");
                // The body stays shown (the set-up hides its warning label's part), listing both characters.
                Assert.True(body.gameObject.activeInHierarchy);
                var lists = get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_");
                // The second actress's folder, then her one character in the folder window.
                touch(get<Component>(lists, "fld_"), "fldPrefab_(Clone)_2");
                touch(get<Component>(get<Component>(lists, "folders_"), "holder_"), "smplPrefab_(Clone)_1");
                decide(body);
                var second = StrId.cnv(GameServer.Server.SecondId);
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.partySetting.getParty(global::UserData.PlayerParty.Mode.Normal, 0).Units[0].Character?.Id == second));
                // Leaving the party top (for the character list) saves it; the next get_property sends the second character in slot 0.
                get<global::UI.UIButtonEx>(Object.FindObjectOfType<global::Pages.Frame.PartyTop.SubPages.Top.Main>(), "toCharaLstBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/party/modify")));
                Assert.True(Startup.LoginHostTests.pump(() => { lock (server.Guest.Party) return (long)server.Guest.Party.Single(m => ((Dictionary<string, object>)m["unit"])["unit_id"].Equals(GameServer.Server.SecondId))["slot"] == 0; }));
                Assert.Equal(second, UserStatus.Instance.partySetting.getParty(global::UserData.PlayerParty.Mode.Normal, 0).Units[0].Character.Id);
            });
        }

        // The fifth normal team (more teams than the three party kinds held): its leader is chosen, and leaving the party
        // saves that team too.
        [Fact]
        public void AnEditOfTheFifthTeamIsSaved()
        {
            var mngr = global::Pages.Frame.PartyTop.PartyEditManager.Instance;
            try
            {
                Startup.LoginHostTests.withServer(server =>
                {
                    server.Guest.GiveNewHoldings();
                    HangerPageTests.home(server);
                    var teams = UserStatus.Instance.partySetting.parties[global::UserData.PlayerParty.Mode.Normal];
                    for (int i = 1; i <= 4; i++) teams[i] = new global::UserData.Party();
                    mngr.showingNormalPartyIdx = 4;
                    ConfigPageTests.windowBundles();
                    FramePageTests.tapMenu("btn_party");
                    PartyHolder.ElemMember leader = null;
                    Assert.True(Startup.LoginHostTests.pump(() => (leader = Object.FindObjectsOfType<PartyHolder.ElemMember>().FirstOrDefault(m => m.PartyIdx == 4 && m.SlotIdx == 0)) != null));
                    var body = choose(leader, "characterBtn_");
                    var lists = get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_");
                    touch(get<Component>(lists, "fld_"), "fldPrefab_(Clone)_2");
                    touch(get<Component>(get<Component>(lists, "folders_"), "holder_"), "smplPrefab_(Clone)_1");
                    decide(body);
                    var second = StrId.cnv(GameServer.Server.SecondId);
                    Assert.True(Startup.LoginHostTests.pump(() => teams[4].getPlayerSetting(0).Character?.Id == second));
                    get<global::UI.UIButtonEx>(Object.FindObjectOfType<global::Pages.Frame.PartyTop.SubPages.Top.Main>(), "toCharaLstBtn_").onClick.Invoke();
                    Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/party/modify")));
                });
            }
            finally { mngr.showingNormalPartyIdx = 0; }
        }

        [Fact]
        public void AMembersWeaponAndArmPieceAreChangedToTheSpareOnes()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var member = openParty(server);
                foreach (var button in new[] { "rangeWpnBtn_", "upperArmBtn_" })
                {
                    var body = choose(member, button);
                    // The detail list's third element is the spare piece (the starter's own first, the second character's next).
                    touch(get<Component>(get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_"), "dtl_"), "dtlPrefab_(Clone)_3");
                    decide(body);
                    Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<SelectWin>() == null));
                }
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Count(c => c == "api/v2/unit/modify") == 2));
                Assert.True(Startup.LoginHostTests.pump(() => (long)unit(server, GameServer.Server.StarterId)["arm_number"] == 5));
                Assert.Equal(5L, unit(server, GameServer.Server.StarterId)["shooting_weapon_number"]);
                Assert.Contains(server.Guest.SpareWeapons.Cast<Dictionary<string, object>>(), w => (long)w["weapon_number"] == 2);
            });
        }

        [Fact]
        public void TheCharacterListsGearButtonPutsTheSpareWeaponOn()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openParty(server);
                Host.LabPrefab.Provide();
                get<global::UI.UIButtonEx>(Object.FindObjectOfType<global::Pages.Frame.PartyTop.SubPages.Top.Main>(), "toCharaLstBtn_").onClick.Invoke();
                global::Pages.Frame.ArmamentTop.SubPages.CharaList.Main list = null;
                Assert.True(Startup.LoginHostTests.pump(() => (list = Object.FindObjectOfType<global::Pages.Frame.ArmamentTop.SubPages.CharaList.Main>()) != null
                    && list.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown));
                var body = choose(get<object>(get<global::Pages.Frame.ArmamentTop.SubPages.CharaList.ArmamentPanel>(list, "armaPanel_"), "armaArea_"), "weapLBtn");
                touch(get<Component>(get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_"), "dtl_"), "dtlPrefab_(Clone)_3");
                decide(body);
                Assert.True(Startup.LoginHostTests.pump(() => (long)unit(server, GameServer.Server.StarterId)["shooting_weapon_number"] == 5));
            });
        }

        // The hanger's gear panel (its long-weapon kind, the second of its four) puts the spare weapon on; the next-character
        // button loads the second character's model (its hip bone found).
        [Fact]
        public void TheHangerChangesAGearPieceAndGoesToTheNextCharacter()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var hanger = hangerChoice(server, 1, "dtlPrefab_(Clone)_3");
                Assert.True(Startup.LoginHostTests.pump(() => (long)unit(server, GameServer.Server.StarterId)["shooting_weapon_number"] == 5));
                nextCharacter(hanger);
            });
        }

        // The second character's arm piece (3), then her leg piece (4, whose info names its type), each taken by the starter after
        // the dialog's yes, leave her in her default pieces (0): both characters load, the next one's model shown.
        [Fact]
        public void TheHangerTakesTheSecondCharactersArmAndLegPiecesAndBothStillLoad()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                UI.FadingWindowTests.windows();
                var hanger = hangerChoice(server, 2, "dtlPrefab_(Clone)_2");
                AnalyzeWindowTests.positive().onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => (long)unit(server, GameServer.Server.StarterId)["arm_number"] == 3));
                Assert.Equal(0L, unit(server, GameServer.Server.SecondId)["arm_number"]);
                choice(hanger, 3, "dtlPrefab_(Clone)_2");
                AnalyzeWindowTests.positive().onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => (long)unit(server, GameServer.Server.StarterId)["leg_number"] == 4));
                Assert.Equal(0L, unit(server, GameServer.Server.SecondId)["leg_number"]);
                nextCharacter(hanger);
            });
        }

        // The hanger on the starter (its model loaded): the gear panel's kind (its index among the four) opens the choice window,
        // whose element is touched and decided.
        static global::Pages.Frame.Hanger.MainPage hangerChoice(GameServer.Server server, int kind, string element)
        {
            Host.StoryPrefab.Battle();
            get<global::UI.UIFlipButton>(openParty(server), "hangerBtn_").onClick.Invoke();
            global::Pages.Frame.Hanger.MainPage hanger = null;
            Assert.True(Startup.LoginHostTests.pump(() => (hanger = Object.FindObjectOfType<global::Pages.Frame.Hanger.MainPage>()) != null));
            Assert.True(Startup.LoginHostTests.pump(() => get<Transform>(avatar(hanger), "hipTrans_") != null));
            get<global::UI.UIFlipButton>(get<global::Pages.Frame.Hanger.UIRoot>(hanger, "uiRoot_"), "armaBtn_").onClick.Invoke();
            choice(hanger, kind, element);
            return hanger;
        }

        static void choice(global::Pages.Frame.Hanger.MainPage hanger, int kind, string element)
        {
            var cat = get<System.Array>(get<global::Pages.Frame.Hanger.UIRoot>(hanger, "uiRoot_"), "catBtns_").GetValue(kind);
            var body = choose((global::UI.UIButtonEx)cat.GetType().GetField("button").GetValue(cat));
            touch(get<Component>(get<global::Common.CatalogHolder.ScrollHoldersRoot>(body, "holder_"), "dtl_"), element);
            decide(body);
        }

        static global::Pages.Frame.Hanger.Avatar avatar(global::Pages.Frame.Hanger.MainPage hanger)
        {
            return get<global::Pages.Frame.Hanger.Avatar>(get<global::Pages.Frame.Hanger.Stage>(hanger, "stage_"), "avatar_");
        }

        // The next-character button shows the second character, its model loaded (its hip bone found).
        static void nextCharacter(global::Pages.Frame.Hanger.MainPage hanger)
        {
            var ui = get<global::Pages.Frame.Hanger.UIRoot>(hanger, "uiRoot_");
            var hip = get<Transform>(avatar(hanger), "hipTrans_");
            Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIButtonEx>(ui, "nextCharaBtn_").interactable));
            get<global::UI.UIButtonEx>(ui, "nextCharaBtn_").onClick.Invoke();
            Assert.Equal(StrId.cnv(GameServer.Server.SecondId), get<global::UserData.Chara>(hanger, "chara_").Id);
            Assert.True(Startup.LoginHostTests.pump(() => get<Transform>(avatar(hanger), "hipTrans_") != hip));
        }

        // A member's skill button opens the skill detail window, whose list goes on past the special skill's row (its name's
        // scale and its description's font the host's, its parameter the stand-in's): the active skills' label and both gear
        // pieces' active skill rows, then the closing gap.
        [Fact]
        public void AMembersSkillButtonListsTheSpecialSkillAndBothGearPiecesActiveSkills()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                UI.FadingWindowTests.windows();
                var member = openParty(server);
                get<global::UI.UIButtonEx>(member, "skillBtn_").onClick.Invoke();
                global::Common.DetailWin.Skill.Body body = null;
                Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<global::Common.DetailWin.Skill.Body>()) != null));
                for (int i = 0; i < 30; i++) EngineLoop.Frame();
                var rows = get<global::Common.DetailWin.ScrollHolder.ScrollHolder>(body, "holder_").Elements.ToList();
                Assert.Equal(global::Common.DetailWin.ScrollHolder.ElemInfo.Type.SkillBody, rows[2].type);
                Assert.Equal(global::Common.DetailWin.ScrollHolder.ElemInfo.Type.ActiveLabel, rows[3].type);
                Assert.Equal(new global::UserData.BaseWithLvData[] { member.CharaData.ArmEquip, member.CharaData.LegEquip },
                    rows.Where(r => r.type == global::Common.DetailWin.ScrollHolder.ElemInfo.Type.ActiveSkill).Select(r => r.data));
                Assert.Equal(11, rows.Count);
            });
        }

        [Fact]
        public void TheAutoSuggestFillsTheMembersGearAndSavesIt()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // The spare arm piece a level above the starter's own: the suggest ranks it first (its points are its level and bonuses).
                var member = openParty(server, () => ((Dictionary<string, object>)server.Guest.SpareEquipments[0])["level"] = 2L);
                var elem = Object.FindObjectsOfType<PartyHolder.Elem>().Single(e => e.GetComponentsInChildren<PartyHolder.ElemMember>().Contains(member));
                get<global::UI.UIButtonEx>(elem, "allSuggestBtn_").onClick.Invoke();
                // The confirm window the suggest opens (a copy of the element's prefab) takes the yes.
                global::Pages.Frame.PartyTop.SuggestConfirmWin.Body confirm = null;
                Assert.True(Startup.LoginHostTests.pump(() => (confirm = Object.FindObjectsOfType<global::Pages.Frame.PartyTop.SuggestConfirmWin.Body>().FirstOrDefault(b => b.name.EndsWith("(Clone)"))) != null));
                get<global::UI.UIButtonEx>(confirm, "yesButton_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/unit/modify")));
                // The starter wears the spare arm piece now, and its own weapons still.
                Assert.Equal(5L, unit(server, GameServer.Server.StarterId)["arm_number"]);
                Assert.Equal(5, member.CharaData.ArmEquip.UniqueId);
                Assert.Equal(2, member.CharaData.WepLong.UniqueId);
            });
        }
    }
}
