/*
 * Wraps a GameObjPool of FbxModel. The constructor sizes the pool with maxModelCount from the
 * prefab's GameObject and parents the pool under the given Transform. create takes a model from
 * the pool, release returns one, and clear resets the pool.
 */
using UnityEngine;
using Container;

namespace Sandbox.ModelDrawTest
{
    /// <summary>
    /// Fbxモデル管理.
    /// </summary>
    public sealed class FbxModelManager
    {
        private GameObjPool<FbxModel> modelPool_ = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FbxModelManager(Transform parent, int maxModelCount, FbxModel modelPrefab)
        {
            this.modelPool_ = new GameObjPool<FbxModel>();
            this.modelPool_.setup(maxModelCount, modelPrefab.gameObject);
            // With false, the pool keeps its local position, rotation and scale instead of its
            // world placement.
            this.modelPool_.Transform.SetParent(parent, false);
        }

        /// <summary>
        /// クリア.
        /// </summary>
        public void clear()
        {
            this.modelPool_.clear();
        }

        /// <summary>
        /// 更新.
        /// </summary>
        public void update(float dt)
        {
        }

        /// <summary>
        /// モデル作成.
        /// </summary>
        public FbxModel create()
        {
            var model = this.modelPool_.alloc();
            return model;
        }

        /// <summary>
        /// モデル破棄.
        /// </summary>
        public void release(FbxModel model)
        {
            // A null model is ignored rather than passed to the pool.
            if (model == null)
            {
                return;
            }

            this.modelPool_.free(model);
        }
    }
}
