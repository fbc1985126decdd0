/*
 * Unity sandbox component that exercises the 2D collision code in two ways. Start builds five OBB
 * cubes, a thousand boxes registered in the quadtree Manager and copied into a LooseQuadTree, then
 * times brute-force pair tests against tree traversal and queries, and finally runs fixed AABB and
 * OBB assertion checks. Update keeps each cube's collider in step with its transform and colours
 * cubes that collide. It also registers or unregisters quadtree items at random and rebuilds the
 * cell gizmos each frame. The index-aligned arrays filled in Start are read by every Update, so
 * Start must have run first.
 */
using System;
using System.Collections.Generic;
using PCollision2D;
using PCollision2D.Quadtree;
using PMath;
using UnityEngine;

namespace Sandbox
{
    /// <summary>
    /// Scene component holding both demos; it needs a GameObject to attach to, and every cube and
    /// gizmo it creates sits under one child root.
    /// </summary>
    public class Collision2DTest : MonoBehaviour
    {
        /// <summary>
        /// Index-aligned with go_: obbs_[i] is rebuilt every frame from the transform of go_[i].
        /// </summary>
        private ColliderOBB[] obbs_;
        private GameObject[] go_;
        /// <summary>
        /// qtGo_, qtColliders_ and qtItems_ are index-aligned over maxCount entries; cube qtGo_[i]
        /// draws the box held by qtItems_[i].element.
        /// </summary>
        private GameObject[] qtGo_;
        private ColliderOBB[] qtColliders_;
        private Leaf<ColliderOBB>[] qtItems_;
        private Manager<ColliderOBB> qtManager_;
        /// <summary>
        /// Seeded with a fixed value in Start, so the random box layout is the same on every run.
        /// </summary>
        private Xorshift random_;
        /// <summary>
        /// Parent of all created cubes and gizmos, so every localPosition set below is relative to
        /// this one object.
        /// </summary>
        private GameObject qtSpacialRoot_;
        /// <summary>
        /// One colour per tree depth, indexed by level in visualizeCell and Update; ten entries
        /// cover levels 0 to 9.
        /// </summary>
        private Color[] qtColors_ = new Color[10];
        /// <summary>
        /// Gizmo objects created by visualizeCell; Update destroys them and builds a fresh set
        /// every frame.
        /// </summary>
        private List<GameObject> cellGizmos_ = new List<GameObject>();

        // Use this for initialization

        private void Awake()
        {
        }

