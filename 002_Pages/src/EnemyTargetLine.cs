/*
 * Draws a curved line from a unit to its current lock target with a LineRenderer that Start
 * creates. Each Update checks that the lock target matches the chosen target type. It then grows
 * the visible part of a quadratic Bezier curve by 0.05 per frame and moves the curve's control
 * point with a damped spring, so target motion makes the line wobble. setup must supply the unit
 * before Update runs with a target type other than None. In one-shot mode the fully drawn line
 * fades over one second, then stays hidden until the target changes or is lost.
 */
using UnityEngine;

/// <summary>
/// 敵->ターゲットにふわふわした線を引く.
/// </summary>
public class EnemyTargetLine : MonoBehaviourEx
{
    public enum TargetType
    {
        None,
        Player,
        Defense,
    }

    /// <summary>
    /// Null until Start; Update and resetOneShot check it before use.
    /// </summary>
    LineRenderer targetLineRenderer_ = null;
    Color startColor_ = new Color(0.0f, 0.0f, 0.8f, 0.9f);
    Color endColor_ = new Color(0.5f, 0.5f, 1.0f, 0.1f);

    UnitBase unitBase_;
    /// <summary>
    /// Fraction of the curve drawn so far, from 0 to 1.
    /// </summary>
    float connectingRatio_;
    TargetType targetType_;
    TargetBase lastTarget_;
    bool isOneShot_;
    const float ONE_SHOT_TIME = 1f;
    /// <summary>
    /// Fade time left in one-shot mode; reaching 0 marks the line as spent for the current target.
    /// </summary>
    float oneShotTime_;
    bool isUsed_;
    /// <summary>
    /// Spring state: lastControlPoint_ is the lagging control point and controlPointPower_ is its
    /// velocity.
    /// </summary>
    Vector3 lastControlPoint_;
    Vector3 controlPointPower_;

    void Start()
    {
        targetLineRenderer_ = gameObject.AddComponent<LineRenderer>();
        if (null == targetLineRenderer_)
        {
            return;
        }
        targetLineRenderer_.enabled = false;
        targetLineRenderer_.startColor = startColor_;
        targetLineRenderer_.endColor = endColor_;
        targetLineRenderer_.endWidth = targetLineRenderer_.startWidth = 0.2f;
        //加算合成
        var shader = SceneResources.findShader("Alice/FX_Standard");
        var mat = new Material(shader);
        mat.name = "TargetLine";
        // The cache can return an existing shared material instead of the new one, so the blend
        // settings below go to whichever instance comes back.
        mat = Battle.Instance.CachedSharedMaterials.getOrNewCachedMaterial(shader, mat);
        mat.SetFloat("_BlendSrc", 3);
        mat.SetFloat("_BlendDst", 1);
        mat.SetFloat("_BlendOp", 0);
        var renderer = GetComponent<Renderer>();
        renderer.sharedMaterial = mat;
        renderer.sharedMaterials[0] = mat;
    }

    public void setup(UnitBase unitBase)
    {
        unitBase_ = unitBase;
    }

    /// <summary>
    /// 線の引かれる対象を設定する.
    /// </summary>
    public void setTargetType(TargetType targetType)
    {
        targetType_ = targetType;
    }

    /// <summary>
    /// 線を「引ききって」から、一度だけ消す
    /// </summary>
    public void setOneShot(bool isOneShot)
    {
        isOneShot_ = isOneShot;
        resetOneShot();
    }

    /// <summary>
    /// Forgets the last target so the next Update treats the lock target as new, restores the full
    /// fade time and undoes any fade on the colors.
    /// </summary>
    void resetOneShot()
    {
        lastTarget_ = null;
        oneShotTime_ = ONE_SHOT_TIME;
        if (null == targetLineRenderer_)
        {
            return;
        }
        targetLineRenderer_.startColor = startColor_;
        targetLineRenderer_.endColor = endColor_;
    }

