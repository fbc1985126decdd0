// Stand-in for the game's asset host, as far as start-up reads it: the list of the app's own assets (localAssets.json,
// gzipped JSON: file name → size, hash, ver) and the master-data tables it names, packed as the client reads them
// (JsonTablePacker: { table: { row key: { CRC32 of the column name: value } } }). Only the rows and columns start-up and the home page read.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace GameServer
{
    public static partial class Tables
    {
        const string ListName = "localAssets.json";

        // table → row key → column → value
        static readonly Dictionary<string, Dictionary<string, Dictionary<string, object>>> tables_g = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>
        {
            // The tutorial's main and frontier chains: one last step each, which the user's tutorial_progress names (done).
            { "tutorial_progress", new Dictionary<string, Dictionary<string, object>>
                {
                    { Api.MainStep, Api.map("id", Api.MainStep, "stepIndex", 1L, "next", 0L, "sectionId", 0L) },
                    { Api.FrontierStep, Api.map("id", Api.FrontierStep, "stepIndex", 1L, "next", 0L, "sectionId", 0L) },
                } },
            // The page fades (TransitionFade.Trans: into home and each section): no images, black, untiled.
            { "universal_fade", new[] { "Home", "Solo", "Multi", "Festa", "Party", "Hanger", "CharaList", "Gacha", "Config", "Laboratory" }.ToDictionary(t => t,
                t => Api.map("id", t, "mainTexName", "", "ruleTexName", "", "subTexName", "", "ruleStep", 0.0, "mainColor", 0L, "subOffset", new List<object>())) },
            // The sort and filter settings of the home page's category holder and of the windows its menu opens (SortList):
            // the default order; the holder's categories one filter (favourites), as it resets their selection.
            { "sort_scene", new[] { "CHARA", "CHARA_FOLDER", "LWEAPON", "SWEAPON", "EQUIPA", "EQUIPL", "COSTUME", "ACCESSORY", "PRESENT", "SPSKILL" }
                .Select(k => "SORT_SELECT_" + k).Concat(new[] { "SORT_CUBELIST", "SORT_TITLELIST" }).ToDictionary(k => k,
                k => sort(k, k.StartsWith("SORT_SELECT_") ? ids("FAV") : ids())) },
            // Level 1 of the player and multi levels (a fresh account's), the last: no exp to the next.
            { "user_level", new Dictionary<string, Dictionary<string, object>> { { "1", Api.map("id", 1L, "exp", 0L, "follow", 0L, "follower", 0L) } } },
            { "user_multi_level", new Dictionary<string, Dictionary<string, object>> { { "1", Api.map("id", 1L, "exp", 0L) } } },
        };

        // Tables the game scene's start-up opens (and the error messages the account recovery's and the restart's dialogs read) whose missing rows read as the getters' defaults: served with no rows.
        static readonly string[] empty_g = { "universal_tips", "sound_effect", "defines", "system_message", "catalog", "actress", "chara_base",
            "weapon_base", "equipment_base", "armament_default", "accessory_base", "costume_base", "tutorial_flag", "performance_assessment", "music", "analyze_switch_time", "home_stage", "error_message" };

        static List<object> ids(params string[] names) => names.Select(n => (object)(long)StrId.cnv(n)).ToList();

        // A list's sort setting: the default order, the first filter given, no others.
        static Dictionary<string, object> sort(string id, List<object> filter) => Api.map("id", id, "sortKind", ids("DEFAULT"), "filterKind1", filter,
            "filterKind2", ids(), "filterKind3", ids(), "filterKind4", ids());

        /// <summary>A row as the table build writes it: every column the generated accessor reads by a row's hash (empty), then the given values.</summary>
        public static Dictionary<string, object> row<TAccessor>(string id, params object[] kv)
        {
            var row = new Dictionary<string, object>();
            foreach (var m in typeof(TAccessor).GetMethods().Where(m => m.Name.StartsWith("get") && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(uint) })))
            {
                var t = m.ReturnType;
                row[char.ToLowerInvariant(m.Name[3]) + m.Name.Substring(4)] = t == typeof(string) ? "" : t == typeof(bool) ? false : t.IsGenericType || t.IsArray ? new List<object>() : (object)0L;
            }
            row["id"] = id;
            for (int i = 0; i < kv.Length; i += 2) row[(string)kv[i]] = kv[i + 1];
            return row;
        }

        static Tables()
        {
            foreach (var t in empty_g) tables_g[t] = new Dictionary<string, Dictionary<string, object>>();
            addAccount();
            addBattle();
            addStory();
            addEnemy();
            addFight();
            addLab();
            addHoldings();
            addGacha();
            Multi.addTables();
            Festa.addTables();
            Quiz.addTables();
            Event.addTables();
            Frontier.addTables();
            addHome();
            addReview();
            addTutorial();
        }

        /// <summary>The file at that asset path (its last part names it), or null (Assets.cs serves the bundles).</summary>
        public static byte[] File(string path)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (name == ListName)
            {
                var list = tables_g.Keys.ToDictionary(t => t + ".json", t => (object)new Dictionary<string, object> { { "size", (long)pack(t).Length }, { "hash", 0L }, { "ver", 1L } });
                using (var ms = new MemoryStream())
                {
                    using (var gz = new GZipStream(ms, CompressionLevel.Optimal)) { var b = Encoding.UTF8.GetBytes(Body.WriteJson(list)); gz.Write(b, 0, b.Length); }
                    return ms.ToArray();
                }
            }
            var table = name.EndsWith(".json") ? name.Substring(0, name.Length - 5) : null;
            return table != null && tables_g.ContainsKey(table) ? pack(table) : null;
        }

        static byte[] pack(string table)
        {
            // Each column under its name's hash and its name (the settings' getters read "value" by name).
            var rows = tables_g[table].ToDictionary(r => r.Key, r => (object)r.Value.SelectMany(c => new[] { (object)PMath.CRC32.compute(c.Key), c.Key }.Select(k => (k, c.Value)))
                .ToDictionary(kv => kv.Item1, kv => kv.Item2));
            return new JsonTablePacker().Pack(new Dictionary<string, object> { { table, rows } });
        }
    }
}
