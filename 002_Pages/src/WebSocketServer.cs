/*
 * Bridges one shared KtbWebSocket3 socket to the game's room logic: it connects and disconnects,
 * creates, joins and leaves rooms, sends data, and keeps a local list of room members. setup()
 * subscribes to the socket's events, and each event handler updates memberList_ and forwards the
 * event to Synchronizer2.Instance. Received data takes the same path through callbackOnRecieve.
 * release() undoes setup(): it disconnects first, then disposes the subscriptions and resets the
 * room state once the disconnect emits. Several handlers call release() themselves, and the
 * isSetup_, isRelease_ and isDisconnect_ flags make these re-entrant calls return early instead of
 * repeating the work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Brarovik.KtbWebSocket;
using WebApi.Decoder.Api.Relay;

// WebSocket仲介サービス.
public sealed class WebSocketServer : MonoBehaviour
{
    /// <summary>
    /// Optional listener called after the member list may have changed; release() sets it back to
    /// null.
    /// </summary>
    public delegate void CallbackUpdateMemberUI();

    /// <summary>
    /// Static switch checked in callbackOnRecieve.
    /// </summary>
    public static bool isDispRecvTest_g = false;//recv.dateを全部表示するか.
    public const int ROOM_MEMBER_CAPACITY = 4; // ルーム収容上限.

    /// <summary>
    /// Set by the first Awake only; it is not cleared in OnDestroy.
    /// </summary>
    public static WebSocketServer Instance{get; private set;}
    /// <summary>
    /// Holds every subscription made in setup(); null until setup() runs and again after release()
    /// completes.
    /// </summary>
    private CompositeDisposable disposable_;

    private bool isSetup_ = false;
    /// <summary>
    /// True from the start of release() until its disconnect emits; blocks a nested release()
    /// started from a disconnect callback.
    /// </summary>
    private bool isRelease_ = false;
    /// <summary>
    /// True while disconnect() waits on the socket, so a second call returns at once instead of
    /// starting another disconnect.
    /// </summary>
    private bool isDisconnect_ = false;

    /// <summary>
    /// Stored on a successful createRoom or joinRoom; LobbyId only exposes it while the socket
    /// reports being in a room.
    /// </summary>
    private long lobbyId_ = 0;

    /// <summary>
    /// Set by the socket's offline event and reset to false by each setup().
    /// </summary>
    private bool isRequestRoomMaintaince_ = false;

    /// <summary>
    /// Upserted and removed by Id from socket events and replaced wholesale by
    /// callbackGetMemberList, so its object identity can change.
    /// </summary>
    private List<Brarovik.KtbWebSocket.KtbWebSocket3.Member> memberList_ = new List<Brarovik.KtbWebSocket.KtbWebSocket3.Member>(ROOM_MEMBER_CAPACITY);
    private CallbackUpdateMemberUI callbackUpdateMemberUI_ = null;
    /// <summary>
    /// Cleared by the socket's fallback event and restored to true when release() finishes.
    /// </summary>
    private bool isEnableUdp_ = true;

    private string roomId_ = string.Empty;

    //ルームメンバーのUI更新検知用コールバック情報を設定
    public void setCallbackUpdateMemberUI(CallbackUpdateMemberUI callbackUpdateMemberUI)
    {
        this.callbackUpdateMemberUI_ = callbackUpdateMemberUI;
    }

    //known on Awake Invoke function
    void Awake()
    {
        // A second component keeps its own state but never becomes Instance, so static callers
        // keep reaching the first one.
        if(Instance)
        {
            return;
        }
        Instance = this;
    }

    void OnDestroy()
    {
        // Does nothing unless setup() ran earlier and no release is already in progress.
        release();
    }

    private void debugLog(string message)
    {
        //ひとまず無視
    }

    // setup.
    public void setup()
    {
        debugLog("setup start!");
        // Repeated calls return early, so event handlers are never subscribed twice by this guard.
        if(isSetup_)
          return;

        debugLog("setup begin!");
        var socket = Singleton<KtbWebSocket3>.Instance;

        this.disposable_ = new CompositeDisposable();
        
        this.disposable_.Add(
            socket.OnJoinMemberAsObservable()
                   .Subscribe(_i => this.callbackAddMember(_i)));
        this.disposable_.Add(
            socket.OnRemoveMemberAsObservable()
                   .Subscribe(_i => this.callbackRemoveMember(_i)));
        this.disposable_.Add(
            socket.OnLeaveRoomAsObservable()
                   .Subscribe(_i => this.callbackLeaveRoom(_i)));
        this.disposable_.Add(
            socket.OnReceiveAsObservable()
                   .Subscribe(_i => this.callbackOnRecieve(_i)));
        this.disposable_.Add(
            socket.OnSocketCloseAsObservable()
                   .Subscribe(_ => this.callbackSocketClose()));
        this.disposable_.Add(
            socket.OnDisconnectAsObservable()
                   .Subscribe(_ => this.callbackDisconnect()));
        this.disposable_.Add(
            socket.OnBrokenRoomAsObservable()
                   .Subscribe(_ => this.callbackRoomBroken()));
        // Both an error value and a stream error on this observable are handled as a socket close.
        this.disposable_.Add(
            socket.OnErrorAsObservable()
                   .Subscribe(
                       exception => this.callbackSocketClose(),
                       _ => this.callbackSocketClose()));
        this.disposable_.Add(
            socket.OnJoinMemberAsObservable()
                   .Subscribe(_ => { },
                        ex => { }));
        // Once the socket reports a fallback, IsEnableUDP stays false until the next release.
        this.disposable_.Add(
            socket.OnFallbackAsObservable()
                  .Subscribe(_ => isEnableUdp_ = false));
        this.disposable_.Add(
            socket.OnOfflineAsObservable()
                  .Subscribe(_ => isRequestRoomMaintaince_ = true));

        // The flags are reset only after every subscription exists, so release() can find
        // disposable_ set as soon as isSetup_ is true.
        isSetup_ = true;
        isRelease_ = false;
        isDisconnect_ = false;
        isRequestRoomMaintaince_ = false;//セットアップ時に必ずニセにしておく.
    }

    // Release.
    public void release()
    {
        debugLog("call release");
        // Without a prior setup() there is nothing to dispose, and a release already running must
        // not start a second disconnect.
        if(!isSetup_ || isRelease_)
            return;

        isRelease_ = true;
        
        debugLog("release begin");
        // If disconnect() returns Observable.ReturnUnit (already disconnecting or not connected),
        // OnNext fires immediately and the cleanup below runs before this method returns.
        this.disconnect()
            .Subscribe(_ =>
            {
                // The first and second handlers do the same cleanup, so the state is reset whether
                // the disconnect succeeds or fails.
                if(this.disposable_ != null)
                {
                    this.disposable_.Dispose();
                    this.disposable_ = null;
                    debugLog("WebSocketServer callback relaese");
                }
                isEnableUdp_ = true;

                //ルームを抜けたのでルーム情報を初期化/更新インターバル設定.
                lobbyId_ = 0;
                roomId_ = string.Empty;

                isSetup_ = false;
                isRelease_ = false;
                debugLog("release end 1");
            }, 
            __ =>
            {
                if(this.disposable_ != null)
                {
                    this.disposable_.Dispose();
                    this.disposable_ = null;
                    debugLog("WebSocketServer callback relaese");
                }
                isEnableUdp_ = true;
                
              	//ルームを抜けたのでルーム情報を初期化/更新インターバル設定.
                lobbyId_ = 0;
                roomId_ = string.Empty;

                isSetup_ = false;
                isRelease_ = false;
                debugLog("release end 2");
            });

        // Runs right after subscribing, so callers that check callbackUpdateMemberUI_ after
        // release() find it null even if the disconnect is still pending.
        callbackUpdateMemberUI_ = null;
        debugLog("release end 3");
    }

    public KtbWebSocket3 Socket
    {
        get
        {
            // Re-reads the singleton on every access and returns null when it is not valid, which
            // is why every guard below tests for null first.
            return (Singleton<KtbWebSocket3>.Valid) ? Singleton<KtbWebSocket3>.Instance : null;
        }
    }

    // 送信.
    public void send(string target, int type, byte[] raw)
    {
        // Data is silently dropped when there is no socket, no connection, or no room.
        if ((null == this.Socket) || !this.Socket.IsInRoom || !this.Socket.IsConnected)
        {
            return;
        }

        this.Socket.send(target, type, raw);
    }

    // 送信（信頼性あり）.
    public void sendReliable(string target, int type, byte[] raw)
    {
        if ((null == this.Socket) || !this.Socket.IsInRoom || !this.Socket.IsConnected)
        {
            return;
        }

        // Both the result and the error of the reliable send are consumed here, so the caller is
        // not told whether delivery succeeded.
        this.Socket.sendReliable(target, type, raw)
            .Subscribe(
                _ => { },
                ex => { });
    }

    // WebSocketとの接続状態.
    public bool IsConnected
    {
        get
        {
            if (this.Socket == null)
            {
                return false;
            }

            return this.Socket.IsConnected;
        }
    }

    public long LobbyId
    {
        get
        {
            // Returns 0 when out of a room, whatever lobbyId_ still holds.
            if ((null == this.Socket) || !this.Socket.IsInRoom)
            {
                return 0;
            }
            return this.lobbyId_;
        }
    }

    public string RoomId
    {
        get
        {
            // Out of a room this yields null, while the stored field after release() is
            // string.Empty.
            if ((null == this.Socket) || !this.Socket.IsInRoom)
            {
                return null;
            }
            return this.roomId_;
        }
    }

    public bool IsInRoom
    {
        get
        {
            return !((null == this.Socket) || !this.Socket.IsInRoom);
        }
    }

    // IDのメンバが存在するかどうか
    public bool isInRoom(string uid)
    {
        // Unlike isInRoomSlot, this looks only at the local list and does not check the socket.
        if (this.memberList_ == null)
            return false;

        return (0 <= this.memberList_.FindIndex((i) => i.Id == uid));
    }

    // スロット番号のメンバが存在するかどうか
    public bool isInRoomSlot(int slot)
    {
        if (!this.IsInRoom || this.memberList_ == null)
            return false;

        return (0 <= this.memberList_.FindIndex((i) => i.Slot == slot));
    }

    // ルームメンバーリスト.
    public List<Brarovik.KtbWebSocket.KtbWebSocket3.Member> MemberList{get{return this.memberList_;}}

    //memberList原本内の或るIDを持つ要素のインデックスを返します.
    public int getMemberIndex(string uid)
    {
        if (this.memberList_ == null)
            return -1;

        return this.memberList_.FindIndex((i) => i.Id == uid);
    }

    //memberList原本内の或る参加者番号を持つ要素のインデックスを返します.
    public int getMemberIndex(int slot)
    {
        if (this.memberList_ == null)
            return -1;

        return this.memberList_.FindIndex((i) => i.Slot == slot);
    }

    ///同期中にCoreDataをユーザ名で捜したい時に使用.
    ///ルームに入っていないときは、1Pのユーザをホストとしたいので、一旦0(1P)に固定する.
    public bool isGameHost(string userName)
    {
        int index = getMemberIndex(userName);
        // The member's owner flag decides; an unknown name gives index -1, which fails both tests
        // and returns false.
        if (0 <= index && null != this.memberList_ && this.memberList_.Count > index)
            return this.memberList_[index].IsOwner;
        return 0 == index;
    }

    //ユーザIDからルーム参加者番号を返します.
    //CoreData.usersとloginUserRoomMemberが連動してないので、これを使います.(command内) 2018/04/02
    public int Id2Slot(string userId)
    {
        // Returns -1 for an unknown Id, matching the -1 convention of getMemberIndex.
        int index = getMemberIndex(userId);
        if (0 > index)
            return -1;
        return this.MemberList[index].Slot;
    }

    //ルーム参加者番号からユーザIDを返します.
    public string Slot2Id(int roomMemberId)
    {
        int index = getMemberIndex(roomMemberId);
        if (0 > index)
            return null;
        return this.MemberList[index].Id;
    }

    //指定のルーム参加者番号にユーザが存在するかどうか.
    //※ ローカルの時は1P分だけある,サーバの時はルームの構成メンバーを見てくださいね.
    public bool isExistRoomMember(int slot)
    {
        bool ret = false;
        // With no socket only slot 1 counts as present, so isExistRoomMember(1) is true and slot 2
        // is false.
        if (null == this.Socket)
        {
            ret = (1 == slot);
        }
        else
        {
            ret = (0 <= this.getMemberIndex(slot)); //ソケットが生きている時はメンバーリストから見てくださいね.
        }

        return ret;
    }

    //指定のユーザIDのユーザがルームに存在するかどうか.
    public bool isExistRoomMember(string memberId)
    {
        int slot = Id2Slot(memberId);       
        return (0 <= slot );
    }

    // 存在するメンバーフラグを求める.
    public uint calcExistMemberFlag()
    {
        uint flag = 0;
        // Each member with a positive slot sets bit slot-1; for members in slots 1 and 3 the
        // result is 1 | 4 = 5.
        for (int i = 0; i < this.memberList_.Count; ++i)
        {
            var member = this.memberList_[i];
            if (member.Slot <= 0)
            {
                continue;
            }
            flag |= 1U << (member.Slot - 1);    //スロット指定なので、1P,2P,3P,4Pがそれぞれのタグつく.
        }

        return flag;
    }

    // 第n番目のメンバが存在するかどうか.
    public bool IsExistRoomMemberFlag(uint flag, int slot)
    {
        // 範囲外のスロットは弾きます
        if (slot <= 0 || slot > ROOM_MEMBER_CAPACITY)
        {
            return false;
        }

        // フラグ取得
        uint set = flag & (1U << (slot - 1));
        // For flag 5 and slot 3, 5 & 4 is 4, so the check goes on to the live member list; slot 2
        // gives 5 & 2 = 0 and returns false.
        if (set == 0)
        {
            return false;
        }
        // The slot must be set in the flag and also exist now, so a member who left after the flag
        // was built reads as absent.
        return isExistRoomMember(slot);
    }

    //ルームメンバーの取得
    private void callbackGetMemberList(List<Brarovik.KtbWebSocket.KtbWebSocket3.Member> members)
    {
        // Clearing first empties the old list object too, so any caller holding the earlier
        // MemberList reference sees it empty; the received list then becomes the stored list.
        this.memberList_.Clear();

        this.memberList_ = members;
    }

    //メンバー入室コールバック.
    private void callbackAddMember(Brarovik.KtbWebSocket.KtbWebSocket3.Member member)
    {
        // Matching by Id makes a repeated join replace the existing entry in place instead of
        // adding a duplicate.
        var index = this.memberList_.FindIndex((i) => i.Id == member.Id);
        if (0 > index)
        {
            this.memberList_.Add(member);   //ルーム参加者メモリにユーザデータを入れる.
        }
        else
        {
            this.memberList_[index] = member;   //ルーム参加者メモリにユーザデータを入れる.
        }

        // The synchronizer is notified before the UI callback, so the UI runs after the
        // synchronizer has handled the new member.
        Synchronizer2.Instance.callbackAddMember(member.Id);

        //ルームのメンバーが更新されたので、コールバックを呼ぶ
        if (null != callbackUpdateMemberUI_)
        {
            callbackUpdateMemberUI_();
        }
    }

    //メンバー退室コールバック.
    private void callbackRemoveMember(Brarovik.KtbWebSocket.KtbWebSocket3.Member member)
    {
        var index = this.memberList_.FindIndex((i) => i.Id == member.Id);
        if (0 <= index)
        {
            this.memberList_.RemoveAt(index);   //ルーム参加者メモリユーザデータを除く.

            //メンバーにゲームが強制終了したことを通知したいが、外部要因（ネットワークのエラー等）で切断されてしまった場合は
            //「ゲームが終了」のメッセージを受け取れないので、WebSocketSereverを終了するルートを作っておく
            if (1 == member.Slot)
            {
                callbackRoomBroken();   //ホストが、退室して、ルームが破壊された
                release(); //rule.signalingServer の ConnectionMgr.cs : L.96 を正常に呼ぶため.
            }
        }

        //入室時にはIDはCoreData参照で読むので、退室時もCoreDataがないと片付けられない
        if (string.IsNullOrEmpty(member.Id))
        {
            return;
        }
        Synchronizer2.Instance.callbackRemoveMember(member.Id);

        //ルームのメンバーが更新されたので、コールバックを呼ぶ
        if (null != callbackUpdateMemberUI_)
        {
            callbackUpdateMemberUI_();
        }

        debugLog("メンバー退室 : " + member.Id);
    }

    //ルーム退室・突然の退室.
    private void callbackLeaveRoom(Unit u)
    {
        // release() runs before the list is cleared, and it sets callbackUpdateMemberUI_ to null
        // when it proceeds, so the UI callback below fires only if no release was started.
        this.release(); //IsSystemDisconnect経由
        this.memberList_.Clear();   //退室したのでCoreData削除.
        var synchronizer = Synchronizer2.Instance;
        if(null != synchronizer)
        {
            synchronizer.callbackLeaveRoom();
        }

        //ルームのメンバーが更新されたので、コールバックを呼ぶ
        if (null != callbackUpdateMemberUI_)
        {
            callbackUpdateMemberUI_();
        }

        debugLog("ルームから退室");
    }

    //ルーム破壊.
    private void callbackRoomBroken()
    {
        // Unlike the leave handler, this only clears the list and notifies the synchronizer; it
        // does not release or call the UI.
        this.memberList_.Clear();   //退室したのでCoreData削除.
        var synchronizer = Synchronizer2.Instance;
        if(null != synchronizer)
        {
            synchronizer.callbackRoomBroken();
        }
        debugLog("ルームが破壊された");
    }

    //WebSocketデータ受信コールバック.
    private void callbackOnRecieve(Brarovik.KtbWebSocket.KtbWebSocket3.ReceiveData recv)
    {
        var synchronizer = Synchronizer2.Instance;
        if (null != synchronizer)
        {
            // Every payload goes straight to the synchronizer with its sender; nothing is decoded
            // here.
            synchronizer.onReceive(recv.sender, recv.data);
        }

        if(isDispRecvTest_g)
        {//データ受信時の設定/

        }
    }

    //WebSocketが予期せぬ理由で落ちた
    private void callbackSocketClose()
    {
        // Used for both the socket-close event and socket errors; it clears state but leaves
        // disconnecting and releasing to other paths.
        this.memberList_.Clear();   //退室したのでCoreData削除.
        var synchronizer = Synchronizer2.Instance;
        if (null != synchronizer)
        {
            synchronizer.callbackSocketClose();
        }
        debugLog("socket close");
    }

    //サーバから切断された.（双方向ではない）　※切断したのに更に「もういらないよ」のコールバックが来るの嫌い.
    private void callbackDisconnect()
    {
        // Also called from the success paths of disconnect() and leaveRoom(), so it may run while
        // a release is in progress; release() then returns early.
        this.memberList_.Clear();   //ルームメンバーを退室させる.
        var synchronizer = Synchronizer2.Instance;
        if (null != synchronizer)
        {
            synchronizer.callbackDisconnect();
        }

        this.release(); //rule.signalingServer の ConnectionMgr.cs : L.96 を正常に呼ぶため.
        debugLog("disconnected!");
    }

    //ルームメンバー取得
    private void updateMembers(Action callback)
    {
        // Replaces the member list when the room-member request emits.
        Socket
          .getRoomMembers()
          .Subscribe(
              i =>
              {
                  Instance.callbackGetMemberList(i);
                  debugLog("取得完了");
              });
    }

    // サーバに接続.
    public IObservable<Unit> connect()
    {
        // When already connected the observable completes at once and no login request is made.
        if(this.Socket.IsConnected)
        {
            return Observable.ReturnUnit();
        }

        // Nothing runs until subscription, and each subscription makes its own login call and
        // connect attempt.
        return Observable.Create<Unit>(
            obs =>
            {
                // 通信量が多そうなので、常に情報を取得.
                Rpc.Instance
                    .TerminateLogin(Configs.UniqueDeviceId, string.Empty)
                    .SelectMany(
                        r =>
                        {
                            // A non-zero result code is reported as an error whose message is that
                            // code.
                            if ((0 != r.ResultCode))
                            {
                                obs.OnError(new Exception(r.ResultCode.ToString()));
                                return Observable.ReturnUnit();
                            }

                            // 現在の利用数が最小のサーバーを選択する関数
                            //引数：サーバーを格納したリスト
                            //戻り値：選択したサーバーのインデックス
                            Func<IList<WebApi.Decoder.CommonAgentServerType>, int> selectMinUserServerIndex =
                                (list) =>
                                {
                                    int serverIndex = 0;
                                    long minUserCount = long.MaxValue;
                                    // The strict less-than keeps the first of equal counts; for
                                    // Users [5, 2, 2] the result is index 1.
                                    for (int i = 0; i < list.Count; i++)
                                    {
                                        long usercount = list[i].Users;
                                        if (usercount < minUserCount)
                                        {
                                            minUserCount = usercount;
                                            serverIndex = i;
                                        }
                                    }
                                    return serverIndex;
                                };
                            // UDP、RPCに接続する先のサーバー情報を取得
                            int udpAgentIndex = selectMinUserServerIndex(r.Result.Agents.Udp);
                            int rpcAgentIndex = selectMinUserServerIndex(r.Result.Agents.Rpc);

                            var udpHost = r.Result.Agents.Udp[udpAgentIndex].Host;
                            var udpPort = (int)r.Result.Agents.Udp[udpAgentIndex].Port;
                            var rpcHost = r.Result.Agents.Rpc[rpcAgentIndex].Host;
                            var rpcPort = (int)r.Result.Agents.Rpc[rpcAgentIndex].Port;
                            var cipherSessionId = r.Result.Cipher.SessionId;
                            var cipherKey = r.Result.Cipher.Key;
                            var cipherNonce = r.Result.Cipher.Nonce;
                            var cipherMacKey = r.Result.Cipher.MacKey;
                            this.debugLog("接続開始!!:" + Configs.UserId);

                            if(this.Socket == null)
                                return Observable.Throw<Unit>(new Exception("Socket is null"));

                            // Connects with the chosen hosts, the ports converted to int, and the
                            // cipher values from the login result.
                            return this.Socket?.connectAsObservable(Configs.UserId.ToString(), rpcHost, rpcPort, udpHost, udpPort, cipherSessionId, cipherKey, cipherNonce, cipherMacKey);
                        })
                    .Subscribe(
                        _ => { },
                        ex => obs.OnError(ex),
                        () =>
                        {
                            var synchronizer = Synchronizer2.Instance;
                            // The synchronizer is cleared only after the socket observable
                            // completes, so it starts fresh for each new connection.
                            synchronizer.clear();

                            this.debugLog("接続完了!!:" + Configs.UserId);
                            ObjId.userName_g = Configs.UserId.ToString();//コンソールログで表示するユーザー名
                            // Callers of connect() get completion with no OnNext, unlike
                            // disconnect() and the room methods, which emit OnNext.
                            obs.OnCompleted();
                        });

                return Disposable.Empty; 
            });
    }

    // サーバから切断.
    public IObservable<Unit> disconnect()
    {
        debugLog("call disconnect()");
        // A second caller gets immediate completion and does not wait for the disconnect already
        // in progress.
        if (this.isDisconnect_)
        {
            return Observable.ReturnUnit();     //切断中なので、ボーっと待ってて.
        }

        if ((this.Socket == null) || !this.Socket.IsConnected)
        {
            return Observable.ReturnUnit();     //既に切断してるしい.
        }

        // Set before subscribing and reset on both success and error, so a failed disconnect can
        // be retried.
        this.isDisconnect_ = true;

        debugLog("disconnect() begin");
        return Observable.Create<Unit>(
           obs =>
           {
               this.Socket.disconnectAsObservable()
                .Subscribe(
                    _ =>
                    {
                        this.debugLog("disconnect success");
                        // callbackDisconnect() calls release(); during release() that nested call
                        // returns early, but a direct disconnect() call starts the full release
                        // here.
                        this.callbackDisconnect();
                        var synchronizer = Synchronizer2.Instance;
                        synchronizer.clear();
                        // OnNext is emitted before the socket is disposed, so release() runs its
                        // cleanup while the socket still exists.
                        obs.OnNext(Unit.Default);
                        //WebSocketServerのディスポーザ(WEB socket のApi(KtbRpcCsharp.cs/Dispose())呼び出し)は下記の「切断→退室」フローで行う
                        if (this.Socket != null)
                        {
                            this.Socket.Dispose();
                            // The singleton is cleared after Dispose, before isDisconnect_ is
                            // reset.
                            Singleton<KtbWebSocket3>.clear();
                            this.debugLog("切断完了!!");
                            //WebSocketServerは切断してるのに、WebSocketのApiはまだ生きている
                            //(重要重要重要重要重要重要重要重要重要重要重要重要重要重要)
                            //これらはそれぞれ使い回しせずに、毎回切＆つ＆ばして「空breadboard」状態にしないとメモリリークするから、注意
                            //また、切断→退室では、WebSocketのHeartBeatが次のデータの送信するまで切断しない。
                            //その為切断を要求するSocketコマンドを「退室」ではなく「切断」で行う必用あり
                        }
               
                        this.isDisconnect_ = false;
                    },
                    ex =>
                    {
                        this.debugLog(ex.Message);
                        obs.OnError(ex);
                        this.isDisconnect_ = false;
                    });

               return Disposable.Empty;
           }
        );
    }

    // ルーム作成要求.
    public IObservable<Unit> createRoom(long lobby, string room)
    {
        // The socket is used without a null check here, so a connected socket is expected before
        // creating a room.
        if (this.Socket.IsInRoom)
        {
            return Observable.ReturnUnit();   //既に作ってる
        }

        return Observable.Create<Unit>(
           obs =>
           {
               // Observers get OnNext but never OnCompleted; an error of the request is handed on.
               // lobbyId_ and roomId_ are set only on success.
               this.Socket.createRoomRequestAsObservable(room,20,0)
                  .Subscribe(
                      _ =>
                      {
                          this.lobbyId_ = lobby;
                          this.roomId_ = room;

                          // The member request's result arrives through updateMembers, so the UI
                          // callback below may run before the new list is stored.
                          this.updateMembers(() =>
                            {});

                          //ルームのメンバーが更新されたので、コールバックを呼ぶ.
                          if (null != callbackUpdateMemberUI_)
                          {
                              callbackUpdateMemberUI_();
                          }

                          obs.OnNext(Unit.Default);
                      },
                      ex => obs.OnError(ex));

               return Disposable.Empty;
           }
        );
    }
    
    // ルーム参加要求.
    public IObservable<Unit> joinRoom(long lobby, string room, int slot)
    {
        // Already being in any room makes this return at once, without checking whether it is the
        // requested room.
        if (this.Socket.IsInRoom)
        {
            return Observable.ReturnUnit();   //既に入ってる
        }

        return Observable.Create<Unit>(
           obs =>
           {
               // The slot is passed through to the socket's join request unchanged.
               this.Socket.joinRoomRequestAsObservable(room,slot,0)
                  .Subscribe(
                      _ =>
                      {
                          this.lobbyId_ = lobby;
                          this.roomId_ = room;

                          this.updateMembers(() =>
                            {});

                          //ルームのメンバーが更新されたので、コールバックを呼ぶ.
                          if(null != this.callbackUpdateMemberUI_)
                          {
                              callbackUpdateMemberUI_();
                          }

                          obs.OnNext(Unit.Default);
                      },
                      ex => obs.OnError(ex));

               return Disposable.Empty;
           }
        );
    }

    // ルーム退室要求.
    public IObservable<Unit> leaveRoom()
    {
        // With no connected socket there is nothing to leave, and the call completes at once.
        if ((this.Socket == null) || !this.Socket.IsConnected)
        {
            return Observable.ReturnUnit();     //既に切断してるしい.
        }
        // Connected but outside a room, the whole connection is dropped instead.
        if (!this.Socket.IsInRoom)
        {
            //退室してるし、これ以上何をすべきか疑問なので、切断してしまう.
            return this.disconnect();
        }
        return Observable.Create<Unit>(
           obs =>
           {
               this.Socket.leaveRoomRequestAsObservable()
                  .Subscribe(
                       _ =>
                       {
                          // Room ids are reset before callbackDisconnect(), which clears members,
                          // notifies the synchronizer, and through release() disconnects the
                          // socket.
                          this.lobbyId_ = 0;
                          this.roomId_ = string.Empty;

                          this.callbackDisconnect();

                          obs.OnNext(Unit.Default);
                          this.debugLog("退室成功!!");
                       },
                       ex =>
                       {
                           this.debugLog(ex.Message);
                           // On error the room ids and member list stay unchanged.
                           obs.OnError(ex);
                       });

               return Disposable.Empty;
           }
        );
    }

    // ルーム参加メンバー取得.
    public IObservable<List<Brarovik.KtbWebSocket.KtbWebSocket3.Member>> getRoomMembers(string room)
    {
        // Out of a room callers get an empty list rather than an error.
        if (!this.Socket.IsInRoom)
        {
            return Observable.Return(new List<Brarovik.KtbWebSocket.KtbWebSocket3.Member>());     //抜けてるので常に空.
        }

        return Observable.Create<List<Brarovik.KtbWebSocket.KtbWebSocket3.Member>>(
           obs =>
           {
               this.Socket.getRoomMembers()
                  .Subscribe(
                       i => 
                       {
                            // The emitted list is the same object that becomes memberList_, so
                            // changes made by the caller also change the stored member list.
                            this.callbackGetMemberList(i);

                            //ルームのメンバーが更新されたので、コールバックを呼ぶ
                            if (null != this.callbackUpdateMemberUI_)
                            {
                                callbackUpdateMemberUI_();
                            }

                            obs.OnNext(i);
                       },
                       ex =>
                       {
                            this.debugLog(ex.Message);
                            obs.OnError(ex);
                       });

               return Disposable.Empty;
           }
        );
    }

    // UDPのサポート状態.
    public bool IsEnableUDP
    {
        get
        {
            // False after the socket reports a fallback, and true again after release().
            return this.isEnableUdp_;
        }
    }

    // ルームメンテナンスが必要かどうか.
    public bool IsRequestRoomMaintaince
    {
        get
        {
            // Stays true after an offline event until the next setup().
            return this.isRequestRoomMaintaince_;
        }
    }
}
