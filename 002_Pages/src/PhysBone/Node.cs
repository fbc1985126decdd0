/*
 * Inspector settings for one visual-bone node: an optional left neighbour, physics influence rate,
 * velocity half-life and gravity scale, each kept within its Range in the Inspector; a Collision
 * component is required on the same object.
 */
using UnityEngine;
using PhysBone.Data;
using PhysBone.Collider;



namespace PhysBone
{
    /**
     * @brief ビジュアルボーンの計算上のノードを表わすクラス
     * 
     * ビジュアルボーンの計算上のノードを表わすクラス。
     * Inspectorで設定値を保持する。
     */
    [RequireComponent(typeof(PhysBone.Collider.Collision))]
    public class Node : MonoBehaviourEx
    {
        [Tooltip("左側に接続するノード")]
        [SerializeField]
        Node leftNode_ = null;

        [Range(0.0f, 1.0f), Tooltip("物理影響率：0のとき固定ノード、1のとき完全な物理挙動")]
        public float physRate = 1;

        [Range(0.001f, 10), Tooltip("速度半減期：空気抵抗による減速の程度を表わす。0≃x のとき空気抵抗最大、0<<x のとき空気抵抗なし")]
        public float vHL = 0.5f;

        [Range(-10f, 10f), Tooltip("重力影響度：1のとき通常の重力がかかり、0のとき無重力")]
        public float gRate = 1;

        public Node LeftNode { get { return leftNode_; } }
    }
}
