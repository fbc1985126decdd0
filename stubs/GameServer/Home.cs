// Stand-in for the game server's home endpoints: the profile's name, comment and title the user sets (user/set_*), the
// costumes, presents and love points of the dress menu (unit/present), the inbox's mail, the banner the home top names,
// the missions (dailymission/*, achievement/*), the bingo (Home.Bingo.cs), the follows (user/*follow*, find_by_name) and the analyze orders (analyze/*). The account holds one order slot, two cubes
// at its start and the tickets that hurry an order; an order takes a held cube into the free slot for the cube's minutes and
// gives its reward at once, a hurry ends the wait for tickets, a sale takes every cube held for its gold. What the account
// cannot do (no cube or free slot, too few tickets, no gems, nothing to sell) is refused (400).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Home
    {
        // The cube a new account holds two of, its minutes, reward and price; the ticket that hurries an order and its minutes
        // (the tables served say the same: Tables.addHome).
        public const string Cube = "cube_001", Ticket = "ticket_010_01";
        internal const long CubeMinutes = 60, CubeGold = 100, TicketMinutes = 60, MinutesPerGem = 30;
        // The home stage's table row and prefab, and the script its stage plays beside the home script (the host's).
        public const string Stage = "home_stage", SubScript = "home_sub";

        // The banner the home top names (for a week from the server's start), and its image.
        public const string Banner = "banner_001", BannerImage = "banner_001_img";
        static readonly long bannerEnd_g = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 7 * 24 * 3600;

        public sealed class Refused : Exception { }

        /// <summary>The banners home/top names.</summary>
        public static List<object> Banners()
        {
            return new List<object> { Api.map("banner_id", Banner, "end_at", bannerEnd_g) };
        }

        // The starter's second costume, the second character's costume, and the present a new account holds (three), each present worth 10 love points; at
        // 10 love points the starter's actress gives her title (its point reward).
        public const string Costume2 = "costume_001_b_002", Costume3 = "costume_002_b_001", Present = "present_001", Title = "title_002", TitleReward = "apr_actress_001_love_10";
        public const long PresentPoint = 10, TitlePoint = 10;

        // The daily mission (to order an analysis once; the orders made count) and the achievement (to hold a character; the
        // account's party counts), each giving a material, and the ones whose reward is received.
        public const string Daily = "dmission_001", Achievement = "achievement_001";
        internal const long DailyNumber = 1, DailyCategory = 30, AchievementCategory = 1;
        // The one other user the server knows (the host's other player's id), found by its name or id; it follows back whoever
        // follows it.
        public const long OtherUser = 999;

        /// <summary>The account's part in user/get_property: its costumes and titles, its order slot and its starter's actress's love points.</summary>
        public static void Property(Dictionary<string, object> d, User user)
        {
            lock (user.Items)
            {
                d["costumes"] = new List<object>(user.Costumes);
                ((List<object>)d["titles"]).AddRange(user.Titles);
                foreach (Dictionary<string, object> a in (List<object>)d["actresses"]) a["love_point"] = lovePoint(user, (string)a["actress_id"]);
                foreach (var kv in user.Profile) ((Dictionary<string, object>)d["profile"])[kv.Key] = kv.Value;
                d["analyze_orders"] = new List<object> { order(user) };
            }
        }

        /// <summary>
        /// The result for an analyze path, or null when the path is not one (property: the account as get_property sends it).
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, Func<Dictionary<string, object>> property, User user)
        {
            var party = user.Party;
            lock (user.Items)
            {
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                switch (path)
                {
                    case "api/v2/analyze/get_orders":
                        return Api.map("orders", new List<object> { order(user) }, "sell_ready_at", 0L);
                    case "api/v2/analyze/request_order":
                        var before = Api.map("items", itemList(user), "resource", property()["resource"]);
                        var orders = (List<object>)param["orders"];
                        if (orders.Count != 1 || user.ReadyAt > now || held(user, Cube) == 0) throw new Refused();
                        user.Items[Cube]--;
                        user.Analyzed++;
                        user.ReadyAt = now + CubeMinutes * 60;
                        user.Items[Ticket] = held(user, Ticket) + 1;
                        return Api.map("before", before, "after", Api.map("items", itemList(user), "resource", property()["resource"]),
                            "inventory", inventory(user), "lot_status", 0L, "orders", new List<object> { order(user) },
                            "rewards", new List<object> { Api.map("catalog_id", Ticket, "amount", 1L) });
                    case "api/v2/analyze/force_ready":
                        // The wait's minutes paid in tickets (one an hour) or gems (one per half hour), rounded up as the window shows them.
                        var gems = (string)param["cost_case"] == "gem";
                        if (!gems && (string)param["cost_case"] != "ticket") throw new Refused();
                        var cost = (user.ReadyAt - now + 59) / 60;
                        var per = gems ? MinutesPerGem : TicketMinutes;
                        cost = (cost + per - 1) / per;
                        if (user.ReadyAt <= now || (gems ? user.Resource["gem"] : held(user, Ticket)) < cost) throw new Refused();
                        if (gems) user.Resource["gem"] -= cost;
                        else user.Items[Ticket] -= cost;
                        user.ReadyAt = 0;
                        return Api.map("inventory", inventory(user), "order", order(user), "orders", new List<object> { order(user) }, "resource", property()["resource"]);
                    case "api/v2/analyze/sell_all":
                        if (held(user, Cube) == 0) throw new Refused();
                        user.Resource["gold"] += user.Items[Cube] * CubeGold;
                        user.Items[Cube] = 0;
                        return Api.map("inventory", inventory(user), "resource", property()["resource"], "sell_ready_at", now);
                    case "api/v2/unit/present":
                        // A present held goes to the unit's actress: her love points grow (reaching her title's, the account gets it, in the inventory sent),
                        // she reacts (0), no scenario opens.
                        var item = (string)param["item_id"];
                        var amount = Convert.ToInt64(param["amount"]);
                        if (amount <= 0 || held(user, item) < amount || unit(party, param) == null) throw new Refused();
                        user.Items[item] -= amount;
                        var rewards = new List<object>();
                        var won = inventory(user);
                        var actress = Lab.ActressOf((string)param["unit_id"]);
                        var lp = lovePoint(user, actress);
                        user.LovePoints[actress] = lp + amount * PresentPoint;
                        if (actress == Lab.StarterActressId && lp < TitlePoint && user.LovePoints[actress] >= TitlePoint)
                        {
                            user.Titles.Add(Title);
                            rewards.Add(Api.map("id", TitleReward));
                            won["titles2"] = new List<object> { Api.map("title_id", Title, "created_at", now) };
                        }
                        var p = property();
                        return Api.map("actress", ((List<object>)p["actresses"]).Cast<Dictionary<string, object>>().First(a => (string)a["actress_id"] == actress), "reaction", 0L, "open_scenario_ids", new List<object>(),
                            "love_point_reward_ids", rewards, "inventory", won);
                    case "api/v2/inbox/get_receivables":
                        return Api.map("receivables", user.Mails.Cast<object>().ToList());
                    case "api/v2/inbox/receive":
                        // The mails named go to the account's items (a number it has not is passed over).
                        var numbers = ((List<object>)param["numbers"]).Select(Convert.ToInt64).ToList();
                        var got = user.Mails.Where(m => numbers.Contains((long)m["number"])).ToList();
                        foreach (var m in got) user.Items[(string)m["catalog_id"]] = held(user, (string)m["catalog_id"]) + (long)m["amount"];
                        user.Mails.RemoveAll(got.Contains);
                        return Api.map("receiveds", got.Cast<object>().ToList(), "converteds", new List<object>(),
                            "faileds", new List<object>(), "inventory", inventory(user), "resource", property()["resource"]);
                    case "api/v2/dailymission/get_missions":
                        return Api.map("missions", new List<object> { mission(user, Daily, user.Analyzed, 1, "mission_number", DailyNumber, "start_at", 0L, "end_at", now + 24 * 3600) });
                    case "api/v2/achievement/get_missions":
                        return Api.map("missions", new List<object> { mission(user, Achievement, party.Count, 1, "progression_value", (long)party.Count) });
                    case "api/v2/dailymission/end_missions":
                    case "api/v2/achievement/end_missions":
                        // A mission reached whose reward is not yet received gives its material.
                        var isDaily = path.StartsWith("api/v2/daily");
                        var id = isDaily ? Daily : Achievement;
                        var named = ((System.Collections.IList)param[isDaily ? "mission_numbers" : "mission_ids"]).Cast<object>().Any(n => isDaily ? Convert.ToInt64(n) == DailyNumber : (string)n == id);
                        if (!named || user.ReceivedMissions.Contains(id) || (isDaily ? user.Analyzed : party.Count) < 1) throw new Refused();
                        var was = Api.map("resource", property()["resource"]);
                        user.ReceivedMissions.Add(id);
                        user.Items[Server.MaterialId] = held(user, Server.MaterialId) + 1;
                        var reward = Api.map("mission_id", id, "catalog_id", Server.MaterialId, "amount", 1L);
                        var q = property();
                        return Api.map("before", was, "after", Api.map("resource", q["resource"], "max_resource", q["max_resource"]), "inventory", inventory(user),
                            "received_rewards", new List<object> { reward }, "failed_rewards", new List<object>(), "rewards", new List<object> { reward },
                            "missions", new List<object> { mission(user, id, 1, 1) });
                    case "api/v2/user/get_follow":
                        return Api.map("following", follows(user), "following_count", (long)follows(user).Count);
                    case "api/v2/user/get_follower":
                        return Api.map("followers", follows(user), "follower_count", (long)follows(user).Count);
                    case "api/v2/user/get_recommend_users":
                        return Api.map("other_users", new List<object> { other(user) });
                    case "api/v2/user/find_by_name":
                        var word = ((string)param["name"]).Trim();
                        var found = word == OtherUser.ToString() || word == (string)((Dictionary<string, object>)other(user)["profile"])["name"];
                        return Api.map("other_users", found ? new List<object> { other(user) } : new List<object>());
                    case "api/v2/user/follow":
                    case "api/v2/user/unfollow":
                        if (Convert.ToInt64(param["target_user_id"]) != OtherUser) throw new Refused();
                        user.Following = path.EndsWith("/follow");
                        return Api.map("status", 1L);
                    case "api/v2/user/set_name":
                    case "api/v2/user/set_comment":
                        // A name must hold more than blanks (status 1 refuses it); the comment may be empty.
                        var key = path.EndsWith("name") ? "name" : "comment";
                        var text = (string)param["new_" + key];
                        if (key == "name" && text.Trim().Length == 0) return Api.map("status", 1L);
                        user.Profile[key] = text;
                        return Api.map("status", 0L, "profile", property()["profile"]);
                    case "api/v2/home/bingo":
                        return bingo(user, party, property);
                    case "api/v2/user/set_title":
                        // A title the account holds.
                        if (!((List<object>)property()["titles"]).Contains(param["title_id"])) throw new Refused();
                        user.Profile["title_id"] = param["title_id"];
                        return Api.map();
                    default:
                        return null;
                }
            }
        }

        // The account's unit the request names, or null.
        static Dictionary<string, object> unit(List<Dictionary<string, object>> party, Dictionary<string, object> param)
        {
            lock (party) return party.Select(m => (Dictionary<string, object>)m["unit"]).FirstOrDefault(u => Equals(u["unit_id"], param["unit_id"]));
        }

        // The other user, its follow status both ways (each other once followed), and the follows: it alone, once followed.
        static Dictionary<string, object> other(User user)
        {
            var d = Multi.other(OtherUser);
            ((Dictionary<string, object>)d["profile"])["follow_status"] = user.Following ? 3L : 0L;
            return d;
        }

        static List<object> follows(User user)
        {
            return user.Following ? new List<object> { other(user) } : new List<object>();
        }

        // A mission's progress towards its goal and its reward status: under way, reached, received.
        static Dictionary<string, object> mission(User user, string id, long count, long goal, params object[] kv)
        {
            var d = Api.map("mission_id", id, "progression_rate", Math.Min(count, goal), "reward_status", user.ReceivedMissions.Contains(id) ? 2L : count >= goal ? 1L : 0L);
            for (var i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        static long lovePoint(User user, string actress)
        {
            long n;
            return user.LovePoints.TryGetValue(actress, out n) ? n : 0;
        }

        static long held(User user, string id)
        {
            long n;
            return user.Items.TryGetValue(id, out n) ? n : 0;
        }

        // The one slot: waiting (status 1) until its ready time, else free.
        static Dictionary<string, object> order(User user)
        {
            return Api.map("order_index", 0L, "status", user.ReadyAt > 0 ? 1L : 0L, "ready_at", user.ReadyAt, "remain_count", 0L);
        }

        static List<object> itemList(User user)
        {
            return user.Items.Select(kv => (object)Api.map("item_id", kv.Key, "amount", kv.Value)).ToList();
        }

        // The inventory a change hands back: the items, nothing else changed.
        static Dictionary<string, object> inventory(User user)
        {
            var d = Battle.Inventory();
            d["items"] = itemList(user);
            return d;
        }
    }

    public static partial class Tables
    {
        static void addHome()
        {
            // The home stage: one model and sub-script by day and by night; the starter's costume is its actress's first.
            add<MsgPackTable.Home_StageTableAccessorBase>("home_stage", Home.Stage, "daytimeModel", Home.Stage, "nighttimeModel", Home.Stage, "dayStartClock", "06:00:00",
                "nightStartClock", "18:00:00", "daytimeSubScript", Home.SubScript, "nighttimeSubScript", Home.SubScript);
            tables_g["costume_base"]["costume_001_b_001"]["actressId"] = (long)StrId.cnv(Lab.StarterActressId);
            tables_g["costume_base"]["costume_001_b_001"]["costumeNumber"] = 1L;
            foreach (var (id, actress, number) in new[] { (Home.Costume2, Lab.StarterActressId, 2L), (Home.Costume3, Server.SecondActressId, 1L) })
            {
                add<MsgPackTable.Costume_BaseTableAccessorBase>("costume_base", id, "actressId", (long)StrId.cnv(actress), "costumeNumber", number);
                add<MsgPackTable.AvatarpartsTableAccessorBase>("avatarparts", id, "modelName", id);
            }
            // (The home's lists read the catalog row of every item held: the material too.)
            foreach (var (id, type) in new[] { ("costume_001_b_001", 100L), (Home.Costume2, 100L), (Home.Costume3, 100L), (Home.Present, 130L), (Server.MaterialId, 190L) })
                add<MsgPackTable.CatalogTableAccessorBase>("catalog", id, "type", type, "icon", "icon_" + id + ".unity3d");
            add<MsgPackTable.PresentTableAccessorBase>("present", Home.Present, "effect", Home.PresentPoint);
            add<MsgPackTable.Actress_Point_RewardTableAccessorBase>("actress_point_reward", Home.TitleReward, "actressId", (long)StrId.cnv(Lab.StarterActressId),
                "pointType", 4L, "targetValue", (double)Home.TitlePoint, "catalogIds", new List<object> { (long)StrId.cnv(Home.Title) }, "amounts", new List<object> { 1L });
            add<MsgPackTable.CatalogTableAccessorBase>("catalog", Home.Title, "type", 160L, "icon", "icon_" + Home.Title + ".unity3d");
            // The title a new account wears, as the config menu's title list shows it.
            add<MsgPackTable.CatalogTableAccessorBase>("catalog", Server.StarterTitleId, "type", 160L, "icon", "icon_" + Server.StarterTitleId + ".unity3d");
            add<MsgPackTable.Title_BaseTableAccessorBase>("title_base", Home.Title, "image", Home.Title + ".unity3d");
            add<MsgPackTable.Chara_PreferenceTableAccessorBase>("chara_preference", "pref_001");
            add<MsgPackTable.BannerTableAccessorBase>("banner", Home.Banner, "image", Home.BannerImage);
            // The missions: the daily one's goal in its value2, the achievement's in its value1; its category's message.
            add<MsgPackTable.Daily_MissionTableAccessorBase>("daily_mission", Home.Daily, "category", Home.DailyCategory, "value2", 1L,
                "rewardCatalogIds", new List<object> { Server.MaterialId }, "rewardAmounts", new List<object> { 1L });
            add<MsgPackTable.Achievement_MissionTableAccessorBase>("achievement_mission", Home.Achievement, "category", Home.AchievementCategory, "value1", 1L,
                "rewardCatalogIds", new List<object> { Server.MaterialId }, "rewardAmounts", new List<object> { 1L });
            add<MsgPackTable.Achievement_Category2MessageTableAccessorBase>("achievement_category2message", Home.AchievementCategory.ToString());
            // The config menu's item window: the default order of its materials.
            tables_g["sort_scene"]["SORT_ITEMLIST"] = sort("SORT_ITEMLIST", ids());
            // Out of battle the characters' arms and legs are those of their equipment; they like and dislike no kind of present.
            foreach (var id in new[] { Server.StarterId, Server.SecondId })
            {
                tables_g["chara_base"][id]["defaultArm"] = (long)StrId.cnv("eqarm_001");
                tables_g["chara_base"][id]["defaultLeg"] = (long)StrId.cnv("eqleg_001");
                tables_g["chara_base"][id]["preferenceId"] = "pref_001";
            }
            add<MsgPackTable.CatalogTableAccessorBase>("catalog", Home.Cube, "type", 150L, "icon", "icon_" + Home.Cube + ".unity3d",
                "sellPriceIds", new List<object> { (long)StrId.cnv("gold") }, "sellPriceAmounts", new List<object> { Home.CubeGold });
            add<MsgPackTable.CatalogTableAccessorBase>("catalog", Home.Ticket, "type", 170L, "icon", "icon_" + Home.Ticket + ".unity3d");
            add<MsgPackTable.Analyze_CubeTableAccessorBase>("analyze_cube", Home.Cube, "analyzeMinute", (double)Home.CubeMinutes, "catalogIds", new List<object> { Home.Ticket });
            add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeMinutePerTicket", "value", Home.TicketMinutes);
            add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeMinutePerPrice", "value", Home.MinutesPerGem);
            add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeBulkBonus", "value", new List<object> { 1.0 });
            addBingo();
        }
    }
}
