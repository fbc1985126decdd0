using UnityEngine;
using Xunit;

namespace Game.Tests.Tables
{
    // The home page's category holder (Menu.Root.setup) builds its sort and filter settings from the downloaded sort_scene table.
    [Collection("Engine")]
    public class HomeSortTests
    {
        [Fact]
        public void TheHomeCategoryHolderSortsByDefaultWithTheFavouritesFilter()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Pages.FramePageTests.openHome(server);
                global::Common.UI.BtmCatHolder.HolderArea holder = null;
                Assert.True(Startup.LoginHostTests.pump(() => (holder = System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<global::Common.UI.BtmCatHolder.HolderArea>(),
                    h => Common.Wiring.get<global::Common.SortFilterWin.SortList>(h, "sortList_") != null)) != null));
                var chara = holder.normalCharSortData();
                Assert.Equal(global::Common.SortFilterWin.SortChunk.OrderBy.Default, chara.sortSetting.currentOrder);
                Assert.Single(chara.filterSetting.categorySetting);
            });
        }
    }
}
