// Stand-in for the game server's record of one account: its keys and every part of it the server keeps (its party, holdings,
// profile and progress), each answer reading the asking account's (Api.Answer finds it by the request's token). Every field
// here is kept in GameServer.json with the users (Start.cs) from one run to the next; a part an endpoint adds goes here.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class User
    {
        public string Token = string.Empty;
        public string Uh = string.Empty;
        public long UserId;
        public long LoginId;
        public string SessionId;
        // The account's transfer number and password (account/migrate), printed when the account is made.
        public long MigrationNumber;
        public string Password;
        // The account's code, which the player reads and copies (ten digits; the profile's user_code).
        public long UserCode;

        /// <summary>The account's party as the quest starts hand it over (slot, -1 for a character in no slot; unit, weapons, equipments): its units are the account's
        /// characters; account create gives the starter (the tutorial's first battle takes party 0 before any gacha), tests give units.</summary>
        public List<Dictionary<string, object>> Party = new List<Dictionary<string, object>>();

        /// <summary>The unit the account last put in its favourite or rental party 0 (party/modify), by party type; unset, the party's first.</summary>
        public Dictionary<string, string> PartyFirst = new Dictionary<string, string>();

        /// <summary>The account's weapons and equipment that no character wears (user/get_property sends them with the characters').</summary>
        public List<object> SpareWeapons = new List<object>();
        public List<object> SpareEquipments = new List<object>();

        /// <summary>The account's items (item id → amount; two cubes and three presents from its start, Home.cs), its gold and free gems, its memocas.</summary>
        public Dictionary<string, long> Items = new Dictionary<string, long> { { Home.Cube, 2L }, { Home.Present, 3L } };
        public Dictionary<string, long> Resource = new Dictionary<string, long> { { "gem", 0L }, { "gold", 0L } };
        public Dictionary<string, long> Memocas = new Dictionary<string, long>();

        /// <summary>The gems the account has spent on the gacha.</summary>
        public long GachaGem;

        /// <summary>The character scenarios the account has read (scenario/end_scenario marks them).</summary>
        public HashSet<string> ReadScenarios = new HashSet<string>();

        /// <summary>The story sections as the account holds them (get_sections answers them): the story's (Story.cs), the event's and the multi ones, as plain maps; a test may give more.</summary>
        public List<object> Sections = Api.NewSections();

        /// <summary>The frontier hexes the account has cleared on its map, and its map (its index among the frontier's maps, Frontier.cs).</summary>
        public HashSet<long> FrontierCleared = new HashSet<long>();
        public int FrontierMap;

        /// <summary>The account's tutorial main step (Tutorial.cs); unset, the end (Api.MainStep).</summary>
        public string MainStep;

        /// <summary>The profile's name, comment and title the account set (user/set_*), over its first ones.</summary>
        public Dictionary<string, object> Profile = new Dictionary<string, object>();

        // The home's part (Home.cs): the costumes and titles held, the love points by actress, the inbox (one mail, a present,
        // until it is received), the missions whose reward is received, the analyses ordered, the follow of the other user, the
        // analyze slot's ready time, the bingo cells received.
        public List<object> Costumes = new List<object> { "costume_001_b_001", Home.Costume2, Home.Costume3 };
        public List<object> Titles = new List<object>();
        public Dictionary<string, long> LovePoints = new Dictionary<string, long>();
        public List<Dictionary<string, object>> Mails = new List<Dictionary<string, object>>
        {
            Api.map("number", 1L, "catalog_id", Home.Present, "amount", 1L, "category", "item", "reason", "gift", "created_at", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds()),
        };
        public HashSet<string> ReceivedMissions = new HashSet<string>();
        public long Analyzed;
        public bool Following;
        public long ReadyAt;
        public HashSet<long> BingoReceived = new HashSet<long>();

        /// <summary>Whether the account has read the festival's episode, and its festival points (Festa.cs).</summary>
        public bool FestaRead;
        public long FestaPoint;

        /// <summary>The birthday the account gave the room's chat (year-month), or null.</summary>
        public string Birthday;
    }
}
