/*
 * Groups two arrays of spring components on one object and passes enable/disable, reset, update
 * and setup calls on to their elements. The caller controls timing: update(dt) steps only the
 * PhysBone.Body array, while enabling, reset and setup reach both arrays. Null arrays are skipped
 * everywhere, and null entries everywhere except in setupManagers. EnabledManager records the last
 * flag passed to SetEmable.
 */
using System;
using UnityEngine;
using SimpleSpring;

namespace SimpleSpring
{
    /// <summary>
    /// NPCやPropに持たせる<see cref="SimpleSpring.Manager"/>を集めたコンポーネントです。
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    public class SpringManagerList
        : MonoBehaviour
    {

        #region Serialize Variable

        /// <summary>
        /// Managers
        /// </summary>
        [SerializeField]
        PhysBone.Body[] managers_;

        /// <summary>
        /// Second serialized array of Manager components. It is toggled, reset and set up along
        /// with managers_, but update does not step it.
        /// </summary>
        [SerializeField]
        Manager[] oldManagers_;

        #endregion

        #region Public Property

        /// <summary>
        /// マネージャー有効フラグ
        /// </summary>
        /// <value>
        /// <c>true</c> if [enabled manager]; otherwise, <c>false</c>.
        /// </value>
        public bool EnabledManager
        {
            get;
            private set;
        } = true;

        #endregion

        #region Public Method


        /// <summary>
        /// Managersを取得します。
        /// </summary>
        public PhysBone.Body[] Managers
        {
            // Returns the serialized array itself, not a copy, so a caller's changes to it alter
            // what this component iterates.
            get { return this.managers_; }
        }

        /// <summary>
        /// 管理しているマネージャーの有効・無効を設定します。
        /// </summary>
        /// <param name="active">true=有効/false=無効</param>
        public void SetEmable(bool active)
        {
            {
                // Each element's enabled flag is set. The early return inside the lambda skips a
                // null entry and ends only that element's iteration, not the loop.
                if(this.managers_ != null && this.managers_.Length > 0)
                {
                    Array.ForEach(this.managers_, i =>
                    {
                        if (i == null) { return; }
                        i.enabled = active;
                    });
                }
            }
            {
                if(this.oldManagers_ != null && this.oldManagers_.Length > 0)
                {
                    Array.ForEach(this.oldManagers_, i =>
                    {
                        if (i == null) { return; }
                        i.enabled = active;
                    });
                }
            }
            // The flag is stored even when both arrays are null or empty, so EnabledManager
            // reflects the request rather than whether any component changed.
            this.EnabledManager = active;

        }

        /// <summary>
        /// すべてのバネのトランスフォームを
        /// 変数に保存されたものに合わせます。
        /// </summary>
        public void reset()
        {
            if (this.managers_ != null && this.managers_.Length > 0)
            {
                Array.ForEach(this.managers_, i =>
                {
                    if (i == null) { return; }
                    i.reset();
                });
            }
            if (this.oldManagers_ != null && this.oldManagers_.Length > 0)
            {
                Array.ForEach(this.oldManagers_, i =>
                {
                    if (i == null) { return; }
                    i.reset();
                });
            }
        }

        /// <summary>
        /// Managerの更新タイミングを掌握し
        /// 任意のタイミングで更新されるようにする
        /// </summary>
        /// <param name="dt">FixedUpdate等で渡す 時間</param>
        public void update(float dt)
        {
            // Only managers_ is stepped here; oldManagers_ receive no update call from this
            // method.
            if (this.managers_ != null && this.managers_.Length > 0)
            {
                Array.ForEach(this.managers_, i => {
                    if (i == null) { return; }
                    i.update(dt);
                });
            }
        }

        /// <summary>
        /// すべてのマネージャーのセットアップを行う
        /// </summary>
        public void setupManagers()
        {
            // Unlike the other loops, entries are not null-checked here, so every slot of a
            // non-null array must hold a component before setupManagers runs.
            if (managers_ != null)
            {
                Array.ForEach(this.managers_, manager =>
                {
                    manager.setup();
                });

            }
            if(oldManagers_ != null)
            {
                Array.ForEach(this.oldManagers_, manager => {
                    manager.setup();
                });
            }
        }

        #endregion
    }
}
