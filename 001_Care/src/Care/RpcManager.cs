using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;   // UTF-8 ascii
using System.Threading;

namespace Care
{
    public class RpcManager
    {
        #region Public Member
        // Custom Command
        public const short HEARTBEAT_CMD = 911;

        // P31 Command
        public const short REG_CMD = 10;
        public const short AREA_CMD = 40;
        public const short CREATE_ROOM_CMD = 20;
        public const short JOIN_ROOM_CMD = 21;
        public const short IN_ROOM_CMD = 22;
        public const short LEAVE_ROOM_CMD = 29;
        public const short BROADCAST_CMD = 100;

        // Fallback command
        public const short FALLBACK_ROOM_MEMBERS_CMD = 8010;

        // polling
        public const int THREAD_SLEEP_TIME = 20;
        #endregion

        // Event Handler
        public delegate void ErrorHandler(string msg, int code);
        public delegate void ResponseHandler(uint status, Library.Proto.ParsedPush parsed);
        public delegate void SyncHandler(Library.Proto.ParsedPush parsed);
        public delegate void UdpSwapHandler(string address, int port);
        public delegate void MassMessageHandler(int type, string message);
        public delegate void StopHandler();
        public delegate void OfflineHandler();
        public delegate void DisconnectedFromServerHandler();
        public delegate void ForcedFallbackHandler();

        public event ErrorHandler OnError;
        public event ResponseHandler OnResponse;
        public event SyncHandler OnSync;
        public event UdpSwapHandler OnUdpSwap;
        public event MassMessageHandler OnMassMessage;
        public event StopHandler OnStop;
        public event OfflineHandler OnOffline;
        public event DisconnectedFromServerHandler OnDisconnectedFromServer;
        public event ForcedFallbackHandler OnForcedFallback;
        public long PingTime { get; private set; }

        #region Private Member
        bool _started = false;
        bool _registered = false;

        byte[] _rcvHeader = new byte[Library.Packet.HEADER_SIZE];
        byte[] _emptyPacket = new byte[] {};
        string _udpAddress = string.Empty;
        int _udpPort = 0;
        bool _disconnect = false;

        int _heartbeatIntervalCounter = 0;
        bool _heartbeatPaused;
        int _currentHeartbeatTime = 0;

        int _heartbeatInterval = 5000;
        int _heartbeatTimeout = 15;

        System.Timers.Timer _heartbeat;
        byte[] _heartbeatPacket = null;
        string _uid;
        long _pingTime;

        TcpClient _client;
        NetworkStream _stream;

        List<Library.Packet.BatchCommand> _batchCommands = new List<Library.Packet.BatchCommand>();
        Queue<Action> _sendQueue = new Queue<Action>();
        Thread _networkThread;
        Library.EventManager _eventManager = new Library.EventManager("RPC");

        Library.Crypto _crypto;
        IPEndPoint _localEndPoint;

        const int TIMER_INTERVAL = 100; // 100 ms
        const int BATCH_COUNT_LIMIT = 10;
        #endregion

        #region Public Methods
        public RpcManager(string uid)
        {
            this._uid = uid;
        }

        public void UseEncryption(string sid, string cipherKey, string cipherNonce, string macKey)
        {
            this._crypto = new Library.Crypto(new Guid(sid), 
                                        Convert.FromBase64String(cipherKey), 
                                        Convert.FromBase64String(cipherNonce),
                                        Convert.FromBase64String(macKey));
        }

        public void Start(string host, int port, string udpAddr, int udpPort,
                          int hbInterval = 0, int hbTimeout = 0)
        {
            if (_started)
            {
                Stop ();
            }

            if (hbInterval > 0) {
                _heartbeatInterval = hbInterval;
                _heartbeatTimeout = _heartbeatInterval / 1000 * 3;
            }

            if (hbTimeout > 0) {
                _heartbeatTimeout = hbTimeout;
            }

            try
            {
                this._started = true;
                this._disconnect = false;
                this._currentHeartbeatTime = 0;
                this._heartbeatIntervalCounter = 0;

                this._udpAddress = udpAddr;
                this._udpPort = udpPort;

                this._client = new TcpClient(host, port);
                this._stream = this._client.GetStream();

                this._eventManager.Start();
                this._StartTimer();

                this._networkThread = new Thread(this._NetworkThread);
                this._networkThread.Start();

                this._localEndPoint = (IPEndPoint)this._client.Client.LocalEndPoint;
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(se.Message, se.ErrorCode);
            }
        }

