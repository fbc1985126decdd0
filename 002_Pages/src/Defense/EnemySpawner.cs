/*
 * Runs a stage's waves: requestStart moves to the next wave, and Update then spawns each of that
 * wave's lines once its start time has passed, stopping after the last line. Spawned enemies
 * become children of this object, which is how clear and EnemyCount track them. spawn picks the
 * position, direction and child count per enemy type, then createEnemy builds and sets up the
 * instance. init must supply stage data before requestStart, which reads it directly.
 */
using UnityEngine;

namespace Defense
{
public class EnemySpawner : MonoBehaviour
{
    private static readonly string[] enemyWave_g = 
    {
        "ene_001_01", "ene_001_01", "ene_001_01", "ene_001_01", "ene_001_01", "ene_001_02", "ene_001_02", "ene_001_02", "ene_001_02", "ene_001_02", "ene_007_01", "ene_007_01", "ene_007_01", "ene_008_01", "ene_008_01", string.Empty,
        "ene_004_01", "ene_004_01", "ene_004_01", "ene_004_01", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03", "ene_006_01", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03", string.Empty,
        "ene_005_01", string.Empty, "ene_005_01", string.Empty, "ene_007_01", "ene_007_01", "ene_007_01", "ene_008_01", "ene_008_01", "ene_003_01", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03", "ene_001_03"
    };
    
    private float spawnInterval_ = 2.0f;

    private StageData stageData_;
    private int index_;
    private int wave_;
    private float time_;

    private int waveIndex_;
    private bool isRunning_;
    private int lineIndex_;
    private float waveTime_;

	void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Any of these game states stops the current wave, and a later requestStart moves on to
        // the next wave.
        if (GameManager.Instance.isGameOver||GameManager.Instance.isFastLoop || !GameManager.Instance.isRunning)
        {
            isRunning_ = false;
        }

        if (!isRunning_)
        {
            return;
        }
        if (null == stageData_)
        {
            return;
        }

        waveTime_ += Defense.DeltaTime;
        var waveData = stageData_.waveList_[waveIndex_];
        // Several lines can fire in one frame when their start times have all passed.
        while (isRunning_ && waveTime_ >= waveData.lineData_[lineIndex_].startAt)
        {
            WaveData.Line line = waveData.lineData_[lineIndex_];
            {
                // A negative enemy type spawns nothing but still takes up its time slot.
                if (0 <= line.enemyType)
                {
                    string enemyName = stageData_.enemyList_[line.enemyType];
                    var enemy = spawn(enemyName, 0, line);
                    if (null == enemy)
                    {
                        // Breaking here skips the index increment, so this same line is tried
                        // again next frame.
                        break;
                    }
                }
            }

            ++lineIndex_;
            if (waveData.lineData_.Length <= lineIndex_)
            {
                isRunning_ = false;
            }
        }
    }

    private int
    decideSpawnCount(WaveData.Line line, EnemyData data)
    {
        int ret = 0;
        // A non-negative spawnCount in the data wins; otherwise a coin flip decides between none
        // and a random count.
        if (null != data && 0 <= data.spawnCount)
        {
            ret = data.spawnCount;
        }
        else
        {
            ret = 0 != GameManager.Instance.Random.range(0, 1) ? GameManager.Instance.Random.range(1, 3) : 0;
        }
        return ret;
    }

    private Vector3
    decideFallPosition(WaveData.Line line, Vector2 enemySize)
    {
        Rect screenRect = GameManager.Instance.ScreenRect;
        Rect enemyRect = GameManager.Instance.EnemyRect;

        Vector3 ret = Vector3.zero;
        // An xpos of -1 means no fixed column. The x is then random within 30% of screen width
        // around the centre: on a 10-wide screen, centre ±3. The y always places the enemy just
        // above the enemy area.
        if (null != line && -1 != line.xpos)
        {
            ret = new Vector3(line.xpos, enemyRect.yMax + enemySize.y * 0.5f, 0);
        }
        else
        {
            float width = screenRect.width * 0.3f;
            ret = new Vector3(screenRect.center.x + GameManager.Instance.Random.range(-width, width), enemyRect.yMax + enemySize.y * 0.5f, 0);
        }
        return ret;
    }

