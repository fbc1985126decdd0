/*
 * Builds a task list holder by hand, feeds it arbeit progress records whose tasks differ only in
 * status, and checks which row the holder selects and lets be edited. The constructor resets the
 * engine loop and registers the tables the rows read. makeHolder wires a row prefab's private
 * fields through reflection, and progress turns a list of statuses into a ProgressData. The test
 * calls setup once and then reset for each progress, since reset rebuilds the rows from the
 * progress it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Arbeit.Window.SubPages.TaskList.TaskHolder;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Common
{
    // Common.Arbeit's task list: on a new progress, the first task still to start (Ready) is the one selected
    // and edited; with none, the last ongoing task is.
    [Collection("Engine")]
    public class ArbeitTaskListTests : TablesTest
    {
        public ArbeitTaskListTests()
        {
            // Each test starts from a fresh engine loop and config, with empty message and combo
            // tables and a single task row.
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            table("system_message", new Dictionary<object, object>());
            table("arbeit_combo", new Dictionary<object, object>());
            // One task row, its columns under numeric keys; every task that progress builds points
            // at it through the id task_a.
            var task = new Dictionary<object, object> {
                { 1579384326u, "TSK_NAME" }, { 1704208859u, "" }, { 536609333u, 1L }, { 4168511562u, new List<object>() },
                { 3168225973u, 10L }, { 4062260444u, 20L }, { 3753219555u, 0L }, { 2830280053u, 0L },
            };
            table("arbeit_task", new Dictionary<object, object> { { "task_a", task } });
            // Registered only after the three tables above are filled.
            reads<MessageTableAccessor>();
            reads<Arbeit_ComboTableAccessor>();
            reads<Arbeit_TaskTableAccessor>();
        }



        /// <summary>
        /// Creates an instance of a non-public type nested in Elem, allowing its non-public
        /// constructor, and then sets each named field on it. makeHolder needs this for the icon
        /// overlay, whose type the test cannot name.
        /// </summary>
        static object nested(string name, params (string field, object value)[] fields)
        {
            var o = Activator.CreateInstance(typeof(Elem).GetNestedType(name, System.Reflection.BindingFlags.NonPublic), true);
            foreach (var f in fields) set(o, f.field, f.value);
            return o;
        }

        static ScrollHolder makeHolder()
        {
            // The row prefab gets a fixed 300 by 100 size, and each private field the row reads is
            // set to a child made for it.
            var prefab = new GameObject("task", typeof(RectTransform)).AddComponent<Elem>();
            prefab.rectTransform.sizeDelta = new Vector2(300f, 100f);
            set(prefab, "nameLbl_", child<global::UI.UITextEx>(prefab, "name"));
            set(prefab, "remainLbl_", child<global::UI.UITextEx>(prefab, "remain"));
            set(prefab, "animRoot_", child<RectTransform>(prefab, "anim"));
            set(prefab, "taskIconOv_", nested("TaskIconOverlay", ("aptImg_", child<global::UI.UIImageEx>(prefab, "apt")), ("atrImg_", child<global::UI.UIImageEx>(prefab, "atr")),
                ("aptSprites_", new Sprite[1]), ("atrSprites_", new Sprite[1])));
            set(prefab, "charaIcons_", Array.CreateInstance(typeof(Elem).GetNestedType("CharaIconPack", System.Reflection.BindingFlags.NonPublic), 0));
            set(prefab, "stateRoot_", Enumerable.Range(0, 3).Select(i => child<RectTransform>(prefab, "state" + i).gameObject).ToArray());
            // The combo view is a child of the row and has its own counter child; both are wired
            // before the prefab takes the view.
            var combos = child<global::Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView.Root>(prefab, "combos");
            var counter = child<global::Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView.Counter>(combos, "count");
            set(counter, "countLbl_", counter.gameObject.AddComponent<global::UI.UITextEx>());
            set(combos, "comboCount_", counter);
            set(prefab, "comboView_", combos);
            // All three result root arrays are set, but empty.
            var result = child<ResultView>(prefab, "result");
            foreach (var f in new[] { "result0Roots_", "result1Roots_", "result2Roots_" }) set(result, f, new GameObject[0]);
            set(prefab, "resultView_", result);

            // The holder only takes the wired prefab here; setup still has to run before any rows
            // are made.
            return holder<ScrollHolder>(h => {
                set(h, "elementPrefab_", prefab);
            });
        }

        /// <summary>
        /// Builds one task per status given, all on task_a, with task_work_id 1, 2, 3 in order. For
        /// example, progress(Finished, Ready, Ready) yields work ids 1, 2, 3 with status codes 2,
        /// 0, 0, so the row index matches the position of the status.
        /// </summary>
        static global::UserData.ArbeitData.ProgressData progress(params long[] statuses)
        {
            var data = new global::UserData.ArbeitData.ProgressData();
            data.update(new global::WebApi.Decoder.CommonArbeitProgressType(new Dictionary<string, object> {
                { "status_code", 1L }, { "arbeit_project_id", "prj" }, { "interim_inspection_status_code", 0L }, { "last_inspection_status_code", 0L },
                { "pooled_unit_ids", new List<object>() },
                { "tasks", statuses.Select((s, i) => (object)new Dictionary<string, object> {
                    { "arbeit_task_id", "task_a" }, { "task_work_id", (long)i + 1 }, { "assigned_unit_ids", new List<object>() },
                    { "status_code", s }, { "result_code", 0L }, { "score", 0L }, { "task_ready_at", 1000L } }).ToList() },
            }));
            return data;
        }

        /// <summary>
        /// The status codes as they go into each task's status_code.
        /// </summary>
        const long Ready = 0, Ongoing = 1, Finished = 2;

        [Fact]
        public void TheFirstTaskToStartIsSelectedElseTheLastOngoingOne()
        {
            var holder = makeHolder();
            // No-op callbacks and no texture manager: the test only reads selection state.
            holder.setup(null, _ => { }, _ => { }, _ => { });

            // Finished, Ready, Ready: the first Ready task, at index 1, is both selected and
            // editable, and the second Ready task, at index 2, is neither.
            holder.reset(progress(Finished, Ready, Ready));
            var tasks = holder.Elements.ToArray();
            Assert.Same(tasks[1], holder.Selected);
            Assert.Equal(new[] { false, true, false }, tasks.Select(t => t.isEditable));
            Assert.Equal(new[] { false, true, false }, tasks.Select(t => t.isSelected));

            // Ongoing, Ongoing, Finished: no task is Ready, so the last Ongoing task, at index 1,
            // is selected and editable, while the Finished task is not.
            holder.reset(progress(Ongoing, Ongoing, Finished));
            tasks = holder.Elements.ToArray();
            Assert.Same(tasks[1], holder.Selected);
            Assert.Equal(new[] { false, true, false }, tasks.Select(t => t.isEditable));
            // One frame runs on the rebuilt rows after the last reset.
            EngineLoop.Frame();
        }
    }
}
