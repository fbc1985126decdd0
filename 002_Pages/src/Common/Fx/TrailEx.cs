/*
 * Builds a trail mesh behind the object as a strip of vertex pairs: pair 0 follows
 * transform.position each frame and older pairs are points left behind. Update decides, per
 * delayTLen_/segmentNum period or when the newest segment gets long, whether to drop the tail
 * point, shift every point back, or add a point (between 2 and segmentNum pairs). It then moves
 * the head, shrinks the tail segment smoothly toward its neighbour, and writes per-pair UVs
 * encoding length position, speed and age. Awake must run first: it sizes every array from
 * segmentNum, builds the fixed triangle list, and fills the property block that refreshPropBlock
 * keeps in sync.
 */
using NaughtyAttributes;
using UnityEngine;
using PMath;
using PLinQ;

namespace Common.Fx {
  [ExecuteInEditMode]
  [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
  [AddComponentMenu("Common/Fx/TrailEx")]
  sealed public class TrailEx : MonoBehaviourEx {
    [SerializeField]
    Material material_;

    [SerializeField]
    MeshRenderer meshRenderer_;
    [SerializeField]
    MeshFilter meshFilter_;

    Mesh mesh_;
    Vector3[] vert_;
    int[] ind_;
    Vector2[] uv0_;
    Vector2[] uv1_;

    [SerializeField]
    float delayTLen_= 0.8f;

    // 一定周期で作る線分の数
    [SerializeField]
    int segmentNum= 10;

    // 周期（delayTLen_）/ 線分の数(segmentNum）
    float lineDivTime {get{
      // With the defaults, 0.8 / 10 gives one period every 0.08 seconds.
      return delayTLen_ / segmentNum;
    }}

    // 実際に使う線分の数 ターゲットの移動速度からっ計算する
    int useLineNum_= 2;

    // 線分の速度 1秒間の移動したワールド空間での距離
    float[] spd_;
    // 線分の長さ
    float[] len_;

    // 法線
    Vector3[] nml_;
    // 接ベクトル
    Vector4[] tng_;

    // 模様が流れる移動距離
    float migrationLen_= 0.0f;

    /// <summary>
    /// Colour, width, z offset and curve offset reach the shader only through this block, not
    /// through the shared material.
    /// </summary>
    MaterialPropertyBlock matProp_;

    float tRate_;
    float tCnt_;

    [SerializeField]
    Color _color= Color.white;

    [SerializeField]
    float _width= 0.2f;

    [SerializeField]
    float _zOffset= -0.007f;

    [SerializeField]
    float _curveOffset= 0.02f;

    [SerializeField]
    float _minSpd= 1f;

    [SerializeField]
    float _maxSpd= 5f;

    [BoxGroup("模様張り付けモード")]
    [SerializeField]
    bool _useRepeatPatternMode= false;

    // 模様がリピートする距離
    [BoxGroup("模様張り付けモード")]
    [SerializeField]
    float _uvRepeatLen= 1f;

    /// <summary>
    /// Property IDs are looked up once and shared by every TrailEx instance.
    /// </summary>
    static SNHash snHash_g= null;

    class SNHash {
      public int color;
      public int width;
      public int zOffset;
      public int curveOffset;

      public SNHash() {
        color= Shader.PropertyToID("_Color");
        width= Shader.PropertyToID("_Width");
        zOffset= Shader.PropertyToID("_ZOffset");
        curveOffset= Shader.PropertyToID("_CurveOffset");
      }
    }

    /// <summary>
    /// エディターから呼び出し
    /// </summary>
    [ContextMenu("refreshPropBlock")]
    public void refreshPropBlock() {
      // Uses matProp_ and snHash_g, so it needs Awake to have run before it is called from the
      // context menu.
      matProp_.SetColor(snHash_g.color, _color);
      matProp_.SetFloat(snHash_g.width, _width);
      matProp_.SetFloat(snHash_g.zOffset, _zOffset);
      matProp_.SetFloat(snHash_g.curveOffset, _curveOffset);
      meshRenderer_.SetPropertyBlock(matProp_);
    }

    void Update() {
      var deltaT= Time.deltaTime;
      // 最初に使われる線分の長さ
      var firstLineLen= _minSpd * lineDivTime;

      var tRateAdd= deltaT / lineDivTime;
      tRate_+= tRateAdd;
      tCnt_+= deltaT;

      // This branch runs only when there are more than two points and a full period has passed.
      if (useLineNum_ != 2 && 1f <= tRate_) {
      // N分線が必要ない時N-1本線を減らします
        if (len_[1] < firstLineLen) {
          useLineNum_--;
          spd_[useLineNum_]= 0f;
        } else {
          // Each pair takes the values of the pair before it, the oldest is lost, and the head
          // position copied into pair 1 becomes a fixed point.
          for (int i= useLineNum_-1; i != 0; --i) {
            vert_[i*2+0]= vert_[i*2-1];
            vert_[i*2+1]= vert_[i*2-1];

            nml_[i*2+0]= nml_[i*2-1];
            nml_[i*2+1]= nml_[i*2-1];

            tng_[i*2+0]= tng_[i*2-1];
            tng_[i*2+1]= tng_[i*2-1];


            spd_[i]= spd_[i-1];
            len_[i]= len_[i-1];
          }
          // tCnt_ restarts from this frame's remainder, so the speed at 356 is measured since the
          // newest fixed point.
          tCnt_= deltaT % lineDivTime;
        }

        // Only the fraction past the period is kept, so the next period starts partly elapsed.
        tRate_%= 1f;
      } else if (useLineNum_ != segmentNum
          && firstLineLen * 2f < len_[1]
      ) {
      // Nが1増える
        for (int i= useLineNum_; i != 0; --i) {
          // A fast move stretches the newest segment past twice firstLineLen, so a point is
          // inserted whatever the timing, up to segmentNum.
          vert_[i*2+0]= vert_[i*2-1];
          vert_[i*2+1]= vert_[i*2-1];

          nml_[i*2+0]= nml_[i*2-1];
          nml_[i*2+1]= nml_[i*2-1];

          tng_[i*2+0]= tng_[i*2-1];
          tng_[i*2+1]= tng_[i*2-1];

          spd_[i]= spd_[i-1];
          len_[i]= len_[i-1];
        }

        // Going from 2 points to 3 restarts the period, so the new tail starts at full length in
        // the shrink at 367.
        if (useLineNum_ == 2) {
          tRate_= tRateAdd= 0f;
        }
        tCnt_= deltaT % lineDivTime;

        ++useLineNum_;
      }

      var pos= transform.position;

      // Both vertices of a pair share one position; the shader's _Width property is the only width
      // value set here.
      vert_[1]= vert_[0]= pos;
      var oldLen= len_[1];
      // Adding 1e-4 keeps len_[1] above zero for the divisions at 360 and 361.
      len_[1]= (vert_[2] - vert_[0]).magnitude + 1e-4f;

      // The pattern offset moves by how much the newest segment grew this frame, wrapped by
      // wrap(0, _uvRepeatLen).
      migrationLen_= (migrationLen_ + len_[1] - oldLen)
        .wrap(0, _uvRepeatLen);

      // A newest segment under 1e-2 counts as still; otherwise speed is its length over the time
      // since that point was fixed.
      spd_[0]= spd_[1]= (len_[1] < 1e-2f)
        ? 0f
        : len_[1] / tCnt_;

      // nml_ and the first two tng_ pairs hold the unit direction from the head back to pair 1,
      // not a surface normal; the Vector4 cast leaves w at 0.
      nml_[0]= nml_[1]= (vert_[2] - vert_[0]) / len_[1];
      tng_[0]= tng_[1]=
      tng_[2]= tng_[3]= (Vector4)(vert_[2] - vert_[0]) / len_[1];

      // usedPn is the last vertex in use: 4 points gives vertex 7.
      int usedPn= useLineNum_ * 2 - 1;
      if (useLineNum_ != 2) {
      // 新しく作られた線分の変形
        var ofsTRate= Mathf.Clamp01(
          (1f-tRate_)
            / Mathf.Clamp01(1f-tRate_ + tRateAdd + 1e-5f));

        vert_[usedPn-1]= vert_[usedPn]= (vert_[usedPn] - vert_[usedPn - 2])
          * ofsTRate + vert_[usedPn - 2];

        spd_[useLineNum_-1]=
          (spd_[useLineNum_-1] - spd_[useLineNum_-2])
            * ofsTRate + spd_[useLineNum_-2];
        len_[useLineNum_-1]*= ofsTRate;
      }

      // In repeat mode u is world distance back from migrationLen_, divided by _uvRepeatLen, so
      // the pattern stays fixed to travelled distance.
      if (_useRepeatPatternMode) {
        var fngLen= migrationLen_;

        for (int usedLn= 1
          ; usedLn < useLineNum_-1
          ; ++usedLn
        ) {
          fngLen-= len_[usedLn];
          uv0_[usedLn*2+0].x=
          uv0_[usedLn*2+1].x= fngLen / _uvRepeatLen;

          // Speed is normalised between _minSpd and _maxSpd before easing: speed 3 with the
          // defaults 1 and 5 gives 0.5.
          uv1_[usedLn*2+0].x=
          uv1_[usedLn*2+1].x= NTweener.easeInOut(0f, 1f,
            Mathf.Clamp01((spd_[usedLn] - _minSpd)
              / (_maxSpd - _minSpd)));
        }

        fngLen-= len_[useLineNum_-1];

        uv0_[    0].x=
        uv0_[    1].x= migrationLen_ / _uvRepeatLen;

        uv0_[usedPn  ].x=
        uv0_[usedPn-1].x= fngLen / _uvRepeatLen;

        uv1_[usedPn  ].x=
        uv1_[usedPn-1].x
          = 0f;

        // When not all pairs are used, the pair after the tail copies the tail's u value.
        if (useLineNum_ != segmentNum) {
          uv0_[usedPn+1].x=
          uv0_[usedPn+2].x= uv0_[usedPn].x;
        }
      } else {
        // In stretch mode u is the running length divided by the total, so the texture spans 0 at
        // the head to 1 at the tail.
        float usedLineLen= 0f;
        float entirLen= 0f;

        for (int ln= 1; ln < useLineNum_; ++ln) {
          entirLen+= len_[ln];
        }

        for (int usedLn= 1
          ; usedLn < useLineNum_-1
          ; ++usedLn
        ) {
          usedLineLen+= len_[usedLn];
          uv0_[usedLn*2+0].x=
          uv0_[usedLn*2+1].x= usedLineLen / entirLen;

          uv1_[usedLn*2+0].x=
          uv1_[usedLn*2+1].x= NTweener.easeInOut(0f, 1f,
            Mathf.Clamp01((spd_[usedLn] - _minSpd)
              / (_maxSpd - _minSpd)));
        }

        uv0_[    0].x=
        uv0_[    1].x= 0f;

        uv0_[usedPn  ].x=
        uv0_[usedPn-1].x= 1f;

        uv1_[usedPn  ].x=
        uv1_[usedPn-1].x
          = 0f;

        if (useLineNum_ != segmentNum) {
          uv0_[usedPn+1].x=
          uv0_[usedPn+2].x= 1f;
        }
      }

      // v encodes age in steps of 1/useLineNum_. With 4 points and tRate_ 0.25, pairs 2, 1 and 0
      // get 0.9375, 0.6875 and 0.4375, and the tail gets 1.
      var i1f= useLineNum_ - tRate_;
      uv1_[usedPn  ].y=
      uv1_[usedPn-1].y= 1f;
      for (var i= useLineNum_-2; 0 <= i; --i) {
        uv1_[i*2+0].y=
        uv1_[i*2+1].y= i1f / (useLineNum_);
        --i1f;
      }

      mesh_.vertices= vert_;
      mesh_.normals= nml_;
      mesh_.tangents= tng_;
      mesh_.uv= uv0_;
      mesh_.uv2= uv1_;
    }

    void Awake() {
      if (snHash_g == null) {
        snHash_g= new SNHash();
      }

      mesh_= new Mesh();
      matProp_= new MaterialPropertyBlock();

      meshFilter_.mesh= mesh_;
      meshRenderer_.sharedMaterial= material_;

      // The arrays are sized once from segmentNum, so changing segmentNum after Awake does not
      // resize them.
      vert_= new Vector3[segmentNum * 2];
      nml_= new Vector3[segmentNum * 2];
      tng_= new Vector4[segmentNum * 2];

      ind_= new int[(segmentNum - 1) * 6];

      uv0_= new Vector2[segmentNum * 2];
      uv1_= new Vector2[segmentNum * 2];

      spd_= new float[segmentNum * 2];
      len_= new float[segmentNum];

      // The index i/3 + i%3 gives the triangles (0,1,2), (1,2,3) and so on, ending at vertex
      // segmentNum*2-1.
      for (int i= 0; i < ind_.Length; ++i) {
        ind_[i]= i / 3 + (int)(i % 3);
      }

      uv0_[0]= new Vector2(0, 0);
      uv0_[1]= new Vector2(0, 1);
      uv0_[segmentNum * 2 - 2]= new Vector2(1, 0);
      uv0_[segmentNum * 2 - 1]= new Vector2(1, 1);
      for (int i= 2; i < segmentNum * 2 - 2; ++i) {
        uv0_[i]= new Vector2(0, i % 2);
      }

      mesh_.vertices= vert_;
      mesh_.SetTriangles(ind_, 0);
      // The huge bounds keep the renderer from culling the trail, because its vertices are moved
      // every frame without the bounds being recalculated.
      mesh_.bounds
        = new Bounds(new Vector3(0, 0, 0)
            , new Vector3(1, 1, 1) * 3.4028236e+36f);

      refreshPropBlock();
    }
  }
}
