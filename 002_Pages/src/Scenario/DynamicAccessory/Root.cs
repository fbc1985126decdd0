using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Scenario.DynamicAccessory
{
    /// <summary>
    /// Pools of the accessories a scenario asked for: request ids, createPool loads each prefab
    /// named in the accessory table into a pool, and avatars alloc and free instances by id.
    /// </summary>
    public class Root : MonoBehaviour
    {
        private const int POOL_SIZE = 4;

        private HashSet<uint> requestList_ = new HashSet<uint>();
        private Dictionary<uint, Container.GameObjPool<BodyBase>> poolList_ = new Dictionary<uint, Container.GameObjPool<BodyBase>>();

        public void request(uint id)
        {
            requestList_.Add(id);
        }

        /// <summary>Loads the requested accessories that have no pool yet; emits once when all are pooled.</summary>
        public UniRx.IObservable<Unit> createPool()
        {
            var tbl = Singleton<Dynamic_AccessoryTableAccessor>.Instance;
            var loads = requestList_.Where(id => !poolList_.ContainsKey(id)).Select(id =>
                SceneResources.loadAsync<GameObject>(tbl.getPrefabName(id)).SelectMany(go =>
                {
                    var pool = new Container.GameObjPool<BodyBase>();
                    poolList_[id] = pool;
                    return pool.setupAsync(POOL_SIZE, go, transform, b => b.DynamicAccessoryId = id);
                })).ToArray();
            return Observable.WhenAll(loads).Select(_ => Unit.Default);
        }

        public BodyBase alloc(uint id, Transform parent)
        {
            Container.GameObjPool<BodyBase> pool;
            if (!poolList_.TryGetValue(id, out pool))
            {
                return null;
            }
            var body = pool.alloc();
            if (null != body)
            {
                body.transform.SetParent(parent, false);
            }
            return body;
        }

        public void free(uint id, BodyBase body)
        {
            Container.GameObjPool<BodyBase> pool;
            if (null == body || !poolList_.TryGetValue(id, out pool))
            {
                return;
            }
            body.transform.SetParent(transform, false);
            pool.free(body);
        }

        public void destroy()
        {
            foreach (var pool in poolList_.Values)
            {
                pool.clear();
            }
            poolList_.Clear();
            requestList_.Clear();
        }
    }
}
