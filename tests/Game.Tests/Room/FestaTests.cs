using UnityEngine;
using Xunit;
using FestaTop = global::Pages.Frame.QuestTop.SubPages.FestaTop;

namespace Game.Tests.Room
{
    // The festival top as its button on the quest pages opens it (FestaBtn.Handle): the quest top on the festival the
    // home top reported, its info from the server, its body made from the festival table's prefab; open for a week,
    // so its battle button takes taps.
    [Collection("Engine")]
    public class FestaTests
    {
        [Fact]
        public void TheFestaButtonOpensTheHeldFestival()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Pages.FramePageTests.openHome(server);
                var button = Object.Instantiate((GameObject)Resources.Load("pages/FestaBtn", typeof(GameObject))).GetComponent<global::Pages.Frame.QuestTop.FestaBtn.Handle>();
                button.setup(null, 0);
                Common.Wiring.get<global::UI.UIButtonEx>(button, "btn_").onClick.Invoke();
                FestaTop.Bodies.Base body = null;
                Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<FestaTop.Bodies.Base>()) != null));
                Assert.Contains("api/v2/festa/get_info", server.Calls);
                Assert.NotNull(Object.FindObjectOfType<FestaTop.Main>());
                Assert.True(Common.Wiring.get<global::UI.UIButtonEx>(body, "btlBtn_").interactable);
            });
        }
    }
}
