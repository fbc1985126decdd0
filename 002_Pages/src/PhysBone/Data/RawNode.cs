/*
 * Fixed byte layout for one visual-bone node, used through raw pointers. It holds a link to its
 * owning RawBone and links to its top, bottom, left and right neighbours. It also holds current
 * position and velocity, rest lengths to the neighbours, the solver's initial local and world
 * transforms, per-node physics settings, and scratch values filled while solving. Pointers are
 * kept as IntPtr fields and read or written through typed pointer properties.
 */
using System;
using System.Runtime.InteropServices;
using PhysBone.Collider;
using PMath;


namespace PhysBone.Data
{
    /**
         生データのビジュアルボーンの1ノード
    */
    [Serializable]
    [StructLayout(LayoutKind.Explicit)]
    unsafe internal struct RawNode
    {
        /**
            コンポーネント
        */
        [FieldOffset(  0)] public IntPtr bone;  public RawBone* Bone { get { return (RawBone*)this.bone.ToPointer(); } set { this.bone = new IntPtr( (void*)value ); } }

        /**
            接続情報
        */
        [FieldOffset(  8)] IntPtr top;          public RawNode* Top { get { return (RawNode*)this.top.ToPointer(); } set { this.top  = new IntPtr( (void*)value ); } }
        /// <summary>
        /// Each link takes 8 bytes (offsets 8 to 32), so this layout expects 64-bit pointers; a
        /// link left at its default reads back as a null RawNode*.
        /// </summary>
        [FieldOffset( 16)] IntPtr btm;          public RawNode* Btm { get { return (RawNode*)this.btm.ToPointer(); } set { this.btm  = new IntPtr( (void*)value ); } }
        [FieldOffset( 24)] IntPtr left;         public RawNode* Left { get { return (RawNode*)this.left.ToPointer(); } set { this.left = new IntPtr( (void*)value ); } }
        [FieldOffset( 32)] IntPtr right;        public RawNode* Right { get { return (RawNode*)this.right.ToPointer(); } set { this.right = new IntPtr( (void*)value ); } }

        /**
            アニメーションの動き量
        */
        [FieldOffset( 40)] public Float3 pos;
        [FieldOffset( 52)] public Float3 v;

        /**
            両隣と挟まれた三角形を保存するための設定値
        */
        [FieldOffset( 64 )] public float defLenT;
        /// <summary>
        /// Rest lengths toward the top, bottom, left and right neighbours, kept so the triangles
        /// formed with the neighbours can be held in shape.
        /// </summary>
        [FieldOffset( 68 )] public float defLenB;
        [FieldOffset( 72 )] public float defLenL;
        [FieldOffset( 76 )] public float defLenR;

        /**
            ソルバー初期状態を保存するための変数群
        */
        [FieldOffset( 80 )] public Float3 defPosL;
        [FieldOffset( 96 )] public Float4 defRotL;

        /// <summary>
        /// Initial world positions and rotations are kept in three separate numbered slots each
        /// (_0, _1, _2).
        /// </summary>
        [FieldOffset(112 )] public Float3 defPosW_0;
        [FieldOffset(124 )] public Float3 defPosW_1;
        [FieldOffset(136 )] public Float3 defPosW_2;
        [FieldOffset(160 )] public Float4 defRotW_0;
        [FieldOffset(176 )] public Float4 defRotW_1;
        [FieldOffset(192 )] public Float4 defRotW_2;

        /**
            物理演算で影響を受けるパラメータ。
        */
        [FieldOffset(208 )] public float physRate;
        /// <summary>
        /// Same names as the Inspector settings on Node: physics influence rate, velocity half-life
        /// and gravity scale.
        /// </summary>
        [FieldOffset(212 )] public float vHL;
        [FieldOffset(216 )] public float gRate;

        /**
            物理演算計算過程で埋まる計算用変数群
        */
        [FieldOffset(224)]  public float _rateVHL_;
        [FieldOffset(228)]  public float _ratePRHL_;

        /**
            物理演算計算過程で埋まる計算用変数群(RunGeneric)
        */
        [FieldOffset(232)]  public Float3 k1_x;
        [FieldOffset(244)]  public Float3 k1_v;
        [FieldOffset(256)]  public Float3 k2_x;
        [FieldOffset(268)]  public Float3 k2_v;
        [FieldOffset(280)]  public Float3 k3_x;
        [FieldOffset(292)]  public Float3 k3_v;
        [FieldOffset(304)]  public Float3 k4_x;
        [FieldOffset(316)]  public Float3 k4_v;
        [FieldOffset(328)]  public Float3 kt_x;
        [FieldOffset(340)]  public Float3 kt_v;
    }
}
