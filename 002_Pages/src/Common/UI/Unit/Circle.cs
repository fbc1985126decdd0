/*
 * Draws a ring or arc as a MaskableGraphic and bends the sprite along it. The sprite's left half
 * caps the start, its right half caps the end, and its vertical centre column is stretched along
 * the span between. OnPopulateMesh picks UV rectangles and calls populateMeshOneStroke once for a
 * full ring or three times for a partial arc. Each stroke hands columns of vertices at successive
 * angles to Populater, which places them on ellipses sized by ShapeParam and links consecutive
 * columns into quads. Raycasts pass only when forceCutoffRaycast is false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI.Unit
{
    using MathUtil = UnityEngine.Mathf;
    /// <summary>基本Imageと比べて以下の3点が異なる</summary>
    /// <remarks>
    /// ・円にマスクされている
    /// ・円弧の独自制御
    /// ・外枠発光
    /// </remarks>
    [ExecuteInEditMode]
    public class Circle : MaskableGraphic, ICanvasRaycastFilter
    {
        [SerializeField, HideInInspector] Sprite sprite_ = null;

        /// <summary>
        /// rMin_ and rMax_ scale the rect's half width and half height. With keepR_ off, 0.4 and
        /// 0.6 on a 200×100 rect give horizontal radii 40 to 60 and vertical radii 20 to 30.
        /// </summary>
        [SerializeField, HideInInspector] float rMin_ = 0.4f;     /*!< 0: center, 1: sprite.rect edge, (center, edge) */
        [SerializeField, HideInInspector] float rMax_ = 0.6f;     /*!< 0: center, 1: sprite.rect edge, (center, edge) */

        /// <summary>
        /// Angles are fractions of a turn, with 0 on the positive x axis, increasing
        /// counterclockwise through cos and sin. A span of 1 or more draws a closed ring.
        /// </summary>
        [SerializeField, HideInInspector] float aglMin_ = 0.0f;   /*!< 0: right angle, a rate of a turn, [0f, 1f) */
        [SerializeField, HideInInspector] float aglMax_ = 0.5f;   /*!< 0: right angle, a rate of a turn, (0f, 1f] */

        /// <summary>
        /// x is the angular length, in turns, of each end cap. y is the radial thickness, as a
        /// fraction of half size, of the inner and outer bands; these shade from the sprite's
        /// bottom or top edge toward its vertical centre.
        /// </summary>
        [SerializeField, HideInInspector] Vector2 edgeUVSpace_ = new Vector2(0.005f, 0.005f);  /*!< 各輪郭中線との距離 */

        /// <summary>
        /// Vertices fall on multiples of 1/polyDivCnt_ of a turn, plus the exact ends of each
        /// stroke, so 20 gives an 18 degree step.
        /// </summary>
        [SerializeField, HideInInspector] int polyDivCnt_ = 20;   /*!< [0, inf) */
        [SerializeField, HideInInspector] bool keepR_ = false;    /*!< aspectを維持して正円を描く際は大きい方の値だけ採用する */
        public bool forceCutoffRaycast = true;                    /*!< raycast対象にしない */


        Populater populater_ = new Populater();

        //--------


        protected Circle()
        {
            // Selects the VertexHelper-based OnPopulateMesh path rather than the legacy one.
            useLegacyMeshGeneration = false;
        }


        //========
        #region プロパティ


        /// <summary>元になる画像</summary>
        public Sprite Sprite
        {
            get{  return this.sprite_; }
            set
            {
                // A new sprite can change the texture as well as the shape, so everything is
                // marked dirty. The other setters dirty only the vertices, and only when the value
                // actually changed.
                if(Core.SetPropertyUtility.SetClass(ref this.sprite_, value))
                    SetAllDirty();
            }
        }


        public override Texture mainTexture
        {
            get
            {
                // Without a sprite this falls back to the material's texture, then to the white
                // texture, so the graphic still renders.
                if(sprite_ != null)  return sprite_.texture;
                else
                {
                    if(material != null && material.mainTexture != null)  return material.mainTexture;
                    return s_WhiteTexture;
                }
            }
        }

        /// <summary>円弧内側の半径</summary>
        public float RMin
        {
            get{  return rMin_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref rMin_, value))
                    SetVerticesDirty();
            }
        }


        /// <summary>円弧外側の半径</summary>
        public float RMax
        {
            get{  return rMax_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref rMax_, value))
                    SetVerticesDirty();
            }
        }
        
        
        /// <summary>該当する円弧の最小角度 [0, AglMax]</summary>
        public float AglMin
        {
            get{  return aglMin_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref aglMin_, value))
                    SetVerticesDirty();
            }
        }


        /// <summary>該当する円弧の最大角度 [AglMin, 1]</summary>
        public float AglMax
        {
            get{  return aglMax_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref aglMax_, value))
                    SetVerticesDirty();
            }
        }


        /// <summary>円弧の外側を指定すると出る輪郭の拡張幅と厚みを指定する [0,0.5]</summary>
        public Vector2 EdgeUVSpace
        {
            get{  return edgeUVSpace_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref edgeUVSpace_, value))
                    SetVerticesDirty();
            }
        }


        /// <summary>aspectを維持して正円を描くか</summary>
        public bool KeepR
        {
            get{  return keepR_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref keepR_, value))
                    SetVerticesDirty();
            }
        }


        /// <summary>円弧を書く際に何分割で描くか [0, inf)</summary>
        public int PolyDivCnt
        {
            get{  return polyDivCnt_;}
            set
            {
                if(Core.SetPropertyUtility.SetStruct(ref polyDivCnt_, value))
                    SetVerticesDirty();
            }
        }


        #endregion


        /// <summary>
        /// This is empty, so Set Native Size does not resize the graphic.
        /// </summary>
        public override void SetNativeSize()
        {}


        bool ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return !forceCutoffRaycast;
        }


        protected override void OnPopulateMesh(VertexHelper vh)
        {
            //--------
            // 円弧を3つを描く
            // 角度2つ目と3つ目の間でueGUIテクスチャを2分割する

            var frame = GetPixelAdjustedRect();


            // ueGUI Texture
            populater_.reset(vh, new Populater.ShapeParam(ref frame, keepR_, rMin_, rMax_, edgeUVSpace_.y), color);
            Rect uvRectL, uvRectC, uvRectR;
            if(sprite_ == null)
            {
                // Without a sprite every vertex samples the texture at (0, 0).
                uvRectL = uvRectC = uvRectR = new Rect(0f, 0f, 0f, 0f);
            }
            else
            {
                var texSize = new Vector2(sprite_.texture.width, sprite_.texture.height);
                var rect    = sprite_.rect;

                // UVs are normalised by texture size. A 128×64 sprite at the origin of a 256×128
                // texture gives L = (0, 0, 0.25, 0.5), C as a zero-width column at u 0.25, and R =
                // (0.25, 0, 0.25, 0.5), the right half.
                float centerX = (rect.x + rect.xMax) / 2f / texSize.x;
                uvRectL = new Rect(rect.x / texSize.x, rect.y / texSize.y, rect.width / 2f / texSize.x, rect.height / texSize.y);
                uvRectC = new Rect(centerX, uvRectL.y, 0f, uvRectL.height);
                uvRectR = new Rect(centerX, uvRectL.y, uvRectL.width, uvRectL.height);
            }


            // 全体
            int iVIdx = 0;

            // 円弧
            if(1f <= aglMax_ - aglMin_)
            {
                // A full ring is one stroke from 0 to 1 using the centre column. addTri then joins
                // the last column back to column 0 to close the ring.
                populateMeshOneStroke(ref iVIdx, 0f, 1f, uvRectC, false);
                populater_.addTri(iVIdx - 2, 0);
            }
            else
            {
                // A partial arc is a start cap before aglMin_, the body, and an end cap after
                // aglMax_. Each addTri links a stroke's last column to the next stroke's first
                // column. The later strokes skip their first column because the previous stroke
                // already placed one at that angle.
                populateMeshOneStroke(ref iVIdx, aglMin_ - edgeUVSpace_.x, aglMin_, uvRectL);
                populater_.addTri(iVIdx - 2, iVIdx);
                populateMeshOneStroke(ref iVIdx, aglMin_, aglMax_, uvRectC, true);
                populater_.addTri(iVIdx - 2, iVIdx);
                populateMeshOneStroke(ref iVIdx, aglMax_, aglMax_ + edgeUVSpace_.x, uvRectR, true);
            }


            //--------
        }


        /// <summary>
        /// Adds one column at each grid angle inside [agl0, agl1], plus columns at both exact ends,
        /// with u running linearly by angle from uvRect.xMin to xMax. ioVIdx advances by each
        /// column's vertex count, so the caller can link strokes.
        /// </summary>
        void populateMeshOneStroke(ref int ioVIdx, float agl0, float agl1, Rect uvRect, bool skip1stOne = false)
        {
            // 内部円弧の数値整理
            int aglIB = MathUtil.CeilToInt( agl0 * polyDivCnt_);
            int aglIE = MathUtil.FloorToInt(agl1 * polyDivCnt_);

            // With agl0 0.12, agl1 0.28, polyDivCnt_ 10 and UVs from 0 to 0.25, the only grid
            // angle is 0.2 (aglIB = aglIE = 2). It gets u = 0.25·0.08/0.16 = 0.125, between the
            // end columns at 0 and 0.25.
            float uvXB = uvRect.x + uvRect.width * (aglIB / (float)polyDivCnt_ - agl0) / (agl1 - agl0);
            float uvXE = uvRect.x + uvRect.width * (aglIE / (float)polyDivCnt_ - agl0) / (agl1 - agl0);
            // uvXD is the u step between grid columns. A single grid column has no step.
            float uvXD = aglIB == aglIE ? 0f : ( (float)(uvXE - uvXB) /  (aglIE - aglIB) );

            //--------
            // 外部一つめ
            if(!skip1stOne)
            {
                ioVIdx += populater_.addVert(agl0, uvRect.xMin, uvRect.yMin, uvRect.yMax);
                // The triangles are registered before the next column exists; their indices point
                // ahead to the vertices the next addVert writes.
                populater_.addTri(ioVIdx - 2, ioVIdx);
            }


            //--------
            // 内部
            for(int i = aglIB; i <= aglIE; ++i)
            {
                ioVIdx += populater_.addVert((float)i / polyDivCnt_, uvXB + uvXD * (i - aglIB), uvRect.yMin, uvRect.yMax);
                populater_.addTri(ioVIdx - 2, ioVIdx);
            }


            //--------
            // 外部最後
            ioVIdx += populater_.addVert(agl1, uvRect.xMax, uvRect.yMin, uvRect.yMax);
        }




        //================================


        /// <summary>頂点生成</summary>
        class Populater
        {
            VertexHelper vh_;               /*!< 書き込み先 */
            ShapeParam shapePrm_;           /*!< 図形の仕様 */
            Color col_;                     /*!< 頂点Color */



            /// <summary>
            /// Clearing vh makes each populate start from an empty mesh, with indices counting from
            /// 0.
            /// </summary>
            public void reset(VertexHelper vh, ShapeParam shapePrm, Color col)
            {
                vh.Clear();

                vh_ = vh;
                shapePrm_ = shapePrm;
                col_ = col;
            }


            /// <summary>頂点を追加する</summary>
            /// <return>add数</return>
            public int addVert(float agl, float uvX, float uvY0, float uvY1)
            {
                // Converts a fraction of a turn into radians.
                agl *= 2f * MathUtil.PI;
                float cosA = MathUtil.Cos(agl);
                float sinA = MathUtil.Sin(agl);

                // Each column gets three bands: inner edge, middle and outer edge. Both middle
                // rows use the vertical centre of the UV rect, so the middle band stretches one
                // row of the sprite. The edge bands shade toward the sprite's borders.
                if(shapePrm_.draw3Line)
                {
                    float uvYC = (uvY0 + uvY1) / 2f;
                    addVert1(cosA, sinA, shapePrm_.rRect.min,
                              uvX, uvY0);
                    addVert1(cosA, sinA, shapePrm_.rRect.min + shapePrm_.edgeSpY,
                              uvX, uvYC);
                    addVert1(cosA, sinA, shapePrm_.rRect.max - shapePrm_.edgeSpY,
                              uvX, uvYC);
                    addVert1(cosA, sinA, shapePrm_.rRect.max,
                              uvX, uvY1);
                    // The returned count lets callers advance their index to the next column's
                    // first vertex.
                    return 4;
                }
                else
                {
                    addVert1(cosA, sinA, shapePrm_.rRect.min,
                              uvX, uvY0);
                    addVert1(cosA, sinA, shapePrm_.rRect.max,
                              uvX, uvY1);
                    return 2;
                }
            }


            /// <summary>addVert()で追加した頂点間で三角形描画を登録する</summary>
            public void addTri(int idxL, int idxR)
            {
                // idxL is the second-to-last vertex of the left column (ioVIdx - 2 after adding
                // it), and idxR is the first vertex of the right column. In three-band mode idxL -
                // 2 is the column's first vertex, so each band becomes a quad.
                if(shapePrm_.draw3Line)
                {
                    addTri1Line(idxL - 2, idxR);
                    addTri1Line(idxL - 1, idxR + 1);
                    addTri1Line(idxL    , idxR + 2);
                }
                else
                {
                    addTri1Line(idxL, idxR);
                }
            }


            /// <summary>楕円外周を1つ追加する</summary>
            void addVert1(float cosA, float sinA, Vector2 r, float uvX, float uvY)
            {
                // Points lie on an axis-aligned ellipse around the rect centre, with separate x
                // and y radii.
                vh_.AddVert(
                        new Vector3(shapePrm_.center.x + r.x * cosA, shapePrm_.center.y + r.y * sinA),
                        col_,
                        new Vector2(uvX, uvY)
                        );
            }


            void addTri1Line(int idxL, int idxR)
            {
                // Two triangles form the quad between rows idxL and idxL+1 on one column and idxR
                // and idxR+1 on the next.
                vh_.AddTriangle(idxL, idxR, idxL + 1);
                vh_.AddTriangle(idxL + 1, idxR, idxR + 1);
            }




            //================================


            /// <summary>頂点生成する形の仕様</summary>
            public struct ShapeParam
            {
                /// <summary>外接矩形</summary>
                public readonly Rect srcRect;

                /// <summary>外接矩形の中心位置</summary>
                public readonly Vector2 center;

                /// <summary>楕円径から算出したの内径側の円弧、中径、外径側の円弧の半径</summary>
                public readonly Rect rRect;

                /// <summary>輪郭1つ分の縦方向厚み</summary>
                public readonly Vector2 edgeSpY;

                /// <summary>3ストローク描画を行うか</summary>
                public readonly bool draw3Line;



                public ShapeParam(ref Rect iSrcRect, bool keepR, float rMin, float rMax, float edgeUVSpY)
                {
                    this.srcRect = iSrcRect;
                    this.center = srcRect.center;
                    this.rRect = new Rect();
                    // Three bands need room for two edge bands. With the defaults, 0.005·2 = 0.01
                    // < 0.2, so three are drawn; otherwise only the inner and outer rows are.
                    draw3Line = edgeUVSpY * 2 < rMax - rMin;


                    float rx = srcRect.width  / 2; // 横半径
                    float ry = srcRect.height / 2; // 縦半径

                    if(keepR)
                    {
                        if(rx < ry)
                        {
                            rRect.xMin = rx *  rMin;
                            rRect.xMax = rx *  rMax;

                            // With keepR on a taller rect, the band thickness comes from the
                            // horizontal radius, centred on the vertical mid radius. For 100×200
                            // with rMin 0.4 and rMax 0.6, the horizontal radii are 20 to 30 and
                            // the vertical radii (100 - 10)/2 = 45 to 55.
                            rRect.yMin = (ry * (rMin + rMax) - (rRect.xMax - rRect.xMin)) / 2f;
                            rRect.yMax = (ry * (rMin + rMax) + (rRect.xMax - rRect.xMin)) / 2f;

                            // The edge bands also use the smaller half size on both axes, so their
                            // thickness matches horizontally and vertically.
                            edgeSpY = new Vector2(rx, rx) * edgeUVSpY;
                        }
                        else
                        {
                            rRect.yMin = ry *  rMin;
                            rRect.yMax = ry *  rMax;

                            rRect.xMin = (rx * (rMin + rMax) - (rRect.yMax - rRect.yMin)) / 2f;
                            rRect.xMax = (rx * (rMin + rMax) + (rRect.yMax - rRect.yMin)) / 2f;

                            edgeSpY = new Vector2(ry, ry) * edgeUVSpY;
                        }
                    }
                    else
                    {
                        rRect.xMin = rx *  rMin;
                        rRect.xMax = rx *  rMax;

                        rRect.yMin = ry *  rMin;
                        rRect.yMax = ry *  rMax;

                        // Without keepR everything scales per axis, so the bands thicken along the
                        // longer axis.
                        edgeSpY = new Vector2(rx, ry) * edgeUVSpY;
                    }
                }
            }
        }
    }
}
