/*
 * Shared state for scenario characters: an active flag and node ID that subclasses set, and a
 * public load handle their teardown methods dispose.
 */
using System;

using UnityEngine;

using PMath;

namespace Scenario.Character
{
    public class Base
    {
        public bool IsActive { get; protected set; }

        /// <summary>
        /// ノードID
        /// </summary>
        /// <returns></returns>
        public UInt32 NodeId { get; protected set; }

        /// <summary>
        /// 読み込み破棄用
        /// </summary>
        public IDisposable dispose;
    }
}
