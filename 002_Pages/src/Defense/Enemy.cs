/*
 * Runs one enemy from setup to destruction. The spawner calls setup, which picks a movement
 * object: the curve mover if curve data is set, otherwise one chosen by enemy type. Update then
 * steps that mover each frame, along with the damage tint and the timed release of child enemies.
 * Start subscribes to collider hits: a killing hit fires the blast sequence, score and combo
 * popup, and the object is destroyed data.debris seconds later. The nested movers read and write
 * this enemy's private fields directly, and most of them destroy the enemy when it leaves the
 * screen or ends its path.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Defense
{
public sealed class Enemy : MonoBehaviour
{
    /// <summary>
    /// Per-type settings; hp, speed, effects, score and movement type are all read from here, so it
    /// must be assigned before setup runs.
    /// </summary>
    public EnemyData data;
    /// <summary>
    /// Movement direction. Fall and Straight movers scale it by speed, and MoveFall can switch it
    /// to straight down.
    /// </summary>
    private Vector3 direction_ = Vector3.down;
    private float hp_;
    /// <summary>
    /// Seconds since this enemy started updating, used only to decide when child spawning may
    /// begin.
    /// </summary>
    private float spentTime_;
    private float spawnStartTime_ = 2.0f;
    private float spawnInterval_ = 1f;
    /// <summary>
    /// Number of child enemies this one still has to release; zero means it never spawns any.
    /// </summary>
    private int spawnRestCount_;
    private float spawnIntervalTime_;
    private float spawnLastTime_;
    /// <summary>
    /// Accumulates every frame, even after death, and MoveFall compares it against its own start
    /// delay.
    /// </summary>
    private float downWaitTime_;
    private Enemy parent_;
    private IMove move_;
    private Renderer renderer_;
    private Material firstMaterial_;
    private int wave_;
    private Vector3 startPos_;
    private bool isEnabledownPos_;
    private Vector3 downPos_;
    private float speed_;
    private MaterialPropertyBlock mpBlock_;

    // 被弾
    private float damageTime_;
    private HashSet<ObjectId> hitIdList_;

    public ObjectId objectId;

    // メソッドの呼ばれる順序は Awake() -> Start() -> Update()  です
    void Awake()
    {
        // Awake runs inside Instantiate, before the spawner calls setup, so these exist before any
        // hit can arrive.
        mpBlock_ = new MaterialPropertyBlock();
        hitIdList_ = new HashSet<ObjectId>();
    }

    void OnDestroy()
    {
        data = null;
        renderer_ = null;
        mpBlock_ = null;
        hitIdList_ = null;
    }

    /// <summary>
    /// Re-rolls the spawn timers for a new speed; both scale inversely with speed. For example, at
    /// speed 10 the start delay falls in 5..10 seconds and the interval in 1..5.
    /// </summary>
    public void setupOption(float spd)
    {
        speed_ = spd;
        spawnStartTime_ = GameManager.Instance.Random.range(50.0f, 100.0f) / speed_;
        spawnInterval_ = GameManager.Instance.Random.range(10.0f, 50.0f) / speed_;
    }

    /// <summary>
    /// Resets the enemy for its spawn and builds the mover; the mover constructors read speed_ and
    /// transform.position, so those must be set before this point.
    /// </summary>
    public void setup(ObjectId objectId, int spawnCount, Vector3 dir, Enemy parent, int wave, float spd)
    {
        this.objectId = objectId;
        hp_ = data.hp;
        parent_ = parent;
        direction_ = dir;
        spawnRestCount_ = spawnCount;
        setupOption(spd);
        wave_ = wave;
        renderer_ = GetComponentInChildren<Renderer>();

        if (data.curveData != null)
        {
            move_ = new MoveCurve(this);
        }
        else
        {
            switch (data.type)
            {
            case EnemyType.Fall : move_ = new MoveFall(this) ; break;
            case EnemyType.Straight : move_ = new MoveStraight(this) ; break;
            case EnemyType.UFO : move_ = new MoveUFO(this) ; break;
            case EnemyType.Boss : move_ = new MoveBoss(this) ; break;
            default : move_ = new MoveFall(this) ; break;
            }
        }
        // Captured after the spawner has already positioned the object.
        startPos_ = transform.position;
        isEnabledownPos_ = false;
        downPos_ = Vector3.zero;
    }

    public void setup(
        ObjectId objectId,
        int spawnCount,
        Vector3 dir,
        Enemy parent,
        int wave)
    {
        // Uses the per-type default speed from data.
        setup(objectId, spawnCount, dir, parent, wave, data.speed);
    }

    /// <summary>
    /// Returns width and height from the first child collider's shape, scaled by that collider's
    /// own local scale only; returns zero when there is no collider.
    /// </summary>
    public Vector2 getVisibleSize()
    {
        Collider col = GetComponentInChildren<Collider>();
        if (col == null)
        {
            return Vector2.zero;
        }
        Vector2 size = getSize(col);
        Vector3 scale = col.transform.localScale;
        return new Vector2(size.x * scale.x, size.y * scale.y);
    }

    /// <summary>
    /// Gives the unscaled 2D footprint of sphere, capsule or box colliders; any other collider type
    /// yields zero.
    /// </summary>
    static
    Vector2 getSize(Collider col)
    {
        if (col == null)
        {
            return Vector2.zero;
        }

        Vector3 scale = col.transform.localScale;
        SphereCollider scol = col as SphereCollider;
        if (scol != null)
        {
            float s = scol.radius * 2.0f;
            return new Vector2(s, s);
        }
        CapsuleCollider ccol = col as CapsuleCollider;
        if (ccol != null)
        {
            float w = ccol.radius * 2.0f;
            // Capsule height is the full length, and Max keeps it from coming out shorter than the width.
            float h = Mathf.Max(w, ccol.height);
            // Unity's capsule direction is 0 for X, 1 for Y and 2 for Z, so a Z-aligned capsule
            // shows only its round section.
            switch (ccol.direction)
            {
            case 0:
                return new Vector2(h, w);
            case 1:
                return new Vector2(w, h);
            case 2:
            default:
                return new Vector2(w, w);
            }
        }
        BoxCollider bcol = col as BoxCollider;
        if (bcol != null)
        {
            Vector3 size = bcol.size;
            return new Vector2(size.x, bcol.size.y);
        }
        
        return Vector2.zero;
    }

    /// <summary>
    /// Returns the angle from p1 to p2 in degrees, offset by 90. A point straight below gives -90 +
    /// 90 = 0, and a point to the right gives 90.
    /// </summary>
    public float GetAim(Vector2 p1, Vector2 p2)
    {
        float rad = Mathf.Atan2(p2.y-p1.y, p2.x-p1.x);
        float rad2 = rad * Mathf.Rad2Deg + 90;
        return rad2;
    }

    // Use this for initialization
    void Start()
    {
        Collider col = transform.GetComponentInChildren<Collider>();
        // The filter runs on every hit but passes only the killing one. First then ends the
        // stream, and Delay keeps the wreck visible for data.debris seconds before Destroy.
        col.OnCollisionEnterAsObservable()
            .Where(_col =>
            {
                GameObject rtObj = _col.gameObject;
                // Blast colliders may sit on a child object, so the search starts from the parent.
                if (null != rtObj.transform.parent)
                {
                    rtObj = rtObj.transform.parent.gameObject;
                }
                BlastInfo biTemp = rtObj.GetComponentInChildren<BlastInfo>();
                if (null != biTemp)
                {
                    if (hitIdList_.Contains(biTemp.groupId))
                    {
                        return false;
                    }
                    hitIdList_.Add(biTemp.groupId);

                    // 急に消えた場合はHPを無視して破壊
                    if (biTemp.combo < 0)
                    {
                        hp_ = 1.0f;
                    }
                }

                // ダメージ
                if (0 < hp_)
                {
                    --hp_;
                    damageTime_ = Defense.Instance.assetData.enemyDamageTime;
                }
                // A survived hit shows the hit effect turned toward the contact point and plays a
                // sound, and returns false so the stream keeps waiting.
                if (0 < hp_)
                {
                    if (!string.IsNullOrEmpty(data.hitEffect))
                    {
                        ContactPoint cp = _col.contacts[0];
                        float rad = GetAim(transform.position, cp.point);
                        Vector3 euler = new Vector3(0, 0, rad);
                        GameManager.Instance.EffectMan.createEffect(data.hitEffect, cp.point, euler);

                    }
                    Defense.playSE(Defense.Instance.assetData.seList.hitShot);
                    return false;
                }

                // A kill by a blast with combo 2 records combo 3, and the score is data.score
                // times 3. A kill by something that is not a blast gets combo 0 and so scores 0.
                int combo = 0;
                if (null != biTemp)
                {
                    // Negative combos pass through unchanged, so blast() receives them and the
                    // score step below skips them.
                    if (0 <= biTemp.combo)
                    {
                        combo = biTemp.combo +1;
                    }
                    else
                    {
                        combo = biTemp.combo;
                    }
                }

                blast(combo);
                // スコア.コンボ
                if (0 <= combo)
                {
                    int score = data.score * combo;
                    GameManager.Instance.addScore(score);
                    GameUI.Instance.createCombo(transform.position, combo, score);
                }

                if (!string.IsNullOrEmpty(data.destroyEffect))
                {
                    GameManager.Instance.EffectMan.createEffect(data.destroyEffect, transform.position, Vector3.zero);
                }
                {
                    var mlr = GetComponentInChildren<MissileLineRenderer>();
                    if (null != mlr)
                    {
                        mlr.enabled = false;
                    }
                }
                return true;
            })
            .First()
            .Delay(System.TimeSpan.FromSeconds(data.debris))
            .Do(_col => 
            Destroy(gameObject)
            )
            .TakeUntilDestroy(gameObject)
            .Subscribe();
    }

    // Update is called once per frame
    void Update()
    {
        // Update starts counting after setup, so the mover is already set by the first frame.
        downWaitTime_ += Defense.DeltaTime;

        updateDamageColor();

        // The dead wreck stays put and only keeps its tint while the delayed Destroy is pending.
        if (hp_ <= 0)
        {
            return;  // Deadなら色を変えるだけ。
        }       

        move_.update(this);

        updateSpawn();
    }

    /// <summary>
    /// Enemies whose id starts with "ene_001_" show yellow while they still hold children. During
    /// damageTime_ the base colour is blended toward the damage colour by the configured ratio.
    /// </summary>
    private void updateDamageColor()
    {
        var instance = Defense.Instance;
        Color dmgColor = instance.assetData.enemyDamageColor;
        Color baseColor = instance.nowBaseColor;
        if (0 == data.enemyId.IndexOf("ene_001_"))
        {
            baseColor = 0 < spawnRestCount_ ? Color.yellow : baseColor;
        }

        Color color = (0 < damageTime_) ? Color.Lerp(baseColor, dmgColor, Defense.Instance.assetData.enemyDamageColorRatio) : baseColor;
        setColor(color);
        if (0 < damageTime_)
        {
            damageTime_ -= Defense.DeltaTime;
        }
    }

    void setColor(Color color)
    {
        // Sprites take the colour directly; other renderers get it through a property block, which
        // avoids creating a separate material instance.
        SpriteRenderer sr = renderer_ as SpriteRenderer;
        if (sr)
        {
            sr.color = color;
        }
        else
        {
            mpBlock_.SetColor("_Color", color);
            renderer_.SetPropertyBlock(mpBlock_);
        }
    }

    void updateSpawn()
    {
        // The interval timer starts at zero, so the first child appears on the frame spentTime_
        // reaches the start delay; each later child follows one interval after the previous one.
        if (spawnRestCount_ > 0 && spentTime_ >= spawnStartTime_)
        {
            if (spawnIntervalTime_ <= 0.0f)
            {
                // Maps the random value from 0..1 onto -1..1 for the child's sideways direction.
                Vector3 dir = new Vector3(GameManager.Instance.Random.range(0, 1) * 2.0f - 1.0f, 0, 0);
                spawnIntervalTime_ += spawnInterval_;

                // Passing this enemy as parent makes createEnemy zero the child's own spawn count,
                // so children never spawn further enemies.
                var enemy = GameManager.Instance.EnemySpawn.createEnemy(data.enemyId, transform.localPosition, dir, this, wave_, 0);
                enemy.setupOption(speed_); // 先ほど作った敵の設定を引き継ぐ
                --spawnRestCount_;

                // ハゲちょろりんちょしたら、元のマテリアルに戻す
                if (spawnRestCount_ <= 0)
                {
                    if (null != renderer_ && null != firstMaterial_)
                    {
                        renderer_.sharedMaterial = firstMaterial_;
                    }
                }
            }
            spawnIntervalTime_ -= Defense.DeltaTime;
        }
        spentTime_ += Defense.DeltaTime;
    }

    /// <summary>
    /// Creates one explosion at pos through the blast manager under this enemy's object id; it does
    /// nothing when either manager is missing.
    /// </summary>
    public void blast(Vector3 pos, int combo, BlastSequence.BlastDisp info)
    {
        var gmInst = GameManager.Instance;
        if (null == gmInst)
        {
            return;
        }
        var wm = gmInst.BlastMan;
        if (null == wm)
        {
            return;
        }
        wm.create(pos, combo, objectId, info);
    }

    /// <summary>
    /// Each sequence item is scheduled on the GameManager's update stream, so later explosions
    /// still fire after this enemy is destroyed. basePos is captured now, so every offset is
    /// relative to where the enemy died.
    /// </summary>
    public void blast(int combo)
    {
        GameManager gmInst = GameManager.Instance;
        if (null == gmInst)
        {
            return;
        }

        Vector3 basePos = transform.position;
        Defense.playSE(Defense.Instance.assetData.seList.blast);

        if (null != data.blastSequence)
        {
            foreach (var item in data.blastSequence.items)
            {
                var infos = item.infos;
                gmInst.UpdateAsObservable()
                .First()
                    .Delay(System.TimeSpan.FromSeconds(item.time))
                    .Do(_ =>
                        {
                            for (int i = 0; i < infos.Length; ++i)
                            {
                                Vector2 pos = infos[i].position;
                                blast(basePos + new Vector3(pos.x, pos.y, 0), combo, item.infos[i]);
                            }
                        }
                        )
                        .TakeUntilDestroy(gmInst)
                            .Subscribe();
            }
        }
    }

    /// <summary>
    /// Per-frame movement strategy; implementations may destroy the enemy.
    /// </summary>
    public interface IMove
    {
        void update(Enemy enemy);
    }

    public class MoveFall : IMove
    {
        private float downStartTime_;

        public MoveFall(Enemy enemy)
        {
            // A slower enemy waits longer before dropping; for example, speed 10 gives 2..4
            // seconds.
            downStartTime_ = GameManager.Instance.Random.range(20.0f, 40.0f) / enemy.speed_;
        }

        public void update(Enemy enemy)
        {
            Vector3 position = enemy.transform.position;
            // Each wave adds 15% speed; wave 2 moves at 1.3 times base speed.
            float waveRate = 1f + (enemy.wave_ * 0.15f);
            position += enemy.direction_ * enemy.speed_ * waveRate * Defense.DeltaTime;
            enemy.transform.position = position;

            // 最大待機時間が経過したらスーッと落ちる
            if (downStartTime_ <= enemy.downWaitTime_)
            {
                enemy.direction_ = Vector3.down;
                if (!enemy.isEnabledownPos_)
                {
                    enemy.downPos_ = enemy.transform.position;
                    enemy.isEnabledownPos_ = true;
                }
            }

            // 画面外に出たら削除
            if (position.y <= GameManager.Instance.ScreenRect.yMin)
            {
                Destroy(enemy.gameObject);
                return;
            }

        }
    }

    public class MoveStraight : IMove
    {
        public MoveStraight(Enemy enemy)
        {
        }

        public void update(Enemy enemy)
        {
            Vector3 position = enemy.transform.position;
            float waveRate = 1f + (enemy.wave_ * 0.15f);
            position += enemy.direction_ * enemy.speed_ * waveRate * Defense.DeltaTime;
            enemy.transform.position = position;

            // 画面外に出たら削除
            if (position.y <= GameManager.Instance.ScreenRect.yMin)
            {
                Destroy(enemy.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// UFO移動
    /// </summary>
    public class MoveUFO : IMove
    {
        public Vector3 startPos;
        public Vector3 targetPos;
        public float time;
        public float duration;

        /// <summary>
        /// The target mirrors the start across x = 0, and duration is the crossing distance divided
        /// by speed.
        /// </summary>
        public MoveUFO(Enemy enemy)
        {
            startPos = targetPos = enemy.transform.position;
            targetPos.x = -startPos.x;
            float dist = Vector3.Distance(startPos, targetPos);
            duration = dist / enemy.speed_;
        }

        public void update(Enemy enemy)
        {
            {
                Vector3 position = enemy.transform.position;
                position += enemy.direction_ * enemy.speed_ * Defense.DeltaTime;
                enemy.transform.position = position;
            }

            // The interpolated position replaces any step taken above. Once rate reaches 1, the
            // enemy sits on the target for that frame and is destroyed.
            float rate = time / duration;
            Vector3 target = Vector3.Lerp(startPos, targetPos, rate);
            enemy.transform.position = target;
            if (1.0f <= rate)
            {
                Destroy(enemy.gameObject);
                return;
            }
            time += Defense.DeltaTime;
        }
    }

    public class MoveBoss : IMove
    {
        public float time;

        public MoveBoss(Enemy enemy)
        {
        }

        public void update(Enemy enemy)
        {
            Vector3 position = enemy.transform.position;
            position += enemy.direction_ * enemy.speed_ * Defense.DeltaTime;

            //高さは変更させないので、sin()/cos()の3Dの現在の高さ＋1フレーム後の高さで 値を取る
            float offset = (Mathf.Sin(time + Defense.DeltaTime) - Mathf.Sin(time)) * 20f;
            position.x = position.x + offset;

            if (position.y <= GameManager.Instance.ScreenRect.yMin)
            {
                Destroy(enemy.gameObject);
            }

            enemy.transform.position = position;
            time += Defense.DeltaTime;
        }
    }

    /// <summary>
    /// Curve移動
    /// </summary>
    public class MoveCurve : IMove
    {
        public float time;
        public Vector3 startPos;

        public MoveCurve(Enemy enemy)
        {
            startPos = enemy.transform.position;
        }

        /// <summary>
        /// Position is always startPos plus the curve values, never an accumulation, so each frame
        /// depends only on elapsed time.
        /// </summary>
        public void update(Enemy enemy)
        {
            Vector3 position = enemy.transform.position;
            EnemyCurveData curve = enemy.data.curveData;
            float inverseX = curve.invertX ? -1 : 1;
            float inverseY = curve.invertY ? -1 : 1;
            // Flips the x direction again for enemies that start right of x = 0, so the same curve
            // mirrors on that side.
            if (curve.invertXIfRightPosition)
            {
                bool invert = 0 < startPos.x;
                if (invert) { inverseX = - inverseX; }
            }

            // Curve time runs at timeScale × speed; with timeScale 1 and speed 2, a duration of 4
            // ends after 2 seconds.
            float xp = time * curve.timeScale * enemy.speed_;
            position = startPos + new Vector3(curve.curveX.Evaluate(xp) * inverseX, curve.curveY.Evaluate(xp) * inverseY, 0);
            if (curve.duration <= xp)
            {
                Destroy(enemy.gameObject);
            }
            enemy.transform.position = position;
            time += Defense.DeltaTime;
        }
    }
}
}
