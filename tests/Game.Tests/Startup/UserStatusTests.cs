/*
 * Calls user/get_property on the LoginHostTests server and feeds the result into a cleared
 * UserStatus singleton. The test then checks resources and an item amount against what the server
 * holds for its guest.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // Game.setup's step: the player's property from user/get_property goes into UserStatus.
    [Collection("EngineLoop")]
    public class UserStatusTests
    {
        [Fact]
        public void PropertyFillsTheUserStatus()
        {
            LoginHostTests.withServer(server =>
            {
                Configs.setup(server.BaseUrl, server.BaseUrl + "/asset/");
                global::WebApi.Decoder.Api.User.GetProperty got = null;
                global::WebApi.Caller.api_user_get_property(new Dictionary<string, object> { { "need_resource", true }, { "need_max_resource", true }, { "need_items", true } }, r => got = r);
                // The response arrives over frames; pump runs until the callback has set got.
                Assert.True(LoginHostTests.pump(() => got != null));

                Singleton<UserStatus>.clear();
                UserStatus.Instance.updateUserParams(got.Result);

                Assert.Equal(100, UserStatus.Instance.resource.Energy);
                Assert.Equal(99999999, UserStatus.Instance.resource.GoldMax);
                // Item amounts are looked up by the StrId hash of the item's id.
                Assert.Equal(server.Guest.Items[GameServer.Home.Cube], UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Cube)));
            });
        }
    }
}
