/*
 * Runs GameTableStartup.setupAsync over frames and checks that the start tables end up as loaded
 * singletons, including one written equipment_base row read back. drop and dropStartTables dispose
 * and clear these singletons before and after the test. The test therefore loads fresh files and
 * leaves no tables behind.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tables
{
    // The game scene's start-up load of the master tables, one table a frame.
    [Collection("EngineLoop")]
    public class GameTableStartupTests
    {
        // Drops a table singleton and lets go of its cached file, so later tests load their own.
        internal static void drop<T>() where T : class
        {
            (Singleton<T>.InstanceOrNull as System.IDisposable)?.Dispose();
            // Dispose runs first where the singleton is disposable; for a table never loaded, the
            // ?. skips it. clear then drops the instance.
            Singleton<T>.clear();
        }

        internal static void dropStartTables()
        {
            drop<DefinesTableAccessor>();
            drop<MessageTableAccessor>();
            drop<CatalogTableAccessor>();
            drop<ActressTableAccessor>();
            drop<Chara_BaseTableAccessor>();
            drop<Weapon_BaseTableAccessor>();
            drop<Equipment_BaseTableAccessor>();
            drop<Armament_DefaultTableAccessor>();
            drop<Accessory_BaseTableAccessor>();
            drop<Costume_BaseTableAccessor>();
        }

        [Fact]
        public void SetupLoadsTheStartTablesOverFrames()
        {
            EngineLoop.Reset();
            dropStartTables();
            TableTests.writeTable("equipment_base", new Dictionary<string, Dictionary<string, object>> {
                { "equ_b", new Dictionary<string, object> { { "id", "equ_b" }, { "category", 1 }, { "cost", 4 } } },
            });

            int ends = 0;
            bool done = false;
            // ends counts the values setupAsync emits, and done records completion; the test
            // expects one value, then completion.
            new GameTableStartup().setupAsync().Subscribe(_ => ends++, () => done = true);
            EngineLoop.Frame();
            // After one frame the load is still running, because the tables come in over several
            // frames.
            Assert.False(done);
            // Set-up is given up to 60 frames to finish.
            Assert.True(EngineLoop.RunUntil(() => done, 60));
            Assert.Equal(1, ends);

            var equ = Singleton<Equipment_BaseTableAccessor>.InstanceOrNull;
            Assert.NotNull(equ);
            // category 1 reads back as Category.Arm, and the cost column as 4.
            Assert.Equal(Equipment_BaseTableAccessor.Category.Arm, equ.get(StrId.cnv("equ_b")).category);
            Assert.Equal(4, equ.getCost(StrId.cnv("equ_b")));
            Assert.NotNull(Singleton<DefinesTableAccessor>.InstanceOrNull);

            dropStartTables();
        }
    }
}
