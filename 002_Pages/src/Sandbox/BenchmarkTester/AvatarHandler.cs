/*
 * Holds an Avatar under this GameObject and drives its motion from the serialized tgtMotId_, which
 * is rounded to pick an entry of motStocks_. attach and detach move the avatar into and out of the
 * hierarchy, and lateUpdate changes motion only when the chosen index changes.
 */
using UnityEngine;







namespace Sandbox.BenchmarkTester
{
	using UnityObject = UnityEngine.Object;

    namespace Movie
    {
        using UnityEngine;
using System;

using Container;
using Diagnostics;
using Linerplate;

/// アバター保持クラス
public sealed class AvatarHandler : MonoBehaviourEx
{
    // アバターモーションデータ
    [Serializable]
    class MotionStock
    {
        public string name; // モーション名
        public float beginT;// モーション開始フレーム数
        public float speed = 1f;// モーション再生速度
    }

    // 本体
    Avatar        body_;
    [SerializeField]
    MotionStock[] motStocks_;
    [SerializeField]
    float         tgtMotId_;
    [SerializeField]
    float         motFadeLen_;
    int           curMotId_;


    /// 接続
    public void attach(Avatar body)
    {
        body_ = body;
        body_.Transform.SetParent(transform, false);
        body_.Transform.localPosition = UnityEngine.Vector3.zero;
        body_.Transform.localRotation = UnityEngine.Quaternion.identity;
        // Forces the next lateUpdate to start a motion.
        curMotId_ = -1;
    }

    /// 切り離し
    public Avatar detach()
    {
        var ret = body_;
        body_   = null;
        ret.Transform.SetParent(null, false);
        return ret;
    }

    /// 更新
    public void lateUpdate()
    {
        // Rounds to nearest: 1.6 gives 2 and 1.4 gives 1; the result must index into motStocks_.
        int     motId = (int)(tgtMotId_ + 0.5);
        if (motId != curMotId_)
        {
            var stock = motStocks_[motId];
            // The first motion after attach plays without a fade because curMotId_ is -1; later
            // changes cross-fade over motFadeLen_.
            body_.setMotion(
                stock.name, 
                curMotId_==-1?0:motFadeLen_, 
                stock.beginT,
                stock.speed
                );
            curMotId_ = motId;
        }
    
        body_.update();
    }
}
    }
}