    //更新
    void Update()
    {
        if (null == targetLineRenderer_)
        {
            return;
        }
        if (targetType_ == TargetType.None)
        {
            targetLineRenderer_.enabled = false;
            return;
        }
        // When LockCtrl is null, the null-conditional yields no target and the line is hidden.
        var target = unitBase_.LockCtrl?.getLockTarget();

        if (null == target)
        {
            lastTarget_ = null;
            targetLineRenderer_.enabled = false;
            return;
        }
        // Any target type other than Defense or Player leaves the target valid.
        bool bIsValidTarget = true;
        switch (targetType_)
        {
            case TargetType.Defense:
                bIsValidTarget = target.getUnitBase().isDefenseUnit();
                break;
            case TargetType.Player:
                bIsValidTarget = target.getUnitBase().isPlayerUnit();
                break;
        }
        if (!bIsValidTarget)
        {
            targetLineRenderer_.enabled = false;
            lastTarget_ = null;
            return;
        }
        // A new target restarts the draw-in from zero and resets the one-shot fade.
        if (lastTarget_ != target)
        {
            resetOneShot();
            connectingRatio_ = 0;
        }
        // Once the line has faded out, it stays hidden for this target. lastTarget_ is not
        // cleared, so this check keeps holding.
        if (isOneShot_ && oneShotTime_ == 0 && lastTarget_ == target)
        {
            return;
        }
        lastTarget_ = target;

        //線の始点終点制御点計算
        var start = unitBase_.transform.position;
        var end = target.transform.position;
        var criticalCtrlPoints = calcControlPoint(start, end);
        // When the line was hidden, the spring starts at rest on the current control point, so the
        // curve does not jump in.
        if (!targetLineRenderer_.enabled)
        {
            targetLineRenderer_.enabled = true;
            lastControlPoint_ = criticalCtrlPoints;
            controlPointPower_ = Vector3.zero;
            connectingRatio_ = 0.0f;
        }
        if (!isUsed_)
        {
            isUsed_ = true;
        }
        // Grows by 0.05 per frame whatever the frame time, so a full line takes 20 frames.
        connectingRatio_ = Mathf.Min(connectingRatio_ + 0.05f, 1.0f);
        //違いを検出して、ばねの長さ推定
        var lastDiff = criticalCtrlPoints - lastControlPoint_;
        //制御点の移動＋ばね引っぱる力を累積
        controlPointPower_ = controlPointPower_ * 0.7f + lastDiff * 0.01f;
        // Velocity keeps 70% each frame and gains 1% of the gap to the goal. For example, at rest
        // with a 10-unit gap, the point first moves 0.1, and the retained velocity adds to later
        // steps.
        lastControlPoint_ += controlPointPower_;
        // Wave height follows the spring speed, capped at 8, so a still target gives a plain
        // curve.
        float wave = Mathf.Min(8, controlPointPower_.magnitude);

        //波を作るために制御点の上に制御点
        Vector3 ctrl = new Vector3(0, wave, 0) + lastControlPoint_;

        //２次ベジエ曲線をサンプリング
        int POSITION_WIDTH = 12;
        // The curve is sampled at 12 evenly spaced t values, 1/11 apart; the point count is cut
        // down once the drawn fraction is reached.
        targetLineRenderer_.positionCount = POSITION_WIDTH;
        float oldT = 0;
        var lastPos = start;
        for (int i = 0; i < POSITION_WIDTH; i++)
        {
            float t = (float) i/(POSITION_WIDTH - 1);
            var pos = sampleTarggetLineCurve(start, end, ctrl, t);
            // The first sample past the drawn fraction is pulled back toward the previous one. For
            // example, with connectingRatio_ 0.5, the sample at t=6/11 is lerped with ratio
            // (0.5-5/11)/(1/11)=0.5, which puts it halfway between samples 5 and 6, and it becomes
            // the last point.
            if (t > connectingRatio_)
            {
                float ratio = connectingRatio_ - oldT;
                ratio /= (1f/(POSITION_WIDTH - 1));
                pos = Vector3.Lerp(lastPos, pos, ratio);
            }
            targetLineRenderer_.SetPosition(i, pos);
            if (t >= connectingRatio_)
            {
                targetLineRenderer_.positionCount = i + 1;
                break;
            }
            oldT = t;
            lastPos = pos;
        }
        // The fade starts only once the line is fully drawn and runs on app delta time. Alpha is
        // 1-p² where p is the elapsed fraction; for example, halfway through gives 0.75, so the
        // line fades slowly at first and then fast.
        if (isOneShot_ && connectingRatio_ == 1.0f)
        {
            oneShotTime_ -= Common.AppTime.DeltaTime;
            if (0 >= oneShotTime_)
            {
                oneShotTime_ = 0;
                targetLineRenderer_.enabled = false;
                return;
            }
            float oneShotProgress = oneShotTime_/ONE_SHOT_TIME;
            oneShotProgress = 1 - oneShotProgress;
            oneShotProgress = (1.0f - oneShotProgress*oneShotProgress);
            var c = startColor_;
            c.a = oneShotProgress;
            targetLineRenderer_.startColor = c;
            c = endColor_;
            c.a = oneShotProgress;
            targetLineRenderer_.endColor = c;
        }
    }

    /// <summary>
    /// Quadratic Bezier evaluated by repeated lerp: t=0 gives start and t=1 gives end.
    /// </summary>
    Vector3 sampleTarggetLineCurve(Vector3 start, Vector3 end, Vector3 control, float t)
    {
        var sc = Vector3.Lerp(start, control, t);
        var ce = Vector3.Lerp(control, end, t);
        var sce = Vector3.Lerp(sc, ce, t);
        return sce;
    }

    /// <summary>
    /// p1からp2に伸びる線を引く時、p2寄りの位置の上に制御点を作成する.
    /// </summary>
    Vector3 calcControlPoint(Vector3 p1, Vector3 p2)
    {
        // The control point sits 80% of the way to p2, raised by 2 times a height equal to 20% of
        // the distance, capped at 8. For example, a 10-unit line gives height 2, so the point is 4
        // units up at the 8-unit mark; the lift never exceeds 16.
        var upDir = new Vector3(0, 2, 0);
        var useLength = true;
        var minRatio = 0.2f;
        var maxRatio = 0.8f;

        var height = 1f;
        //線の長さに制御点の高さ依存させてやろう
        var diff = p2 - p1;
        if (useLength)
        {
            height = diff.magnitude*minRatio;
            height = Mathf.Min(height, 8.0f);
        }
        return p1 + diff*maxRatio + upDir*height;
    }
}