        private void Start()
        {
            Application.targetFrameRate = 60;
            // Fixed seed so the thousand random boxes repeat across runs.
            random_ = new Xorshift(12345678);
            qtSpacialRoot_ = new GameObject();
            qtSpacialRoot_.transform.SetParent(gameObject.transform);

            obbs_ = new ColliderOBB[5];
            for (int i = 0; i < obbs_.Length; ++i)
            {
                obbs_[i] = new ColliderOBB();
            }

            go_ = new GameObject[obbs_.Length];
            for (int i = 0; i < go_.Length; ++i)
            {
                var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
                go_[i] = go;
            }

            var qtSpacialRootTransform = qtSpacialRoot_.transform;
            for (int i = 0; i < go_.Length; ++i)
            {
                go_[i].transform.SetParent(qtSpacialRootTransform);
            }

            // ofsx shifts the five OBB cubes 1000 units along -x, away from the quadtree cubes
            // that occupy roughly 0..1000 in local x.
            float ofsx = -1000.0f;
            go_[0].transform.localPosition = new Vector3(300.0f + ofsx, 10.0f, 200.0f);
            // Scale is the full box size; Update halves x and z to get OBB extents, so this cube
            // becomes extents 5 by 200.
            go_[0].transform.localScale = new Vector3(10.0f, 1.0f, 400.0f);

            go_[1].transform.localPosition = new Vector3(500.0f + ofsx, 10.0f, 300.0f);
            go_[1].transform.localScale = new Vector3(100.0f, 1.0f, 100.0f);

            go_[2].transform.localPosition = new Vector3(600.0f + ofsx, 10.0f, 200.0f);
            go_[2].transform.localScale = new Vector3(300.0f, 1.0f, 100.0f);

            go_[3].transform.localPosition = new Vector3(700.0f + ofsx, 10.0f, 100.0f);
            go_[3].transform.localScale = new Vector3(100.0f, 1.0f, 100.0f);

            go_[4].transform.localPosition = new Vector3(900.0f + ofsx, 10.0f, 200.0f);
            go_[4].transform.localScale = new Vector3(10.0f, 1.0f, 400.0f);


            qtColors_[0] = Color.white;
            qtColors_[1] = new Color(1.0f, 1.0f, 0.5f, 1.0f);
            qtColors_[2] = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            qtColors_[3] = new Color(1.0f, 0.5f, 1.0f, 1.0f);
            qtColors_[4] = new Color(1.0f, 0.0f, 1.0f, 1.0f);
            qtColors_[5] = new Color(0.5f, 1.0f, 1.0f, 1.0f);
            qtColors_[6] = new Color(0.0f, 1.0f, 1.0f, 1.0f);
            qtColors_[7] = new Color(0.0f, 1.0f, 0.5f, 1.0f);
            qtColors_[8] = new Color(0.0f, 1.0f, 0.0f, 1.0f);
            qtColors_[9] = new Color(0.0f, 0.5f, 0.0f, 1.0f);

            // Quadtree spatial partitioning
            int maxCount = 1000;
            // Each of the maxCount slots gets a cube, a collider with id i and a Leaf wrapping
            // that collider; the trees store the Leaf or QItem, not the collider itself.
            qtGo_ = new GameObject[maxCount];
            qtColliders_ = new ColliderOBB[maxCount];
            qtItems_ = new Leaf<ColliderOBB>[maxCount];
            for (int i = 0; i < maxCount; ++i)
            {
                var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
                go.transform.SetParent(qtSpacialRootTransform);
                qtGo_[i] = go;
                qtColliders_[i] = new ColliderOBB();
                qtColliders_[i].setId(i);
                qtItems_[i] = new Leaf<ColliderOBB>(i);
                qtItems_[i].element = qtColliders_[i];
            }

            qtManager_ = new Manager<ColliderOBB>();
            int ww = 500;
            int hh = 500;

            // Quadtree spans -500..500 on both axes; the arguments follow the same pattern as
            // lqt.setup below (capacity, 5, then the bounds).
            qtManager_.setup(maxCount, 5, -ww, -hh, ww, hh);
            // The first four boxes are placed by hand: box 0 spans -11..-9 and box 1 spans -10..20
            // on both axes, so those two overlap, while boxes 2 and 3 lie clear of them.
            qtItems_[0].element.setCenter(new Vector2(-10.0f, -10.0f));
            qtItems_[0].element.setExtents(1.0f, 1.0f);

            qtItems_[1].element.setCenter(new Vector2(5.0f, 5.0f));
            qtItems_[1].element.setExtents(15.0f, 15.0f);
            qtItems_[2].element.setCenter(new Vector2(35.0f, 35.0f));
            qtItems_[2].element.setExtents(5.0f, 5.0f);
            qtItems_[3].element.setCenter(new Vector2(100.0f, 100.0f));
            qtItems_[3].element.setExtents(5.0f, 5.0f);

            // Loose tree with the same bounds and level 5, giving (4^6 - 1) / 3 = 1365 cell slots
            // in setup.
            LooseQuadTree<ColliderOBB> lqt = new LooseQuadTree<ColliderOBB>();
            lqt.setup(50000, 5, -ww, -hh, ww, hh);
            ColliderOBB colliderOBB = new ColliderOBB();

            // Boxes 4 onward get random centers inside the ±500 square and random extents from
            // range(1, 50).
            for (int i = 4; i < qtItems_.Length; ++i)
            {
                var center = new Vector2(random_.range(-ww, ww),
                    random_.range(-hh, hh));
                var extents = new Vector2(random_.range(1, 50),
                    random_.range(1, 50));
                qtItems_[i].element.setCenter(center);
                qtItems_[i].element.setExtents(extents.x, extents.y);
            }

            // Each QItem carries the box as corners, center minus extents to center plus extents;
            // center (5, 5) with extents (15, 15) gives (-10, -10) to (20, 20).
            var ssss = new QItem<ColliderOBB>[qtItems_.Length];
            for (int i = 0; i < qtItems_.Length; ++i)
            {
                var co = qtItems_[i].element;
                var v = co.getCenter();
                var vv = co.getExtents();
                ssss[i] = new QItem<ColliderOBB>(co, v.x - vv.x, v.y - vv.y, v.x + vv.x, v.y + vv.y);
                lqt.insert(ssss[i]);
            }

            // Times only the clipRegister calls; positioning the cubes in the same loop is counted
            // too.
            float time = Time.realtimeSinceStartup;
            for (int i = 0; i < qtItems_.Length; ++i)
            {
                var center = qtItems_[i].element.getCenter();
                var extents = qtItems_[i].element.getExtents();
                // Adding 500 to x and z maps the -500..500 tree square to 0..1000 under the root.
                qtGo_[i].transform.localPosition = new Vector3(ww + center.x, 10.0f, hh + center.y);
                qtGo_[i].transform.localScale = new Vector3(extents.x, 1.0f, extents.y);
                qtManager_.clipRegister(center.x - extents.x, center.y - extents.y,
                    center.x + extents.x, center.y + extents.y,
                    qtItems_[i]);
            }
            time = Time.realtimeSinceStartup - time;

            int count = 0;
            // Counts every pair it is handed and runs the OBB test; the test result is ignored and
            // true is always returned.
            Func<ColliderOBB, ColliderOBB, bool> collisionCallback =
                (lhs, rhs) =>
                {
                    ++count;

                    ColliderDetector.collideOBBOBB(lhs, rhs);
                    return true;
                };
            time = Time.realtimeSinceStartup;
            count = 0;
            // Brute force visits each unordered pair once because j starts at i + 1: 1000 items
            // give 1000 * 999 / 2 = 499500 calls.
            for (int i = 0; i < qtItems_.Length; ++i)
            {
                for (int j = i + 1; j < qtItems_.Length; ++j)
                {
                    collisionCallback(qtItems_[i].element, qtItems_[j].element);
                }
            }
            time = Time.realtimeSinceStartup - time;

            time = Time.realtimeSinceStartup;
            count = 0;
            // Same callback driven by the quadtree, timed separately so its pair count and time
            // can be set against the brute-force loop.
            qtManager_.traverse(collisionCallback);

            time = Time.realtimeSinceStartup - time;

            time = Time.realtimeSinceStartup;
            count = 0;
            List<ColliderOBB> argoList;
            qtManager_.getCollisionList(out argoList);
            time = Time.realtimeSinceStartup - time;

            {
                Func<ColliderOBB, ColliderOBB, bool> collisionCallback2 =
                    (lhs, rhs) =>
                    {
                        ++count;
                        return true;
                    };

                Action<QItem<ColliderOBB>, QItem<ColliderOBB>> callback =
                    (QItem<ColliderOBB> lhs, QItem<ColliderOBB> rhs) =>
                    {
                        ++count;
                        return;
                    };

                var queryCollider = new ColliderOBB();
                // qItem is never inserted; lqt.query only hands it to the callback as lhs, while
                // the search area comes from the four floats.
                var qItem = new QItem<ColliderOBB>(queryCollider);

                count = 0;
                time = Time.realtimeSinceStartup;
                queryCollider.setRect(-1.0f, -1.0f, 1.0f, 1.0f);
                // Each query is given the rect twice, once through the collider and once as
                // floats.
                qtManager_.query(-1.0f, -1.0f, 1.0f, 1.0f, queryCollider, collisionCallback2);
                queryCollider.setRect(10.0f, 100.0f, 10.0f, 100.0f);
                qtManager_.query(10.0f, 100.0f, 10.0f, 100.0f, queryCollider, collisionCallback2);
                time = Time.realtimeSinceStartup - time;

                count = 0;
                time = Time.realtimeSinceStartup;
                queryCollider.setRect(-1.0f, -1.0f, 1.0f, 1.0f);
                lqt.query(-1.0f, -1.0f, 1.0f, 1.0f
                    , qItem, callback
                    );
                // A zero-area rect still reaches cells, because QRect.collides compares its edges
                // strictly against each cell's loose rect, which is larger than the cell.
                queryCollider.setRect(10.0f, 100.0f, 10.0f, 100.0f);
                lqt.query(10.0f, 100.0f, 10.0f, 100.0f
                    , qItem, callback
                    );
                time = Time.realtimeSinceStartup - time;

                // Empties the loose tree again; removal works through each item's recorded cell.
                for (int i = 0; i < ssss.Length; ++i)
                {
                    lqt.remove(ssss[i]);
                }

            }

            // Draws the initial cell gizmos from the quadtree's current state.
            visualizeCell(0, 0.0f, 0.0f, 0);

            testCollisionAABB();
            testCollisionOBB();

            {
                colliderOBB = new ColliderOBB();
                var qitem = new QItem<ColliderOBB>(colliderOBB);
                // getRect returns the item's own rect, so init here changes the bounds the tree
                // will use on insert.
                qitem.getRect().init(0.0f, 0.0f, 1.0f, 1.0f);
                lqt.insert(qitem);
                qitem = new QItem<ColliderOBB>(colliderOBB);
                qitem.getRect().init(0.01f, 0.01f, 1.01f, 1.01f);
                lqt.insert(qitem);
                qitem = new QItem<ColliderOBB>(colliderOBB);
                qitem.getRect().init(40.0f, 90.0f, 60.0f, 110.0f);
                lqt.insert(qitem);
                // A null item is accepted because query only forwards it to the callback, and
                // fooCallback ignores both arguments.
                lqt.query(0.1f, 0.1f, 0.5f, 0.5f
                    , null
                    , fooCallback
                    );
            }
        }

