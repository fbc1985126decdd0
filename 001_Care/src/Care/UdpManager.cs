using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Care
{
    public class UdpManager
    {
        // Custom Command
        public const short PING_ID = 1024;

        // P31 Command
        public const short REG_CMD = 10;
        public const short AREA_CMD = 40;
        public const short BROADCAST_CMD = 100;

        // polling
        public const int THREAD_SLEEP_TIME = 10;

        // mechanism
        const long PING_TIMEOUT = 1000;    //  1 sec
        const int PING_FAILED_LIMIT = 4;   // total 4sec

        #region Private Member
        string _uid {get;set;}
        Library.Crypto _crypto {get;set;}

        UdpClient _client {get;set;}

        string _address { get; set; }
        int _port { get; set; }

        Thread _networkThread { get; set; }

        string _rpcAddress = string.Empty;
        int _rpcPort = 0;

        long _sendThreshold = 0;
        long _pingCounter = 0;
        long _pingTime = 0;
        bool _disconnect = false;
        bool _started = false;

        string _remoteIp;
        int _remotePort;

        struct RcvState
        {
            public IPEndPoint endpoint;

            public RcvState(ref IPEndPoint _endpoint)
            {
                this.endpoint = _endpoint;
            }
        }

        RcvState _rcvState;
        #endregion

        #region Public Methods
        public UdpManager(string uid)
        {
            _uid = uid;
            this._CalcSendThreshold ();
        }

        public delegate void ErrorHandler(string msg, int code);
        public delegate void PingHandler(bool available);
        public delegate void RegHandler(string udpLocalIp, int udpLocalPort);
        public delegate void ResponseRecvHandler(Library.Proto.ParsedPush parsed, uint command, bool success, uint status);
        public delegate void SyncRecvHandler(uint command, string roomId, Library.Proto.ParsedPush parsed);
        public delegate void StopHandler();

        public event RegHandler OnRegister;
        public event PingHandler OnPing;
        public event ErrorHandler OnError;
        public event ResponseRecvHandler OnResponse;
        public event SyncRecvHandler OnSync;
        public event StopHandler OnStop;
        int _pingFailedCount = 0;

        public long PingTime { get; private set; }

        public void UseEncryption(string sid, string cipherKey, string cipherNonce, string macKey)
        {
            this._crypto = new Library.Crypto(new Guid(sid), 
                Convert.FromBase64String(cipherKey), 
                Convert.FromBase64String(cipherNonce),
                Convert.FromBase64String(macKey));
        }

        uint _frames = 12u; // 1 = 1/60 sec

        public void SetPacketSendRatioByFrame(uint sendCountLimit) {
            this._frames = sendCountLimit;
            this._CalcSendThreshold();
        }

        int _pingIntervalInMillisec = 3000;
        long _currentTicks = DateTime.Now.Ticks;

        public void Start(string address, int port, string rpcAddress, int rpcPort)
        {
            bool stopped = this.Stop();
            if (stopped) {
#if UNITY_EDITOR
                UnityEngine.Debug.LogWarning("UDP was started twice");
#endif
            }

            if (!_started)
            {
                _disconnect = false;
                _eventManager.Start();

                _address = address;
                _port = port;
                _rpcAddress = rpcAddress;
                _rpcPort = rpcPort;
                _pingFailedCount = 0;

                try
                {
                    this._started = true;

                    IPAddress ip;
                    if (!IPAddress.TryParse(_address, out ip))
                    {
                        ip = Dns.GetHostEntry(_address).AddressList[0];
                    }

                    _client = new UdpClient(ip.AddressFamily);
                    _remoteIp = ip.ToString();
                    _remotePort = _port;

                    this._SetupNetworkThread();
                }
                catch (SocketException se)
                {
                    this._CallOnSockError(se);
                }
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Udp] Start not stopped yet");
#endif
            }
        }

        /// <summary>
        /// return True when Started, return False when trying to Stop but not started.
        /// </summary>
        public bool Stop()
        {
            if (this._started)
            {
                this._started = false;

                OnRegister = null;
                OnPing = null;
                OnResponse = null;
                OnSync = null;
                OnError = null;

                if (_client != null)
                {
                    _client.Close();
                }

                if (_eventManager != null)
                {
                    _eventManager.Stop();
                }

                if (_networkThread != null)
                {
                    _networkThread.Join();
                    _networkThread = null;
                }

                if (OnStop != null)
                {
                    OnStop ();
                }
                OnStop = null;
                return true;
            } else {
#if UNITY_EDITOR
                UnityEngine.Debug.LogError("[Udp] Stop not started manager");
#endif
            }
            return false;
        }

        public bool SwapAgent(string address, int port)
        {
            // 이미 같은 Agent를 사용중이라면
            if (_address == address && 
                _port == port)
            {
                return false;
            }

            this._address = address;
            this._port = port;

            IPAddress ip;
            if (!IPAddress.TryParse(_address, out ip))
            {
                ip = Dns.GetHostEntry(_address).AddressList[0];
            }

            _remoteIp = ip.ToString();
            _remotePort = _port;

            return true;
        }

        public void Update()
        {
            if (_started) 
            {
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

        bool _enablePing = true;

        public void DisablePing() {
            this._enablePing = false;
        }

        public void Ping()
        {
#if UNITY_EDITOR
            if (OnPing == null) {
                UnityEngine.Debug.LogWarning("[Udp] no ping event handler set.");
            }
#endif

            this._pingTime = System.DateTime.Now.Ticks;
            this.Send(UdpManager.PING_ID, _pingPacket);
        }

        public void Register()
        {
            var packet = Library.Proto.PackRegister (this._uid, 
                                                     this._rpcAddress, 
                                                     this._rpcPort, 
                                                     string.Empty,
                                                     0);
            this.Send(UdpManager.REG_CMD, packet);
        }

        public void Area(string uid, float x, float y, float z, byte[] metadata)
        {
            var packet = Library.Proto.PackArea(uid, x, y, z, metadata);
            this.Send(UdpManager.AREA_CMD, packet);
        }

        public void Broadcast(string roomId, byte[] data)
        {
            var packet = Library.Proto.PackUidAndRoomId (this._uid, roomId, data);
            this.Send (UdpManager.BROADCAST_CMD, packet);
        }

        List<Library.Packet.BatchCommand> _batchCommands = new List<Library.Packet.BatchCommand>();
        byte[] _pingPacket = new byte[]{};

        public void Send(short command, byte[] payload)
        {
            if (_started && _client != null)
            {
                lock (_batchCommands) 
                {
                    _batchCommands.Add (new Library.Packet.BatchCommand (command, 0, Library.Proto.AddId(this._uid, payload)));
                }
            }
        }

        byte[] _2bytes = new byte[2];

        // Private Methods
        Library.EventManager _eventManager = new Library.EventManager("UDP");

        void _CalcSendThreshold() {
            long thresholdBetweenFrame = 16;
            _sendThreshold = this._frames * thresholdBetweenFrame;
        }

        void _SendBatch()
        {
            byte[] batchBytes = null;

            lock (_batchCommands) 
            {
                if (this._batchCommands.Count > 0) 
                {
                    batchBytes = Library.Packet.CreateBatch (this._batchCommands, this._crypto);
                    this._batchCommands.Clear();
                }
            }

            if (_client != null && batchBytes != null) 
            {
                _client.Send (batchBytes, batchBytes.Length, _remoteIp, _remotePort);
            }
        }

        void _SetupNetworkThread()
        {
            if (_networkThread != null)
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogWarning("[Udp] Network thread already exists.");
#endif
                return;
            }

            _networkThread = new Thread(_NetworkThread);
            _networkThread.Start();
        }

        void _NetworkThread()
        {
            var endPoint = new IPEndPoint(IPAddress.Any, 0);
            _rcvState = new RcvState(ref endPoint);

            try
            {
                while (this._started)
                {
                    this._HandleRecvData();
                    this._HandleSendPacket();
                    this._HandleTimeoutPing();

                    Thread.Sleep(UdpManager.THREAD_SLEEP_TIME);
                }
            }
            catch (SocketException se)
            {
                this._CallOnSockError(se);
            }
            catch (Exception e)
            {
                this._CallOnError(e);
            }

            _disconnect = true;
        }

        void _HandleSendPacket() 
        {
            long elaped = (DateTime.Now.Ticks - this._currentTicks) / TimeSpan.TicksPerMillisecond;

            // check send threshold
            if (elaped < this._sendThreshold) {
                return;
            }

            if (this._enablePing) {
                // this is your ping tick check
                if (this._pingCounter >= this._pingIntervalInMillisec) {
                    this._pingCounter = 0;
                    this.Ping ();
                }
                this._pingCounter += elaped;
            }

            this._currentTicks = DateTime.Now.Ticks;

            this._SendBatch ();
        }

        void _HandleTimeoutPing() {
            if (!this._enablePing) {
                return;
            }

            if (OnPing != null && this._pingTime > 0)
            {
                long diff = (DateTime.Now.Ticks - this._pingTime) / TimeSpan.TicksPerMillisecond;
                if (diff >= UdpManager.PING_TIMEOUT)
                {
                    this._pingTime = 0;
                    if (++this._pingFailedCount >= UdpManager.PING_FAILED_LIMIT) {
#if UNITY_EDITOR
                        UnityEngine.Debug.Log ("All ping failed");
#endif
                        OnPing (false);
                    }
                }
            }
        }

        void _HandleRecvData()
        {
            if (this._client.Available > 0) 
            {
                this._client.BeginReceive(new AsyncCallback(_RcvCallback), _rcvState);
            }
        }

        void _RcvCallback(IAsyncResult asyncRes)
        {
            bool isReply = false;
            uint rpcStatus = 0;

            RcvState state = (RcvState)(asyncRes.AsyncState);
            IPEndPoint endpoint = state.endpoint;
						
            Library.ParsedPacketData parsedData;
            try
            {
                byte[] packet = _client.EndReceive(asyncRes, ref endpoint);

                if (this._crypto != null) {
                    parsedData = Library.Packet.Parse (this._crypto.Decrypt(packet));
                } else {
                    parsedData = Library.Packet.Parse (packet);
                }
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (Exception)
            {
                #if UNITY_EDITOR
                UnityEngine.Debug.LogWarning("Invalid packet recv from UDP agent");
                #endif
                return;
            }

            if (parsedData.IsPing) 
            {
                this.PingTime = (DateTime.Now.Ticks - this._pingTime) / TimeSpan.TicksPerMillisecond;
#if UNITY_EDITOR
                UnityEngine.Debug.Log("Ping reply: " + this.PingTime + "ms");
#endif
                this._pingTime = 0;
                this._pingFailedCount = 0;
                if (OnPing != null && this._enablePing) {
                    OnPing(true);
                }

                return;
            }

            if (parsedData.IsFallbackNotification) 
            {
                this._enablePing = false;
                if (OnPing != null) {
                    OnPing (false);
                }
                return;
            }

            if (parsedData.Invalid) 
            {
                #if UNITY_EDITOR
                UnityEngine.Debug.LogWarning("Invalid packet recv from UDP agent");
                #endif
                return;
            }

            bool reply = parsedData.IsReply;
            if (reply) 
            {
                isReply = true;
                rpcStatus = parsedData.Status;
            }

            Library.Proto.ParsedPush parsed = Library.Proto.ParseServerPush (rpcStatus, parsedData.Payload);

            if (parsed.Command == (uint)RpcManager.REG_CMD)
            {
                if (parsed.Message == null || parsed.Message.Length < 2)
                {
                    #if UNITY_EDITOR
                    UnityEngine.Debug.LogWarning("Invalid reg packet recv from UDP agent");
                    #endif
                    return;
                }

                // UDP_LOCAL_IP(16byte) + UDP_LOCAL_PORT(2byte)
                Buffer.BlockCopy(parsed.Message, 0, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                int udpLocalPort = BitConverter.ToUInt16(_2bytes, 0);

                byte[] udpLocalIpBuffer = new byte[parsed.Message.Length - 2];
                Buffer.BlockCopy(parsed.Message, 2, udpLocalIpBuffer, 0, udpLocalIpBuffer.Length);
                string udpLocalIp = Encoding.UTF8.GetString(udpLocalIpBuffer);

                this._eventManager.Schedule(()=>{
                    if (OnRegister != null)
                    {
                        OnRegister(udpLocalIp, udpLocalPort);
                    }
                    else
                    {
                        #if UNITY_EDITOR
                        UnityEngine.Debug.LogError("Not handler for reg");
                        #endif
                    }
                });
                return;
            }

            this._HandleRecvDataEvent(isReply, rpcStatus, parsed);

        }

        void _HandleRecvDataEvent(bool response, uint status, Library.Proto.ParsedPush parsed)
        {
            this._eventManager.Schedule(()=>{
                if (response)
                {
                    if (OnResponse != null)
                    {
                        OnResponse(parsed, parsed.Command, parsed.Success, status);
                    }
                    else
                    {
                        #if UNITY_EDITOR
                        UnityEngine.Debug.LogError("Not handler for reponse");
                        #endif
                    }
                }
                else
                {
                    if (OnSync != null)
                    {
                        OnSync(parsed.Command, parsed.RoomId, parsed);
                    }
                    else
                    {
                        #if UNITY_EDITOR
                        UnityEngine.Debug.LogError("Not handler for sync");
                        #endif
                    }
                }
            });
        }

        void _CallOnSockError(SocketException exc)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogWarning("UDP Error:" + exc.Message + "/" + exc.StackTrace);
#endif
            if (OnError != null)
            {
                string errTrace = string.Format ("[UDP] message {0} trace: {1}", exc.Message, exc.StackTrace);
                OnError(errTrace, exc.ErrorCode);
            }
        }

        void _CallOnError(Exception exc)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogWarning("UDP Error:" + exc.Message + "/" + exc.StackTrace);
#endif
            if (OnError != null)
            {
                string errTrace = string.Format ("[UDP] message: {0} trace: {1}", exc.Message, exc.StackTrace);
                OnError(errTrace, 0);
            }
        }

        public void ForceFallback() {
            #if UNITY_EDITOR 
            UnityEngine.Debug.Log("Fallback is forced.");
            #endif

            PingHandler onPing = this.OnPing;
            if (onPing == null) {
                #if UNITY_EDITOR 
                UnityEngine.Debug.LogError("OnPing handler must not null when fallback is forced.");
                #endif
                return;
            }

            onPing (false);
        }
        #endregion
    }
}
