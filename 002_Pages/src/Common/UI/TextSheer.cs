/*
 * Offsets every vertex of a UI graphic's mesh by plus or minus x_ and y_, according to the
 * vertex's position within each group of six in the triangle stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI
{
    public class TextSheer : BaseMeshEffect
    {
        [SerializeField] float x_ = 1;
        [SerializeField] float y_ = 1;

        List<UIVertex> tmpLst_ = new List<UIVertex>();  /*!< 一時vert list */



        public override void ModifyMesh(VertexHelper vh)
        {
            if(!IsActive())  return;

            //--------
            // 一時listに複写
            tmpLst_.Clear();
            // The mesh is read as a triangle list with six vertices per quad, and after vh.Clear
            // it is rebuilt from the same list.
            vh.GetUIVertexStream(tmpLst_);


            //--------
            ModifyVertices(tmpLst_);


            //--------
            // 戻す
            vh.Clear();
            vh.AddUIVertexTriangleStream(tmpLst_);
        }


        void ModifyVertices(List<UIVertex> verts)
        {
            for(int i = 0; i < verts.Count; ++i)
            {
                var v = verts[i];

                // For i % 6 of 0, 1 and 5, x gains x_; for 2, 3 and 4 it loses x_. On y, 0, 4 and
                // 5 gain y_ and 1, 2 and 3 lose it.
                v.position.x += ((i + 1) % 6) < 3 ? x_ : -x_;
                v.position.y += ((i + 2) % 6) < 3 ? y_ : -y_;

                verts[i] = v;
            }
        }
    }
}
