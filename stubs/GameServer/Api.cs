// Stand-in for the game server's endpoints: the server list, server and maintenance status,
// account create and login, user/get_property, the relay login and the quest lists, with plain data; selling endpoints answer as a
// store that has not been paid. Unknown paths answer 404; apidebug/v2/server/error answers 500.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    sealed partial class Api
    {
        // The tutorial steps every user is at but one that plays the tutorial (Tutorial.cs): the last of each chain (Tables.cs holds them), so start-up opens the home page.
        public const string MainStep = "main_end", FrontierStep = "frontier_end";

        readonly Server server_;
        readonly Dictionary<string, User> users_ = new Dictionary<string, User>();
        // The account of a request that carries no token (the tests' pages sign in none).
        internal readonly User Guest = new User { UserId = 1, SessionId = newHex(16) };
        long nextUserId_ = 2;

        public readonly List<string> Calls = new List<string>();

        public Api(Server server)
        {
            server_ = server;
        }

        /// <summary>The story sections as a new account holds them: the story's, the event's and the multi ones.</summary>
        internal static List<object> NewSections()
        {
            var sections = new List<object>(Story.Sections());
            sections.AddRange(Event.Sections());
            foreach (var ev in new[] { false, true })
                sections.Add(Api.map("section_id", ev ? Multi.EvSection : Multi.Section, "part_id", ev ? Multi.EvPart : Multi.Part, "chapter_id", ev ? Multi.EvChapter : Multi.Chapter,
                    "quest_type", ev ? Multi.EvQuestType : Multi.QuestType, "start_at", 0L, "banner_label", "", "normal", map("status", 0L, "high_score", 0L, "missions", new List<object>()), "hard", null));
            return sections;
        }

        User find(string token)
        {
            lock (users_)
            {
                User user;
                return users_.TryGetValue(token ?? string.Empty, out user) ? user : Guest;
            }
        }

        /// <summary>
        /// Keys a request may be ciphered with: the user's own, the client's default, and none.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> KeysFor(string token)
        {
            var user = find(token);
            if (!string.IsNullOrEmpty(user.Uh)) yield return new KeyValuePair<string, string>(user.Uh, Server.DefaultIV);
            yield return new KeyValuePair<string, string>(Server.DefaultKey, Server.DefaultIV);
            yield return new KeyValuePair<string, string>(string.Empty, string.Empty);
        }

        /// <summary>
        /// The whole reply for a path, or null with an HTTP status for an error.
        /// </summary>
        public Dictionary<string, object> Answer(string path, Dictionary<string, object> param, string token, out int status)
        {
            status = 200;
            var user = find(token);
            long resultCode = 0;
            Dictionary<string, object> result;

            switch (path)
            {
                case "reception/v2/access/go_through":
                    result = map("envs", server_.EmptyServerList ? new List<object>() : new List<object> { map(
                        "name", "local",
                        "api_address", server_.BaseUrl,
                        "asset_address", server_.BaseUrl + "/asset",
                        "apk_address", string.Empty,
                        "boot_mode", "pub",
                        "db_version", "0",
                        "ssl_pinning", false) });
                    break;
                case "api/v2/server/status":
                    result = map("asset_version", assetVersion(), "limit_count", server_.LimitCount, "online_count", server_.online(), "statuses", server_.statuses(), "versionup_status", server_.VersionupStatus);
                    break;
                case "api/v2/server/maintenance_status":
                    result = map("asset_version", assetVersion(), "statuses", server_.statuses(), "versionup_status", server_.VersionupStatus);
                    break;
                case "api/v2/account/migrate":
                    result = migrate(param);
                    break;
                case "api/v2/server/ping":
                    result = map("status", "pong");
                    break;
                case "api/v2/account/create":
                    lock (users_)
                    {
                        user = new User { Token = newHex(16), Uh = newHex(16), UserId = nextUserId_++, LoginId = 1, SessionId = newHex(16),
                            MigrationNumber = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000000, 1000000000), Password = newHex(4), UserCode = newCode() };
                        user.Party.Add(Server.Starter());
                        user.GiveNewHoldings();
                        users_[user.Token] = user;
                    }
                    Console.WriteLine("game server stand-in: account " + user.UserId + ", transfer number " + user.MigrationNumber + ", password " + user.Password);
                    startTutorial(user);
                    result = map("token", user.Token, "uh", user.Uh, "user_id", user.UserId, "login_id", user.LoginId,
                        "session_id", user.SessionId, "asset_version", assetVersion(), "tutorial_progress", tutorialProgress(user));
                    break;
                case "api/v2/account/login":
                    // A token the server does not know is refused (the client hands the error to its notifiers: the session's login fails).
                    if (user == Guest)
                    {
                        status = 401;
                        return null;
                    }
                    user.SessionId = newHex(16);
                    result = map("session_id", user.SessionId, "asset_version", assetVersion(), "tutorial_progress", tutorialProgress(user));
                    break;
                case "api/v2/user/set_tutorial_step":
                    result = setTutorialStep(user, param);
                    break;
                case "api/v2/tutorial/start_stage":
                case "api/v2/tutorial/end_stage":
                    result = tutorialStage(user, path, param);
                    break;
                case "api/v2/account/agree_tos":
                    result = map();
                    break;
                case "api/v2/user/get_property":
                    // Each part of the user is sent when its "need_<part>" flag is set; the parties always (the reply's one required part).
                    result = property(user).Where(kv => kv.Key == "parties" || param.ContainsKey("need_" + kv.Key) && true.Equals(param["need_" + kv.Key]))
                        .ToDictionary(kv => kv.Key, kv => kv.Value);
                    break;
                case "api/v2/relay/login":
                    var relay = server_.Relay;
                    if (relay == null)
                    {
                        status = 404;
                        return null;
                    }
                    var agent = new List<object> { map("address", "127.0.0.1:" + relay.Port, "host", "127.0.0.1", "port", (long)relay.Port, "status", "ok", "users", 0L) };
                    result = map("agents", map("rpc", agent, "udp", agent),
                        "cipher", map("key", relay.Key, "mac_key", relay.MacKey, "nonce", relay.Nonce, "seq", 0L, "session_id", relay.SessionId));
                    break;
                case "api/v2/singlequest/start_scenario":
                    result = map("detail", map("game_id", newHex(8), "has_trailer", false, "modified_sections", new List<object>(),
                        "quest_type", param["quest_type"], "section_id", param["section_id"]));
                    break;
                case "api/v2/singlequest/end_stage":
                    // The battle's result (Battle.cs); its section's level (1 normal, 2 hard) played, cleared when won, and the
                    // sections that changed (Story.cs); a festival battle's points (Festa.cs).
                    result = Battle.Answer(path, param, user.Party, () => property(user), user.Items);
                    var end = (Dictionary<string, object>)result["detail"];
                    end["modified_sections"] = Story.Played(user.Sections, param["section_id"], Convert.ToInt64(param["level"]) == 2 ? "hard" : "normal", true.Equals(param["is_win"]));
                    Festa.Battled(user, param, end);
                    break;
                case "api/v2/singlequest/end_scenario":
                    // The section's scenario is read (status 2: clear) and sent back as modified with the section it opens; no rewards.
                    var modified = Story.Played(user.Sections, param["section_id"], "scenario", true);
                    var p = property(user);
                    result = map("detail", map("clear_rewards", new List<object>(), "other_rewards", new List<object>(), "open_chapter_ids", new List<object>(),
                        "modified_sections", modified, "inventory", null, "resource", p["resource"], "max_resource", p["max_resource"], "profile", p["profile"]));
                    break;
                case "api/v2/user/get_other_user":
                    // An account of the server's, the other user the home knows or a lobby's member, as the room sees it; any other id is refused.
                    var otherId = Convert.ToInt64(param["target_user_id"]);
                    var account = Account(otherId);
                    if (account == null && otherId != Home.OtherUser && !server_.Multi.Knows(otherId))
                    {
                        status = 404;
                        return null;
                    }
                    var other = Multi.other(otherId);
                    if (account != null)
                        foreach (var k in new[] { "name", "comment", "title_id", "user_code" }) ((Dictionary<string, object>)other["profile"])[k] = ((Dictionary<string, object>)property(account)["profile"])[k];
                    result = map("other_user", other);
                    break;
                case "api/v2/user/set_birthday":
                    // The birthday the room's chat asks for first, kept for the user (valid: the client checks the date).
                    user.Birthday = param["year"] + "-" + param["month"];
                    result = map("status", 0L);
                    break;
                case "apidebug/v2/server/error":
                    status = 500;
                    return null;
                default:
                    if ((result = Pages.Answer(path, param, user)) != null) break;
                    if ((result = user.AnswerHoldings(path, param, () => property(user))) != null) break;
                    if ((result = Lab.Answer(path, param, user, () => property(user))) != null) break;
                    if ((result = Gacha.Answer(path, param, user, () => property(user))) != null) break;
                    try { if ((result = Home.Answer(path, param, () => property(user), user)) != null) break; }
                    catch (Home.Refused) { status = 400; return null; }
                    if ((result = Story.Answer(path, param, user.Sections, Frontier.Entry(user))) != null) break;
                    if ((result = Battle.Answer(path, param, user.Party, () => property(user), user.Items)) != null) break;
                    if ((result = server_.Multi.Answer(path, param, user.UserId)) != null) break;
                    if ((result = server_.Multi.Quest(path, param, user.UserId, user.Party, () => property(user))) != null) break;
                    if ((result = Festa.Answer(path, user)) != null) break;
                    if ((result = Quiz.Answer(path, param, user.Resource)) != null) break;
                    if ((result = Frontier.Answer(path, param, user, () => property(user))) != null) break;
                    if (path.StartsWith("api/v2/payment/") || path == "api/v2/beta/can_purchase" || path == "api/v2/beta/inappbilling_request")
                    {
                        // Nothing is ever paid for: code 1 with status 0 and no rewards.
                        resultCode = 1;
                        result = map("status", 0L);
                        break;
                    }
                    status = 404;
                    return null;
            }

            var reply = map("result_code", resultCode, "server_time", now(), "session_id", user.SessionId, "result", result);
            object reqId;
            if (param.TryGetValue("req_id", out reqId)) reply["req_id"] = reqId;
            return reply;
        }

        Dictionary<string, object> property(User user)
        {
            var d = map(
                "profile", map("user_id", user.UserId, "user_code", user.UserCode, "name", "Player" + user.UserId, "comment", string.Empty, "title_id", Server.StarterTitleId,
                    "level", 1L, "exp", 0L, "multi_level", 1L, "multi_exp", 0L, "last_login_at", now()),
                "resource", map("energy", 100L, "gacha_point", 0L, "gem", user.Resource["gem"], "gold", user.Resource["gold"]),
                "max_resource", map("energy", 100L, "gold", 99999999L),
                "capacities", map("accessory", 100L, "armament", 100L, "armament_extension", 0L, "costume", 100L, "cube", 100L, "memoca", 100L, "memoca_extension", 0L),
                "setting", map("parental_pass", 0L, "push_notify", 0L, "stopper", 0L),
                "tutorial_progress", tutorialProgress(user));
            foreach (var list in new[] { "accessories", "costumes",
                "item_effects", "olders", "expiration_items", "analyze_orders", "exchange_resources", "festa_resources", "arbeit_projects" })
            {
                d[list] = new List<object>();
            }
            d["titles"] = new List<object> { Server.StarterTitleId };
            lock (user.Items) d["items"] = user.Items.Select(kv => (object)map("item_id", kv.Key, "amount", kv.Value)).ToList();
            lock (user.Memocas) d["memocas"] = user.Memocas.Select(kv => (object)map("memoca_id", kv.Key, "amount", kv.Value)).ToList();
            // The account's characters are its party's units (those in no slot last), with their weapons and equipment, and the spare gear.
            List<Dictionary<string, object>> party;
            Dictionary<string, string> firsts;
            lock (user.Party)
            {
                party = user.Party.OrderBy(m => (long)m["slot"] < 0).ThenBy(m => (long)m["slot"]).ToList();
                d["weapons"] = party.SelectMany(m => (List<object>)m["weapons"]).Concat(user.SpareWeapons).ToList();
                d["equipments"] = party.SelectMany(m => (List<object>)m["equipments"]).Concat(user.SpareEquipments).ToList();
                firsts = new Dictionary<string, string>(user.PartyFirst);
            }
            d["units"] = party.Select(m => m["unit"]).ToList();
            d["actresses"] = Lab.Actresses(party.Select(m => (string)((Dictionary<string, object>)m["unit"])["unit_id"]));
            d["parties"] = Pages.Parties(party, firsts);
            Home.Property(d, user);
            return d;
        }

        static Dictionary<string, object> assetVersion()
        {
            return map("script", 0L, "sheet", 0L);
        }

        Dictionary<string, object> tutorialProgress(User user)
        {
            return map("main_id", mainStep(user), "main_step", 0L, "frontier_id", FrontierStep, "frontier_step", 0L, "flags", Lab.Flags());
        }

        static long now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        static string newHex(int bytes)
        {
            var b = new byte[bytes];
            System.Security.Cryptography.RandomNumberGenerator.Fill(b);
            return string.Concat(b.Select(x => x.ToString("x2")));
        }

        // A new account's code: ten digits, none an account holds already.
        long newCode()
        {
            lock (users_)
                for (;;)
                {
                    var code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 1000000) * 10000L + System.Security.Cryptography.RandomNumberGenerator.GetInt32(10000);
                    if (!users_.Values.Any(u => u.UserCode == code)) return code;
                }
        }

        internal static Dictionary<string, object> map(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }
    }
}
