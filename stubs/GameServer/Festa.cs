// Stand-in for the game server's festival endpoints: the server holds one festival, open for a week from the server's
// start, of the plain kind (no town), with one episode (new until the user reads it) and no gachas or rewards yet; the
// festival table's row names its body. The account's points are the scores of the festival battles it has won.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Festa
    {
        public const string Id = "fes_01", Body = "FestaBodyNormal";

        /// <summary>The festival's one episode and its script (the host gives it as a plain script).</summary>
        public const string Scenario = "fes_01_sc_01", ScenarioScript = "fes_host_01";

        internal static void addTables()
        {
            Tables.add<MsgPackTable.FestaTableAccessorBase>("festa", Id, "bodyPrefab", Body, "topBanner", "bnr_" + Id);
            Tables.add<MsgPackTable.Festa_ScenarioTableAccessorBase>("festa_scenario", Scenario, "festaId", (long)PMath.CRC32.compute(Id), "index", 1L, "scenarioScript", ScenarioScript);
        }

        static readonly long start_g = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>The held festival as the server reports it (home/top and festa/get_info).</summary>
        public static Dictionary<string, object> Info()
        {
            var end = start_g + 7 * 24 * 3600;
            return Api.map("festa_id", Id, "start_at", start_g, "end_at", end, "distribution_end_at", end);
        }

        // The account's part in the festival: its points.
        static Dictionary<string, object> userFesta(User user)
        {
            return Api.map("festa_id", Id, "user_id", user.UserId, "point", user.FestaPoint, "exchanged_point", 0L);
        }

        /// <summary>A festival battle (the single-player event's, quest type 2, which its chapter list names) won adds the score its
        /// end_stage reports to the account's points; the answer's inventory holds the account's festival part.</summary>
        public static void Battled(User user, Dictionary<string, object> param, Dictionary<string, object> detail)
        {
            if (Convert.ToInt64(param["quest_type"]) != 2L || !true.Equals(param["is_win"])) return;
            lock (user) user.FestaPoint += Convert.ToInt64(param["score"]);
            ((Dictionary<string, object>)detail["inventory"])["user_festas"] = new List<object> { userFesta(user) };
        }

        /// <summary>
        /// The result for a festival's path, or null when the path is not one.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, User user)
        {
            switch (path)
            {
                case "api/v2/festa/get_info":
                    // The held festival whatever festa_id asks (the client asks by the one it shows, or none).
                    return Api.map("festa", Info(), "user_festa", userFesta(user),
                        "festa_scenarios", new List<object>(), "gacha_list", new List<object>(), "facilities", new List<object>(),
                        "festa_resources", new List<object>(), "is_first", false, "unread_count", user.FestaRead ? 0L : 1L);
                case "api/v2/festa/get_scenarios":
                    // The episode, open from the start: new until the user reads it.
                    return Api.map("festa_scenarios", new List<object> { Api.map("scenario_id", Scenario, "status", user.FestaRead ? 2L : 1L, "required_point", 0L, "release_at", 0L) });
                case "api/v2/festa/get_chapters":
                    // The festival's battles: the single-player event's chapter, no frontier.
                    return Api.map("chapters", Story.Progress(user.Sections, Event.Chapters()), "frontieres", new List<object>());
                case "api/v2/festa/read_scenario":
                    user.FestaRead = true;
                    return Api.map("new_unread_scenario_id", "", "status", 0L, "unread_count", 0L);
                default:
                    return null;
            }
        }
    }
}
