/*
 * Wraps an RpcManager and a UdpManager behind one object that callers drive with commands and
 * observe through events. Connect builds both managers, routes their raw responses and pushes into
 * typed events in _Setup, starts them, and then runs a UDP registration handshake. Each Register
 * reply, or a timeout, hands the local UDP endpoint to the RPC side, after which one ping decides
 * whether UDP is usable. While UDP is marked unavailable, Broadcast and UdpSend go over RPC
 * instead. Update passes the tick to both managers and is driven either by the host's loop or by
 * the thread NoUnity starts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Timers;

namespace Care
{
    public class Client
    {
        public delegate void ConnectHandler(uint status, bool success);

        public delegate void CreateRoomHandler(uint status, bool success, string roomId);

        public delegate void AreaHandler();

        public delegate void AreaSyncHandler(byte[] metadata);

        public delegate void InRoomHandler(uint status, bool success, string roomId);

        public delegate void JoinRoomHandler(uint status, bool success, string roomId, List<string> members);

        public delegate void JoinedRoomHandler(string roomId, string member);

        public delegate void LeaveRoomHandler(uint status, bool success, string roomId);

        public delegate void LeftRoomHandler(string roomId, string member);

        public delegate void MessageHandler(string roomId, byte[] message);

        public delegate void UdpPingHandler(bool available);

        public delegate void ResponseHandler(uint status, uint command, bool success, byte[] message);

        public delegate void SyncHandler(uint command, string roomId, byte[] message);

        public delegate void MassMessageHandler(int type, string message);

        public delegate void DisconnectHandler();

        public delegate void OfflineHandler();

        public delegate void DisconnectedFromServerHandler();

        public delegate void GenericResponseErrorHandler(uint status, string message);

        public delegate void ForcedFallbackHandler();

        public delegate void AreaPushHandler(byte[] metadata);

        public delegate void BroadcastHandler(string roomId, byte[] message);

        public delegate void PushHandler(uint command, string roomId, byte[] message);

        public delegate void FallbackHandler();

        public delegate void ExceptionHandler(string protocol, string message, int code);

        public event ConnectHandler OnConnect;
        public event AreaHandler OnArea;
        public event AreaSyncHandler OnAreaSync;
        public event CreateRoomHandler OnCreateRoom;
        public event InRoomHandler OnInRoom;
        public event JoinRoomHandler OnJoinRoom;
        public event JoinedRoomHandler OnJoinedRoom;
        public event MessageHandler OnMessage;
        public event LeaveRoomHandler OnLeaveRoom;
        public event LeftRoomHandler OnLeftRoom;
        public event ResponseHandler OnResponse;
        public event SyncHandler OnSync;
        public event MassMessageHandler OnMassMessage;
        public event DisconnectHandler OnDisconnect;
        public event OfflineHandler OnOffline;
        public event DisconnectedFromServerHandler OnDisconnectedFromServer;
        public event GenericResponseErrorHandler OnGenericResponseError;
        public event ForcedFallbackHandler OnForcedFallback;
        public event AreaPushHandler OnAreaPush;
        public event BroadcastHandler OnBroadcast;
        public event PushHandler OnPush;
        public event UdpPingHandler OnUdpPing;
        public event FallbackHandler OnFallback;
        public event ExceptionHandler OnException;
        /// <summary>
        /// Retry timer for the UDP registration handshake; created in Connect, then stopped and
        /// disposed when registration completes or gives up.
        /// </summary>
        private System.Timers.Timer _regtimeout;
        /// <summary>
        /// Encryption settings stored by UseEncryption and only handed to the managers inside
        /// Connect; they stay empty until UseEncryption is called.
        /// </summary>
        private string _sid = string.Empty,
            _cipherKey = string.Empty,
            _cipherNonce = string.Empty,
            _macKey = string.Empty;
        /// <summary>
        /// True from the start of Connect until Disconnect; it keeps Disconnect from running twice
        /// and gates the NoUnity loop.
        /// </summary>
        private bool _connected;
        private string _uid;
        private RpcManager _rpc;
        private UdpManager _udp;
        private bool _rpcEncryption;
        private bool _udpEncryption;
        /// <summary>
        /// Starts true, so sends use UDP before the first ping result arrives; the ping and
        /// forced-fallback handlers change it, and Broadcast and UdpSend read it to choose RPC
        /// instead.
        /// </summary>
        private bool _isUdpAvailable = true;
        /// <summary>
        /// How many times Register is resent after the first attempt before registration gives up;
        /// REG_TIMEOUT is the period between attempts in milliseconds.
        /// </summary>
        private const int MAX_TIMEOUT_RETRY = 2;
        private const int REG_TIMEOUT = 1500;

        public Client(string uid)
        {
            _uid = uid;
        }

        /// <summary>
        /// Starts a thread that calls Update about every 16 ms while connected, for hosts with no
        /// frame loop of their own. The loop has no exit condition, so it keeps polling _connected
        /// for the life of the process, and each call starts another such thread.
        /// </summary>
        public void NoUnity()
        {
            Thread thread = new Thread(
                () =>
                {
                    for (; ; )
                    {
                        if (_connected)
                        {
                            Update();
                        }
                        Thread.Sleep(16);
                    }
                }
            );

            thread.Start();
        }

        public bool IsUdpAvailable()
        {
            return _isUdpAvailable;
        }

        /// <summary>
        /// Only stores the keys and flags; they take effect at the next Connect, so call this
        /// before Connect. rpc and udp choose separately which channel uses the keys.
        /// </summary>
        public void UseEncryption(string sid, string cipherKey, string cipherNonce, string macKey, bool rpc = true, bool udp = true)
        {
            _rpcEncryption = rpc;
            _udpEncryption = udp;

            _sid = sid;
            _cipherKey = cipherKey;
            _cipherNonce = cipherNonce;
            _macKey = macKey;
        }

        /// <summary>
        /// Calls Disconnect first; if a session is live, that stops it and clears many public
        /// events, so on a reconnect handlers for those events must be attached again after this
        /// call. It then creates both managers, wires them, applies encryption and the optional
        /// send limit before either starts, starts RPC and then UDP, and begins registration. A
        /// udpSendCountLimit of 0 leaves the UDP manager's own setting.
        /// </summary>
        public void Connect(string addr, int rpcPort, string udpAddr, int udpPort, uint udpSendCountLimit = 0, int heartbeatInterval = 0)
        {
            Disconnect();
            
            _connected = true;
            _rpc = new RpcManager(_uid);
            _udp = new UdpManager(_uid);

            // When the RPC side reports stopping, UDP is stopped with it and dropped, so the UDP
            // forwarders below do nothing from then on.
            _rpc.OnStop += () =>
            {
                if (_udp != null)
                {
                    _udp.Stop();
                    _udp = null;
                }
            };

            // Listeners hear about the lost server first, and Disconnect then tears the session
            // down.
            _rpc.OnDisconnectedFromServer += () =>
            {
                if (OnDisconnectedFromServer != null)
                {
                    OnDisconnectedFromServer();
                }
                Disconnect();
            };

            if (_rpcEncryption)
            {
                _rpc.UseEncryption(_sid, _cipherKey, _cipherNonce, _macKey);
            }

            if (_udpEncryption)
            {
                _udp.UseEncryption(_sid, _cipherKey, _cipherNonce, _macKey);
            }

            // _Setup subscribes to both managers, so it needs both to exist and runs before either
            // is started.
            _Setup();

            if (udpSendCountLimit > 0)
            {
                _udp.SetPacketSendRatioByFrame(udpSendCountLimit);
            }

            _rpc.Start(addr, rpcPort, udpAddr, udpPort, heartbeatInterval);
            _udp.Start(udpAddr, udpPort, addr, rpcPort);

            // Registration retry: the timer fires every 1500 ms. At 1500 ms and 3000 ms retry goes
            // from 0 to 1 and then to 2, and Register is resent each time. At 4500 ms retry is 2,
            // so the timer is disposed and registration completes with an empty address and port
            // 0. An OnRegister reply before then stops the timer through _OnInitUdpRegister.
            _regtimeout = new System.Timers.Timer();
            _regtimeout.Enabled = true;
            _regtimeout.Interval = REG_TIMEOUT;
            int retry = 0;
            _regtimeout.Elapsed += (object a, ElapsedEventArgs b) =>
            {
                if (retry >= MAX_TIMEOUT_RETRY)
                {
                    _regtimeout.Enabled = false;
                    _regtimeout.Dispose();
                    _OnInitUdpRegister(string.Empty, 0);
                }
                else
                {
                    retry += 1;
                    _udp.Register();
                }
            };

            // Subscribed before the first Register is sent, so a quick reply is caught; the
            // handler removes itself after one use.
            _udp.OnRegister += _OnInitUdpRegister;
            _udp.Register();
        }

        /// <summary>
        /// Does nothing unless connected. It clears most public events, but OnDisconnect,
        /// OnDisconnectedFromServer, OnAreaSync and OnAreaPush stay attached. UDP is not stopped
        /// here directly; the OnStop handler set in Connect stops it when the RPC side reports
        /// stopping.
        /// </summary>
        public void Disconnect()
        {
            if (_connected)
            {
                _connected = false;

                OnUdpPing = null;
                OnConnect = null;
                OnArea = null;
                OnCreateRoom = null;
                OnInRoom = null;
                OnJoinRoom = null;
                OnJoinedRoom = null;
                OnLeaveRoom = null;
                OnLeftRoom = null;
                OnMessage = null;
                OnResponse = null;
                OnSync = null;
                OnMassMessage = null;
                OnBroadcast = null;
                OnPush = null;
                OnFallback = null;
                OnOffline = null;
                OnGenericResponseError = null;
                OnException = null;
                OnForcedFallback = null;

                if (_regtimeout != null)
                {
                    _regtimeout.Enabled = false;
                    _regtimeout.Dispose();
                }

                if (_rpc != null)
                {
                    _rpc.Stop();
                    _rpc = null;
                }
            }
        }

        /// <summary>
        /// Unlike the other forwarders it calls _udp without a null check, so it needs a live UDP
        /// manager, which means after Connect and before UDP stops.
        /// </summary>
        public void SetUdpSendRatioByFrame(uint frame)
        {
            _udp.SetPacketSendRatioByFrame(frame);
        }

        /// <summary>
        /// The action goes to the RPC manager; when there is no session it is dropped without
        /// notice.
        /// </summary>
        public void Schedule(Action action)
        {
            if (_rpc != null)
            {
                _rpc.Schedule(action);
            }
        }

        public void PauseHeartbeat()
        {
            if (_rpc != null)
            {
                _rpc.PauseHeartbeat();
            }
        }

        public void ResumeHeartbeat()
        {
            if (_rpc != null)
            {
                _rpc.ResumeHeartbeat();
            }
        }

        /// <summary>
        /// Ticks RPC and then UDP; either may already be null after a stop, so each is checked
        /// separately.
        /// </summary>
        public void Update()
        {
            if (_rpc != null)
            {
                _rpc.Update();
            }

            if (_udp != null)
            {
                _udp.Update();
            }
        }

        public void UdpPing()
        {
            if (_udp != null)
            {
                _udp.Ping();
            }
        }

        public void DisableUdpPing()
        {
            if (_udp != null)
            {
                _udp.DisablePing();
            }
        }

        public void RpcArea(string uid, float x, float y, float z, byte[] metadata)
        {
            if (_rpc != null)
            {
                _rpc.Area(uid, x, y, z, metadata);
            }
        }

        public void UdpArea(string uid, float x, float y, float z, byte[] metadata)
        {
            if (_udp != null)
            {
                _udp.Area(uid, x, y, z, metadata);
            }
        }

        public void CreateRoom(bool exclusive, int maxMembers)
        {
            if (_rpc != null)
            {
                _rpc.CreateRoom(exclusive, maxMembers);
            }
        }

        public void InRoom(string roomId)
        {
            if (_rpc != null)
            {
                _rpc.InRoom(roomId);
            }
        }

        public void JoinRoom(string roomId)
        {
            if (_rpc != null)
            {
                _rpc.JoinRoom(roomId);
            }
        }

        public void LeaveRoom(string roomId)
        {
            if (_rpc != null)
            {
                _rpc.LeaveRoom(roomId);
            }
        }

        public void Message(string roomId, byte[] message)
        {
            if (_rpc != null)
            {
                _rpc.Broadcast(roomId, message);
            }
        }

        /// <summary>
        /// Sends over UDP unless the last ping or a forced fallback marked UDP unavailable; in that
        /// case the data goes through Message over RPC. If UDP is still marked available but _udp
        /// is already null, nothing is sent.
        /// </summary>
        public void Broadcast(string roomId, byte[] data)
        {
            if (!_isUdpAvailable)
            {
                Message(roomId, data);
            }
            else if (_udp != null)
            {
                _udp.Broadcast(roomId, data);
            }
        }

        public void FallbackRoomMembers(string roomId)
        {
            if (_rpc != null)
            {
                _rpc.FallbackRoomMembers(roomId);
            }
        }

        public void RpcSend(short command, byte[] payload)
        {
            if (_rpc != null)
            {
                _rpc.Send(command, payload);
            }
        }

        /// <summary>
        /// Same routing rule as Broadcast, with RpcSend as the fallback.
        /// </summary>
        public void UdpSend(short command, byte[] payload)
        {
            if (!_isUdpAvailable)
            {
                RpcSend(command, payload);
            }
            else if (_udp != null)
            {
                _udp.Send(command, payload);
            }
        }

        /// <summary>
        /// A result of 0 can mean that there is no session as well as a measured value of 0.
        /// </summary>
        public long RpcPingTime
        {
            get
            {
                if (_rpc == null)
                {
                    return 0;
                }

                return _rpc.PingTime;
            }
        }

        public long UdpPingTime
        {
            get
            {
                if (_udp == null)
                {
                    return 0;
                }

                return _udp.PingTime;
            }
        }

        public void ForceFallback()
        {
            if (_udp != null)
            {
                _udp.ForceFallback();
            }
        }

        /// <summary>
        /// One-shot handler for the first ping after registration: it unsubscribes itself and
        /// records the result. The general OnPing handler from _Setup runs as well and raises the
        /// public events.
        /// </summary>
        void _OnInitUdpPing(bool available)
        {
            if (_udp != null)
            {
                _udp.OnPing -= _OnInitUdpPing;
                _isUdpAvailable = available;
            }
        }

        /// <summary>
        /// Turns the managers' raw events into the public ones. RPC responses and syncs are
        /// switched on their command code, and unmatched codes fall through to the generic
        /// OnResponse or OnSync. UDP pushes are switched the same way into OnAreaPush, OnBroadcast
        /// or OnPush. Each public event is checked for null before it is raised.
        /// </summary>
        void _Setup()
        {
            _rpc.OnResponse += (uint status, Library.Proto.ParsedPush parsed) =>
            {
                switch ((Library.COMMAND)parsed.Command)
                {
                    case Library.COMMAND.CONNECT:
                        if (OnConnect != null)
                        {
                            OnConnect(status, parsed.Success);
                        }
                        break;
                    case Library.COMMAND.AREA:
                        if (OnArea != null)
                        {
                            OnArea();
                        }
                        break;
                    case Library.COMMAND.CREATE_ROOM:
                        if (OnCreateRoom != null)
                        {
                            OnCreateRoom(status, parsed.Success, Encoding.UTF8.GetString(parsed.Message));
                        }
                        break;
                    case Library.COMMAND.JOIN_ROOM:
                        if (OnJoinRoom != null)
                        {
                            string newRoomId = null;
                            List<string> members = new List<string>();

                            // On a non-OK status the event still fires, with a null room id and an
                            // empty member list.
                            if (status == Library.Status.OK)
                            {
                                // Response body members -> (RoomId, Member Uid 1 ... N)
                                List<byte[]> list = Library.Proto.ParseArray(parsed.Message);
                                // Last item is exclusive room roomId.
                                newRoomId = Encoding.UTF8.GetString(list[list.Count - 1]);
                                // Example: the items [A, B, R] with _uid A give room R and members
                                // [B]; the caller's own uid is never listed.
                                list.RemoveAt(list.Count - 1);

                                foreach (byte[] byteMemberId in list)
                                {
                                    string memberId = Encoding.UTF8.GetString(byteMemberId);
                                    if (memberId == _uid)
                                    {
                                        continue;
                                    }
                                    members.Add(memberId);
                                }
                            }

                            OnJoinRoom(status, parsed.Success, newRoomId, members);
                        }
                        break;
                    case Library.COMMAND.LEAVE_ROOM:
                        if (OnLeaveRoom != null)
                        {
                            OnLeaveRoom(status, parsed.Success, Encoding.UTF8.GetString(parsed.Message));
                        }
                        break;
                    case Library.COMMAND.IN_ROOM:
                        if (OnInRoom != null)
                        {
                            OnInRoom(status, parsed.Success, Encoding.UTF8.GetString(parsed.Message));
                        }
                        break;
                    // An error response goes to OnGenericResponseError only when that event has a
                    // subscriber; otherwise it reaches OnResponse like any other unmatched
                    // command.
                    default:
                        if (parsed.Error && OnGenericResponseError != null)
                        {
                            OnGenericResponseError(status, Encoding.UTF8.GetString(parsed.Message));
                        }
                        else if (OnResponse != null)
                        {
                            OnResponse(status, parsed.Command, parsed.Success, parsed.Message);
                        }
                        break;
                }
            };

            //Rpc Unreliable Events
            _rpc.OnUdpSwap += (string address, int port) =>
            {
                // Only when SwapAgent returns true is the RPC side given the new address and the
                // registration handshake run again, with the same retry rule as in Connect on the
                // _regtimeout timer.
                var isInit = _udp.SwapAgent(address, port);

                if (isInit)
                {
                    _rpc.SwapUdpAgent(address, port);

                    int retry = 0;
                    _regtimeout.Elapsed += (object a, ElapsedEventArgs b) =>
                    {
                        if (retry >= MAX_TIMEOUT_RETRY)
                        {
                            _regtimeout.Enabled = false;
                            _regtimeout.Dispose();
                            _OnInitUdpRegister(string.Empty, 0);
                        }
                        else
                        {
                            retry += 1;
                            _udp.Register();
                        }
                    };

                    _udp.OnRegister += _OnInitUdpRegister;
                    _udp.Register();
                }
            };

            _rpc.OnMassMessage += (int type, string message) =>
            {
                if (OnMassMessage != null)
                {
                    OnMassMessage(type, message);
                }
            };

            _rpc.OnSync += (Library.Proto.ParsedPush parsed) =>
            {
                switch ((Library.COMMAND)parsed.Command)
                {
                    case Library.COMMAND.AREA:
                        if (OnAreaSync != null)
                        {
                            OnAreaSync(parsed.Message);
                        }
                        break;
                    case Library.COMMAND.JOIN_ROOM:
                        if (OnJoinedRoom != null)
                        {
                            // A join push carries an array whose first item is the uid of the
                            // member who joined.
                            List<byte[]> list = Library.Proto.ParseArray(parsed.Message);
                            string member = Encoding.UTF8.GetString(list[0]);

                            OnJoinedRoom(parsed.RoomId, member);
                        }
                        break;
                    case Library.COMMAND.LEAVE_ROOM:
                        if (OnLeftRoom != null)
                        {
                            OnLeftRoom(parsed.RoomId, Encoding.UTF8.GetString(parsed.Message));
                        }
                        break;
                    case Library.COMMAND.BROADCAST:
                        if (OnMessage != null)
                        {
                            OnMessage(parsed.RoomId, parsed.Message);
                        }
                        break;
                    default:
                        if (OnSync != null)
                        {
                            OnSync(parsed.Command, parsed.RoomId, parsed.Message);
                        }
                        break;
                }
            };

            _rpc.OnForcedFallback += () =>
            {
                // Forced fallback routes sends through RPC and disables UDP pinging before
                // listeners are told.
                _isUdpAvailable = false;
                if (_udp != null)
                {
                    _udp.DisablePing();
                }

                if (OnForcedFallback != null)
                {
                    OnForcedFallback();
                }
            };

            _rpc.OnOffline += () =>
            {
                if (OnOffline != null)
                {
                    OnOffline();
                }
            };

            // Every RPC error is reported through OnException with protocol "RPC". A non-zero code
            // also raises OnDisconnectedFromServer, but unlike the manager's own disconnect event
            // this path does not call Disconnect.
            _rpc.OnError += (string message, int code) =>
            {
                if (OnException != null)
                {
                    OnException("RPC", message, code);
                }

                if (code != 0 && OnDisconnectedFromServer != null)
                {
                    OnDisconnectedFromServer();
                }
            };

            //Udp Unreliable Events
            _udp.OnStop += () =>
            {
                // OnDisconnect fires at most once for a given set of subscribers, because it is
                // cleared right after it is raised.
                if (OnDisconnect != null)
                {
                    OnDisconnect();
                    OnDisconnect = null;
                }
            };

            // Every ping result updates the availability flag. A failed ping also raises
            // OnFallback, and later Broadcast and UdpSend calls go over RPC until a ping succeeds
            // again.
            _udp.OnPing += (bool available) =>
            {
                _isUdpAvailable = available;

                if (OnUdpPing != null)
                {
                    OnUdpPing(available);
                }

                if (!available && OnFallback != null)
                {
                    OnFallback();
                }
            };

            // UDP pushes arrive with their command and room id beside the parsed body; only the
            // body is passed on.
            _udp.OnSync += (uint command, string roomId, Library.Proto.ParsedPush parsed) =>
            {
                switch ((Library.COMMAND)command)
                {
                    case Library.COMMAND.AREA:
                        if (OnAreaPush != null)
                        {
                            OnAreaPush(parsed.Message);
                        }
                        break;
                    case Library.COMMAND.BROADCAST:
                        if (OnBroadcast != null)
                        {
                            OnBroadcast(roomId, parsed.Message);
                        }
                        break;
                    default:
                        if (OnPush != null)
                        {
                            OnPush(command, roomId, parsed.Message);
                        }
                        break;
                }
            };

            // UDP errors are only reported; unlike RPC errors they never raise
            // OnDisconnectedFromServer.
            _udp.OnError += (string message, int code) =>
            {
                if (OnException != null)
                {
                    OnException("UDP", message, code);
                }
            };
        }

        /// <summary>
        /// Completes registration. It is called with the real local UDP endpoint from OnRegister,
        /// or with an empty address and port 0 when the retries run out. It stops the timer, sends
        /// the endpoint to the RPC side, starts the one-shot availability ping and unsubscribes
        /// itself, so a reply that arrives after a timeout is not handled a second time.
        /// </summary>
        private void _OnInitUdpRegister(string udpLocalIp, int udpLocalPort)
        {
            if (_regtimeout != null)
            {
                _regtimeout.Enabled = false;
                _regtimeout.Dispose();
            }

            _rpc.Register(udpLocalIp, udpLocalPort);

            _udp.OnPing += _OnInitUdpPing;
            _udp.Ping();

            _udp.OnRegister -= _OnInitUdpRegister;
        }
    }
}
