/*
 * Wraps a scenario object other than the main avatar, recording a CRC32 hash of its prefab name,
 * its kind and its node. One create adopts an existing GameObject; the others load a prefab and
 * instantiate it, from an asset bundle when getAbName finds one and from scene resources
 * otherwise, optionally under a parent whose layer the copy takes. destroy clears the active flag,
 * disposes whatever load handle the caller stored in dispose, and destroys the object.
 */
using System;

using UnityEngine;

using UniRx;

using IO;
using PMath;

namespace Scenario.Character
{
    public class AnyObject : Base
    {
        /// <summary>
        /// オブジェクト種別
        /// </summary>
        public enum ObjType
        {
            None = 0,
            Icon,           // アイコン(文字)
            Image,          // 付帯画像(文字)
            MsgWindow,      // メッセージウィンドウ
            MsgSystem,      // システムメッセージ
            TVShow,         // TV表示
            ETitle,         // エンディングタイトル 
            EStage,         // エンディング背景
            HomeGimmick,    // ホームギミック
            MiniGame,       // ミニゲーム(IDOL RINGのリズムゲーム)
            Node,           // ノードの名前を土台にしたエフェクト
        }

        
        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="nodeId"></param>
        /// <param name="type"></param>
        public void create(GameObject obj, uint nodeId, ObjType type = ObjType.None)
        {
            // Hashes the GameObject's name, whereas the loading overloads hash the prefab name
            // they were given.
            PrefabHash = CRC32.compute( obj.name );
            Type = type;

            Obj = obj;
            NodeId = nodeId;

            IsActive = true;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="nodeId"></param>
        /// <param name="parentObj"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public IObservable<Unit> create( string prefabName,
                                         uint   nodeId,
                                         GameObject parentObj,
                                         ObjType type = ObjType.None )
        {
            string abname = getAbName(prefabName);
            
            // Hash and type are set on the call itself; Obj, NodeId and IsActive change only when
            // the returned stream is subscribed and yields a prefab.
            PrefabHash = CRC32.compute( prefabName );
            Type = type;

            // An empty bundle name means the prefab is not in an asset bundle, so it comes from
            // scene resources instead.
            IObservable<GameObject> load = (abname != string.Empty)
                ? AsyncAssetLoader.loadAssetBundleAsync(abname).loadAsync<GameObject>(prefabName)
                : SceneResources.loadAsync<GameObject>(prefabName);
            // Select is lazy: nothing is instantiated until a caller subscribes, and each
            // subscription that yields a prefab creates a new copy and overwrites Obj.
            return load.Select( (prefab) => {

                // 生成
                GameObject obj = GameObject.Instantiate (prefab);

                // 親がいるなら親設定をする
                if (null != parentObj) {
                    // Passing false keeps the instance's local position, rotation and scale
                    // relative to the new parent.
                    obj.transform.SetParent(parentObj.transform, false);

                    // レイヤーが違うと描画されない
                    global::Util.ChangeLayer(obj, parentObj.layer);
                }

                // オブジェクト
                Obj = obj;
                NodeId = nodeId;

                // アクティブ設定
                IsActive = true;
                return Unit.Default;
            } );
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public IObservable<Unit> create( string prefabName,
                                         ObjType type = ObjType.None)
        {
            // Node 0 and no parent, so the instance stays at the scene root with its prefab layer.
            return create(prefabName, 0, null, type);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void destroy()
        {
            // The stored dispose handle is disposed but not cleared, and Obj keeps its reference
            // after the object is destroyed.
            IsActive = false;

            // 読み込み破棄処理が存在する場合は呼ぶ
            dispose?.Dispose();

            if (null != Obj) GameObject.Destroy(Obj);
        }

        public String getAbName(String name)
        {
            string abName = string.Empty;
            // Every name starting with "avatar" maps to the bundle of
            // "allStatesAnimationController", not to a bundle derived from the name.
            if (name.StartsWith("avatar"))
            {
                // メインキャラ
                abName =  Configs.AssetPathConverter.convertAssetBundlePath("allStatesAnimationController");
            }
            else if (Configs.AssetPathConverter.checkAssetPath(name))
            {
                // パスの場合はアセットバンドル名の取得
                abName = Configs.AssetPathConverter.convertAssetBundlePath(name);
            }
            
            // Names that neither start with "avatar" nor pass the asset path check give
            // string.Empty, which create reads as a scene resource.
            return abName;
        }
        /// <summary>
        /// オブジェクト
        /// </summary>
        /// <returns></returns>
        public GameObject Obj { get; private set; }

        /// <summary>
        /// プレハブのハッシュ
        /// </summary>
        /// <returns></returns>
        public uint PrefabHash { get; private set; }

        /// <summary>
        /// オブジェクト種別
        /// </summary>
        /// <returns></returns>
        public ObjType Type { get; private set; }

        
    }
}
