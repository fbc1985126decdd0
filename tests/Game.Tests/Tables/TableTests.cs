/*
 * Exercises the master data readers. writeTable packs rows the way the table build does and writes
 * them where TableAccessor reads, and other test classes use it to put their own tables in place.
 * Each test reads the rows back through a generated accessor, a JSON accessor or a
 * ScriptableObject table. File accessors are disposable and sit in using blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests.Tables
{
    // Master data: MessagePack table files read through the generated accessors, the baked
    // ScriptableObject tables, and the rules under them (CRC32 column keys, JsonTablePacker).
    [Collection("EngineLoop")]
    public class TableTests
    {
        // A table file as the table build writes it: { tableName: { rowKey: { CRC32(column): value } } }.
        internal static void writeTable(string tableName, Dictionary<string, Dictionary<string, object>> rows)
        {
            // Row keys stay strings while column keys become StrId hashes; the outer dictionary
            // makes a file holding one named table.
            var table = new Dictionary<object, object>();
            foreach (var row in rows)
            {
                table[row.Key] = row.Value.ToDictionary(c => (object)StrId.cnv(c.Key), c => c.Value);
            }
            var bytes = new JsonTablePacker().Pack(new Dictionary<object, object> { { tableName, table } });
            File.WriteAllBytes(TableAccessor.getFilePath(tableName + ".json"), bytes);
        }

        [Fact]
        public void GeneratedAccessorReadsRowsByKeyAndHash()
        {
            writeTable("achievement_mission", new Dictionary<string, Dictionary<string, object>>
            {
                { "mission_01", new Dictionary<string, object> {
                    { "id", "mission_01" }, { "category", 3 }, { "gem", 250 },
                    { "rewardCatalogIds", new List<object> { "item_a", "item_b" } },
                    { "rewardAmounts", new List<object> { 1, 70000 } },
                } },
            });

            using (var tbl = new Achievement_MissionTableAccessor())
            {
                Assert.Equal(1, tbl.Count);
                // A row can be looked up by its key string or by its StrId hash; both find
                // mission_01.
                Assert.Equal("mission_01", tbl.getId("mission_01"));
                Assert.Equal(3, tbl.getCategory("mission_01"));
                Assert.Equal(250, tbl.getGem(StrId.cnv("mission_01")));
                // List columns come back as list types: toArray for strings, and ToArray and
                // contains for numbers.
                Assert.Equal(new[] { "item_a", "item_b" }, tbl.getRewardCatalogIds("mission_01").toArray());
                var amounts = tbl.getRewardAmounts(StrId.cnv("mission_01"));
                // rewardAmounts are read as uints, so 70000 is checked as 70000u.
                Assert.Equal(new uint[] { 1, 70000 }, amounts.ToArray());
                Assert.True(amounts.contains(70000u));

                // A missing row gives each getter's default.
                Assert.Equal(string.Empty, tbl.getId("mission_99"));
                Assert.Equal(0, tbl.getCategory("mission_99"));
                // For a list column, that default is null, not an empty list.
                Assert.Null(tbl.getRewardCatalogIds(StrId.cnv("mission_99")));
            }
        }

        [Fact]
        public void ColumnsReadWithAnIntLiteralFindTheirHashKey()
        {
            // The enemy accessor reads columns whose hash is below 2^31 with an int literal (baseId) and the others
            // with a uint one (id).
            writeTable("enemyparameter", new Dictionary<string, Dictionary<string, object>>
            {
                { "enm_a", new Dictionary<string, object> { { "id", "enm_a" }, { "baseId", "enm_base" } } },
            });
            // Checks the precondition the test relies on: baseId's hash fits in an int.
            Assert.True(StrId.cnv("baseId") <= int.MaxValue);
            using (var tbl = new EnemyparameterTableAccessor())
            {
                Assert.Equal("enm_a", tbl.getId("enm_a"));
                Assert.Equal("enm_base", tbl.getBaseId("enm_a"));
            }
        }

        [Fact]
        public void JsonTableReadsRowsByNameColumns()
        {
            // The JSON accessors read the same packed files with the columns under their names.
            var rows = new Dictionary<string, object> { { "MSG_OK", new Dictionary<string, object> { { "id", "MSG_OK" }, { "jp", "はい" } } } };
            // Unlike writeTable, columns keep their names here; the table is packed under
            // "json_msg", which is the name passed to the accessor.
            File.WriteAllBytes(TableAccessor.getFilePath("json_msg.json"), new JsonTablePacker().Pack(new Dictionary<string, object> { { "json_msg", rows } }));

            using (var tbl = new JsonTable.JSON_MessageTableAccessorBase("json_msg"))
            {
                Assert.Equal("はい", tbl.getJp("MSG_OK"));
                Assert.Equal("MSG_OK", tbl.getId(StrId.cnv("MSG_OK")));
                Assert.True(tbl.containsKeyHash(StrId.cnv("MSG_OK")));
                Assert.Equal(string.Empty, tbl.getJp("MSG_NG"));
            }
        }

        [Fact]
        public void MissingTableFileLeavesTheAccessorEmpty()
        {
            // Without the file, the accessor loads with no rows instead of failing.
            File.Delete(TableAccessor.getFilePath("banner.json"));
            using (var tbl = new BannerTableAccessor())
            {
                Assert.Equal(0, tbl.Count);
                Assert.Equal(string.Empty, tbl.getId("any"));
            }
        }

        [Fact]
        public void ScriptableTableFindsRowsByIdHash()
        {
            // The asset holds the strings in one buffer; rows point into it by offset and length.
            var type = typeof(Weapon_SkillsTable);
            // Data and data_ are not public, so reflection builds and fills them.
            var dataType = type.GetNestedType("Data", BindingFlags.NonPublic);
            var data = Array.CreateInstance(dataType, 1);
            object row = Activator.CreateInstance(dataType);
            // id points at the buffer's first 5 characters, "wskl1".
            dataType.GetField("id").SetValue(row, new ScriptableTableBase.StringType { offset = 0, len = 5 });
            var ids = new ScriptableTableBase.StringArray();
            // catalogIds points at offsets 5 and 8, 3 characters each: "c01" and "c02".
            ids.values = new[] { new ScriptableTableBase.StringType { offset = 5, len = 3 }, new ScriptableTableBase.StringType { offset = 8, len = 3 } };
            dataType.GetField("catalogIds").SetValue(row, ids);
            data.SetValue(row, 0);

            var asset = UnityEngine.ScriptableObject.CreateInstance<Weapon_SkillsTable>();
            type.GetField("data_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(asset, data);
            // strBuffer_ is declared on ScriptableTableBase, so it is looked up on that type.
            typeof(ScriptableTableBase).GetField("strBuffer_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(asset, "wskl1c01c02");
            var tbl = asset;
            type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tbl, null);   // as Unity does when the asset loads

            Assert.Equal(new[] { "wskl1" }, tbl.Keys);
            Assert.Equal("wskl1", tbl.getId(StrId.cnv("wskl1")));
            Assert.Equal(new[] { "c01", "c02" }, tbl.getCatalogIds(StrId.cnv("wskl1")).toArray());
            // An id with no row gives null here, unlike the empty string the file accessors give.
            Assert.Null(tbl.getId(StrId.cnv("other")));
        }

        [Fact]
        public void ColumnKeysAreCrc32OfTheName()
        {
            // The generated getters read the "id" and "jp" columns under these keys.
            Assert.Equal(3208210256u, StrId.cnv("id"));
            Assert.Equal(2395922670u, PMath.CRC32.compute("jp"));
            // cnv takes a name or a uint; both calls here are expected to give 0.
            Assert.Equal(0u, StrId.cnv("none"));
            Assert.Equal(0u, StrId.cnv(PMath.CRC32.compute("none", uint.MaxValue)));
        }
    }
}