    private Enemy
    spawn(string enemyId, int wave, WaveData.Line line = null)
    {
        if (string.IsNullOrEmpty(enemyId))
        {
            return null;
        }
        Rect enemyRect = GameManager.Instance.EnemyRect;
        Rect screenRect = GameManager.Instance.ScreenRect;

        Defense.playSE(Defense.Instance.assetData.seList.missileAppear);

        Vector3 spawnPos;

        // The prefab is inspected, not instantiated, only to read its size and type.
        GameObject enemyObj = Defense.Instance.assetData.getResource<GameObject>(enemyId);
        var enemy = enemyObj.GetComponent<Enemy>();
        Vector2 enemySize = enemy.getVisibleSize();

        int spawnCount = 0;
        switch( enemy.data.type )
        {
        case EnemyType.UFO:
            {
                var minY = screenRect.yMin + Defense.Instance.assetData.spawnUfoMinY;
                var maxY = screenRect.yMin + Defense.Instance.assetData.spawnUfoMaxY;
                float y = GameManager.Instance.Random.range(minY, maxY);
                // For UFOs the line's xpos field is used as the height, since they enter from the
                // side.
                if (null != line && -1 != line.xpos)
                {
                    y = line.xpos;
                }
                // Starts one enemy width outside the left or right edge of the enemy area.
                spawnPos = new Vector3(0 != GameManager.Instance.Random.range(0, 1) ? enemyRect.xMax + enemySize.x : enemyRect.xMin - enemySize.x, y, 0);
            }
            break;
        case EnemyType.Fall:
            spawnPos = decideFallPosition(line, enemySize);
            spawnCount = decideSpawnCount(line, enemy.data);
            break;
        case EnemyType.Straight:
            spawnPos = decideFallPosition(line, enemySize);
            spawnCount = decideSpawnCount(line, enemy.data);
            break;
        default:
            spawnPos = decideFallPosition(line, enemySize);
            break;
        }

        Vector3 dir = Vector3.down;
        if (null != line)
        {
            dir = ((Vector3)line.dir);
        }

        var ret = createEnemy(enemyId, spawnPos, dir, null, wave, spawnCount);

        if (null != ret && null != line )
        {
            // The line's speed re-rolls the spawn timers only; setup had already used data.speed.
            ret.setupOption(line.speed);
        }
        return ret;
    }

    public Enemy
    createEnemy(string enemyId, Vector3 pos, Vector3 dir, Enemy parent, int wave, int spawnCount)
    {
        GameObject enemyObj = Defense.Instance.assetData.getResource<GameObject>(enemyId);
        // The object is parented here so clear and EnemyCount see it; pos is then applied as a
        // local position relative to this spawner.
        GameObject g = Instantiate(enemyObj, pos, Quaternion.identity, transform);
        g.transform.localPosition = pos;
        var enemy = g.GetComponent<Enemy>();

        // スポーンカウントを小敵以外では0にセット
        if (EnemyType.Fall != enemy.data.type || null != parent)
        {
            spawnCount = 0;
        }

        ObjectId oid =  GameManager.Instance.createObjectId();
        enemy.setup(oid, spawnCount, dir, parent, wave, enemy.data.speed);
        return enemy;
    }

    public void init(StageData stageData = null)
    {
        stageData_ = stageData;
        index_ = 0;
        wave_ = 0;
        time_ = 0;

        // Starting at -1 makes the first requestStart select wave 0.
        waveIndex_ = -1;
        isRunning_ = false;
        lineIndex_ = 0;
        waveTime_ = 0;
        
        clear();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so EnemyCount still includes these objects
    /// until then.
    /// </summary>
    public void clear()
    {
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
    }

    public bool requestStart()
    {
        if (isRunning_)
        {
            return false;
        }
        // Past the last wave, the index is clamped to WaveMax and true is returned without
        // starting anything; callers can compare WaveIndex with WaveMax to detect the end.
        ++waveIndex_;
        if (stageData_.waveList_.Length <= waveIndex_)
        {
            waveIndex_ = stageData_.waveList_.Length;
            return true;
        }
        lineIndex_ = 0;
        waveTime_ = 0;
        isRunning_ = true;
        clear();
        return true;
    }

    public int WaveMax { get { return stageData_.waveList_.Length; } }
    public bool IsRunning { get { return isRunning_; } }
    public int WaveIndex { get { return waveIndex_;} }
    public int EnemyCount { get { return transform.childCount; } }
}
}