        public void Stop()
        {
            if (this._started) {
                this._started = false;
                
                this.OnError = null;
                this.OnResponse = null;
                this.OnUdpSwap = null;
                this.OnMassMessage = null;
                this.OnSync = null;
                this.OnForcedFallback = null;
                this.OnOffline = null;
                this.StopTimer ();

                if (this._client != null) {
                    this._client.Close ();
                }

                if (this._eventManager != null) {
                    this._eventManager.Stop ();
                }

                if (this._sendQueue != null) {
                    this._sendQueue.Clear ();
                }

                if (this._networkThread != null) {
                    this._networkThread.Join ();
                    this._networkThread = null;
                }

                if (OnStop != null) {
                    OnStop ();
                }

                this.OnStop = null;

            } else {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] Stop not started manager");
#endif
            }
        }

        public void SwapUdpAgent(string udpAddr, int udpPort)
        {
            this._udpAddress = udpAddr;
            this._udpPort = udpPort;

            this._heartbeatPacket = Library.Proto.PackRegister (this._uid, 
                                                                this._udpAddress, 
                                                                this._udpPort, 
                                                                string.Empty, 
                                                                0);
        }

        public void Schedule(Action action)
        {
            this._eventManager.Schedule (() => {
                action ();
            });
        }

        public void PauseHeartbeat() {
            this._heartbeatPaused = true;
        }

        public void ResumeHeartbeat() {
            this._heartbeatPaused = false;
        }

        public void Update()
        {
            if (_started) {
                if (_disconnect)
                {
                    this.Stop();
                }
                else
                {
                    if (_eventManager != null)
                        _eventManager.Dispatch();
                }
            }
        }

        public void Register(string udpLocalIp = "", int udpLocalPort = 0)
        {
            if (_started)
            {
                this._registered = true;

                var packet = Library.Proto.PackRegister (this._uid, 
                                                         this._udpAddress, 
                                                         this._udpPort, 
                                                         udpLocalIp, 
                                                         udpLocalPort);
                this.Send(RpcManager.BATCH_COUNT_LIMIT, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] Register not started manager");
#endif
            }
        }

        public void Area(string uid, float x, float y, float z, byte[] metadata)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackArea(uid, x, y, z, metadata);
                this.Send(RpcManager.AREA_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] Area failed. Register first.");
#endif
            }
        }

        public void CreateRoom(bool exclusive, int maxMembers)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackCreateRoom (this._uid, exclusive, maxMembers);
                this.Send (RpcManager.CREATE_ROOM_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] CreateRoom failed. Register first.");
#endif
            }
        }

        public void JoinRoom(string roomId)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackUidAndRoomId(this._uid, roomId);
                this.Send (RpcManager.JOIN_ROOM_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] JoinRoom failed. Register first.");
#endif
            }
        }

        public void LeaveRoom(string roomId)
        {
            if (_registered)
            {
                byte[] packet = Library.Proto.PackUidAndRoomId(this._uid, roomId);
                this.Send (RpcManager.LEAVE_ROOM_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] LeaveRoom failed. Register first.");
#endif
            }
        }
        public void InRoom(string roomId)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackUidAndRoomId(this._uid, roomId);
                this.Send (RpcManager.IN_ROOM_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] InRoom failed. Register first.");
#endif
            }
        }
        public void Broadcast(string roomId, byte[] message)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackUidAndRoomId(this._uid, roomId, message);
                this.Send (RpcManager.BROADCAST_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Rpc] Broadcast failed. Register first.");
