/*
 * Keeps direct UDP links to a set of peers over one shared socket. In Start, P2PManager binds the
 * socket to a free port, works out the local address to publish, and runs a thread that drains
 * incoming datagrams and then sends queued ones, over and over. Each Buddy holds one peer's
 * resolved endpoint and its own send queue. On receive, the buddies peek at each waiting datagram,
 * and only the one whose endpoint matches reads it and raises its event, which P2PManager relays
 * as OnReceive. AddBuddy, RemoveBuddy and the network thread's passes all lock _buddies.
 */
using System;
using System.Timers;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

using Care;

namespace Care
{
    public class P2PManager
    {
        public delegate void ReceiveHandler(string uid, byte[] packet);
        public delegate void ErrorHandler(string uid, string msg, int code);
        /// <summary>
        /// MyErrorHandler reports errors of the manager's own socket and thread; ErrorHandler
        /// reports one buddy's errors together with its uid.
        /// </summary>
        public delegate void MyErrorHandler(string msg, int code);
        public event ReceiveHandler OnReceive;
        public event MyErrorHandler OnMyError;
        public event ErrorHandler OnError;
        /// <summary>
        /// Code passed to OnMyError for exceptions that are not a SocketException.
        /// </summary>
        public const int FATAL_ERR_CODE = 0;
        public const int THREAD_SLEEP_TIME = 10;
        private bool _started = false;
        /// <summary>
        /// Reset for each datagram and set by _HandleOnBuddyReceive; _HandleReceiveData reads it to
        /// stop offering a datagram once a buddy has taken it. It is only used on the network
        /// thread.
        /// </summary>
        private bool _delivered;
        private List<Buddy> _buddies = new List<Buddy>();
        private UdpClient _client { get; set; }
        private string _uid { get; set; }
        private Thread _networkThread { get; set; }
        public string LocalAddress { get; set; }
        public int LocalPort { get; set; }

        public P2PManager(string uid)
        {
            _uid = uid;
        }

        /// <summary>
        /// Ignored before Start, because buddies share the manager's socket. The handlers are
        /// attached before Connect, so a failed name lookup during Connect reaches OnError.
        /// </summary>
        public void AddBuddy(string uid, string address, int port)
        {
            if (!_started)
            {
                return;
            }
            var buddy = new Buddy(_client);
            buddy.OnError += _HandleOnBuddyError;
            buddy.OnReceive += _HandleOnBuddyReceive;
            buddy.Address = address;
            buddy.Port = port;
            buddy.Uid = uid;
            buddy.Connect();
            lock (_buddies)
            {
                _buddies.Add(buddy);
            }
        }