        private void fooCallback(QItem<ColliderOBB> lhs, QItem<ColliderOBB> rhs)
        {
        }

        /// <summary>
        /// Recursively adds a gizmo for each quadtree cell that holds a leaf, starting from elem 0
        /// at level 0 with (x, y) as the cell's lower corner. Cell size halves per level, d = width
        /// / 2^level, so at level 2 a cell is a quarter of the tree width. Children are found
        /// through getChildSpatialIndex(elem) + i and skipped when past getMaxCell or null.
        /// </summary>
        private void visualizeCell(int level, float x, float y, uint elem)
        {
            var v = new Vector3(x, 10.0f, y);
            var d = new Vector3(qtManager_.getWidth() / (1 << level), 1.0f,
                qtManager_.getHeight() / (1 << level));
            // Empty cells get no gizmo but are still descended, since their children may hold
            // leaves.
            if (qtManager_.getActiveCells()[elem].getHeadLeaf() != null)
            {
                GameObject go = new GameObject();
                go.transform.SetParent(qtSpacialRoot_.transform);
                var gizmo = go.AddComponent<LeafGizmo>();
                ((Component)gizmo).transform.localPosition = v + d / 2.0f;
                ((Component)gizmo).transform.localScale = d;
                // Colour is chosen by depth from qtColors_.
                gizmo.color = qtColors_[level];
                cellGizmos_.Add(go);
            }

            for (uint i = 0; i < 4; ++i)
            {
                var childElem = qtManager_.getChildSpatialIndex(elem) + i;
                var activeCells = qtManager_.getActiveCells();
                if (childElem < qtManager_.getMaxCell() && activeCells[childElem] != null)
                {
                    var childV = v;
                    // Child order: 0 keeps the corner, 1 moves half a cell along x, 2 along z, 3
                    // along both.
                    switch (i)
                    {
                        case 0: break;
                        case 1:
                            childV.x += d.x / 2.0f;
                            break;
                        case 2:
                            childV.z += d.z / 2.0f;
                            break;
                        case 3:
                            childV.x += d.x / 2.0f;
                            childV.z += d.z / 2.0f;
                            break;
                    }
                    visualizeCell(level + 1, childV.x, childV.z, childElem);
                }
            }
        }

