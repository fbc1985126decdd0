// Stand-in for the game server's page endpoints: what the home page and each section page ask for when they open,
// answered as for a fresh account (no banners, badges, unread scenarios, gachas on offer, analyze orders, inbox,
// friends or invitations); the home top names the festival the server holds (Festa.cs).
using System;
using System.Collections.Generic;

namespace GameServer
{
    static class Pages
    {
        /// <summary>
        /// The result for a page's path, or null when the path is not a page's.
        /// </summary>
        public static Dictionary<string, object> Answer(string path)
        {
            switch (path)
            {
                case "api/v2/home/top":
                    return Api.map("badges", list(), "banners", list(), "event_rewards", list(), "has_rejoinable_lobby", false,
                        "festa", Festa.Info(), "last_login_at", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "login_count_today", 1L, "support_reward", null,
                        "unread_scenarios", list(), "web_version", 0L);
                case "api/v2/scenario/get_list":
                    return Api.map("scenarios", Api.map("actress", list(), "unit", list()));
                case "api/v2/gacha3/get_list":
                    // No gacha is on offer; the user's gacha rank is the first, with no gems spent.
                    return Api.map("headers", list(), "exchange_headers", list(),
                        "gacha_rank", Api.map("rank", 1L, "gem", 0L, "current_rank_gem", 0L, "next_rank_gem", 0L));
                case "api/v2/analyze/get_orders":
                    return Api.map("orders", list());
                // The home menu's windows: inbox, friends and room invitations, all empty.
                case "api/v2/inbox/get_receivables":
                    return Api.map("receivables", list());
                case "api/v2/user/get_follow":
                    return Api.map("following", list(), "following_count", 0L);
                case "api/v2/user/get_follower":
                    return Api.map("followers", list(), "follower_count", 0L);
                case "api/v2/matching/list_invitation":
                    return Api.map("lobbies", list());
                default:
                    return null;
            }
        }

        static List<object> list()
        {
            return new List<object>();
        }
    }
}
