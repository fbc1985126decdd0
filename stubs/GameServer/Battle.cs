// Stand-in for the game server's quest battle endpoints: a solo stage starts with a new game id and the user's party
// (the units the server holds for the account) and no drops planned.
using System.Collections.Generic;

namespace GameServer
{
    static class Battle
    {
        /// <summary>
        /// The result for a battle's path, or null when the path is not a battle's.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, List<Dictionary<string, object>> party)
        {
            switch (path)
            {
                case "api/v2/singlequest/start_stage":
                    return Api.map("status", 0L, "detail", Api.map("game_id", System.Guid.NewGuid().ToString("N"), "quest_type", param["quest_type"],
                        "section_id", param["section_id"], "level", param["level"], "party_number", param["party_number"], "support_type", 2L,
                        "party", party.ConvertAll(u => (object)u), "drop_plan", new List<object>(), "modified_sections", new List<object>()));
                default:
                    return null;
            }
        }
    }
}
