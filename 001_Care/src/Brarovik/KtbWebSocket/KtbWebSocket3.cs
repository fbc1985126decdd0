/*
 * Wraps a Care network client for room-based multiplayer: it keeps connection settings, connects,
 * creates, joins and leaves rooms, tracks who sits in each slot, and sends chat, symbol chat and
 * relay packets. Most public calls first check IsConnected and IsInRoom and report failures
 * through lazily created subjects. They then return cold observables around Command requests,
 * whose OnFinished callbacks turn the response status into OnNext or OnError. Room membership
 * lives in members_, where index i holds slot i+1; addMember fills it and _disconnect empties it.
 * Calls go connect, then createRoom or joinRoom, then chat or kick, then leaveRoom or disconnect,
 * and Dispose completes the event subjects that exist.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Care;
using System;
using Care.Protocol;
using Care.Library;
using UniRx;

namespace Brarovik.KtbWebSocket
{

    public partial class KtbWebSocket3 : IDisposable
    {
        /// <summary>
        /// One seat in a room, keyed by a 1-based slot number; a slot of zero or less marks an
        /// empty placeholder.
        /// </summary>
        public struct Member
        {
            public enum Type
            {
                /// <summary>
                /// Its only use is to pick the placeholder constructor; the value itself is never
                /// read.
                /// </summary>
                Default = 0
            }

            /// <summary>
            /// The room creator always takes this slot, and addMembers marks whoever holds slot 1
            /// as owner.
            /// </summary>
            public const int HOST_SLOT_ID = 1;

            public bool IsOwner { get; private set; }

            public string Id { get; private set; }

            public int Slot { get; private set; }

            public bool IsValid
            {
                // A default-constructed Member has Slot 0 and a placeholder has Slot -1, so
                // neither counts as valid.
                get { return Slot > 0; }
            }

            /// <summary>
            /// The ": this()" zero-initializes the struct, so reset may be called on it before its
            /// auto-properties have been assigned.
            /// </summary>
            public Member(bool isOwner, string id, int slot) : this()
            {
                reset(isOwner, id, slot);
            }

            /// <summary>
            /// Builds an empty placeholder with slot -1, whatever type is passed; addMember and
            /// removeMember use it to keep list positions aligned with slot numbers.
            /// </summary>
            public Member(Type type) : this()
            {
                reset(false, string.Empty, -1);
            }

            private void reset(bool isOwner, string id, int slot)
            {
                IsOwner = isOwner;
                Id = id;
                Slot = slot;
            }
        }

        /// <summary>
        /// A raw relayed payload; type is kept as an int, and what each value means is left to the
        /// consumer.
        /// </summary>
        public struct ReceiveData
        {
            public string sender;
            public int type;
            public byte[] data;
        }

        /// <summary>
        /// A chat line tagged with the sender's slot so listeners can tell seats apart.
        /// </summary>
        public struct ReceiveChatData
        {
            public int slot;
            public string sender;
            public long time;
            public string data;
            public ReceiveChatData(int slot, ChatSync pkt)
            {
                this.slot = slot;
                this.sender = pkt.Uid;
                // The time is stamped locally when the struct is built, not taken from the packet,
                // so it records arrival or local send time in DateTime ticks.
                this.time = DateTime.Now.Ticks;
                this.data = pkt.Message;
            }

            public ReceiveChatData(int slot, string sender, string data)
            {
                this.slot = slot;
                this.sender = sender;
                this.time = DateTime.Now.Ticks;
                this.data = data;
            }
        }
        /// <summary>
        /// Same shape as ReceiveChatData, but the message is a uint id rather than text.
        /// </summary>
        public struct ReceiveSymbolChatData
        {
            public int slot;
            public string sender;
            public long time;
            public uint data;
            public ReceiveSymbolChatData(int slot, SymbolchatSync pkt)
            {
                this.slot = slot;
                this.sender = pkt.Uid;
                this.time = DateTime.Now.Ticks;
                // The value comes from the packet's MessageHash field as it is.
                this.data = pkt.MessageHash;
            }

            public ReceiveSymbolChatData(int slot, string sender, uint data)
            {
                this.slot = slot;
                this.sender = sender;
                this.time = DateTime.Now.Ticks;
                this.data = data;
            }
        }
    }

    public partial class KtbWebSocket3
    {
        private const int HEARTBEAT_INTERVAL = 5000;
        private const double ROOM_PING_INTERVAL = 10.0;

        /// <summary>
        /// Static, so the logging flag is shared by every instance and also drives the library-wide
        /// Care logger.
        /// </summary>
        private static bool isLogging_g = false;
        /// <summary>
        /// Static scratch packet shared by every instance.
        /// </summary>
        private static RelayPacket tmpPacket_g = new RelayPacket(null);

        private CompositeDisposable coroutinesHandle_;

        private IDisposable resendPacketHandle_;
        private IDisposable coonectionWatchDogHandle_;

        /// <summary>
        /// Holds the subscription to roomPingStream_ that starts once a room join or create
        /// completes.
        /// </summary>
        private SingleAssignmentDisposable roomPingDisposable_;
        private IObservable<Unit> roomPingStream_;

        private Client client_;
        private string userId_;
        private int slotId_;
        private string rpcHost_;
        private int rpcPort_;
        private string udpHost_;
        private int udpPort_;
        private string sid_;
        private string cipherKey_;
        private string cipherNonce_;
        private string macKey_;

        private bool isFallbacked_;
        private bool isHostUser_;

        private int lastSleepSetting_;

        /// <summary>
        /// Index i holds the member in slot i+1; empty seats hold placeholders, so the list can be
        /// longer than the number of people present.
        /// </summary>
        private List<Member> members_;

        public KtbWebSocket3()
        {
            members_ = new List<Member>();
        }

        /// <summary>
        /// Setting the flag also switches the Care library logger on or off, so assignments have
        /// side effects beyond this class.
        /// </summary>
        public static bool IsLogging
        {
            get { return isLogging_g; }
            set
            {
                if (value)
                {
                    Care.Library.Logger.Enable();
                }
                else
                {
                    Care.Library.Logger.Disable();
                }

                isLogging_g = value;
            }
        }

        /// <summary>
        /// このクライアントが部屋に参加しているかのステータスを取得します
        /// </summary>
        public bool IsInRoom { get; private set; }

        /// <summary>
        /// 現在参加している部屋IDです
        /// </summary>
        public string RoomId { get; private set; }

        /// <summary>
        /// 現在参加している部屋キーです. pushなどの送信で必要です.
        /// </summary>
        public string RoomKey { get; private set; }

        /// <summary>
        /// クライアントが接続しているかのステータスです.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// ゲームスレッドが最後に更新してから経過した時間をms単位で返します
        /// この値が大きくなるほど、クライアントが停止しているとみなせそうです。
        /// </summary>
        public long PingTime
        {
            get
            {
                // Returns 0 while disconnected, so a 0 reading does not by itself mean the link is
                // fast.
                if (client_ == null || !IsConnected)
                {
                    return 0;
                }

                // Reports the ping of the UDP path when it is available, and the RPC ping
                // otherwise.
                var time = client_.IsUdpAvailable() ? client_.UdpPingTime : client_.RpcPingTime;
                // Readings above 999999 are reported as 0; for example 1200000 becomes 0 while
                // 999999 passes through.
                if (time > 999999)
                {
                    time = 0;
                }

                return time;
            }
        }

        public bool IsFallbacked_
        {
            get { return isFallbacked_; }
        }

        ~KtbWebSocket3()
        {
            // Dispose(false) returns at once, so finalization neither disconnects nor completes
            // subjects.
            Dispose(false);
        }

        /// <summary>
        /// 通信に必要な情報を設定します
        /// </summary>
        /// <param name="uid">ユーザの識別id</param>
        /// <param name="rpcHost">API(Apache)サーバのホスト</param>
        /// <param name="rpcPort">API(Apache)サーバのポート</param>
        /// <param name="udpHost">UDP(Nginx)リレーサーバのホスト</param>
        /// <param name="udpPort">UDP(Nginx)リレーサーバのポート</param>
        /// <param name="sid">セッションID</param>
        /// <param name="cipherKey">暗号化のキー</param>
        /// <param name="cipherNonce">暗号化のnonce</param>
        /// <param name="macKey">MACのキー</param>
        private void setup(string uid, string rpcHost, int rpcPort, string udpHost, int udpPort, string sid, string cipherKey, string cipherNonce, string macKey)
        {
            userId_ = uid;
            rpcHost_ = rpcHost;
            rpcPort_ = rpcPort;
            udpHost_ = udpHost;
            udpPort_ = udpPort;
            sid_ = sid;
            cipherKey_ = cipherKey;
            cipherNonce_ = cipherNonce;
            macKey_ = macKey;

            // Assigns the flag to itself so the setter runs again and applies the current setting
            // to the Care logger.
            IsLogging = IsLogging;
        }

        private void connect()
        {
            // A second connect while connected is reported on the error stream and otherwise
            // ignored.
            if (IsConnected)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("care already connected."));
                }
                return;
            }

            // Host names and user id must be non-empty; ports and crypto values are not checked
            // here.
            if (string.IsNullOrEmpty(userId_) || string.IsNullOrEmpty(rpcHost_) || string.IsNullOrEmpty(udpHost_))
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("care dont connected."));
                }
                return;
            }

            // Both guards above must pass before the connect work in _connect runs.
            _connect();
        }

        public void connect(string userId, string rpcHost, int rpcPort, string udpHost, int udpPort, string sid, string cipherKey, string cipherNonce, string macKey)
        {
            // Checked before setup so the stored settings of a live connection are left as they
            // are.
            if (IsConnected)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("care already connected."));
                }
                return;
            }

            setup(userId, rpcHost, rpcPort, udpHost, udpPort, sid, cipherKey, cipherNonce, macKey);
            connect();
        }

        public IObservable<Unit> connectAsObservable(string userId, string rpcHost, int rpcPort, string udpHost, int udpPort, string sid, string cipherKey, string cipherNonce, string macKey)
        {
            // Connecting starts when this method is called, not when the result is subscribed to.
            // The open subject does not replay, so an open event raised before subscription won't
            // be seen.
            connect(userId, rpcHost, rpcPort, udpHost, udpPort, sid, cipherKey, cipherNonce, macKey);
            return Observable.Create<Unit>(obs => OnSocketOpenAsObservable().Subscribe(obs));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path stops here, so the rest runs only through an explicit Dispose
            // call.
            if (!disposing)
            {
                return;
            }

            if (IsConnected && IsLogging)
            {
                Debug.LogWarning("websocket強制切断");
            }

            // Disconnects before completing the subjects, so events raised while disconnecting can
            // still reach subscribers.
            _disconnect();
            onDestroy();
        }

        private void onNotifyError(Exception ex)
        {
            // Uses OnError rather than OnNext; after that the error subject delivers nothing
            // further, unlike the OnNext reports used elsewhere.
            if (onSocketError_ != null)
            {
                onSocketError_.OnError(ex);
            }
        }

        private void onDestroy()
        {
            // Only subjects that were created are completed; they stay assigned, so the accessors
            // below later hand out already-completed streams.
            if (onSocketOpen_ != null)
            {
                onSocketOpen_.OnCompleted();
            }
            if (onSocketClose_ != null)
            {
                onSocketClose_.OnCompleted();
            }
            if (onSocketError_ != null)
            {
                onSocketError_.OnCompleted();
            }
            if (OnOffline_ != null)
            {
                OnOffline_.OnCompleted();
            }

            if (onReceiveData_ != null)
            {
                onReceiveData_.OnCompleted();
            }
            if (onReceiveChatData_ != null)
            {
                onReceiveChatData_.OnCompleted();
            }
            if (onReceiveSymbolChatData_ != null)
            {
                onReceiveSymbolChatData_.OnCompleted();
            }

            if (onJoinRoom_ != null)
            {
                onJoinRoom_.OnCompleted();
            }
            if (onLeaveRoom_ != null)
            {
                onLeaveRoom_.OnCompleted();
            }
            if (onJoinMember_ != null)
            {
                onJoinMember_.OnCompleted();
            }
            if (onAddMember_ != null)
            {
                onAddMember_.OnCompleted();
            }
            if (onRemoveMember_ != null)
            {
                onRemoveMember_.OnCompleted();
            }
            if (onBrokenRoom_ != null)
            {
                onBrokenRoom_.OnCompleted();
            }
            if (onDisconnect_ != null)
            {
                onDisconnect_.OnCompleted();
            }
            if (onFallback_ != null)
            {
                onFallback_.OnCompleted();
            }
        }

        // Reactive Extensions

        private Subject<Unit> onSocketOpen_;

        public IObservable<Unit> OnSocketOpenAsObservable()
        {
            // Each accessor creates its subject on first call. Events raised before the first call
            // are dropped, because every raise is guarded by a null check.
            return onSocketOpen_ ?? (onSocketOpen_ = new Subject<Unit>());
        }

        private Subject<Unit> onSocketClose_;

        public IObservable<Unit> OnSocketCloseAsObservable()
        {
            return onSocketClose_ ?? (onSocketClose_ = new Subject<Unit>());
        }

        private Subject<Exception> onSocketError_;

        public IObservable<Exception> OnErrorAsObservable()
        {
            return onSocketError_ ?? (onSocketError_ = new Subject<Exception>());
        }

        private Subject<Unit> OnOffline_;

        public IObservable<Unit> OnOfflineAsObservable()
        {
            return OnOffline_ ?? (OnOffline_ = new Subject<Unit>());
        }

        private Subject<ReceiveData> onReceiveData_;

        public IObservable<ReceiveData> OnReceiveAsObservable()
        {
            return onReceiveData_ ?? (onReceiveData_ = new Subject<ReceiveData>());
        }

        private Subject<ReceiveChatData> onReceiveChatData_;

        public IObservable<ReceiveChatData> OnChatReceiveAsObservable()
        {
            return onReceiveChatData_ ?? (onReceiveChatData_ = new Subject<ReceiveChatData>());
        }

        private Subject<ReceiveSymbolChatData> onReceiveSymbolChatData_;

        public IObservable<ReceiveSymbolChatData> OnSymbolChatReceiveAsObservable()
        {
            return onReceiveSymbolChatData_ ?? (onReceiveSymbolChatData_ = new Subject<ReceiveSymbolChatData>());
        }

        private Subject<string> onJoinRoom_;

        public IObservable<string> OnJoinRoomAsObservable()
        {
            return onJoinRoom_ ?? (onJoinRoom_ = new Subject<string>());
        }

        private Subject<Unit> onLeaveRoom_;

        public IObservable<Unit> OnLeaveRoomAsObservable()
        {
            return onLeaveRoom_ ?? (onLeaveRoom_ = new Subject<Unit>());
        }

        private Subject<Member> onJoinMember_;

        public IObservable<Member> OnJoinMemberAsObservable()
        {
            return onJoinMember_ ?? (onJoinMember_ = new Subject<Member>());
        }

        private Subject<Member> onAddMember_;

        public IObservable<Member> OnAddMemberAsObservable()
        {
            return onAddMember_ ?? (onAddMember_ = new Subject<Member>());
        }

        private Subject<Member> onRemoveMember_;

        public IObservable<Member> OnRemoveMemberAsObservable()
        {
            return onRemoveMember_ ?? (onRemoveMember_ = new Subject<Member>());
        }

        private Subject<Unit> onBrokenRoom_;

        public IObservable<Unit> OnBrokenRoomAsObservable()
        {
            return onBrokenRoom_ ?? (onBrokenRoom_ = new Subject<Unit>());
        }

        private Subject<Unit> onDisconnect_;

        public IObservable<Unit> OnDisconnectAsObservable()
        {
            return onDisconnect_ ?? (onDisconnect_ = new Subject<Unit>());
        }

        private Subject<Unit> onFallback_;

        public IObservable<Unit> OnFallbackAsObservable()
        {
            return onFallback_ ?? (onFallback_ = new Subject<Unit>());
        }

        public IObservable<Unit> createRoom(string roomId, int maxMember)
        {
            // Failures are reported twice: as OnNext on the error stream and as OnError on the
            // join-room stream. The latter ends that stream for all later joins.
            if (!IsConnected)
            {
                var e = new Exception("websocket dont connected.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                if (onJoinRoom_ != null)
                {
                    onJoinRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            if (IsInRoom)
            {
                var e = new Exception("Users already in the room.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                if (onJoinRoom_ != null)
                {
                    onJoinRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            // The value is cast to byte later, so 0..254 is accepted; 255 and above, or negatives,
            // are rejected. For example maxMember 8 is sent as (byte)8.
            if (maxMember < 0 || maxMember >= 255)
            {
                var e = new Exception("capacity over room members:" + maxMember);
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                if (onJoinRoom_ != null)
                {
                    onJoinRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            // This state reset runs at call time, even if the returned observable is never
            // subscribed; RoomId stays set if the request later fails.
            if (members_ != null)
            {
                members_.Clear();
            }
            IsInRoom = false;
            RoomId = roomId;
            RoomKey = null;

            // The request is sent only on subscription, because Command.CreateRoom runs inside the
            // Create lambda.
            return Observable.Create<Unit>(obs =>
                createRoomAsObservable(userId_, roomId, (byte)maxMember)
                .Do(
                    res =>
                    {
                        // The creator is marked host and placed in slot 1 before any member
                        // notification is sent.
                        isHostUser_ = true;
                        slotId_ = Member.HOST_SLOT_ID;

                        IsInRoom = true;
                        RoomKey = res.RoomKey;

                        // 自分をメンバーにする
                        var me = addMember(true, userId_, Member.HOST_SLOT_ID);

                        if (onJoinRoom_ != null)
                        {
                            onJoinRoom_.OnNext(roomId);
                        }
                    })
                .SelectMany(_ => notifyRoomJoindMembers())
                .Subscribe(
                    a =>
                    {
                        // The room ping subscription starts only after the member notification
                        // emits; it is skipped when no ping stream is set.
                        if (roomPingStream_ != null)
                        {
                            roomPingDisposable_.Disposable = roomPingStream_.Subscribe();
                        }
                        // The caller gets one Unit and completion on the first notification value.
                        obs.OnNext(a);
                        obs.OnCompleted();
                    },
                    obs.OnError
                )
            );
        }

        public IObservable<Unit> joinRoom(string roomId, int slotId)
        {
            if (!IsConnected)
            {
                var e = new Exception("websocket dont connected.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                if (onJoinRoom_ != null)
                {
                    onJoinRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            if (IsInRoom)
            {
                var e = new Exception("Users already in the room.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                if (onJoinRoom_ != null)
                {
                    onJoinRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            // Same call-time reset as createRoom; slotId_ is also stored now, so it holds the
            // requested slot even if the join fails.
            if (members_ != null)
            {
                members_.Clear();
            }
            IsInRoom = false;
            RoomId = roomId;
            RoomKey = null;
            slotId_ = slotId;

            return Observable.Create<Unit>(obs =>
                joinRoomAsObservable(userId_, (byte)slotId_, roomId)
                .Do(
                    res =>
                    {
                        IsInRoom = true;
                        RoomKey = res.RoomKey;

                        // 部屋にいるメンバーを追加
                        addMembers(res.Members, res.Slots);

                        if (onJoinRoom_ != null)
                        {
                            onJoinRoom_.OnNext(roomId);
                        }
                    })
                .SelectMany(_ => notifyRoomJoindMembers())
                .Subscribe(
                    a =>
                    {
                        if (roomPingStream_ != null)
                        {
                            roomPingDisposable_.Disposable = roomPingStream_.Subscribe();
                        }
                        obs.OnNext(a);
                        obs.OnCompleted();
                    },
                    obs.OnError
                )
            );
        }

        private IObservable<Unit> notifyRoomJoindMembers()
        {
            // Reused by both room entry paths; it fails if called before IsInRoom has been set.
            if (!IsConnected || !IsInRoom || members_ == null)
            {
                var e = new Exception("websocket dont connected.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                return Observable.Empty<Unit>();
            }

            // The per-member notification work is done by subscribeRoomJoindMembers when the
            // result is subscribed to.
            return Observable.Create<Unit>(subscribeRoomJoindMembers);
        }

        public IObservable<Unit> leaveRoom()
        {
            if (!IsConnected)
            {
                var e = new Exception("websocket dont connected.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                // A disconnected leave signals OnError on both the remove-member and leave-room
                // streams, ending them.
                if (onRemoveMember_ != null)
                {
                    onRemoveMember_.OnError(e);
                }
                if (onLeaveRoom_ != null)
                {
                    onLeaveRoom_.OnError(e);
                }
                return Observable.Empty<Unit>();
            }

            if (!IsInRoom)
            {
                // Outside a room, leaving means dropping the connection entirely.
                return disconnect();
            }

            // Inside a room, the leave work runs in subscribeLeaveRoom once the result is
            // subscribed to.
            return Observable.Create<Unit>(subscribeLeaveRoom);
        }

        public IObservable<Unit> disconnect()
        {
            if (!IsConnected)
            {
                // Already disconnected: completes at once with no value.
                return Observable.Empty<Unit>();
            }

            return Observable.Create<Unit>(obs =>
                // Sequence contains no elements を防ぐため 数フレーム待機挟ませる
                Observable
                .Start(
                    () =>
                    {
                        // Tear-down runs on the main thread because _disconnect may touch
                        // Screen.sleepTimeout and Unity state.
                        _disconnect();
                    }, Scheduler.MainThread)
                .DelayFrame(3)
                .Subscribe(
                    _ =>
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    },
                    ex =>
                    {
                        obs.OnError(ex);
                    }
                )
            );
        }

        public IObservable<List<Member>> getRoomMembers()
        {
            if (!IsConnected || !IsInRoom || members_ == null)
            {
                var e = new Exception("websocket dont connected.");
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(e);
                }
                return Observable.Empty<List<Member>>();
            }

            if (IsLogging)
            {
                // The debug dump lists placeholders too, unlike the returned list.
                members_.ForEach(i => { Debug.Log(String.Format("mem:ow:{0} id:{1} sl:{2}", i.IsOwner, i.Id, i.Slot)); });
            }

            // Returns a new list of struct copies with placeholders filtered out, so changing it
            // does not change members_. For example members_ [slot1, placeholder, slot3] yields
            // [slot1, slot3].
            return Observable.Return(members_.Where(i => i.IsValid).ToList());
        }

        /// <summary>
        /// チャットを送信する
        /// </summary>
        /// <param name="msg"></param>
        public IObservable<Unit> sendChat(string msg)
        {
            if (!IsConnected || !IsInRoom)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("websocket dont connected."));
                }
                return Observable.Empty<Unit>();
            }

            return Observable.Create<Unit>(obs =>
                Observable.Start(
                    () =>
                    {
                        // Echoes the message locally first, with this client's slot and id, so
                        // local listeners see it before, and regardless of, the server round trip.
                        if (onReceiveChatData_ != null)
                        {
                            onReceiveChatData_.OnNext(new ReceiveChatData(slotId_, userId_, msg));
                        }
                    }, Scheduler.MainThread)
                .SelectMany(_ => sendChatAsObservable(userId_, RoomKey, msg))
                .Select(_ => Unit.Default)
                .Subscribe(obs)
            );
        }

        /// <summary>
        /// シンボルチャットを送信する
        /// </summary>
        /// <param name="msgId"></param>
        public IObservable<Unit> sendSymbolChat(uint msgId)
        {
            if (!IsConnected || !IsInRoom)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("websocket dont connected."));
                }
                return Observable.Empty<Unit>();
            }

            return Observable.Create<Unit>(obs =>
                Observable.Start(
                    () =>
                    {
                        if (onReceiveSymbolChatData_ != null)
                        {
                            // Same local-echo-then-send order as sendChat, carrying the numeric
                            // message id.
                            onReceiveSymbolChatData_.OnNext(new ReceiveSymbolChatData(slotId_, userId_, msgId));
                        }
                    }, Scheduler.MainThread)
                .SelectMany(_ => sendSymbolchatAsObservable(userId_, RoomKey, msgId))
                .Select(_ => Unit.Default)
                .Subscribe(obs)
            );
        }

        public IObservable<Unit> kickUser(string target)
        {
            // Unlike the chat calls, kicking needs RoomId rather than RoomKey, so it is also
            // checked here.
            if (!IsConnected || !IsInRoom || string.IsNullOrEmpty(RoomId))
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("websocket dont connected."));
                }
                return Observable.Empty<Unit>();
            }

            return Observable.Create<Unit>(obs =>
                kickUserAsObservable(userId_, target, RoomId)
                .Select(_ => Unit.Default)
                .Subscribe(obs)
            );
        }

        public void forceFallback()
        {
            // Any failed condition makes this a silent no-op; nothing is reported on the error
            // stream.
            if (!IsConnected
                || !IsInRoom
                || isFallbacked_
                || string.IsNullOrEmpty(RoomKey))
            {
                return;
            }

            if (client_ != null)
            {
                // isFallbacked_ is not changed here; this only asks the client to switch.
                client_.ForceFallback();
            }
            if (IsLogging)
            {
                Debug.Log("forceFallback");
            }
        }

        private void _disconnect()
        {
            // State flags are cleared first, so calls arriving during tear-down see a
            // disconnected, out-of-room instance.
            if (members_ != null)
            {
                members_.Clear();
            }
            IsInRoom = false;
            IsConnected = false;
            isFallbacked_ = false;
            isHostUser_ = false;

            if (coroutinesHandle_ != null)
            {
                // Disposing the composite stops every coroutine subscription added to it; it is
                // then nulled, so a fresh one must be created on reconnect.
                coroutinesHandle_.Dispose();
            }
            coroutinesHandle_ = null;

            if (client_ != null)
            {
                client_.Disconnect();
            }
            // The client and the static command bindings are cleared together, so no later Command
            // call reaches the closed client.
            client_ = null;
            CommandManager.Sync = null;
            Command.SetClient(null);
            FastCommand.SetClient(null);

            // A stored value of 0 means nothing needs restoring.
            if (lastSleepSetting_ != 0)
            {
                // The value is copied into a local, because the field is reset to 0 below before
                // the main-thread callback runs.
                var sleep = lastSleepSetting_;
                Observable
                    .ReturnUnit()
                    .ObserveOnMainThread()
                    .Subscribe(_ => { Screen.sleepTimeout = sleep; });
            }
            lastSleepSetting_ = 0;
        }

        private void sendUDP(RelayPacket pkt)
        {
            if (!IsConnected || !IsInRoom)
            {
                if (onSocketError_ != null)
                {
                    onSocketError_.OnNext(new Exception("websocket dont connected."));
                }
                return;
            }

            // Sends over UDP only when the client reports UDP usable and no fallback has happened;
            // otherwise it goes through RPC.
            if (client_.IsUdpAvailable() && !isFallbacked_)
            {
                client_.UdpSend(200, pkt.Pack());
            }
            else
            {
                client_.RpcSend(200, pkt.Pack());
            }
        }

        private void addMembers(string[] uidAry, byte[] slotAry)
        {
            // The arrays are parallel, so a length mismatch drops the whole update rather than
            // pairing the wrong ids and slots.
            if (uidAry.Length != slotAry.Length)
            {
                if (IsLogging)
                {
                    Debug.LogError("different array size:" + uidAry.Length + " : " + slotAry.Length);
                }
                return;
            }

            // Pairs each slot with the uid at the same index. For example uids [a, b] and slots
            // [3, 1] give (3,a), (1,b).
            var list = slotAry.Select((r, i) => new KeyValuePair<int, string>(r, uidAry[i])).ToList();
            // After sorting, (1,b) comes before (3,a), so lower slots are placed first.
            list.Sort((a, b) => a.Key - b.Key); // 参加順に

            // Whoever holds slot 1 is flagged as owner; in the example b becomes owner and a sits
            // in slot 3.
            list.ForEach(i => addMember(i.Key == Member.HOST_SLOT_ID, i.Value, i.Key));
        }

        private Member addMember(bool isOwner, string uid, int slot)
        {
            Member ret = new Member();

            // Slots of zero or less return a default Member with Slot 0, which callers can detect
            // through IsValid.
            if (slot <= 0)
            {
                if (IsLogging)
                {
                    Debug.LogError("invalid member slot:" + slot);
                }
                return ret;
            }

            var index = slot - 1;
            // An existing position is overwritten, whether it held a placeholder or an earlier
            // member.
            if (members_.Count > index)
            {
                members_[index] = new Member(isOwner, uid, slot);
                ret = members_[index];
            }
            else
            {
                // Pads the gap with placeholders. For example with 1 entry and slot 3, index is 2,
                // so 2-1=1 placeholder is added and the member lands at index 2.
                for (int i = 0, max = Mathf.Max(index - members_.Count, 0); i < max; ++i)
                {
                    members_.Add(new Member(Member.Type.Default));
                }

                ret = new Member(isOwner, uid, slot);
                members_.Add(ret);
            }

            return ret;
        }

        private Member removeMember(string uid)
        {
            // FindIndex gives -1 for an unknown uid, which becomes slot 0 and is rejected below. A
            // uid found at index 2 maps to slot 3.
            return removeMember(members_.FindIndex(i => i.Id == uid) + 1);
        }

        private Member removeMember(int slot)
        {
            // A default Member (Slot 0) is returned when nothing is removed.
            Member mem = new Member();

            if (slot <= 0)
            {
                if (IsLogging)
                {
                    Debug.LogError("invalid member slot:" + slot);
                }
                return mem;
            }

            var index = slot - 1;
            if (members_.Count > index)
            {
                mem = members_[index];
                // A placeholder goes in place of the entry rather than removing it, so later
                // members keep index equal to slot-1.
                members_[index] = new Member(Member.Type.Default);
            }

            // The slot mismatch is logged even with logging off. This includes a slot beyond the
            // list, where the default Member's Slot 0 differs from the requested slot.
            if ((IsLogging && !mem.IsValid) || (mem.Slot != slot))
            {
                Debug.LogError("invalid member remove:" + slot);
            }

            return mem;
        }

        private IObservable<CreateRoomRes> createRoomAsObservable(string uid, string roomId, byte maxMembers)
        {
            return Observable.Create<CreateRoomRes>(obs =>
            {
                // Not wrapped in try/catch, unlike the other request wrappers below.
                var res = Command.CreateRoom(uid, roomId, maxMembers);
                res.OnFinished(
                    () => // OnFinished
                    {
                        if (!res.Success)
                        {
                            // A failed or timed-out response becomes OnError with its status and
                            // timeout flag in the message.
                            obs.OnError(new Exception("Command.CreateRoom error:status:" + res.Status + " timeout:" + res.Timeout));
                            return;
                        }
                        obs.OnNext(res.Data);
                        obs.OnCompleted();
                    }
                );
                // The returned disposable is empty, so unsubscribing does not cancel the request;
                // the OnFinished callback still runs.
                return Disposable.Empty;
            });
        }

        private IObservable<JoinRoomRes> joinRoomAsObservable(string uid, byte slotNumber, string roomId)
        {
            return Observable.Create<JoinRoomRes>(obs =>
            {
                try
                {
                    // Exceptions thrown while issuing the command go to OnError through the catch
                    // below, rather than out of Subscribe.
                    var res = Command.JoinRoom(uid, slotNumber, roomId);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.JoinRoom error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<LeaveRoomRes> leaveRoomAsObservable(string uid, byte slotNumber, string roomId)
        {
            return Observable.Create<LeaveRoomRes>(obs =>
            {
                try
                {
                    // Same request-to-observable pattern as joinRoomAsObservable, for leaving a
                    // slot.
                    var res = Command.LeaveRoom(uid, slotNumber, roomId);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.LeaveRoom error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<PacketDataRes> relayPacketAsObservable(string uid, string roomKey, uint type, string targetUid, byte[] data)
        {
            return Observable.Create<PacketDataRes>(obs =>
            {
                try
                {
                    // A null or empty target is sent as string.Empty.
                    var res = Command.RelayPacket(uid, roomKey, type, string.IsNullOrEmpty(targetUid) ? string.Empty : targetUid, data);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.RelayPacket error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<SendChatRes> sendChatAsObservable(string uid, string roomKey, string msg)
        {
            return Observable.Create<SendChatRes>(obs =>
            {
                try
                {
                    // Only text and room key are sent; slot and timestamp for the local echo come
                    // from sendChat.
                    var res = Command.SendChat(uid, roomKey, msg);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.SendChat error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<SendSymbolchatRes> sendSymbolchatAsObservable(string uid, string roomKey, uint msgId)
        {
            return Observable.Create<SendSymbolchatRes>(obs =>
            {
                try
                {
                    // Sends the numeric message id; the local echo is raised by sendSymbolChat.
                    var res = Command.SendSymbolchat(uid, roomKey, msgId);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.SendSymbolchat error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<KickUserRes> kickUserAsObservable(string uid, string targetUid, string roomId)
        {
            return Observable.Create<KickUserRes>(obs =>
            {
                try
                {
                    // Both uids go to the server together with RoomId, not RoomKey.
                    var res = Command.KickUser(uid, targetUid, roomId);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.KickUser error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            obs.OnNext(res.Data);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }

        private IObservable<bool> pingAvailableRoomAsObservable(string uid, string roomKey)
        {
            // Without a uid or room key this completes at once with no value, so no ping is sent.
            if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(roomKey))
            {
                return Observable.Empty<bool>();
            }

            return Observable.Create<bool>(obs =>
            {
                try
                {
                    var res = Command.RoomPing(uid, roomKey);
                    res.OnFinished(
                        () => // OnFinished
                        {
                            if (!res.Success)
                            {
                                obs.OnError(new Exception("Command.RoomPing error:status:" + res.Status + " timeout:" + res.Timeout));
                                return;
                            }
                            // Failed responses were routed to OnError above, so this emits whether
                            // a successful reply carried Status.OK.
                            obs.OnNext(res.Status == Status.OK);
                            obs.OnCompleted();
                        }
                    );
                }
                catch (Exception e)
                {
                    obs.OnError(e);
                }
                return Disposable.Empty;
            });
        }
    }
}