        /// <summary>
        /// Removes only the first buddy with that uid; the break right after RemoveAt keeps the
        /// cached count from indexing past the end of the list.
        /// </summary>
        public void RemoveBuddy(string uid)
        {
            if (!_started)
            {
                return;
            }

            lock (_buddies)
            {
                var buddiesCount = _buddies.Count;

                for (var i = 0; i < buddiesCount; i++)
                {
                    if (uid == _buddies[i].Uid)
                    {
                        _buddies[i].Disconnect();
                        _buddies.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Port 0 lets the OS choose a free port. _started is set before the socket work, so if a
        /// SocketException is caught here the manager stays marked as started with no network
        /// thread, and Stop still resets it.
        /// </summary>
        public void Start(string defaultAddress, int defaultPort)
        {
            if (_started)
            {
                return;
            }

            try
            {
                _started = true;
                _client = new UdpClient(0);
                // Connecting a probe socket to a default peer makes the OS pick the local address,
                // which is published as LocalAddress; LocalPort is the shared socket's bound port.
                var probe = new UdpClient();
                probe.Connect(defaultAddress, defaultPort);
                var ipe = _client.Client.LocalEndPoint as IPEndPoint;
                LocalPort = ipe.Port;
                LocalAddress = (probe.Client.LocalEndPoint as IPEndPoint).Address.ToString();
                probe.Close();
                _networkThread = new Thread(_NetworkThread);
                _networkThread.Start();
            }
            catch (SocketException e)
            {
                _CallOnSocketError(e);
            }
        }

        /// <summary>
        /// Clears the events first, so nothing is raised during shutdown. It then closes the
        /// socket, disconnects every buddy and waits for the network thread to end.
        /// </summary>
        public void Stop()
        {
            if (_started)
            {
                _started = false;
                OnMyError = null;
                OnError = null;
                OnReceive = null;

                if (_client != null)
                {
                    // Closing the socket makes the network thread's next socket call throw,
                    // which ends the thread and lets the Join below finish.
                    _client.Close();
                }

                var buddiesCount = _buddies.Count;
                for (var i = 0; i < buddiesCount; i++)
                {
                    if (_buddies[i] != null)
                    {
                        _buddies[i].Disconnect();
                    }
                }
                _buddies.Clear();

                if (_networkThread != null)
                {
                    _networkThread.Join();
                    _networkThread = null;
                }
            }
        }

        /// <summary>
        /// Queues to every buddy with a matching uid; the packet goes out on a later pass of the
        /// network thread, not during this call.
        /// </summary>
        public void SendTo(string uid, byte[] packet)
        {
            var buddiesCount = _buddies.Count;
            for (var i = 0; i < buddiesCount; i++)
            {
                if (_buddies[i] != null && _buddies[i].Uid == uid)
                {
                    _buddies[i].QueuePacket(packet);
                }
            }
        }

        /// <summary>
        /// Queues the same array for each buddy; each one sends it on a later pass.
        /// </summary>
        public void Broadcast(byte[] packet)
        {
            var buddiesCount = _buddies.Count;
            for (var i = 0; i < buddiesCount; i++)
            {
                if (_buddies[i] != null)
                {
                    _buddies[i].QueuePacket(packet);
                }
            }
        }

        /// <summary>
        /// Any exception ends the thread. Socket errors go to OnMyError with their own error code,
        /// and other exceptions go with FATAL_ERR_CODE.
        /// </summary>
        private void _NetworkThread()
        {
            // Holds the sender address; each Receive call overwrites it through ref.
            var endpoint = new IPEndPoint(0, 0);

            try
            {
                // Each pass reads the datagrams waiting on the socket and sends at most one queued
                // packet per buddy, then sleeps 10 ms.
                while (_started)
                {
                    _HandleReceiveData(ref endpoint);
                    _HandleSendData();

                    Thread.Sleep(THREAD_SLEEP_TIME);
                }
            }
            catch (SocketException e)
            {
                _CallOnSocketError(e);
            }
            catch (Exception e)
            {
                _CallOnError(e);
            }
        }

        private void _HandleReceiveData(ref IPEndPoint endpoint)
        {
            lock (_buddies)
            {
                // Each waiting datagram is offered to the buddies in turn and taken by the one it
                // came from. A datagram that no buddy takes is read and discarded.
                while (_client.Available > 0)
                {
                    _delivered = false;
                    // The scan stops at the first buddy that raises OnReceive, because
                    // _HandleOnBuddyReceive sets _delivered.
                    for (var i = 0; i < _buddies.Count && !_delivered; i++)
                    {
                        if (_buddies[i] != null)
                        {
                            _buddies[i].Receive(ref endpoint);
                        }
                    }
                    if (!_delivered)
                    {
                        _client.Receive(ref endpoint);
                    }
                }
            }
        }

        /// <summary>
        /// Each pass sends at most one packet per buddy, so 5 queued packets for one buddy take 5
        /// passes, at least about 50 ms with the 10 ms sleep.
        /// </summary>
        private void _HandleSendData()
        {
            lock (_buddies)
            {
                var buddiesCount = _buddies.Count;
                for (var i = 0; i < buddiesCount; i++)
                {
                    if (_buddies[i] != null)
                    {
                        _buddies[i].Send();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the network thread while _buddies is locked, so OnReceive handlers run there too
        /// and hold up further receiving until they return.
        /// </summary>
        private void _HandleOnBuddyReceive(string uid, byte[] packet)
        {
            _delivered = true;
            if (OnReceive != null)
            {
                OnReceive(uid, packet);
            }
        }

        private void _HandleOnBuddyError(string uid, SocketException error)
        {
            if (OnError != null)
            {
                // The message carries the buddy's uid, the socket error text and its stack trace;
                // the code is the socket's ErrorCode.
                string message = string.Format("[P2P] uid: {0} message: {1} trace: {2}", uid, error.Message, error.StackTrace);
                OnError(uid, message, error.ErrorCode);
            }
        }

        private void _CallOnSocketError(SocketException error)
        {
            if (OnMyError != null)
            {
                string message = string.Format("[P2P] message: {0} trace: {1}", error.Message, error.StackTrace);
                OnMyError(message, error.ErrorCode);
            }
        }

        private void _CallOnError(Exception error)
        {
            if (OnMyError != null)
            {
                string message = string.Format("[P2P] message: {0} trace: {1}", error.Message, error.StackTrace);
                OnMyError(message, FATAL_ERR_CODE);
            }
        }
    }

    /// <summary>
    /// One peer reached through the shared socket. Connect resolves Address and Port to an
    /// endpoint. Sending is split between QueuePacket on caller threads and Send on the network
    /// thread. Receive takes a waiting datagram only if it came from this endpoint.
    /// </summary>
    public class Buddy
    {
        public delegate void ErrorHandler(string uid, SocketException error);
        public delegate void ReceiveHandler(string uid, byte[] packet);
        public event ErrorHandler OnError;
        public event ReceiveHandler OnReceive;
        private bool _connected;
        /// <summary>
        /// Each entry sends one packet; any thread can add entries, and Send takes them off one at
        /// a time on the network thread.
        /// </summary>
        private Queue<Action> _sendQueue = new Queue<Action>();
        private UdpClient _client { get; set; }
        private IPEndPoint _ipe { get; set; }
        public string Uid { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }

        public Buddy(UdpClient client)
        {
            _client = client;
        }

        public void Connect()
        {
            if (!_connected)
            {
                _CreateIPEndPoint();
                _connected = true;
            }
        }

        /// <summary>
        /// Clearing the flag means packets still queued are dropped when Send runs them, because
        /// _HandleSend checks _connected.
        /// </summary>
        public void Disconnect()
        {
            if (_connected)
            {
                OnError = null;
                OnReceive = null;
                _connected = false;
            }
        }

        /// <summary>
        /// The closure keeps the caller's array itself, so any change made to it before the send is
        /// what goes out.
        /// </summary>
        public void QueuePacket(byte[] packet)
        {
            lock (_sendQueue)
            {
                _sendQueue.Enqueue(() =>
                {
                    _HandleSend(packet);
                });
            }
        }

        /// <summary>
        /// Takes an entry under the lock but sends outside it, so QueuePacket callers wait only for
        /// the dequeue and not for the socket call.
        /// </summary>
        public void Send()
        {
            Action sender = null;
            lock (_sendQueue)
            {
                if (_sendQueue.Count > 0)
                {
                    sender = _sendQueue.Dequeue();
                }
            }
            if (sender != null)
            {
                sender();
            }
        }

        public void Receive(ref IPEndPoint endpoint)
        {
            var available = _client.Available;
            if (available == 0)
            {
                return;
            }
            // Looks at the sender of the waiting datagram without reading it, so a datagram from
            // another endpoint stays queued for the buddy it came from.
            EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            _client.Client.ReceiveFrom(new byte[available], SocketFlags.Peek, ref sender);
            if (!_IsFromBuddy(sender as IPEndPoint))
            {
                return;
            }
            // The second _IsFromBuddy check uses the address that Receive actually reported for
            // the datagram it read.
            var packet = _client.Receive(ref endpoint);
            if (packet != null && OnReceive != null && _IsFromBuddy(endpoint))
            {
                OnReceive(Uid, packet);
            }
        }

        /// <summary>
        /// IPEndPoint.Equals compares both address and port, so the same host on another port does
        /// not count as this buddy. It returns false until Connect has produced an endpoint.
        /// </summary>
        private bool _IsFromBuddy(IPEndPoint endpoint)
        {
            return _ipe != null && endpoint != null && _ipe.Equals(endpoint);
        }

        private void _HandleSend(byte[] packet)
        {
            if (_connected && _client != null)
            {
                _client.Send(packet, packet.Length, _ipe);
            }
        }

        /// <summary>
        /// A literal address is used as it is; anything else goes through DNS, and the first
        /// address returned is taken. A SocketException from the lookup is reported and leaves _ipe
        /// null.
        /// </summary>
        private void _CreateIPEndPoint()
        {
            try
            {
                IPAddress ipa;
                if (!IPAddress.TryParse(Address, out ipa))
                {
                    ipa = Dns.GetHostEntry(Address).AddressList[0];
                }

                _ipe = new IPEndPoint(ipa, Port);
            }
            catch (SocketException error)
            {
                if (OnError != null)
                {
                    OnError(Uid, error);
                }
            }
        }

        public override string ToString()
        {
            // Produces "uid: " followed by the uid, a space, then the address and port joined by a
            // colon.
            return string.Format("uid: {0} {1}:{2}", Uid, Address, Port);
        }
    }
}
