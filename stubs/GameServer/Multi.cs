// Stand-in for the game server's multi-play lobbies (matching/*): the server holds the lobbies users open, each with its
// members, up to four (the relay room's capacity), and lists and joins those of a section or any or the user's invitation
// (another user's lobby); a join answers state 0 with the lobby, or a state the client shows as "the room is gone" (1: no
// such lobby, 2: full or not taking members).
// A lobby's id is its relay room's name: a member's leave of that room (Leave, which the relay tells) drops it from the
// lobby, the owner's closes the lobby. The owner kicks members and changes the lobby's condition; the users the lobbies
// know can be invited (the invitee's invitations, Invited) and looked at (user/get_other_user, Api.cs). The multi quest's games (multiquest/*): prepared by the room's
// host for its members, started by each, ended by the host, then by each.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class Multi
    {
        public const int Capacity = 4;
        public const long StateJoined = 0, StateMissing = 1, StateFull = 2;

        sealed class Lobby
        {
            public Dictionary<string, object> Info;
            public readonly List<long> Members = new List<long>();
            public bool Accepting = true;
        }

        // The multi section the server's lobbies are in, as the tables the asset host serves hold it: one part and chapter,
        // one section whose level names a stage of one area, the story's (its map and wave; its area script the story's but for its
        // time limit, a game over: the battle is lost while the enemies stand).
        public const long QuestType = 3;
        public const string Part = "mpart_01", Chapter = "mchap_01", Section = "msec_01", Level = "mlv_01", Stage = "mst_01", Stamp = "stamp_01", AreaScript = "bt_mhost";
        // The multi event (quest type 4), which the update top lists beside the multi quest: as well one part, chapter and
        // section, whose level names the same stage.
        public const long EvQuestType = 4;
        public const string EvPart = "mevpart_01", EvChapter = "mevchap_01", EvSection = "mevsec_01", EvLevel = "mevlv_01";

        /// <summary>The multi chapter (or the multi event's) as quest/get_chapters and get_sections list it.</summary>
        public static Dictionary<string, object> ChapterInfo(bool ev = false)
        {
            return Api.map("chapter_id", ev ? EvChapter : Chapter, "part_id", ev ? EvPart : Part, "quest_type", ev ? EvQuestType : QuestType, "status", 0L,
                "progress", Api.map("normal", 0L, "hard", 0L));
        }

        internal static void addTables()
        {
            Tables.add<MsgPackTable.Update_Quest_PartTableAccessorBase>("update_quest_part", Part);
            Tables.add<MsgPackTable.Quest_ChapterTableAccessorBase>("update_quest_chapter", Chapter, "partId", (long)StrId.cnv(Part), "listBanner", "bnr_" + Chapter, "topBanner", "bnr_" + Chapter);
            Tables.add<MsgPackTable.Quest_SectionTableAccessorBase>("update_quest_section", Section, "normal", Level, "partId", (long)StrId.cnv(Part), "chapterId", (long)StrId.cnv(Chapter));
            Tables.add<MsgPackTable.Quest_LevelTableAccessorBase>("update_quest_level", Level, "questId", Stage);
            Tables.stage("stage_data_update", Stage, AreaScript, "map_host", "wave_host");
            Tables.add<MsgPackTable.Update_Quest_PartTableAccessorBase>("update_quest_part", EvPart);
            Tables.add<MsgPackTable.Quest_ChapterTableAccessorBase>("update_quest_chapter", EvChapter, "partId", (long)StrId.cnv(EvPart), "listBanner", "bnr_" + EvChapter, "topBanner", "bnr_" + EvChapter);
            Tables.add<MsgPackTable.Quest_SectionTableAccessorBase>("update_ev_mlt_quest_section", EvSection, "normal", EvLevel, "partId", (long)StrId.cnv(EvPart), "chapterId", (long)StrId.cnv(EvChapter));
            Tables.add<MsgPackTable.Quest_LevelTableAccessorBase>("update_ev_mlt_quest_level", EvLevel, "questId", Stage);
            // The age bands the room's chat asks (a guess: the tree holds no ages): a minor does not chat, an adult does.
            Tables.add<MsgPackTable.Age_LimitTableAccessorBase>("age_limit", "minor", "fromAge", 0L, "toAge", 17L, "community", false);
            Tables.add<MsgPackTable.Age_LimitTableAccessorBase>("age_limit", "adult", "fromAge", 18L, "toAge", 200L, "community", true, "charge", true);
            // The seconds the multi result shows before the room is entered again (a guess: the tree holds no value).
            Tables.add<MsgPackTable.DefinesTableAccessorBase>("defines", "multiResultTimeLimit", "value", 30.0);
            // The room's stamp chat: one stamp, its image a bundle of its name.
            Tables.add<MsgPackTable.Stamp_Chat_ImageTableAccessorBase>("stamp_chat_image", Stamp, "textureName", Stamp);
        }

        sealed class Game
        {
            public long[] Users;
            public bool Win;
        }

        readonly List<Lobby> lobbies_ = new List<Lobby>();
        readonly Dictionary<string, Game> games_ = new Dictionary<string, Game>();
        // The invitations: the invitee and the lobby that invited it, until it joins.
        readonly List<KeyValuePair<long, string>> invited_ = new List<KeyValuePair<long, string>>();
        long nextId_ = 1001;

        /// <summary>
        /// Opens a lobby for a section, owned by that user (its first member), as create_lobby does; returns its id.
        /// </summary>
        public string Open(long ownerId, long questType, string sectionId, string comment = "")
        {
            var lobby = new Lobby();
            lock (lobbies_)
            {
                lobby.Info = Api.map("lobby_id", (nextId_++).ToString(), "quest_type", questType, "section_id", sectionId, "comment", comment,
                    "member_count", 1L, "tags", Api.map("rank", 0L, "round", 0L),
                    "owner", Api.map("profile", profile(ownerId), "unit", Server.Starter()["unit"]));
                lobby.Members.Add(ownerId);
                lobbies_.Add(lobby);
            }
            return (string)lobby.Info["lobby_id"];
        }

        /// <summary>
        /// A member's leave of the lobby's room: it drops out of the lobby; the owner's closes it.
        /// </summary>
        public void Leave(string lobbyId, long userId)
        {
            lock (lobbies_)
            {
                var lobby = find(lobbyId);
                if (lobby == null || !lobby.Members.Contains(userId)) return;
                if (lobby.Members[0] == userId) lobbies_.Remove(lobby);
                lobby.Members.Remove(userId);
                lobby.Info["member_count"] = (long)lobby.Members.Count;
            }
        }

        /// <summary>
        /// A game of a room's members in their slots' order, as prepare_start_stage makes it for the room's host; its id.
        /// </summary>
        public string Prepare(IEnumerable<long> users)
        {
            var id = System.Guid.NewGuid().ToString("N");
            lock (games_) games_[id] = new Game { Users = users.ToArray() };
            return id;
        }

        /// <summary>
        /// The host's end of a game (prepare_end_stage): won or lost.
        /// </summary>
        public void End(string gameId, bool win)
        {
            lock (games_) if (games_.ContainsKey(gameId)) games_[gameId].Win = win;
        }

        /// <summary>
        /// The result for a multi quest path, or null when the path is not one: the start hands over the party of each
        /// member in its slot (0 based, the account's first unit; the host example's other player holds the starter), the end
        /// the host's outcome and, as the solo end does, nothing gained.
        /// </summary>
        public Dictionary<string, object> Quest(string path, Dictionary<string, object> param, long userId, List<Dictionary<string, object>> party,
            System.Func<Dictionary<string, object>> property)
        {
            Game game = null;
            if (param.ContainsKey("game_id")) lock (games_) games_.TryGetValue((string)param["game_id"], out game);
            switch (path)
            {
                case "api/v2/multiquest/prepare_start_stage":
                    var users = ((IEnumerable<object>)param["entry_users"]).Select(u => System.Convert.ToInt64(((Dictionary<string, object>)u)["user_id"]));
                    return Api.map("status", 0L, "detail", Api.map("game_id", Prepare(users)));
                case "api/v2/multiquest/start_stage":
                    Dictionary<string, object> first;
                    lock (party) first = party.OrderBy(m => (long)m["slot"]).First();
                    return Api.map("status", 0L, "detail", Api.map("drop_plan", new List<object>(), "modified_sections", new List<object>(),
                        "self_slot", (long)System.Array.IndexOf(game.Users, userId) + 1, "party", game.Users.Select((u, i) =>
                            (object)Api.map("slot", (long)i, "user", u == userId ? first : Server.Starter())).ToList()));
                case "api/v2/multiquest/prepare_end_stage":
                    End((string)param["game_id"], true.Equals(param["is_win"]));
                    return Api.map("status", 0L, "detail", Api.map("game_id", param["game_id"]));
                case "api/v2/multiquest/end_stage":
                    var end = Battle.Answer("api/v2/singlequest/end_stage", param, party, property);
                    var detail = (Dictionary<string, object>)end["detail"];
                    detail["is_win"] = game.Win;
                    detail["is_contribute"] = true;
                    return Api.map("status", 0L, "detail", detail);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The result for a matching path, or null when the path is not one.
        /// </summary>
        public Dictionary<string, object> Answer(string path, Dictionary<string, object> param, long userId)
        {
            lock (lobbies_)
            {
                switch (path)
                {
                    case "api/v2/matching/create_lobby":
                        var id = Open(userId, System.Convert.ToInt64(param["quest_type"]), (string)param["section_id"], param.ContainsKey("comment") ? (string)param["comment"] : "");
                        return Api.map("lobby", find(id).Info);
                    case "api/v2/matching/recommended_join_lobby":
                        // Any lobby of another user that takes members.
                        return join(open(userId).FirstOrDefault(), userId);
                    case "api/v2/matching/random_join_lobby":
                        return join(open(userId).FirstOrDefault(l => section(l, param)), userId);
                    case "api/v2/matching/list_lobby":
                        return Api.map("lobbies", open(userId).Where(l => section(l, param)).Select(l => (object)l.Info).ToList());
                    case "api/v2/matching/list_invitation":
                        return Api.map("lobbies", invitations(userId).Select(l => (object)l.Info).ToList());
                    case "api/v2/matching/accept_invitation":
                        // The user's invitation, joined as join_lobby does.
                        return join(invitations(userId).FirstOrDefault(l => (string)l.Info["lobby_id"] == System.Convert.ToString(param["lobby_id"])), userId);
                    case "api/v2/matching/list_mutual_follow_lobby":
                        // The server holds no follows (user/get_follow answers none).
                        return Api.map("lobbies", new List<object>());
                    case "api/v2/matching/join_lobby":
                        // By id: the room list sends lobby_id, the id search room_id.
                        return join(find(param.ContainsKey("lobby_id") ? param["lobby_id"] : param["room_id"]), userId);
                    case "api/v2/matching/describe_lobby":
                        var lobby = find(param["lobby_id"]);
                        return Api.map("lobby", lobby == null ? null : lobby.Info);
                    case "api/v2/matching/kick_member":
                        // The owner's: the member is out of the lobby (state 0; the kicked member's own leave of the room may
                        // come first), else state 1.
                        var from = find(param["lobby_id"]);
                        var target = System.Convert.ToInt64(param["target_user_id"]);
                        if (from == null || from.Members[0] != userId || target == userId) return Api.map("state", StateMissing);
                        from.Members.Remove(target);
                        from.Info["member_count"] = (long)from.Members.Count;
                        return Api.map("state", StateJoined);
                    case "api/v2/matching/modify_lobby_condition":
                        // The owner's: the comment, tags, quest and section asked for are kept.
                        var changed = find(param["lobby_id"]);
                        if (changed == null || changed.Members[0] != userId) return Api.map("status", StateMissing);
                        foreach (var key in new[] { "comment", "tags", "quest_type", "section_id" })
                            if (param.ContainsKey(key)) changed.Info[key] = param[key];
                        return Api.map("status", 0L, "lobby", changed.Info);
                    case "api/v2/matching/list_invitee":
                        // The users the lobbies know, but this lobby's members.
                        var lobbyOf = find(param["lobby_id"]);
                        return Api.map("invitees", users().Where(u => lobbyOf == null || !lobbyOf.Members.Contains(u)).Select(u => (object)other(u)).ToList());
                    case "api/v2/matching/invite":
                        // Each known user is invited to the lobby (its invitations list it).
                        var invitees = ((IEnumerable<object>)param["invitee_user_ids"]).Select(System.Convert.ToInt64).ToList();
                        var known = invitees.Where(u => users().Contains(u)).ToList();
                        invited_.AddRange(known.Select(u => new KeyValuePair<long, string>(u, System.Convert.ToString(param["lobby_id"]))));
                        return Api.map("successes", known.Cast<object>().ToList(), "fails", invitees.Where(u => !known.Contains(u)).Cast<object>().ToList());
                    case "api/v2/matching/accept_lobby":
                    case "api/v2/matching/refuse_lobby":
                        var own = find(param["lobby_id"]);
                        if (own != null && own.Members[0] == userId) own.Accepting = path.EndsWith("accept_lobby");
                        return Api.map("lobby", own == null ? null : own.Info);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The ids of the lobbies that invited the user and take it.
        /// </summary>
        public List<string> Invited(long userId)
        {
            lock (lobbies_) return open(userId).Select(l => (string)l.Info["lobby_id"]).Where(id => invited_.Contains(new KeyValuePair<long, string>(userId, id))).ToList();
        }

        // The user's invitations: the lobbies that invited it, else (as one) a lobby another user holds open.
        IEnumerable<Lobby> invitations(long userId)
        {
            var invited = Invited(userId);
            return invited.Count > 0 ? invited.Select(find) : open(userId).Take(1);
        }

        /// <summary>Whether a lobby has that user among its members.</summary>
        public bool Knows(long userId)
        {
            lock (lobbies_) return users().Contains(userId);
        }

        // The users the lobbies know: their members.
        IEnumerable<long> users()
        {
            return lobbies_.SelectMany(l => l.Members).Distinct();
        }

        // Another user as the room sees it: the profile its lobbies show, and the starter with its gear.
        internal static Dictionary<string, object> other(long userId)
        {
            var starter = Server.Starter();
            return Api.map("profile", profile(userId), "unit", starter["unit"], "weapons", starter["weapons"], "equipments", starter["equipments"]);
        }

        static Dictionary<string, object> profile(long userId)
        {
            return Api.map("user_id", userId, "name", "Player" + userId, "comment", string.Empty, "level", 1L, "multi_level", 1L, "title_id", Server.StarterTitleId,
                "follow_status", 0L, "is_online", true, "last_access_at", 0L);
        }

        // The lobbies of other users that take members.
        IEnumerable<Lobby> open(long userId)
        {
            return lobbies_.Where(l => l.Accepting && l.Members.Count < Capacity && !l.Members.Contains(userId));
        }

        static bool section(Lobby lobby, Dictionary<string, object> param)
        {
            return System.Convert.ToInt64(lobby.Info["quest_type"]) == System.Convert.ToInt64(param["quest_type"]) && Equals(lobby.Info["section_id"], param["section_id"]);
        }

        Lobby find(object id)
        {
            return lobbies_.FirstOrDefault(l => (string)l.Info["lobby_id"] == System.Convert.ToString(id));
        }

        Dictionary<string, object> join(Lobby lobby, long userId)
        {
            if (lobby == null) return Api.map("state", StateMissing);
            invited_.Remove(new KeyValuePair<long, string>(userId, (string)lobby.Info["lobby_id"]));
            if (!lobby.Members.Contains(userId))
            {
                if (!lobby.Accepting || lobby.Members.Count >= Capacity) return Api.map("state", StateFull);
                lobby.Members.Add(userId);
                lobby.Info["member_count"] = (long)lobby.Members.Count;
            }
            return Api.map("state", StateJoined, "lobby", lobby.Info);
        }
    }
}
