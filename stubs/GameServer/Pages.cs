// Stand-in for the game server's page endpoints: what the home page and each section page ask for when they open,
// answered as for a fresh account (no banners, badges, unread scenarios, festa, gachas on offer, analyze orders, inbox,
// friends or invitations).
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
                    return result("badges", list(), "banners", list(), "event_rewards", list(), "has_rejoinable_lobby", false,
                        "last_login_at", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "login_count_today", 1L, "support_reward", null,
                        "unread_scenarios", list(), "web_version", 0L);
                case "api/v2/festa/get_info":
                    // No festa is held.
                    return result("festa", null, "user_festa", null, "is_first", false, "unread_count", 0L);
                case "api/v2/scenario/get_list":
                    return result("scenarios", result("actress", list(), "unit", list()));
                case "api/v2/gacha3/get_list":
                    // No gacha is on offer; the user's gacha rank is the first, with no gems spent.
                    return result("headers", list(), "exchange_headers", list(),
                        "gacha_rank", result("rank", 1L, "gem", 0L, "current_rank_gem", 0L, "next_rank_gem", 0L));
                case "api/v2/analyze/get_orders":
                    return result("orders", list());
                // The home menu's windows: inbox, friends and room invitations, all empty.
                case "api/v2/inbox/get_receivables":
                    return result("receivables", list());
                case "api/v2/user/get_follow":
                    return result("following", list(), "following_count", 0L);
                case "api/v2/user/get_follower":
                    return result("followers", list(), "follower_count", 0L);
                case "api/v2/matching/list_invitation":
                    return result("lobbies", list());
                default:
                    return null;
            }
        }

        static List<object> list()
        {
            return new List<object>();
        }

        static Dictionary<string, object> result(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d.Add((string)kv[i], kv[i + 1]);
            return d;
        }
    }
}
