using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using PartyHolder = global::Pages.Frame.PartyTop.PartyHolder;

namespace Game.Tests.PConfig
{
    // The choice window as a party member's character button opens it, for an account holding a second character.
    [Collection("Engine")]
    public class PartyChoiceTests
    {
        [Fact]
        public void AMembersCharacterButtonOpensTheChoiceWindowOnBothCharacters()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.GiveNewHoldings();
                HangerPageTests.home(server);
                ConfigPageTests.windowBundles();
                FramePageTests.tapMenu("btn_party");

                var starter = StrId.cnv(GameServer.Server.StarterId);
                PartyHolder.ElemMember member = null;
                Assert.True(Startup.LoginHostTests.pump(() => (member = Object.FindObjectsOfType<PartyHolder.ElemMember>().FirstOrDefault(m => m.CharaData?.Id == starter)) != null));
                var chara = get<object>(member, "characterBtn_");
                ((global::UI.UIButtonEx)chara.GetType().GetField("button").GetValue(chara)).onClick.Invoke();

                global::Common.SelectCatWin.Body body = null;
                Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<global::Common.SelectCatWin.Body>()) != null && get<List<global::Common.CatalogHolder.ElemInfo>>(body, "elemInfos_")?.Count > 0));
                // The body stays shown (its warning label's part is what the set-up hides), listing both characters.
                Assert.True(body.gameObject.activeInHierarchy);
                Assert.False(get<global::UI.UITextEx>(body, "invReasonLbl_").transform.parent.gameObject.activeSelf);
                Assert.Equal(new[] { starter, StrId.cnv(GameServer.Server.SecondId) }.OrderBy(i => i),
                    get<List<global::Common.CatalogHolder.ElemInfo>>(body, "elemInfos_").Select(e => e.charaData.Id).OrderBy(i => i));
            });
        }
    }
}
