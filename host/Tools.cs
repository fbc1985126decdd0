// The host's part for the tools, which their users open in the editor where the game loads none of them: a start from
// a named scene (--scene NAME) and a development build's version (--dev, the device's version answer, for which Game
// and the script viewer add the exception window). The scenes beside the program's: battleTest (the game scene's
// objects; its Game's debug start data names the stand-in's story stage, and once the home page is up the host starts
// the debug battle as the quest top's debug page did, which the tree lacks), aliceScriptViewer (the initializer,
// Foreground and the viewer with its debug player; the script bundle it lists, which nothing loads, is put in the asset
// cache naming the host's plain scripts), game2 (the game scene's objects, a name Login may load) and restart (the login
// scene's: a guess, the tree holds no more of it than that Login falls back to it); any other name of a game class gives
// a scene of that name whose root object carries the class, as a sandbox scene's does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UniRx;
using QuestType = Pages.Frame.QuestTop.QuestType;

namespace Host
{
    public static class Tools
    {
        public static string Scene = "login", Version = "1.0.0";

        /// <summary>Takes --scene NAME and --dev from the command line; gives back the rest.</summary>
        public static string[] Take(string[] args)
        {
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene") Scene = args[++i];
                else if (args[i] == "--dev") Version = "1.0.0.dev1";
                else rest.Add(args[i]);
            }
            return rest.ToArray();
        }

        /// <summary>Adds the tools' scenes to the program's and registers each under its name; the named start scene, if it
        /// names a game class rather than a scene, as a scene whose root carries it.</summary>
        public static void Register(Dictionary<string, string[][]> scenes, string start)
        {
            scenes["battleTest"] = scenes["game2"] = scenes["game"];
            scenes["restart"] = scenes["login"];
            scenes["aliceScriptViewer"] = new[] { new[] { "GameInitializer" }, new[] { "Foreground" }, new[] { "AliceScriptViewer", "Scenario.AliceScriptViewer", "Scenario.ScenarioPlayerDebug" } };
            if (!scenes.ContainsKey(start)) scenes[start] = new[] { new[] { "GameInitializer" }, new[] { start.Split('.').Last(), start } };
            var game = typeof(Configs).Assembly;
            foreach (var scene in scenes)
            {
                var prefabs = Program.Prefabs(game, scene.Value);
                UnityEngine.SceneManagement.SceneManager.RegisterScene(scene.Key, () =>
                {
                    foreach (var prefab in prefabs) UnityEngine.Object.Instantiate(prefab).name = prefab.name;
                });
            }
        }

        /// <summary>The host's start of the named tool scene: the battle test's debug battle once its home page is up (on the
        /// stand-in's story stage, with the account's party as the server holds it), the viewer's script bundle.</summary>
        public static void Start(string scene, GameServer.Server server)
        {
            if (scene == "aliceScriptViewer")
                ScriptBundle(Path.Combine(Environment.GetEnvironmentVariable("UNITY_DATA_DIR"), "scriptAssets.unity3d"),
                    GameServer.Tables.StoryScript, GameServer.Tables.BeforeBattleScript, GameServer.Tables.AreaScript);
            if (scene != "battleTest") return;
            // The scene signs in no account unless the data folder holds one: the guest (the account of a request with no token) holds the starter.
            server.Guest.Party.Add(GameServer.Server.Starter());
            Action start = null;
            EngineLoop.Updated += start = () =>
            {
                if (UnityEngine.Object.FindObjectOfType<Pages.Frame.HomeTopPage>() == null) return;
                EngineLoop.Updated -= start;
                global::Game.Instance.DStartData.stageCode = "st_host";
                DebugBattle((server.Account(Configs.UserId) ?? server.Guest).Party[0]);
            };
        }

        /// <summary>The script viewer's bundle (scriptAssets.unity3d) at the given file, naming the scripts given, in the asset cache.</summary>
        public static void ScriptBundle(string file, params string[] names)
        {
            File.WriteAllBytes(file, new byte[0]);
            AssetBundle.ProvideNames(Path.GetFileName(file), names.Select(n => n.Contains('.') ? "assets/scriptassets/" + n : "assets/scriptassets/" + n + ".bytes").ToArray());
            ServiceLocator<IO.AssetCache>.Instance.loadAsync("", file, AssetBundle.LoadFromFile(file)).Subscribe();
        }

        /// <summary>What the quest top's debug page did: a debug battle from Game's debug start data with the given party
        /// member (slot, unit, weapons, equipments, as the server hands a party over), started as the pages start a battle.</summary>
        public static void DebugBattle(Dictionary<string, object> member)
        {
            var d = global::Game.Instance.DStartData;
            var questType = QuestType.getFromIndex((long)d.questType);
            var setting = new DebugBattleStartSetting(false, true, questType.Index, GameServer.Story.BattleSection, 1, d.PartyIndex, null, null, d.stageCode, d.areaNo,
                new UserData.Unit[4], d.zakoLevel, d.bossLevel, d.zakoRound, d.bossRound, null, null, GameServer.Story.Chapter, GameServer.Story.BattleSection, questType.StgTbl);
            setting.isDebugMode = true;
            List<T> list<T>(string key, Func<object, T> make) => ((List<object>)member[key]).Select(make).ToList();
            setting.updateBattleStartSettingParty(new[] { new KeyValuePair<int, BattleStartSetting.UnitMakeData>(0, new BattleStartSetting.UnitMakeData(new WebApi.Decoder.CommonUnitV2Type(member["unit"]),
                list("weapons", w => new WebApi.Decoder.CommonWeaponV2Type(w)), list("equipments", e => new WebApi.Decoder.CommonEquipmentV2Type(e)))) }, null);
            UserStatus.Instance.battleSetting = setting;
            global::Game.Instance.createBattle();
        }
    }
}
