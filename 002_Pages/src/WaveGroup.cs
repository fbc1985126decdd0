/*
 * Tracks one group of spawned enemy units and decides when the group is over. The first unit added
 * picks a body: a gimmick body that always reports done, a boss body that follows the main body
 * unit plus its boss-part children, or a plain list. Removing a unit keeps its entry but records
 * how it left. Once onCreatedAll has been called and every unit is removed, the end time is taken
 * from the area play time. add must come before remove, since remove goes straight to the body.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;


/// <summary>
/// 出現させる雑魚敵たちのグループ
/// </summary>
public sealed class WaveGroup
{
	//==================================================================================================
	// データ
	
	// ID(文字列は利用者が利用&解釈する)
	public string groupId = string.Empty;
	public uint groupIdHash = 0;
	
	// 再生開始時間
	private float beginTime_ = 0f;
	
	// 再生終了時間
	private float endTime_ = 0f;
	
	// Bodyのせいで名前空間が若干汚れるので、別Clsにする
	private Body body_ = null;

	// 全Unit生成かどうか
	private bool isCreatedAll_ = false;
	
	//==================================================================================================
	// 実装

	// wave用データ
	public class Data
	{
		// 生存時間
		public float	 aliveTime;
		
		// 破壊方法
		public EnemyBase.DestroyMode mode = EnemyBase.DestroyMode.Exit;

		// 接触したかどうか
		public bool		isContact;
		
		// Waveディレクタ用
		public int index = -1;
	}

	// unit用データ
	private sealed class UnitData : Data
	{
		// 必要情報
		public UnitBase unit;

		// コンストラクタ
		public UnitData( UnitBase u , int index )
		{
			unit		= u;
			this.index	= index;
		}

		// 消去
		public void remove( EnemyBase.DestroyMode mode , bool isContact )
		{
			this.mode		= mode;
			this.aliveTime	= unit.AliveTime;
			this.isContact	= isContact;
			// The entry stays in the list after its unit is cleared, so Count never shrinks and
			// index stays valid; a null unit marks the entry as removed.
			unit			= null;
		}
	}

	// Body用クラス
	private class Body
	{
		// 本体
		private List<UnitData> list_ = new List<UnitData>();
		
		public Body(){}
		
		public int Count
		{
			get{ return list_.Count; }
		}
		public virtual int UnitCount
		{
			get{return Count;}
		}
		
		public Data this[int index]
		{
			get{ return list_[index]; }
		}

		// UnitArray用のデータ取得
		public virtual Data unitAt( int index )
		{
			return list_[index];
		}

		// 追加
		public virtual void add( UnitBase unit )
		{
			// Indexes are 1-based in add order, so the third unit added gets index 3.
			list_.Add( new UnitData( unit , list_.Count + 1 ) );
		}

		// 削除
		public virtual Data remove( UnitBase unit , EnemyBase.DestroyMode mode , bool isContact )
		{
			// Matches only entries that still hold the unit, so removing the same unit twice
			// returns null the second time.
			var data = list_.Find(e=>e.unit==unit);
			if( data == null )
			{
				return null;
			}
			
			data.remove( mode , isContact );
			return data;
		}

		// 全消去時にtrue
		public virtual bool IsAllRemove
		{
			// True when no entry still holds a unit, which includes an empty list.
			get{ return list_.FindIndex(e => null != e.unit)<0; }
		}
		
		// 全消去時にtrue
		public virtual bool IsAllDestroy
		{
			// Every entry must be removed and must have left with DestroyMode.Normal; a single
			// unit that left via Exit makes this false.
			get{ return list_.FindIndex(u => null!=u.unit || u.mode!=EnemyBase.DestroyMode.Normal)<0; }
		}
	}
	
	// Gimmick用クラス。個別の子Unitの存在は気にしない
	private class GimmickBody : Body
	{
		public GimmickBody(){}
		
		// 常にtrue
		public override bool IsAllRemove
		{
			get{ return true; }
		}
		
		// 常にtrue
		public override bool IsAllDestroy
		{
			get{ return true; }
		}
	}
	
	// Boss用クラス。Bodyのみ存在するかどうかで判定する
	private class BossBody : Body
	{
		// bodyのUnitのみもち、子Unitはbase.unitList_
		private UnitData bodyUnit_;

		public BossBody(){}

		public override int UnitCount
		{
			get{return 1;}
		}

		// UnitArray用はBodyのみ
		public override Data unitAt( int index )
		{
			// The index is ignored and only the body unit is exposed, matching UnitCount 1.
			return bodyUnit_;
		}

		// 追加
		public override void add( UnitBase unit )
		{
			// Calling add again replaces the body unit, while children from earlier calls stay in
			// the base list.
			bodyUnit_ = new UnitData( unit , -1 );

			// Ctrlで操作する場合
			if( isBossStatusUse() )
			{
				BattleUI.BattleUICtrl.Instance.BossStatus.set( unit.EnemyBase );
			}

			// 子Unit
			var enemyBase = unit.EnemyBase;
			if( null != enemyBase )
			{
				List<UnitBase> childs = enemyBase.childUnits;
				for( int i=0 ; i<childs.Count ; ++i )
				{
					var childUnit = childs[i];
					
					if( null != childUnit )
					{
						var childEnemyBase = childUnit.EnemyBase;

						if( childEnemyBase != null )
						{
							if(EnemyParams.isBossPartsType(childEnemyBase.enemyParams.type))
							{
								// Only children whose enemy type is a boss part are tracked; the
								// rest are ignored.
								base.add( childUnit );
							}
						}
					}
				}
			}
		}

		// 削除
		public override Data remove( UnitBase unit, EnemyBase.DestroyMode mode , bool isContact )
		{
			// ボディ
			if( bodyUnit_.unit == unit )
			{
				// This status check runs before bodyUnit_.remove clears the unit, because it reads
				// the body unit's type.
				if( isBossStatusUse() )
				{
					BattleUI.BattleUICtrl.Instance.BossStatus.off();
				}
				bodyUnit_.remove( mode , isContact );
				return bodyUnit_;
			}

			// 子
			return base.remove( unit , mode , isContact );
		}

		// 全消去時にtrue
		public override bool IsAllRemove
		{
			get{ return ((null == bodyUnit_.unit) && base.IsAllRemove); }
		}
		
		// 全消去時にtrue
		public override bool IsAllDestroy
		{
			// Depends only on the body unit, so boss parts still alive do not block it, unlike
			// IsAllRemove, which also waits for them.
			get{ return ((null == bodyUnit_.unit) && bodyUnit_.mode == EnemyBase.DestroyMode.Normal); }
		}

		// Ctrlで操作するBossかどうか
		private bool isBossStatusUse()
		{
			if( bodyUnit_==null || null==bodyUnit_.unit )
			{
				return false;
			}
			return EnemyParams.isBossBodyTypeNotHumanoid(bodyUnit_.unit.EnemyBase.enemyParams.type);
		}
	}
	
	//==================================================================================================
	public WaveGroup( uint hash )
	{
		groupIdHash = hash;
		isCreatedAll_ = false;
		begin();
	}
	
	public WaveGroup( string id="" , uint hash=0 )
	{
		// StringIdのSetup周りが煩雑になるので、ここで処理しておく
		groupId = id;
		// A nonzero hash is used as given; otherwise the hash is derived from id.
		groupIdHash = (hash!=0)? hash : StrId.cnv(id);
		isCreatedAll_ = false;
		begin();
	}
	
	// 開始/終了時間
	public float BeginTime{get{return beginTime_;}}
	public float EndTime{get{return endTime_;}}
	
	// 配下のデータ取得
	public Data this[int index]
	{
		get{ return body_==null? null : body_[index]; }
	}
	public int Count
	{
		get{ return body_==null ? 0 : body_.Count; }
	}
	public int UnitCount
	{
		get{ return body_==null ? 0 : body_.UnitCount; }
	}
	
	// アクティブになっていた時間
	public float ActiveTime
	{
		// endTime_ stays 0 until the group is fully removed, so until then any non-negative begin
		// time gives 0.
		get{ return Mathf.Max( 0 , endTime_ - beginTime_ ); }
	}

	// 開始する
	public void begin()
	{
		beginTime_ = getTime();
	}

	// ユニット配列
	public UnitBase[] UnitArray
	{
		get
		{
			if( body_ != null )
			{
				List<UnitBase> units = new List<UnitBase>();
				for( int i=0 ; i<body_.UnitCount ; ++i )
				{
					// Entries whose unit was removed become null elements rather than being
					// skipped; with no units added the whole result is null.
					UnitData data = (body_.unitAt(i) as UnitData);
					if( data != null )
					{
						units.Add(data.unit);
					}
				}
				return units.ToArray();
			}
			return null;
		}
	}
	
	// unit追加
	public void add( UnitBase unit )
	{
		if( body_ == null )
		{
			// WaveGroupトリックの成否判定用
			if( unit.EnemyBase != null )
			{
				// The body type is fixed by the first unit added. If that unit has no EnemyBase,
				// a plain Body is used.
				if      ( EnemyParams.isGimmick(unit.EnemyBase.enemyParams.category) ){ body_ = new GimmickBody(); }
				else if ( EnemyParams.isBossBodyType(unit.EnemyBase.enemyParams.type) ){ body_ = new BossBody(); }
				else                                                                   { body_ = new Body(); }
			}
			else
			{
				body_ = new Body();
			}
		}
		
		body_.add( unit );
	}
	
	// unit削除
	public Data remove( UnitBase unit , EnemyBase.DestroyMode mode , bool isContact )
	{
		var data = body_.remove( unit , mode , isContact );
		
		// 終了時間の補充
		if( IsAllRemove )
		{
			// Overwritten on every removal that leaves the group fully removed.
			endTime_ = getTime();
		}
		
		return data;
	}
	
	// 全unit生成
	public void onCreatedAll()
	{
		isCreatedAll_ = true;
	}

	// Removeされたかどうか
	public bool IsAllRemove
	{
		// Stays false until onCreatedAll has been called, so a group emptied while still spawning
		// is not treated as finished.
		get{ return (isCreatedAll_ && null!=body_)? body_.IsAllRemove : false; }
	}
	
	// すべてDestory状態かどうか
	public bool IsAllDestroy
	{
		// A group with no units added counts as destroyed.
		get{ return (null==body_)? true : body_.IsAllDestroy; }
	}

	// 時間を得る
	private static float getTime()
	{
		return Common.AppTime.Instance.AreaPlayTime;
	}
}
