/*
 * Presents appended byte arrays as one forward-only readable stream while holding references to
 * them. append wraps each array in a BufferHolder, which tracks how much of it has been consumed,
 * and adds its usable length to Length. Read starts at index_, the first holder not yet drained,
 * and fills the caller's array across holder boundaries. clear resets the list and counters. The
 * constructor and Dispose both call it, and after clear the stream can be filled again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IO
{
    public class MultiBuffersStream : Stream
    {
        /// <summary>
        /// Value type, so Read must store a modified copy back into the list.
        /// </summary>
        private struct BufferHolder
        {
            private byte[] buffer_;
            private int size_;
            private int offset_;

            public BufferHolder(byte[] buf, int size)
            {
                offset_ = 0;
                buffer_ = buf;
                // Caps the usable size at the array length. A 4-byte array passed with size 10
                // gets size_ 4.
                size_ = Math.Min (size, buffer_.Length);
            }

            public int read([In, Out] byte[] buff, int offset, int size)
            {
                // Unread bytes are capped by the request, floored at zero, then capped by the
                // destination space. With size_ 8, offset_ 6, a request of 5 and 3 free bytes,
                // min(2,5)=2, then min(3,2)=2.
                int readed = Math.Max (Math.Min (size_ - offset_, size), 0);
                readed = Math.Min (Math.Max (buff.Length - offset, 0), readed);
                if (0 < readed)
                {
                    Array.Copy (buffer_, offset_, buff, offset, readed);
                    offset_ += readed;
                }

                return readed;
            }

            public void reset()
            {
                offset_ = 0;
            }

            /// <summary>
            /// True once every usable byte has been read, and true from the start for a zero-size
            /// holder.
            /// </summary>
            public bool IsCompleted { get { return size_ == offset_; } }
        }

        //--------------------------------------------------
        #region 変数

        /// バッファホルダー
        private List<BufferHolder> buffers_;
        private int size_;
        private int offset_;
        private int index_;

        #endregion
        //--------------------------------------------------
        #region メソッド

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="holderSize">Holder size. default size is 8</param>
        public MultiBuffersStream(int holderSize = 8)
        {
            buffers_ = new List<BufferHolder> (holderSize);
            clear ();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
            clear ();
        }
        #endregion

        // Stream overrides
        //--------------------------------------------------
        #region Streamで実装すべきプロパティ

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { return size_; } }
        public override long Position { get; set; }
        #endregion
        //--------------------------------------------------
        #region Streamで実装すべきメソッド

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }

        public override void SetLength(long value)
        {

        }

        public override void Flush()
        {

        }

        public override void Write(byte[] buffer, int offset, int count)
        {

        }

        public override int Read([In, Out] byte[] buffer, int offset, int count)
        {
            int remains = count;
            int buffOffset = offset;
            int readed = 0;

            for (int i = index_; i < buffers_.Count; i++)
            {
                int readSize;
                BufferHolder holder = buffers_ [i];
                readSize = holder.read (buffer, buffOffset, remains);
                // Without this write-back the holder's advanced position would be lost.
                buffers_ [i] = holder;
                buffOffset += readSize;
                readed += readSize;
                remains -= readSize;

                // index_ moves past a holder only once it is drained, so a partly read holder
                // resumes on the next call. For holders of 4 and 6 bytes, a Read of 7 takes 4 then
                // 3 and sets index_ to 1, and the next Read continues with the 3 bytes left.
                index_ += (buffers_ [i].IsCompleted) ? 1 : 0;
                // Zero bytes from an unfinished buffer means the destination is full, so the
                // loop stops rather than spin; an empty, completed buffer is passed over.
                if(0 >= remains || (readSize == 0 && !buffers_ [i].IsCompleted))
                {
                    break;
                }
            }

            // Returns 0 when count is 0 or when all holders are drained.
            return readed;
        }
        #endregion
        //--------------------------------------------------
        #region バッファコントロールメソッド

        /// <summary>
        /// Buffer append process.
        /// </summary>
        /// <param name="buff">Buff.</param>
        /// <param name="size">Size.</param>
        public void append(byte[] buff, int size)
        {
            // The usable length is clamped to the array, and Length grows by the same amount.
            int read = Math.Min (buff.Length, size);
            buffers_.Add (new BufferHolder (buff, read));
            size_ += read;
        }

        /// <summary>
        /// すべての保持データをクリアする。
        /// </summary>
        public void clear()
        {
            size_ = 0;
            offset_ = 0;
            index_ = 0;
            buffers_.Clear ();
        }
        #endregion
    }
}
