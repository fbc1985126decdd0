/*
 * Pools BulletRadar objects and hands out one per unit and radius. getOrAlloc returns an active
 * radar with the same key, or else reuses a pooled one or clones a hidden template, sets its
 * layer, radius and owner, and frees it when the unit is destroyed. LateUpdate moves each active
 * radar to its unit and clears its bullets, and prewarmAsObservable fills the pool ahead of time,
 * one radar per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;


public sealed class BulletRadarManager : MonoBehaviourEx
{
	/// <summary>
	/// Set by the first manager to wake; later managers leave it unchanged.
	/// </summary>
	private static BulletRadarManager instance_g; // インスタンス


	//=============================================================================
	SortedList<BulletRadarKey, BulletRadar> activeItemDict_;
	/// <summary>
	/// Live view of the SortedList's values, so it follows every add and remove without separate
	/// upkeep.
	/// </summary>
	IList<BulletRadar> activeItemList_;
	Stack<BulletRadar> freeItemStack_;
	BulletRadar baseItem_;
	/// <summary>
	/// Largest pool size requested so far through prewarmAsObservable.
	/// </summary>
	int needCapacity_;


	//=============================================================================
	public bool IsReady
	{
		get;
		private set;
	}


	public static BulletRadarManager Instance { get { return instance_g; } }
	private int Capacity {  get { return freeItemStack_.Count + activeItemList_.Count; } }


	//=============================================================================
	void Awake()
	{
		if ( null == instance_g ) {
			instance_g = this;
		}

		activeItemDict_ = new SortedList<BulletRadarKey, BulletRadar>();
		activeItemList_ = activeItemDict_.Values;
		freeItemStack_ = new Stack<BulletRadar>();
	}


	//=============================================================================
	void OnDestroy()
	{
		if ( null != instance_g ) {
			instance_g = null;
		}

		activeItemDict_.Clear();
		activeItemDict_ = null;

		freeItemStack_.Clear();
		freeItemStack_ = null;

		baseItem_ = null;
	}


	//=============================================================================
	void LateUpdate()
	{
		var itemList = activeItemList_;

		for ( int i = 0; i < itemList.Count; ++i ) {
			var item = itemList[i];
			var unitBase = item.unitBase;
			item.transform.position = unitBase.transform.position;
		}

		// Because the lists are cleared here, hits gathered during a frame can be read until this
		// LateUpdate runs.
		for ( int i = 0; i < itemList.Count; ++i ) {
			var item = itemList[i];
			item.InsideBullets.Clear();
		}
	}


	//=============================================================================
	void free( BulletRadar radar )
	{
		// 破綻してなくても削除はする
		activeItemDict_.Remove( radar.key );

		// 未破棄状態のときのみ、今現在アクティブかどうかを気にする
		// 未破棄状態でなければ、既に非アクティブかnullの状態になっているので処理不要

		if ( ( radar != null ) && ( radar.gameObject != null ) ) {
			radar.unitBase = null;
			// Deactivating turns off the trigger while the radar waits in freeItemStack_.
			radar.gameObject.SetActive( false );
		}

		freeItemStack_.Push( radar );
	}


	//=============================================================================
	BulletRadar createBaseItem()
	{
		// ゲームオブジェクトにレーダを張り付ける
		var go = new GameObject( "Radar" );
		
		var radar = go.AddComponent<BulletRadar>();
		var att = go.AddComponent<CollisionAttribute>();

		// Clones made by forceAlloc share this parent under the manager.
		radar.transform.SetParent( transform, false );

		var col = go.AddComponent<SphereCollider>();
		col.isTrigger = true;

		var rb = go.AddComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeAll;
		// A kinematic, fully frozen body lets the trigger take part in physics while moving only
		// when LateUpdate sets its position.
		rb.isKinematic = true;

		// The template stays inactive and is never handed out; only its clones are.
		radar.gameObject.SetActive( false );

		return radar;
	}


	//=============================================================================
	BulletRadar forceAlloc()
	{
		if ( ( baseItem_  == null ) == true ) {
			baseItem_ = createBaseItem();
		}

		// 常に、できた子はアクティブ状態にして返す
		var go     = GameObject.Instantiate( baseItem_.gameObject, baseItem_.transform.parent, false );
		var radar  = go.GetComponent<BulletRadar>();
		radar.gameObject.SetActive( true );

		return radar;
	}


	//=============================================================================
	BulletRadar alloc()
	{
		if ( 0 < freeItemStack_.Count ) {
			var msc1 = freeItemStack_.Pop();
			msc1.gameObject.SetActive( true );

			return msc1;
		}

		var msc2 = forceAlloc();
		return msc2;
	}


	//=========================================================================
	static CollisionAttribute.Attribute choiceAttributeByUnitBase( UnitBase unitBase )
	{
		if ( unitBase.isPlayerUnit() == true ) {
			return CollisionAttribute.Attribute.Player;
		}

		return CollisionAttribute.Attribute.Enemy;
	}


	//=============================================================================
	/// <summary>
	/// 事前にstart状態にして作っておく
	/// この処理終了後に非同期にget/freeしても破綻しないように余分に作っておく
	/// </summary>
	public IObservable<UniRx.Unit> prewarmAsObservable( int count )
	{
		// A request no larger than the current target completes at once, even if an earlier
		// prewarm is still running.
		if ( count <= needCapacity_ ) {
			// 要求数を下回っていたら 即done
			return Observable.ReturnUnit();
		}

		if ( IsReady == true ) {
			throw new System.Exception( "二重呼び出し禁止" );
		}

		needCapacity_ = count;
		IsReady = false;

		// Nothing runs until subscribed. Each frame one radar is cloned and pushed onto the free
		// stack; e.g. count 3 with an empty pool completes on the third frame, when Capacity
		// reaches 3.
		return
				Observable
				.EveryUpdate()
				.Where( _ => {
					var radar = forceAlloc();
					free( radar );
					count--;

					return needCapacity_ <= Capacity;
				} )
				.First()
				.Select( _ => {
					IsReady = true; // 準備完了
					return Unit.Default;
				} );
	}


	//=============================================================================
	/// <summary>
	/// すでにあったらあるやつをそのままかえす
	/// </summary>
	public BulletRadar getOrAlloc( UnitBase unitBase, float distance )
	{
		var key = BulletRadarKey.create( unitBase, distance );
		BulletRadar radar;

		// すでにあったら既存のをそのままかえす
		if ( activeItemDict_.TryGetValue( key, out radar ) == true ) {
			return radar;
		}

		// The same unit with another distance makes a different key and therefore a separate
		// radar.
		radar = alloc();

		var att = radar.GetComponent<CollisionAttribute>();
		att.SetAttribute( choiceAttributeByUnitBase( unitBase ) );

		var col = radar.GetComponent<SphereCollider>();
		col.radius = distance;

		// レイヤ変更
		radar.gameObject.layer = CollisionAttribute.convertLayerId( att.attribute );

		// データ更新
		radar.key      = key;
		// radar.key must equal its dictionary key, because free removes the radar by it.
		radar.unitBase = unitBase;

		activeItemDict_[radar.key] = radar;

		// ユニット終了で自動的に開放
		unitBase
			.OnDestroyAsObservable()
			.Subscribe( _ => {
				// AddTo disposes this subscription when the manager is destroyed, so free is no
				// longer called on a manager that is gone.
				free( radar );
			} )
			.AddTo( this );

		return radar;
	}
}
