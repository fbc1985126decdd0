/*
 * Builds one Care.Client per connection, turns its connection, exception, disconnect, offline and
 * fallback events and the CommandManager.Sync room pushes into the Subject fields behind the
 * observable streams, and only then connects. A subscription to every frame calls client_.Update,
 * which is when received data gets dispatched. A repeating room ping reports a room the server no
 * longer knows. The room state (members_, IsInRoom, RoomId, RoomKey, isHostUser_) is changed by
 * addMember and removeMember, emptied by clearRoom when leaving or when kicked, and read by send,
 * sendReliable and slotOf.
 */
using UnityEngine;
using System;
using Care;
using Care.Protocol;
using UniRx;

namespace Brarovik.KtbWebSocket
{
    /// <summary>
    /// The part over Care.Client: it makes the client, updates it each frame and turns its events into the
    /// On*AsObservable streams.
    /// </summary>
    public partial class KtbWebSocket3
    {
        private void _connect()
        {
            client_ = new Client(userId_);
            // UseEncryption is called only when sid_ is non-empty; otherwise the client connects
            // without it.
            if (!string.IsNullOrEmpty(sid_))
            {
                client_.UseEncryption(sid_, cipherKey_, cipherNonce_, macKey_);
            }

            // A fresh client keeps what is attached before Connect, so a refused connection reaches the error stream.
            client_.OnConnect += onConnect;
            client_.OnException += (protocol, message, code) =>
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("care " + protocol + " error:" + message + " code:" + code));
                }
            };
            client_.OnDisconnectedFromServer += () =>
            {
                if (onDisconnect_ != null)
                {
                    onDisconnect_.OnNext(Unit.Default);
                }
            };
            client_.OnDisconnect += () =>
            {
                // Raised when the reliable channel stops; _disconnect clears IsConnected first, so only a lost
                // connection gets here.
                if (!IsConnected)
                {
                    return;
                }
                if (onSocketClose_ != null)
                {
                    onSocketClose_.OnNext(Unit.Default);
                }
                _disconnect();
            };
            client_.OnOffline += () =>
            {
                if (OnOffline_ != null)
                {
                    OnOffline_.OnNext(Unit.Default);
                }
            };
            client_.OnFallback += onFallback;
            client_.OnForcedFallback += onFallback;

            CommandManager.Setup(client_);
            var sync = CommandManager.Sync;
            sync.OnPacketData += (pkt, seq) =>
            {
                if (onReceiveData_ != null)
                {
                    onReceiveData_.OnNext(new ReceiveData { sender = pkt.Uid, type = (int)pkt.Type, data = pkt.Data });
                }
            };
            sync.OnJoinRoomSync += (pkt, seq) =>
            {
                if (!IsInRoom || pkt.Uid == userId_)
                {
                    return;
                }
                // A member pushed with slot HOST_SLOT_ID is added as the host; an invalid result
                // from addMember raises neither the add nor the join stream.
                var member = addMember(pkt.SlotNumber == Member.HOST_SLOT_ID, pkt.Uid, pkt.SlotNumber);
                if (!member.IsValid)
                {
                    return;
                }
                if (onAddMember_ != null)
                {
                    onAddMember_.OnNext(member);
                }
                if (onJoinMember_ != null)
                {
                    onJoinMember_.OnNext(member);
                }
            };
            sync.OnLeaveRoomSync += (pkt, seq) =>
            {
                if (!IsInRoom)
                {
                    return;
                }
                if (pkt.Uid == userId_)
                {
                    // Kicked out by the host.
                    clearRoom();
                    return;
                }
                var member = removeMember(pkt.Uid);
                if (member.IsValid && onRemoveMember_ != null)
                {
                    onRemoveMember_.OnNext(member);
                }
            };
            sync.OnChatSync += (pkt, seq) =>
            {
                if (onReceiveChatData_ != null)
                {
                    onReceiveChatData_.OnNext(new ReceiveChatData(slotOf(pkt.Uid), pkt));
                }
            };
            sync.OnSymbolchatSync += (pkt, seq) =>
            {
                if (onReceiveSymbolChatData_ != null)
                {
                    onReceiveSymbolChatData_.OnNext(new ReceiveSymbolChatData(slotOf(pkt.Uid), pkt));
                }
            };

            coroutinesHandle_ = new CompositeDisposable();
            // Care.Client dispatches what its threads received only from Update, once a frame here.
            coroutinesHandle_.Add(Observable.EveryUpdate().Subscribe(_ =>
            {
                if (client_ != null)
                {
                    client_.Update();
                }
            }));

            // roomPingDisposable_ is kept in coroutinesHandle_, so disposing the handle also
            // disposes whatever it holds. The stream built below is cold and pings only while
            // subscribed, once every ROOM_PING_INTERVAL seconds through Timer plus Repeat. Because
            // SelectMany does not wait, a slow ping can overlap the next one.
            roomPingDisposable_ = new SingleAssignmentDisposable();
            coroutinesHandle_.Add(roomPingDisposable_);
            // A room the server no longer knows is broken; an unanswered ping is not.
            roomPingStream_ = Observable.Timer(TimeSpan.FromSeconds(ROOM_PING_INTERVAL))
                .Repeat()
                .SelectMany(_ => pingAvailableRoomAsObservable(userId_, RoomKey).Catch((Exception e) => Observable.Return(true)))
                .Where(available => !available)
                .Select(_ => Unit.Default)
                .Do(_ =>
                {
                    if (onBrokenRoom_ != null)
                    {
                        onBrokenRoom_.OnNext(Unit.Default);
                    }
                });

            client_.Connect(rpcHost_, rpcPort_, udpHost_, udpPort_, 0, HEARTBEAT_INTERVAL);
        }

        private void onConnect(uint status, bool success)
        {
            // On failure IsConnected is left as it was, and the open stream neither emits nor
            // completes.
            if (!success)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("care connect error:status:" + status));
                }
                return;
            }

            IsConnected = true;
            // The device must not sleep while connected; _disconnect restores the setting.
            lastSleepSetting_ = Screen.sleepTimeout;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // One connection an instance (WebSocketServer makes a new one after each disconnect): the open stream
            // completes, which ends connectAsObservable.
            if (onSocketOpen_ != null)
            {
                onSocketOpen_.OnNext(Unit.Default);
                onSocketOpen_.OnCompleted();
            }
        }

        private void onFallback()
        {
            // OnFallback and OnForcedFallback share this handler. isFallbacked_ limits onFallback_
            // to a single emission, and nothing here clears it.
            if (isFallbacked_)
            {
                return;
            }
            isFallbacked_ = true;
            if (onFallback_ != null)
            {
                onFallback_.OnNext(Unit.Default);
            }
        }

        private int slotOf(string uid)
        {
            // FindIndex gives -1 for an unknown uid, so the slot is the 1-based list position or
            // 0. For example, a uid at index 2 gives slot 3, and one not in the list gives 0.
            return members_.FindIndex(i => i.Id == uid) + 1;
        }

        private void clearRoom()
        {
            if (members_ != null)
            {
                members_.Clear();
            }
            IsInRoom = false;
            RoomId = null;
            RoomKey = null;
            isHostUser_ = false;

            // The ping of the room ends with it; the next room gets a fresh holder.
            if (roomPingDisposable_ != null && coroutinesHandle_ != null)
            {
                // CompositeDisposable.Remove disposes the item it removes, which ends the current
                // room's ping subscription. A new SingleAssignmentDisposable is needed because one
                // can be assigned only once.
                coroutinesHandle_.Remove(roomPingDisposable_);
                roomPingDisposable_ = new SingleAssignmentDisposable();
                coroutinesHandle_.Add(roomPingDisposable_);
            }

            if (onLeaveRoom_ != null)
            {
                onLeaveRoom_.OnNext(Unit.Default);
            }
        }

        private IDisposable subscribeRoomJoindMembers(IObserver<Unit> obs)
        {
            // Everyone in the room, this client included, in slot order.
            foreach (var member in members_.FindAll(i => i.IsValid))
            {
                if (onJoinMember_ != null)
                {
                    onJoinMember_.OnNext(member);
                }
            }
            // The member list goes out on onJoinMember_, not on obs. obs only gets one Unit and
            // completes, and Disposable.Empty is returned because there is nothing to cancel.
            obs.OnNext(Unit.Default);
            obs.OnCompleted();
            return Disposable.Empty;
        }

        private IDisposable subscribeLeaveRoom(IObserver<Unit> obs)
        {
            // The host leaves with HOST_SLOT_ID, and any other member leaves with its own slotId_.
            var slot = isHostUser_ ? Member.HOST_SLOT_ID : slotId_;
            return leaveRoomAsObservable(userId_, (byte)slot, RoomId)
                .Subscribe(
                    _ =>
                    {
                        // The room is cleared before obs is told, so subscribers already see
                        // IsInRoom false. An error is passed to obs and leaves the room state
                        // untouched.
                        clearRoom();
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    },
                    obs.OnError);
        }

        /// <summary>
        /// Relays data to one member, or to all the others when target is empty, without an answer.
        /// </summary>
        public void send(string target, int type, byte[] raw)
        {
            // The same packet object is reused for every send, and all its fields are written on
            // each call so nothing carries over from the previous one. A null or empty target
            // becomes an empty TargetUid.
            tmpPacket_g.Uid = userId_;
            tmpPacket_g.RoomKey = RoomKey;
            tmpPacket_g.Type = (uint)type;
            tmpPacket_g.TargetUid = string.IsNullOrEmpty(target) ? string.Empty : target;
            tmpPacket_g.Data = raw;
            sendUDP(tmpPacket_g);
        }

        /// <summary>
        /// Relays data over the reliable channel; the stream ends once the server has answered.
        /// </summary>
        public IObservable<Unit> sendReliable(string target, int type, byte[] raw)
        {
            // Without a connection and a room, the error goes to the socket error stream and the
            // caller gets an empty stream, which completes with no value rather than failing.
            if (!IsConnected || !IsInRoom)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("websocket dont connected."));
                }
                return Observable.Empty<Unit>();
            }

            return relayPacketAsObservable(userId_, RoomKey, (uint)type, target, raw)
                .Select(_ => Unit.Default);
        }

        /// <summary>
        /// createRoom, asked again up to retryCount times while it fails.
        /// </summary>
        public IObservable<Unit> createRoomRequestAsObservable(string roomId, int maxMember, int retryCount)
        {
            var request = createRoom(roomId, maxMember);
            // The retry is lazy recursion: Catch builds the next attempt only after an error. For
            // example, retryCount 2 allows up to three createRoom attempts, and the third
            // attempt's error reaches the subscriber. A zero or negative count means a single
            // attempt.
            return retryCount > 0 ? request.Catch((Exception e) => createRoomRequestAsObservable(roomId, maxMember, retryCount - 1)) : request;
        }

        public IObservable<Unit> joinRoomRequestAsObservable(string roomId, int slotId, int retryCount)
        {
            var request = joinRoom(roomId, slotId);
            // Retries joinRoom the same way as createRoomRequestAsObservable, with retryCount
            // extra attempts after the first.
            return retryCount > 0 ? request.Catch((Exception e) => joinRoomRequestAsObservable(roomId, slotId, retryCount - 1)) : request;
        }

        public IObservable<Unit> leaveRoomRequestAsObservable()
        {
            return leaveRoom();
        }

        public IObservable<Unit> disconnectAsObservable()
        {
            return disconnect();
        }
    }
}
