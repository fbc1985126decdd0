/*
 * Loads and caches battle UI textures for the units in the battle settings. loadAllUnitIcons
 * queues one request per asset id in loadIds_. load turns that queue into one observable per
 * texture and combines them with WhenAll, and each arriving texture is cached in dic_ under the
 * hash of its own name. get and setTexture read only from that cache, and onRemove drops all
 * entries or those of one load type. Loading starts when the returned observable is subscribed,
 * not when loadAllUnitIcons returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

namespace BattleUI
{
	public class UITextures
	{
		[System.Flags]
		public enum LoadType
		{
			Face		= (1<<0),
			SP			= (1<<1),
			SPLogo		= (1<<2),
			Arm			= (1<<3),
			Leg			= (1<<4),
            Bustshot    = (1<<5),
            BattleInit  = Face | SP | SPLogo | Arm | Leg,
			/// <summary>
			/// All sets every bit of the low byte, so it also covers Bustshot, which BattleInit
			/// leaves out.
			/// </summary>
			All			= 0xFF
		};

		private abstract class Base
		{
			/// <summary>
			/// Always holds the single flag given to addRequest, which onRemove(LoadType) compares
			/// by equality.
			/// </summary>
			public LoadType		loadType;

			public Base( LoadType loadType )
			{
				this.loadType = loadType;
			}
		}

		private sealed class LoadId : Base
		{
			public string		abName;

			public LoadId( LoadType loadType, string abName ) : base( loadType )
			{
				this.abName = abName;
			}
		}

		private sealed class LoadTex : Base
		{
			public Texture	tex;

			public LoadTex( LoadType loadType, Texture tex ) : base( loadType )
			{
				this.tex = tex;
			}
		}

		//-----------------------------------------------------
		private  Dictionary<string, LoadId>	loadIds_ = new Dictionary<string, LoadId>();
		private Dictionary<uint,LoadTex>	dic_ = new Dictionary<uint, LoadTex>();
		//-----------------------------------------------------

		//--------------------------------
        public IObservable<Unit> loadAllUnitIcons(LoadType loadType = LoadType.All, bool clear = true)
        //--------------------------------
		//セットした情報から予約されている画像をすべて読み込み終わるまで待つ
        {
			// With clear false, requests left queued by an earlier call are loaded too. Without a
			// Battle, an empty observable is returned and the cache is untouched.
			if( clear )
			{
				this.loadIds_.Clear();
			}

			var battle = Battle.Instance;
			if (battle == null) return Observable.Empty<Unit>();

			var settings = battle.Setting.playerSettings;
			if (battle.IsOnlineMode) {
				// Online, only the local slot index counts as the own unit; if that index is
				// negative, every slot counts. For example, BattlePlayerSlotNum 2 gives index 1,
				// so settings[1] also loads skill and equipment icons while the other slots load
				// only faces.
				var playerSlotNum = Synchronizer2.BattlePlayerSlotNum - 1;
				for (int i = 0; i < settings.Length; i++) {
					var s = settings [i];
					if (s == null) continue;

					this.loadRequest( loadType, s, (playerSlotNum < 0 || playerSlotNum == i) );
				}
			} else {
				for (int i = 0; i < settings.Length; i++) {
					var s = settings [i];
					if (s == null) continue;

					this.loadRequest( loadType, s );
				}
			}

			return this.load();
        }

		/// <summary>
		/// 事前にloadAllUnitIconsで読み込み予約したテクスチャのみ管理しているので取得出来ない物もあるため注意
		/// アサインはIDで行っているためID指定を増やしてある
		/// </summary>
		/// <param name="id">Identifier.</param>
		//--------------------------------
		public Texture get(string id)
        //--------------------------------
		{
			return this.get( StrId.cnv( id ) );
		}

		//--------------------------------
		public bool setTexture(string id, params RawImage[] image)
        //--------------------------------
		{
			return this.setTexture( StrId.cnv( id ), image );
		}

		//--------------------------------
		public bool setTexture(uint hash, params RawImage[] image)
        //--------------------------------
		{
			// Returns false without changes when no images are passed or the texture is not
			// cached. Otherwise it sets every non-null image and resets its color to white.
			if (image == null || image.Length == 0) return false;

			var tex = this.get(hash);
			if (tex == null) return false;

			for (int i = 0; i < image.Length; i++) {
				var img = image[i];
				if (img == null) continue;

				img.texture = tex;
				img.color = Color.white;
			}
			return true;
		}

        //--------------------------------
		public void onRemove()
        //--------------------------------
		{
			this.dic_.Clear();
		}

		public void onRemove(LoadType loadType)
		{
			// Matches loadType exactly, not by shared bits. Since entries carry single flags,
			// passing a combination such as BattleInit removes nothing.
			List<uint> rv = new List<uint>();
			foreach(KeyValuePair<uint,LoadTex> p in this.dic_){
				if( loadType == p.Value.loadType ){
					rv.Add( p.Key );
				}
			}
			for( int i = 0; i < rv.Count; ++i )
			{
				this.dic_.Remove( rv[i] );
			}
		}

		//--------------------------------
		private bool isLoadType( LoadType a, LoadType b )
        //--------------------------------
		{
			// True when the two masks share any bit.
			return (a & b) != 0;
		}

		//--------------------------------
		private IObservable<Unit> load()
        //--------------------------------
		//セットした情報から、最終的な読み込み先の情報の作成
        {
            List<IObservable<Unit>> observables = new List<IObservable<Unit>>( this.loadIds_.Count );

			foreach( KeyValuePair<string, LoadId> p in this.loadIds_ ){
				observables.Add (load (p.Value.loadType, p.Key, p.Value.abName));
			}

			// The queue is emptied once the observables are built, so a later call starts from an
			// empty queue even if these loads have not run yet.
			this.loadIds_.Clear();

			return Observable.WhenAll (observables);
        }

		//--------------------------------
		private void loadRequest( LoadType loadType, UserData.Unit unit, bool isMyUnit = true)
        //--------------------------------
		{
			uint	charam_id = unit.Character.Id;
			// AI units never count as own, so they get only the face icon.
			if (unit.IsAi) {
				isMyUnit = false;
			}
			
			Chara_BaseTableAccessor	chara = Chara_BaseTableAccessor.Instance;
			if( this.isLoadType( loadType, LoadType.Face ) )
			{
				this.addRequest( LoadType.Face, chara.getBattleIcon( charam_id ) );
			}
			if( isMyUnit )
			{
				SkillactiveTableAccessor skillAccessor = SkillactiveTableAccessor.Instance;
				Equipment_BaseTableAccessor equipAccessor = Equipment_BaseTableAccessor.Instance;
				if( this.isLoadType( loadType, LoadType.SP ) )
				{
					this.addRequest( LoadType.SP, skillAccessor.getButtonIcon( unit.Character.SpSklId ) );
				}
				if( this.isLoadType( loadType, LoadType.Arm ) )
				{
					this.addRequest( LoadType.Arm, skillAccessor.getButtonIcon( equipAccessor.getActiveSkill( unit.Character.ArmEquip.Id ) ) );
				}
				if( this.isLoadType( loadType, LoadType.Leg ) )
				{
					this.addRequest( LoadType.Leg, skillAccessor.getButtonIcon( equipAccessor.getActiveSkill( unit.Character.LegEquip.Id ) ) );
				}
				if( this.isLoadType( loadType, LoadType.SPLogo ) )
				{
					string id = skillAccessor.getSpLogo( unit.Character.SpSklId );
					this.addRequest( LoadType.SPLogo, id, Configs.AssetPathConverter.convertAssetBundlePath(Common.Avatar.AvatarAssetsCache.getSpSkillAssetBundleName( id ) ) );
				}
				// Bustshot also needs more than one area in the battle's progress info.
				if( this.isLoadType( loadType, LoadType.Bustshot ) && 1 < Battle.Instance.ProgressMan.AreaInfo.lastAreaNum )
				{
					this.addRequest( LoadType.Bustshot, chara.getImage( charam_id ) );
				}
			}
		}

		//--------------------------------
		private IObservable<Unit> load(LoadType loadType, string id, string abName)
        //--------------------------------
		{
			return Observable.Create<Unit>(obs =>
			{
				// The texture is cached before signalling, so code waiting on WhenAll can read it
				// with get. A null texture is skipped but still signals.
				SceneResources.loadAsync<Texture2D>( abName, id ).Subscribe( tex => {
					this.add( loadType, tex );
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				} );

				// Returns no disposable; the observable emits once per load.
				return null;
				});
		}

		//--------------------------------
		private Texture get(uint hash)
        //--------------------------------
		{
			LoadTex	ld = null;
            // Warns and returns null for anything not cached, including textures never requested.
            if( !this.dic_.TryGetValue(hash, out ld)){
				Diagnostics.Error.warn("読み込み失敗:hash=" + hash);
				return null;
			}
			return ld.tex;
		}

		//--------------------------------
		private void addRequest(LoadType loadType, string id, string abName = null)
        //--------------------------------
		{
			// A repeated id keeps its first request and load type. Without abName, the bundle path
			// is derived from the id itself.
			if( this.loadIds_.ContainsKey( id ) ){
				return;
			}
			if( !string.IsNullOrEmpty( abName ) )
			{
				this.loadIds_.Add( id, new LoadId( loadType, abName ) );
			}else
			{
				this.loadIds_.Add( id, new LoadId( loadType, Configs.AssetPathConverter.convertAssetBundlePath( id ) ) );
			}
		}

		//--------------------------------
		private bool has(uint hash)
        //--------------------------------
		{
			return this.dic_.ContainsKey(hash);
		}

		//--------------------------------
		private void add(LoadType loadType, Texture tex)
        //--------------------------------
		{
			if ( tex == null) return;

			// Keyed by the texture's asset name, not the request id, so get(id) finds it only when
			// the name converts to the same hash. A later texture with an existing hash is
			// ignored.
			var hash = StrId.cnv(tex.name);
			if (!this.has(hash)) {
				this.dic_.Add (hash, new LoadTex( loadType, tex ) );
			}
		}
	}
}
