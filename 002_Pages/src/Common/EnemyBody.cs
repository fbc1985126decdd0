/*
 * Looks up an enemy's transforms by name. Two serialized arrays pair names with nodes by index.
 * The first name lookup builds a dictionary keyed by each name's hash code, and later lookups
 * reuse it. The parameterless getCollectNode returns the node array as it is.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using TexClusterForImage;

namespace Common
{
    /// <summary>
    /// 敵の情報。
    /// </summary>
    public sealed class EnemyBody : MonoBehaviourEx
    {
        /// <summary>
        /// 標的ノード。
        /// </summary>
        [SerializeField] private Transform[] enemyCollectNode_ = null;
        /// <summary>
        /// 標的ノードの名前。
        /// </summary>
        [SerializeField] private string[] enemyCollectNodeName_ = null;

        /// <summary>
        /// 集結ポイントノード辞書を結びます。
        /// </summary>
        private Dictionary<int, Transform> nodeDic_ = null;

        /// <summary>
        /// 指定名を持つ集結ノードを返します。
        /// </summary>
        /// <returns></returns>
        public Transform getCollectNode(string name)
        {
            if (this.enemyCollectNode_ == null) { return null; }

            return this.getNode(name);
        }

        /// <summary>
        /// 集結ノードリストを返します。
        /// </summary>
        /// <returns></returns>
        public Transform[] getCollectNode()
        {
            return this.enemyCollectNode_;
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        private bool setup()
        {
            // The dictionary is built once, so changes to either array after the first successful
            // lookup are not picked up.
            if (this.nodeDic_ != null) { return true; }

            if (this.enemyCollectNodeName_ == null || this.enemyCollectNode_ == null) { return false; }

            this.nodeDic_ = new Dictionary<int, Transform>();
            // Pairs are taken only up to the shorter array; three names and two nodes give two
            // entries. Dictionary.Add throws if two names have the same hash code.
            for (int i = 0; i < this.enemyCollectNodeName_.Length && i < this.enemyCollectNode_.Length; i++)
            {
                this.nodeDic_.Add(this.enemyCollectNodeName_[i].GetHashCode(), this.enemyCollectNode_[i]);
            }

            return true;
        }

        /// <summary>
        /// nodeIdを指定する事でnodeを取得出来ます。
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        private Transform getNode(string nodeId)
        {
            if (!this.setup()) { return null; }

            Transform val = null;

            // A name with no entry leaves val null, so the method returns null rather than
            // throwing.
            this.nodeDic_.TryGetValue(nodeId.GetHashCode(), out val);
            return val;
        }
    }
}