        /// <summary>
        /// Logs only when the condition fails, so the message always ends with " is False".
        /// </summary>
        public static void assert(bool condition, string message)
        {
            if (!condition)
            {
                Debug.LogError(message + " is " + condition);
            }
        }

        /// <summary>
        /// The assertions treat a as the box with corners (-3.2, -26.1) and (50.9, 18.5). A point
        /// 0.1 outside each edge must miss with radius 0 and hit with radius 0.1 or 0.11.
        /// </summary>
        private void testCollisionAABB()
        {
            var answer = true;
            var a = new ColliderAABB();
            a.set(new Vector2(-3.2f, -26.1f), new Vector2(50.9f, 18.5f));
            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, 0.0f), 10.0f);
                assert(result == answer, "a, ( 0.0f, 0.0f ), 10.0f ");
            }

            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, 0.0f), 0.0f);
                assert(result == answer, "a, ( 0.0f, 0.0f ), 0.0f ");
            }

            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(-3.3f, 0.0f), 0.0f);
                assert(result != answer, "a, ( -3.3f, 0.0f ), 0.0f ");
            }
            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(-3.3f, 0.0f), 0.1f);
                assert(result == answer, "a, ( -3.3f, 0.0f ), 0.1f ");
            }

            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(51.0f, 0.0f), 0.0f);
                assert(result != answer, "a, ( 51.0f, 0.0f ), 0.0f ");
            }
            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(51.0f, 0.0f), 0.1f);
                assert(result == answer, "a, ( 51.0f, 0.0f ), 0.0f ");
            }

            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, -26.2f), 0.0f);
                assert(result != answer, "a, ( 0.0f, -26.2f ), 0.0f ");
            }
            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, -26.2f), 0.11f);
                assert(result == answer, "a, ( 0.0f, -26.2f ), 0.1f + 0.01f ");
            }

            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, 18.6f), 0.0f);
                assert(result != answer, "a, ( 0.0f, 18.6f ), 0.0f ");
            }
            {
                var result = ColliderDetector.collideAABBCircle(a, new Vector2(0.0f, 18.6f), 0.11f);
                assert(result == answer, "a, ( 0.0f, 18.6f ), 0.1f + 0.01f ");
            }
        }

        /// <summary>
        /// Expectations: two default colliders overlap; a misses c (center (10, 10), extents 1 by
        /// 10) until a gets extents 10 by 1. Turning a by 90 degrees is then expected to separate
        /// them again.
        /// </summary>
        private void testCollisionOBB()
        {
            var answer = true;
            var a = new ColliderOBB();
            var b = new ColliderOBB();
            var c = new ColliderOBB();
            var d = new ColliderOBB();

            c.setCenter(new Vector2(10.0f, 10.0f));
            c.setExtents(1.0f, 10.0f);
            d.setCenter(new Vector2(10.0f, 10.0f));

            {
                var result = ColliderDetector.collideOBBOBB(a, b);
                assert(result == answer, "a, b ");
            }
            {
                var result = ColliderDetector.collideOBBOBB(a, c);
                assert(result != answer, "a, c");
            }
            {
                var result = ColliderDetector.collideOBBOBB(c, d);
                assert(result == answer, "c, d");
            }
            a.setExtents(10.0f, 1.0f);
            {
                var result = ColliderDetector.collideOBBOBB(a, c);
                assert(result == answer, "a, c");
            }
            a.rotateByDegree(90.0f);
            {
                var result = ColliderDetector.collideOBBOBB(a, c);
                assert(result != answer, "a, c");
            }
        }

        // Update is called once per frame
        private void Update()
        {
            // Reads the world x and z of each cube into the collider, so the OBB lives in the XZ
            // plane with z used as y.
            for (int i = 0; i < obbs_.Length; ++i)
            {
                Vector2 posXZ;
                posXZ.x = go_[i].transform.position.x;
                posXZ.y = go_[i].transform.position.z;
                obbs_[i].setCenter(posXZ);
                // Extents are half the scale: a cube scaled 10 by 400 becomes extents 5 by 200.
                obbs_[i].setExtents(go_[i].transform.localScale.x / 2.0f,
                    go_[i].transform.localScale.z / 2.0f);
                // Rotate takes degrees, so cube i turns PI / (10 + 6i) degrees per frame: about
                // 0.314 for cube 0 and 0.092 for cube 4, roughly 18.8 and 5.5 degrees a second at
                // 60 fps.
                go_[i].transform.Rotate(new Vector3(0.0f, Mathf.PI / (10.0f + 6.0f * i), 0.0f));
                // The collider is given the negated Y Euler angle of the cube each frame.
                obbs_[i].rotateByDegree(-go_[i].transform.eulerAngles.y);
            }

            // Colours are reset to white every frame, so a cube that stops colliding returns to
            // white.
            var collisions = new Color[go_.Length];
            for (int i = 0; i < collisions.Length; ++i)
            {
                collisions[i] = Color.white;
            }
            var hittedCollison = Color.red;
            hittedCollison.a = 0.5f;
            for (int i = 0; i < obbs_.Length; ++i)
            {
                // Each pair is tested once, and both members of a hitting pair are marked.
                for (int j = (i + 1); j < obbs_.Length; ++j)
                {
                    bool hit = ColliderDetector.collideOBBOBB(obbs_[i], obbs_[j]);
                    if (hit)
                    {
                        hit = ColliderDetector.collideOBBOBB(obbs_[i], obbs_[j]);
                        collisions[i] = hittedCollison;
                        collisions[j] = hittedCollison;
                    }
                }
            }

            for (int i = 0; i < go_.Length; ++i)
            {
                var renderers = go_[i].GetComponents<Renderer>();
                for (int j = 0; j < renderers.Length; ++j)
                {
                    for (int k = 0; k < renderers[j].materials.Length; ++k)
                    {
                        renderers[j].materials[k].color = collisions[i];
                    }
                }
            }

            // Half the tree's width and height shift tree coordinates into the cubes' local space.
            float x = qtManager_.getWidth() / 2.0f;
            float y = qtManager_.getHeight() / 2.0f;
            for (int i = 0; i < qtItems_.Length; ++i)
            {
                var center = qtItems_[i].element.getCenter();
                var extents = qtItems_[i].element.getExtents();
                qtGo_[i].transform.localPosition = new Vector3(x + center.x, 10.0f, y + center.y);
                qtGo_[i].transform.localScale = new Vector3(extents.x * 2.0f, 1.0f, extents.y * 2.0f);

                Color color = Color.white;
                // A leaf with no cell is not registered: drawn black and re-registered with a
                // chance of 10 in 1000 each frame.
                if (qtItems_[i].cell == null)
                {
                    color = Color.black;
                    if (10 > random_.Random % 1000)
                    {
                        qtManager_.clipRegister(center.x - extents.x, center.y - extents.y,
                            center.x + extents.x, center.y + extents.y,
                            qtItems_[i]);
                    }
                }
                else
                {
                    // Level is the position of the highest non-zero two-bit group of the spatial
                    // index, counted from 1. Index 6 (binary 0110) has low group 2, giving level
                    // 1, then group 1, giving level 2, so colour qtColors_[2]; index 0 gives level
                    // 0.
                    var spatialIndex = qtItems_[i].cell.getSpatialIndex();
                    int level = 0;
                    for (int j = 1; j < 10; ++j)
                    {
                        if ((spatialIndex & 3) != 0)
                        {
                            level = j;
                        }
                        spatialIndex >>= 2;
                    }
                    color = qtColors_[level];
                    if (10 > random_.Random % 1000)
                    {
                        // Registered leaves are unregistered with the same 10 in 1000 chance, so
                        // the tree keeps changing.
                        qtManager_.unregister(qtItems_[i]);
                    }
                }

                var renderers = qtGo_[i].GetComponents<Renderer>();
                for (int j = 0; j < renderers.Length; ++j)
                {
                    for (int k = 0; k < renderers[j].materials.Length; ++k)
                    {
                        renderers[j].materials[k].color = color;
                    }
                }
            }

            // Old gizmos are destroyed before visualizeCell adds new ones, so the gizmo list
            // matches the current tree.
            for (int i = 0; i < cellGizmos_.Count; ++i)
            {
                Destroy(cellGizmos_[i]);
            }
            cellGizmos_.Clear();
            visualizeCell(0, 0.0f, 0.0f, 0);
            Func<ColliderOBB, ColliderOBB, bool> check =
                (lhs, rhs) =>
                {
                    return true;
                };
            // Traverses the tree every frame with a callback that does nothing but return true.
            qtManager_.traverse(check);
        }
    }
}
