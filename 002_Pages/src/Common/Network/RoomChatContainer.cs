/*
 * Queues outgoing chat messages and stamps, and keeps logs of the ones received. The request
 * methods only enqueue. emit, called repeatedly, dequeues at most one message and one stamp per
 * call and sends each through the socket. It holds the matching IsUpdate flag true until that
 * send's observable reports a value, an error or completion, so each kind has at most one send in
 * flight. Received items go to the front of capped linked-list logs, and nothing is written to the
 * packer, so BufferSize and emit's result are both 0.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using Brarovik.KtbWebSocket;
using RTC.Protocol;
using UnityEngine;
using UniRx;

using Buf = RTC.Protocol.Buffer;
using Hashtable = System.Collections.Hashtable;

namespace Common.Network
{
	/// <summary>
	/// メッセージ・スタンプ(ChatのSymbol)の送受信用コンテナ
	/// </summary>
	public class RoomChatContainer
	{
		/// <summary>
		/// 保持する受信通知の数
		/// </summary>
		private const int MSG_LOG_MAX_CNT = 128;


		/// <summary>
		/// メッセージ通知の送信予約リスト
		/// </summary>
		private Queue<string> sendMsgQueue_ = new Queue<string>();
		/// <summary>
		/// Holds the subscription of the message send in flight; assigning a new one, or null in
		/// clear, disposes the previous subscription.
		/// </summary>
		private SerialDisposable disposableMsgChat_ = new SerialDisposable();
		
		/// <summary>
		/// 表情通知の送信予約リスト
		/// </summary>
		private Queue<uint> sendMsgIdQueue_ = new Queue<uint>();
		private SerialDisposable disposableMsgIdChat_ = new SerialDisposable();


		/// <summary>
        /// コンストラクタ
        /// </summary>
		public RoomChatContainer()
        {
        }

		/// <summary>
		/// スタンプ送信判定
		/// </summary>
		public bool IsUpdateStamp
        {
            get;
            private set;
        }
		/// <summary>
        /// メッセージ送信判定
        /// </summary>
        public bool IsUpdateMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// 送信バッファ量(常に0を返す)
        /// </summary>
        public int BufferSize {
            get {
				return 0;
            }
        }


		/// <summary>
		/// 受信したスタンプ一覧
		/// 最大 MSG_LOG_MAX_CNT 件 古いものから削除
		/// </summary>
		public readonly LinkedList<RoomStampChatPacket> stampLog
			= new LinkedList<RoomStampChatPacket>();
		/// <summary>
		/// 受信したチャットメッセージ一覧
		/// 最大 MSG_LOG_MAX_CNT 件 古いものから削除
		/// </summary>
		public readonly LinkedList<RoomMessageChatPacket> msgLog
			= new LinkedList<RoomMessageChatPacket>();

        /// <summary>
        /// クリアメソッド
        /// 受信したメッセージ通知のリストを空にする
        /// </summary>
        public void clear()
        {
			stampLog.Clear();
			msgLog.Clear();

			sendMsgQueue_.Clear();
			sendMsgIdQueue_.Clear();

			IsUpdateMessage = IsUpdateStamp = false;
			// Disposing the pending sends and dropping the flags lets the next emit start a send
			// at once, even if the previous one never finished.
			disposableMsgChat_.Disposable = null;
			disposableMsgIdChat_.Disposable = null;
        }


        /// <summary>
        /// 送信リクエストリストをパケットに変換して送信ストリームに送り出す
        /// </summary>
		public virtual int emit( ref Packer packer, KtbWebSocket3 socket )
        {
			// わりこみ予約されていなければ
			if ( socket != null && sendMsgQueue_.Count > 0 && false == IsUpdateMessage ) {
				// よういされたものから送信
				var text = sendMsgQueue_.Dequeue();
				IsUpdateMessage = true;
				// The flag is set before subscribing, so a send that finishes during Subscribe
				// still leaves it false afterwards.
				disposableMsgChat_.Disposable = socket.sendChat(text).Subscribe( ( _ ) => {
					IsUpdateMessage = false;
				}, ( _ ) => {
					IsUpdateMessage = false;
				}, () => {
					IsUpdateMessage = false;
				});
			}
			// わりこみ予約されていなければ
			if ( socket != null && sendMsgIdQueue_.Count > 0 && false == IsUpdateStamp ) {
				// よういされたものから送信
				uint symbol = sendMsgIdQueue_.Dequeue();
				IsUpdateStamp = true;
				disposableMsgIdChat_.Disposable = socket.sendSymbolChat(symbol).Subscribe( ( _ ) => {
					IsUpdateStamp = false;
				}, ( _ ) => {
					IsUpdateStamp = false;
				}, () => {
					IsUpdateStamp = false;
				});
			}
			return 0;
        }


        /// <summary>
        /// 受信チャットスタンプ(エモーションアイコン)をデシリアライズして受信リストに加える
        /// </summary>
		public bool deserializeStamp(KtbWebSocket3.ReceiveSymbolChatData pkt)
        {
			// LinkedList内で再利用して新規生成を最小限に
			var packet = new RoomStampChatPacket(pkt);
			// The newest entry sits at the front. At 128 entries, the last and oldest node is
			// detached, given the new packet and moved to the front, so the count stays at 128.
			if ( stampLog.Count >= MSG_LOG_MAX_CNT ) {
				// 満タンであれば古いものは削除
				var first = stampLog.Last;
				stampLog.RemoveLast();
				first.Value = packet;
				stampLog.AddFirst(first);
			} else {
				// 新規生成
				stampLog.AddFirst(packet);
			}
            return true;
        }


        /// <summary>
        /// 受信チャットメッセージ(フリーワード)をデシリアライズして受信リストに加える
        /// </summary>
		public bool deserializeMessage(KtbWebSocket3.ReceiveChatData pkt)
        {
			// LinkedList内で再利用して新規生成を最小限に
			var packet = new RoomMessageChatPacket(pkt);
			// The same cap applies to messages, so this log never exceeds MSG_LOG_MAX_CNT entries.
			if ( msgLog.Count >= MSG_LOG_MAX_CNT ) {
				// 満タンであれば古いものは削除
				var first = msgLog.Last;
				msgLog.RemoveLast();
				first.Value = packet;
				msgLog.AddFirst(first);
			} else {
				// 新規生成
				msgLog.AddFirst(packet);
			}
            return true;
        }

        /// <summary>
        /// スタンプ送信リクエスト
        /// </summary>
		/// <param name="stamp">チャットスタンプ(enum)</param>
        public bool requestStampChat(uint stamp)
        {
			// Stamps are sent in request order, one per emit call while no other stamp send is
			// pending; the queue itself has no limit.
			sendMsgIdQueue_.Enqueue( stamp );
			return true;
        }


		
        /// <summary>
        /// メッセージ送信リクエスト
        /// </summary>
		/// <param name="message">チャットメッセージ</param>
        public bool requestMessageChat(string message)
        {
			sendMsgQueue_.Enqueue(message);
			return true;
        }

	}
}
