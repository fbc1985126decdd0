/*
 * Tracks decoy targets per owner and keeps them synchronised online. addDecoy gives each owner up
 * to three decoys, numbered from a per-slot seed. Each decoy is stored by id and under the owner's
 * hash code, then registered with UnitManager as a player or enemy target; removeDecoy undoes all
 * three. On the host, sendDecoyPacket sends each decoy's funnel state. On clients,
 * receiveDecoyPacket applies that state and ends sync for any decoy missing from the batch.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Common.Network;


//=============================================================================
// デコイマネージャー
//=============================================================================
public sealed class DecoyManager
{
	/// <summary>
	/// Per-owner cap checked in addDecoy; a fourth request returns 0 and registers nothing.
	/// </summary>
	public const int UsableDecoyCount = 3;

	/// <summary>
	/// One per player slot: seed is the last suffix handed out, 1 to 9, and hash is the hash code
	/// of the first owner seen in that slot.
	/// </summary>
	private class DecoySeed
	{
		public int hash;
		public byte seed;
	}

	/// <summary>
	/// Keyed by player slot, not by owner hash.
	/// </summary>
	private Dictionary<int, DecoySeed> decoySeedList_ = new Dictionary<int, DecoySeed>();

	// デコイ情報
	private Dictionary<byte, TargetBase> decoyList_ = new Dictionary<byte, TargetBase>(); // id, デコイ
	private Dictionary<int, List<byte>> decoyOwnerInfo_ = new Dictionary<int, List<byte>>(); // プレイヤーのハッシュコード, 所有しているデコイのリスト

	public DecoyManager()
	{
		decoySeedList_ = new Dictionary<int, DecoySeed>();

		decoyList_ = new Dictionary<byte, TargetBase>();
		decoyOwnerInfo_ = new Dictionary<int, List<byte>>();
	}

	//-------------------------------------------------------------------------
	// デコイID発行
	//-------------------------------------------------------------------------
	private byte emitDecoyId( UnitBase owner )
	{
		// A null owner yields 0, the same value addDecoy returns on failure.
		if( null == owner ) return 0;

		var ownerHash = owner.GetHashCode();
		var slot = owner.objId.PlayerSlot;

		if( !decoySeedList_.ContainsKey( slot ) )
		{
			// The hash is written only when a slot is first seen, so a later owner in the same
			// slot keeps the first owner's hash.
			decoySeedList_.Add( slot, new DecoySeed() );
			decoySeedList_[slot].seed = 0;
			decoySeedList_[slot].hash = ownerHash;
		}


		byte id;
		var tries = 0;
		do
		{
			// シードが範囲外になっているならまた0から振る
			if( 9 <= decoySeedList_[slot].seed )
			{
				decoySeedList_[slot].seed = 0;
			}

			// Example: for slot 2 with seed 0, the seed becomes 1 and the id 21; once the seed
			// reaches 9, the reset makes the next id 21 again.
			var nextSeed = ++decoySeedList_[slot].seed;
			id = (byte)(slot * 10 + nextSeed);
		} while( decoyList_.ContainsKey( id ) && ++tries < 9 );

		// After nine tries the loop ends and returns the last candidate, whether or not decoyList_
		// already holds it.
		return id;
	}

	//-------------------------------------------------------------------------
	// 指定したデコイIdのオーナーのハッシュ値を求める
	//-------------------------------------------------------------------------
	private int getDecoyOwnerHash( byte decoyId )
	{
		// Reverses the id layout: id 23 gives slot 2. An unknown slot returns 0.
		var slot = decoyId / 10;
		if( decoySeedList_.ContainsKey( slot ) )
		{
			return decoySeedList_[slot].hash;
		}

		return 0;
	}

	//-------------------------------------------------------------------------
	// deco追加
	//-------------------------------------------------------------------------
	public byte addDecoy( UnitBase owner, TargetBase targetBase )
	{
		if( null == owner ) return 0;
		// Only owners for which isActress() is true may own decoys.
		if( !owner.isActress() ) return 0;


		// Ownership is keyed by GetHashCode, so an owner must report the same hash code in
		// addDecoy, removeDecoy and findDecoy.
		int hash = owner.GetHashCode();
		if( !decoyOwnerInfo_.ContainsKey( hash ) )
		{
			decoyOwnerInfo_.Add( hash, new List<byte>() );
		}

		// すでに3つ以上あれば追加できない
		var count = decoyOwnerInfo_[hash].Count;
		if( UsableDecoyCount <= count ) return 0;

		// 空きを見つけて登録する
		var decoyId = emitDecoyId( owner );

		// 情報を登録
		decoyOwnerInfo_[hash].Add( decoyId );
		decoyList_.Add( decoyId, targetBase );

		// ターゲットベースにもIDを登録
		targetBase.setDecoyId( decoyId );

		// 登録
		UnitManager.Instance.addTargetBase(
			( !owner.isEnemyActress() ) ? UnitManager.Type.Player : UnitManager.Type.Enemy,
			targetBase
		);

		return decoyId;
	}

	//-------------------------------------------------------------------------
	// deco除去
	//-------------------------------------------------------------------------
	public void removeDecoy( UnitBase owner, byte decoyId, TargetBase targetBase )
	{
		if( null == owner ) return;

		// 依存削除
		var hash = owner.GetHashCode();
		// The owner must have gone through addDecoy, or the Dictionary indexer throws
		// KeyNotFoundException; an id the owner does not hold is ignored by Remove.
		decoyOwnerInfo_[hash].Remove( decoyId );

		// 情報削除
		decoyList_.Remove( decoyId );

		// 削除
		UnitManager.Instance.removeTargetBase(
			( !owner.isEnemyActress() ) ? UnitManager.Type.Player : UnitManager.Type.Enemy,
			targetBase
		);
	}

	//-------------------------------------------------------------------------
	// ファンネル検索
	//-------------------------------------------------------------------------
	public TargetBase findDecoy( UnitBase owner )
	{
		if( null != owner )
		{
			var hash = owner.GetHashCode();
			if( decoyOwnerInfo_.ContainsKey( hash ))
			{
				if( 0 < decoyOwnerInfo_[hash].Count )
				{
					// List order is insertion order, so this returns the owner's oldest decoy
					// still registered.
					return getDecoy( decoyOwnerInfo_[hash].First());
				}
			}
		}

		return null;
	}

	//-------------------------------------------------------------------------
	// プレイヤーが所有しているデコイをゲットする
	//-------------------------------------------------------------------------
	public TargetBase getDecoy( byte decoyId )
	{
		TargetBase tb = null;
		if( decoyList_.TryGetValue( decoyId, out tb ))
		{
			return tb;
		}

		return null;
	}

	//-------------------------------------------------------------------------
	// TargetBaseが欲しいのでデコイリストをワープする
	//-------------------------------------------------------------------------
	public void dumpDecoyTargets( List<TargetBase> addTo )
	{
		// Appends without clearing addTo, so callers can gather decoys alongside other targets.
		foreach( var data in decoyList_ )
		{
			addTo.Add( data.Value );
		}
	}


	//-------------------------------------------------------------------------
	// Ⓝパケットの送信
	//-------------------------------------------------------------------------
	public void sendDecoyPacket()
	{
		// Only the host sends, only in online mode and only when AppTime reports send time.
		if( !Battle.Instance.IsOnlineMode )return;
		if( !Battle.Instance.IsHost ) return;
		if( !ServiceLocator<Common.AppTime>.Instance.IsSendTime ) return;

		List<DecoyCommandPacket> packetList = new List<DecoyCommandPacket>();

		foreach( var data in decoyList_ )
		{
			var funnelCtrl = data.Value.getUnitBase().FunnelCtrl;
			// Decoys whose unit has no FunnelCtrl are left out of the batch.
			if ( null == funnelCtrl )	continue;

			DecoyCommandPacket packet = new DecoyCommandPacket();

			packet.decoyId = data.Key;
			packet.status = ( byte ) funnelCtrl.getState();
			packet.position = funnelCtrl.getSyncVector();
			packetList.Add( packet );
		}

		// The list is handed over even when it is empty.
		Synchronizer2.Instance.addPacketList( packetList );
	}


	//-------------------------------------------------------------------------
	// Ⓝパケットの受信
	//-------------------------------------------------------------------------
	public void receiveDecoyPacket( DecoyCommandPacket[] packetArray )
	{
		if( !Battle.Instance.IsOnlineMode ) return;
		// Clients only; the host is the source of decoy state.
		if( Battle.Instance.IsHost ) return;

		// 削除予定対象ID生成
		var removeDecoyList = new List<byte>();

		if ( 0 < packetArray.Length )
		{
			for ( var i = 0; i < packetArray.Length; i++ )
			{
				var packet = packetArray[i];

				// An unknown id skips the state update through the null-conditional chain, but is
				// still recorded below.
				var funnelCtrl = getDecoy( packet.decoyId )?.getUnitBase()?.FunnelCtrl;
				funnelCtrl?.setSyncParams(
					( FunnelCtrl.State )packet.status,
					packet.position
				);

				// The ids collected here are the ones that keep their sync state in the loop
				// below.
				removeDecoyList.Add( packet.decoyId );
			}
		}

		// 受けていないデコイの同期状態を抜ける
		foreach( var data in decoyList_ )
		{
			// Any local decoy missing from this batch calls syncExit; with an empty packet array
			// every decoy does.
			var decoyId = data.Key;

			// 今回のリストに含まれているなら抜ける対象にはならない
			if( removeDecoyList.Contains( decoyId ) ) continue;

			var funnelCtrl = getDecoy( decoyId )?.getUnitBase()?.FunnelCtrl;
			funnelCtrl?.syncExit();
		}
	}
}
