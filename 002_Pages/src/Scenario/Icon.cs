/*
 * Fills a speaker's name label and icon from a character hash. The hash is looked up in the
 * character base table, via its actress, or else in the NPC table. setup sets the text and the
 * name-base visibility at once, then returns an observable that loads the icon texture and assigns
 * it. Loaded textures stay in a per-component cache keyed by the CRC32 of their name, and State
 * reports whether a load is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using PMath;

namespace Scenario
{
	/// <summary>
	/// ちゅっと
	/// </summary>
	public class Icon : MonoBehaviourEx
	{
		//-----------------------------------------------------------------
		// 定数定義
		//-----------------------------------------------------------------
		public enum LoadState
		{
			Loading,	//!< ロード中
			Complete,	//!< ロード完了
		}

		//-----------------------------------------------------------------
		// メンバー変数の宣言
		//-----------------------------------------------------------------
		[SerializeField]
		private UI.UITextEx tellerName_ = null;
		[SerializeField]
		private GameObject tellerNameBase_ = null;
		[SerializeField]
		private UI.UIRawImageEx icon_ = null;
		[SerializeField]
		private Animator anin_ = null;
		/// <summary>
		/// Keyed by the CRC32 of the texture name; this class only adds or replaces entries.
		/// </summary>
		private Dictionary<uint, Texture2D> texCache_ = new Dictionary<uint, Texture2D>();

		//-----------------------------------------------------------------
		// 機能の公開
		//-----------------------------------------------------------------
		public Animator Anim { get { return anin_; } }
		/// <summary>
		/// Set to Loading when loadTexture is called and to Complete when its observable emits.
		/// </summary>
		public LoadState State { get; private set; }

		public IObservable<Unit> setup(uint tellerHash, bool isName)
		{
			// キャラ情報取得
			var chara_BaseTableAccessor = Singleton<Chara_BaseTableAccessor>.Instance;
			var actressTableAccessor = Singleton<ActressTableAccessor>.Instance;
			var npcTableAccessor = Singleton<NpcTableAccessor>.Instance;

            string name = null;
            string spriteName = null;
			// キャラidから受け取ったキャラの名前を取得
			if (tellerHash != 0)
			{
				// Entries in the character base table take the actress name and the icon from
				// getIcon2; any other hash is read as an NPC.
				if (chara_BaseTableAccessor.containsKeyHash(tellerHash))
				{
					var actressId = chara_BaseTableAccessor.getActressId(tellerHash);
					name = Configs.getMessageStr(actressTableAccessor.getName(actressId));
					spriteName = chara_BaseTableAccessor.getIcon2(tellerHash);
				}
                else
                {
					name = Configs.getMessageStr(npcTableAccessor.getName(tellerHash));
					spriteName = npcTableAccessor.getIcon(tellerHash);
				}
			}

            if (null != tellerName_)
            {
                tellerName_.text = name;
            }
            if (null != tellerNameBase_)
            {
                tellerNameBase_.SetActive(isName);
            }
            if (null != icon_)
			{
				// Create defers loading until subscription, so nothing loads if the caller never
				// subscribes.
				return Observable.Create<Unit>(obs =>
				{
					return loadTexture(spriteName)
						.Select(tex => { icon_.texture = tex; return Unit.Default; })
						.Subscribe(obs);
				});
			}
			// Without an icon image, the observable completes right after the name is set.
			return Observable.ReturnUnit();
		}

		private IObservable<Texture2D> loadTexture(string texName)
		{
			// 準備中
			State = LoadState.Loading;

			// ロード
			uint hash = (!string.IsNullOrEmpty(texName)) ? CRC32.compute(texName) : 0;
			if (hash == 0)
			{
				return Observable.Return((Texture2D)null)
					.Do(_ => { State = LoadState.Complete; });
			}

			// キャッシュに存在する場合はキャッシュ
			if (texCache_.ContainsKey(hash))
			{
				// On a cache hit, the stored texture is returned without any load.
				return Observable.Return(texCache_[hash])
					.Do(_ => { State = LoadState.Complete; });
			}

			// checkAssetPath chooses between loading from an asset bundle and loading through
			// SceneResources.
			IObservable<Texture2D> observ = !Configs.AssetPathConverter.checkAssetPath(texName)
				? SceneResources.loadAsync<Texture2D>(texName)
				:  IO.AsyncAssetLoader.loadAssetBundleAsync(Configs.AssetPathConverter.convertAssetBundlePath(texName, false)).loadAsync<Texture2D>(texName);

			return observ
				.Select(tex=> 
				{
					// The entry may already exist if two loads of the same name were in flight, so
					// it is overwritten rather than added twice.
					if (texCache_.ContainsKey(hash))
					{
						texCache_[hash] = tex;
					}
					else
					{
						texCache_.Add(hash, tex);
					}

					return tex;
				})
				.Do (_=>	State = LoadState.Complete);
		}
	}
}