#endif
            }
        }

        public void FallbackRoomMembers(string roomId)
        {
            if (_registered)
            {
                var packet = Library.Proto.PackUidAndRoomId (this._uid, roomId);
                this.Send (RpcManager.FALLBACK_ROOM_MEMBERS_CMD, packet);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[RpcManager] FallbackRoomMembers failed. Register first.");
#endif
            }
        }

        public void Send(short command, byte[] packet)
        {
            if (_started) 
            {
                lock (_sendQueue) 
                {
                    _sendQueue.Enqueue (() => {
                        this._HandleBatchSend(command, packet);
                    });
                }
            }
        }

        public void FlushBatch()
        {
            if (_started)
            {
                lock (_sendQueue) 
                {
                    _sendQueue.Enqueue(()=>{
                        this._SendBatch();
                    });
                }
            }
        }
        #endregion

        #region Private Methods
        void _HandleBatchSend(short command, byte[] packet) {

            var batchCmd = new Library.Packet.BatchCommand (command, 0, packet);
            this._batchCommands.Add (batchCmd);

            if (this._batchCommands.Count >= RpcManager.BATCH_COUNT_LIMIT) {
                this.FlushBatch ();
            }
        }

        void _SendBatch () 
        {
            if (this._batchCommands.Count > 0) 
            {
                var batchBytes = Library.Packet.CreateBatch (this._batchCommands, this._crypto);
                this._batchCommands.Clear();
                this._stream.Write(batchBytes, 0, batchBytes.Length);
            }
        }

        void _StartTimer() {
            this._heartbeatPacket = Library.Proto.PackRegister (this._uid, 
                                                                this._udpAddress, 
                                                                this._udpPort, 
                                                                string.Empty,
                                                                0);
            this.StopTimer();
            this._heartbeat = new System.Timers.Timer();
            this._heartbeat.Enabled = true;
            this._heartbeat.Interval = TIMER_INTERVAL;
            this._heartbeat.Elapsed += delegate(System.Object sender, System.Timers.ElapsedEventArgs args) {
                this._HandleHeartbeat(ref _heartbeatPacket);
                this.FlushBatch ();
            };
        }

        void StopTimer() {
            if (this._heartbeat != null) {
                this._heartbeat.Dispose();
                this._heartbeat = null;
            }
        }

        void _HandleHeartbeat(ref byte[] heartbeatPacket) {
            
            this._heartbeatIntervalCounter += TIMER_INTERVAL;
            if (this._heartbeatIntervalCounter >= _heartbeatInterval) {
                this._heartbeatIntervalCounter = 0;

                int timestamp = Library.Util.GetTimestamp ();
                int timeout = timestamp - this._currentHeartbeatTime;

                if (this._currentHeartbeatTime > 0 && 
                    timeout > this._heartbeatTimeout) {
                    this._eventManager.Schedule (() => {
#if UNITY_EDITOR
                        UnityEngine.Debug.LogError("[Rpc] Heartbeat timed out and the connection is lost");
#endif
                        this.Stop ();
                    });
                } else {
                    if (!this._heartbeatPaused) {
                        this._pingTime = DateTime.Now.Ticks;
                        this.Send (RpcManager.HEARTBEAT_CMD, heartbeatPacket);
                    }
                }
            }
        }

        void _NetworkThread()
        {
            byte[] header = new byte[Library.Packet.HEADER_SIZE];
            int payloadSize = 0;

            try
            {
                while(this._client.Connected && _started)
                {
                    for (int i = 0; i < 50 && this._client.Connected && _started; i++) 
                    {
                        if (!this._HandleRecvPacket (ref header, ref payloadSize)) {
                            break;
                        }
                    }

                    this._HandleSendPacket();

                    Thread.Sleep(RpcManager.THREAD_SLEEP_TIME);
                }
            }
            catch (SocketException se)
            {
                this._eventManager.Schedule(()=>{
#if UNITY_EDITOR
                    UnityEngine.Debug.LogWarning("[Rpc] Network Error:" + se.Message + ", " + se.StackTrace);
#endif
                    if (OnError != null)
                    {
                        OnError(se.Message, se.ErrorCode);
                    }
                });
            }
            catch (Exception e)
            {
                this._eventManager.Schedule(()=>{
#if UNITY_EDITOR
                    UnityEngine.Debug.LogWarning("[Rpc] Network Error:" + e.Message + ", " + e.StackTrace);
#endif
                    if (OnError != null)
                    {
                        OnError(e.Message, 0);
                    }
                });
            }

            this._eventManager.Schedule (()=>{
                this._disconnect = true;
                this.Stop();
            });
        }

        void _HandleSendPacket() 
        {
            int queueCount = 0;

            lock (this._sendQueue) 
            {
                queueCount = this._sendQueue.Count;
            }

            for (int i = 0; i < queueCount; i++) 
            {
                Action nextAction = null;

                lock (this._sendQueue) 
                {
                    if (this._sendQueue.Count > 0) {
                        nextAction = this._sendQueue.Dequeue ();
                    }
                }

                if (nextAction != null) 
                {
                    nextAction ();
                }
            }
        }

        bool _HandleRecvPacket(ref byte[] header, ref int payloadSize) {

            if (this._client.Connected && this._client.Available > 0) 
            {
                if (payloadSize == 0) {

                    header = this._ReadHeader ();
                    if (header.Length == 0) {
                        return false;
                    }
                    payloadSize = Library.Packet.GetPayloadSizeFromHeader(header);

                } else {

                    byte[] packet = this._ReadPacket (header, payloadSize);
                    if (packet.Length == 0) {
                        return false;
                    }

                    bool valid = this._HandlePacket (packet);
                    if (!valid) {
                        return false;
                    }

                    Array.Clear (header, 0, header.Length);
                    payloadSize = 0;
                }

                return true;
            }

            return false;
        }

        byte[] _ReadHeader() {
            if (this._client.Available < Library.Packet.HEADER_SIZE) {
                return this._emptyPacket;
            }

            if (this._stream.Read (this._rcvHeader, 0, Library.Packet.HEADER_SIZE) != Library.Packet.HEADER_SIZE) {
                this._client.Close ();
                return this._emptyPacket;
            }

            return this._rcvHeader;
        }

        byte[] _ReadPacket(byte[] header, int payloadSize) {
            int packetSize = Library.Packet.SEQ_SIZE + payloadSize;
            if (this._client.Available < packetSize) {
                return this._emptyPacket;
            }

            var buf = new byte[packetSize];

            if (this._stream.Read (buf, 0, packetSize) != packetSize) {
                this._client.Close();
                return this._emptyPacket;
            }

            byte[] packet = new byte[header.Length + packetSize];
            Buffer.BlockCopy (header, 0, packet, 0, header.Length);
            Buffer.BlockCopy (buf, 0, packet, header.Length, packetSize);
            return packet;
        }

        bool _HandlePacket(byte[] packet)
        {
            Library.ParsedPacketData parsedData;	

            if (_crypto != null) {
                parsedData = Library.Packet.Parse (packet);
                parsedData.Payload = this._crypto.Decrypt(parsedData.Payload);
            } else {
                parsedData = Library.Packet.Parse (packet);
            }

            if (parsedData.Invalid) 
            {
                _client.Close();
                return false;
            }

            if (parsedData.IsReply) {
                this._HandleRecvData (true, parsedData.Status, parsedData.Payload);
            } else {
                this._HandleRecvData (false, 0, parsedData.Payload);
            }

            return true;
        }

        void _HandleRecvData(bool reply, uint status, byte[] payload)
        {
            Library.Proto.ParsedPush parsed = Library.Proto.ParseServerPush (status, payload);

            if (parsed.Disconnected) {
                #if UNITY_EDITOR
                UnityEngine.Debug.LogWarning("Disconnected by server");
                #endif
                this._eventManager.Schedule(()=>{
                    if (OnDisconnectedFromServer != null) {
                        OnDisconnectedFromServer ();
                    }
                });
                return;
            }

            if (parsed.Heartbeat) {
                this.PingTime = (DateTime.Now.Ticks - this._pingTime) / TimeSpan.TicksPerMillisecond;

                #if UNITY_EDITOR
                UnityEngine.Debug.Log("Heartbeat reply: " + this.PingTime + "ms");
                #endif

                int timestamp = Library.Util.GetTimestamp ();
                this._currentHeartbeatTime = timestamp;
                if (!parsed.Online) {
                    this._eventManager.Schedule(()=>{
                        if (this.OnOffline != null) {
                            this.OnOffline ();
                        }
                    });
                }

                return;
            }

            this._eventManager.Schedule(()=>{
                if (reply)
                {
                    if (status == Library.Status.OK) {
                        #if UNITY_EDITOR
                        UnityEngine.Debug.LogWarning("UDP agent is now unavailable: " + REG_CMD);
                        #endif
                    }
                    if (OnResponse != null)
                    {
                        OnResponse(status, parsed);
                    }
                }
                else
                {
                    // check if this is udp swap notifying packet
                    Library.Proto.UdpAgent udpAgent = Library.Proto.ParseUdpSwap(parsed.Message);
                    if (udpAgent != null) {
                        if (OnUdpSwap != null) {
                            OnUdpSwap(udpAgent.Address, udpAgent.Port);
                        }
                    }
                    // check if this is fallback packet
                    else if (Library.Proto.IsFallbackPacket(parsed.Message)) {
                        // nothing to parse. call event handler right away.
                        if (this.OnForcedFallback != null) {
                            this.OnForcedFallback();
                        }
                    }
                    // check if this is mass message
                    else if (Library.Proto.IsMassMessage(parsed.Message)) {
                        Library.Proto.ParsedMassMessage parsedMessage = Library.Proto.ParseMassMessage(parsed.Message);

                        if (this.OnMassMessage != null) {
                            this.OnMassMessage(parsedMessage.Type, parsedMessage.Message);
                        }
                    }
                    else
                    {
                        #if UNITY_EDITOR
                        string syncMessage = parsed.Message == null 
                            ? "(null)" : System.Text.Encoding.UTF8.GetString(parsed.Message);
                        UnityEngine.Debug.LogWarning("[Rpc] Unhandled sync message:" + syncMessage);
                        #endif
                        if (OnSync != null)
                        {
                            OnSync(parsed);
                        }
                    }
                }
            });
        }
        #endregion
    }
}
