/*
 * Defines a test network protocol on a socket built from a client context. setup must run before
 * send, sync or syncTime, because it creates the Socket, registers the Hoge receive handler and
 * builds the state-sync helper, the time-sync helper and the random generator. Hoge is a
 * four-float payload that packs into 16 bytes. Incoming Hoge data goes through recv to the
 * callback given to setup.
 */
using System;
using RTC;
using RTC.Protocol;
using Common.Network;
using PMath;

namespace Sandbox.MatchingTest
{
    /// <summary>
    /// プロトコルテスト.
    /// </summary>
    public class MatchingTestProtocol3 : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// 同期モード.
        /// </summary>
        private enum SyncMode
        {
            /// <summary>
            /// None is the initial state handed to SyncStateProtocol; sync passes numbers from
            /// xorshift_.range(1, 4) rather than these members by name.
            /// </summary>
            None = 0,
            Hoge = 1,
            Foo = 2,
            Bar = 3,
            Gaa = 4,
        }

        /// <summary>
        /// プロパティ.
        /// </summary>
        public Socket Socket { get; private set; }

        /// <summary>
        /// Set in setup; recv checks it for null before calling it.
        /// </summary>
        private System.Action<Hoge> resv_ = null;
        private SyncStateProtocol<int> syncState_ = null;
        private TimeSyncProtocol timeSyncState_ = null;
        /// <summary>
        /// Seeded with a fixed CRC32 value in setup, so clients that call sync the same number of
        /// times draw the same ids.
        /// </summary>
        private Xorshift xorshift_ = null;

        /// <summary>
        /// テストデータ.
        /// </summary>
        public class Hoge : Serializable
        {
            public float aaa = 0.0f;
            public float bbb = 0.0f;
            public float ccc = 0.0f;
            public float ddd = 0.0f;

            public Hoge(float a, float b, float c, float d)
            {
                this.aaa = a;
                this.bbb = b;
                this.ccc = c;
                this.ddd = d;
            }

            public Hoge()
            {
            }

            /// <summary>
            /// 文字列化.
            /// </summary>
            public string toString()
            {
                return string.Format("aaa:{0},bbb:{1},ccc:{2},ddd:{3}", aaa, bbb, ccc, ddd);
            }

            /// <summary>パック.</summary>
            public byte[] pack()
            {
                // Buffer size is 4 * 4: four floats of four bytes each, written in the order aaa,
                // bbb, ccc, ddd; unpack must read them in this same order.
                Packer packer = new Packer(4 * 4);
                packer.write(this.aaa);
                packer.write(this.bbb);
                packer.write(this.ccc);
                packer.write(this.ddd);
                return packer.Buffer;
            }

            /// <summary>アンパック.</summary>
            public void unpack(byte[] buffer, int startOffset)
            {
                // startOffset lets the payload start partway through a larger buffer.
                Packer unpacker = new Packer(buffer, startOffset);
                unpacker.read(out this.aaa);
                unpacker.read(out this.bbb);
                unpacker.read(out this.ccc);
                unpacker.read(out this.ddd);
            }
        }

        // Use this for initialization
        private void Start()
        {

        }

        /// <summary>
        /// セットアップ.
        /// </summary>
        public void setup(System.Action<Hoge> resv, ClientContext ctx)
        {
            this.resv_ = resv;

            // ソケット作成
            this.Socket = Socket.create(ctx);

            this.Socket.open(4); //4byte hoge

            // 受信登録
            this.Socket.receive<Hoge>(recv);

            // ステート管理作成
            this.syncState_ = new SyncStateProtocol<int>(this.Socket, (int)SyncMode.None);

            // 時間同期作成
            this.timeSyncState_ = new TimeSyncProtocol(this.Socket);

            // 乱数セットアップ
            this.xorshift_ = new Xorshift();
            // The seed is the CRC32 of a constant string with an initial value of uint.MaxValue,
            // so it is identical on every run.
            this.xorshift_.Seed = CRC32.compute("hogehoge", uint.MaxValue);
        }

        /// <summary>
        /// 送信.
        /// </summary>
        public void send(Hoge hoge)
        {
            this.Socket.send(hoge);
        }

        /// <summary>
        /// 同期確認.
        /// </summary>
        public void sync(Action callback)
        {
            // IDを決定する
            var id = this.xorshift_.range(1, 4);

            // 同期確認する
            this.syncState_.sync(id, () =>
            {
                // callback is invoked without a null check, so callers must pass one.
                callback();
            });
        }

        /// <summary>
        /// 時間同期確認.
        /// </summary>
        public void syncTime(Action callback)
        {
            timeSyncState_.sync(100, callback);
        }

        /// <summary>
        /// 受け取り.
        /// </summary>
        private void recv(Member member, Hoge hoge)
        {
            // member identifies the sender but is not forwarded; only the Hoge reaches resv_.
            if (this.resv_ != null)
            {
                this.resv_(hoge);
            }
        }
    }
}
