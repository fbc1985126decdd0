/*
 * Converts six room messages (joining, a join sync, kicking a user and leaving, with their
 * responses) between objects and a big-endian byte layout. Each packet starts with a 2-byte type
 * code. All classes except JoinRoomSync then carry a 2-byte CallerId. After that come the fields
 * in a fixed order: each string is a 2-byte length followed by its UTF-8 bytes, and a slot number
 * is one raw byte. In every class the payload constructor, GetByteLength and Pack must walk the
 * same fields in the same order. ToString gives a text dump of the public properties.
 */
using System;
using System.Reflection;
using System.Text;

namespace Care.Protocol
{
    /// <summary>
    /// 加入愛心程序房間
    /// </summary>
    public class JoinRoomRes
    {
        /// <summary>
        /// 呼叫人ID
        /// </summary>
        public UInt16 CallerId;

        /// <summary>
        /// 封包TYPE 3002
        /// </summary>
        public UInt16 _Type = 3002;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        /// <summary>
        /// 房間加密KEY
        /// </summary>
        public string RoomKey { get; set; }

        /// <summary>
        /// 角色編號0~3
        /// </summary>
        public byte SlotNumber { get; set; }

        /// <summary>
        /// 成員名單
        /// </summary>
        public string[] Members { get; set; }

        /// <summary>
        /// Slot狀態
        /// </summary>
        public byte[] Slots { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Decodes the payload in this order: type (skipped), CallerId, Uid, RoomId, RoomKey,
        /// SlotNumber, member count, each member, then the slot count and slot bytes. With a null
        /// payload nothing is read, so the strings and arrays stay null. They must be set before
        /// GetByteLength or Pack is called, because both dereference every one of them.
        /// </summary>
        public JoinRoomRes(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                // arrSrc is the payload with its 2-byte type removed. The type value is never
                // compared with _Type, so choosing the right class for a payload is up to the
                // caller. A payload shorter than 2 bytes already fails at the allocation above,
                // because the array size is negative.
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;
                // BitConverter reads in host byte order. On a little-endian host, reversing the
                // two wire bytes converts them from big-endian. For example, wire bytes 00 07
                // become 07 00 and read as CallerId 7.
                byte[] bytes2to1 = new byte[2];
                Buffer.BlockCopy(arrSrc, offset, bytes2to1, 0, 2);
                Array.Reverse(bytes2to1);
                CallerId = BitConverter.ToUInt16(bytes2to1, 0);
                offset += 2;

                // _2bytes is reused as scratch for every length prefix and is overwritten on each
                // read, so its contents are only meaningful until the next prefix.
                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // The prefix says how many UTF-8 bytes follow. For example, 00 05 means the next 5
                // bytes are the Uid. A prefix of 0 yields an empty string, not null. A prefix that
                // runs past the end of arrSrc makes Buffer.BlockCopy throw an ArgumentException.
                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // RoomId uses the same prefix-then-bytes pattern and starts right after the Uid
                // bytes, so any miscount in an earlier field shifts every later one.
                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                RoomId = Encoding.UTF8.GetString(arrRIdSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalRKeyBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRkeySection = new byte[totalRKeyBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRkeySection, 0, totalRKeyBytes);
                offset += totalRKeyBytes;

                RoomKey = Encoding.UTF8.GetString(arrRkeySection);

                // SlotNumber is a single raw byte with no prefix and no byte reversal. Any value
                // from 0 to 255 is taken as is.
                SlotNumber = arrSrc[offset];
                offset += 1;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // This prefix is an element count, not a byte count. Each member then carries its
                // own 2-byte length and UTF-8 bytes. A count of 0 leaves Members as an empty
                // array.
                int totalMembers = BitConverter.ToUInt16(_2bytes, 0);
                Members = new string[totalMembers];
                for (int i = 0; i < totalMembers; i++)
                {
                    Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                    Array.Reverse(_2bytes);
                    int memberIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                    offset += 2;

                    byte[] memberIdSection = new byte[memberIdBytes];
                    Buffer.BlockCopy(arrSrc, offset, memberIdSection, 0, memberIdBytes);
                    Members[i] = Encoding.UTF8.GetString(memberIdSection);
                    offset += memberIdBytes;
                }

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // The slot section is a byte count followed by raw bytes, and that copied array
                // becomes Slots. Bytes after this section are ignored, because offset is never
                // compared with arrSrc.Length.
                int totalSlotBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrSlotSection = new byte[totalSlotBytes];
                Buffer.BlockCopy(arrSrc, offset, arrSlotSection, 0, totalSlotBytes);
                offset += totalSlotBytes;

                Slots = arrSlotSection;
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // The buffer comes from GetByteLength, so every write below must match one term there.
            // Writing more than was counted makes BlockCopy throw, and writing less leaves
            // trailing zero bytes.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 3002 is 0x0BBA. BitConverter gives BA 0B on a little-endian host, and the
            // reverse puts 0B BA on the wire.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            //Set CallerID.
            byte[] bytesCallerId = BitConverter.GetBytes(CallerId);
            Array.Reverse(bytesCallerId);
            Buffer.BlockCopy(bytesCallerId, 0, packetData, offset, 2);
            offset += 2;

            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so Uid must
            // be assigned first. The same holds for RoomId and RoomKey below.
            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            // The length is cast to UInt16, so each string must encode to at most 65535 bytes. A
            // longer string would wrap the prefix (65536 becomes 0) while its full bytes are still
            // copied, leaving the reader misaligned.
            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            byte[] strRKeyBytes = Encoding.UTF8.GetBytes(RoomKey);

            byte[] totalRKeyBytes = BitConverter.GetBytes((UInt16)strRKeyBytes.Length);
            Array.Reverse(totalRKeyBytes); //BE
            Buffer.BlockCopy(totalRKeyBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRKeyBytes, 0, packetData, offset, strRKeyBytes.Length);
            offset += strRKeyBytes.Length;

            // SlotNumber is widened to short and only its first byte is copied. On a little-endian
            // host that first byte is the low byte, which is SlotNumber itself.
            byte[] bSlotNumber = BitConverter.GetBytes((short)SlotNumber);
            Buffer.BlockCopy(bSlotNumber, 0, packetData, offset, 1);
            offset += 1;

            //full size bytes.
            _2bytes = BitConverter.GetBytes((UInt16)Members.Length);
            // Pack assigns fresh arrays from GetBytes to the _2bytes field instead of filling it.
            // The value written here is the number of members, matching the constructor's loop
            // count.
            Array.Reverse(_2bytes); //BE
            Buffer.BlockCopy(_2bytes, 0, packetData, offset, 2);
            offset += 2;
            // Each member is written as its own 2-byte length plus UTF-8 bytes. A null Members
            // array or a null element throws (Members already in GetByteLength), so both must be
            // filled in.
            for (int i = 0, j = Members.Length; i < j; i++)
            {
                byte[] membersBytes = Encoding.UTF8.GetBytes(Members[i]);

                _2bytes = BitConverter.GetBytes((UInt16)membersBytes.Length);
                Array.Reverse(_2bytes); //BE
                Buffer.BlockCopy(_2bytes, 0, packetData, offset, 2);
                offset += 2;

                Buffer.BlockCopy(membersBytes, 0, packetData, offset, membersBytes.Length);
                offset += membersBytes.Length;
            }

            //full size bytes.
            _2bytes = BitConverter.GetBytes((UInt16)Slots.Length);
            // For Slots the element count equals the byte count, because slots are written raw.
            Array.Reverse(_2bytes); //BE
            Buffer.BlockCopy(_2bytes, 0, packetData, offset, 2);
            offset += 2;

            // The Slots bytes are copied unchanged, one byte per slot, with no per-item prefix.
            Buffer.BlockCopy(Slots, 0, packetData, offset, Slots.Length);
            offset += Slots.Length;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 4;

            // The 4 bytes counted above are the 2-byte type plus the 2-byte CallerId, and each
            // string adds its 2-byte prefix. Example: Uid "u1", RoomId "r", RoomKey "", Members
            // ["ab"] and four slots give 4+4+3+2+1+2+4+2+4 = 26 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomKey).Length;
            // This 1 byte is SlotNumber, and the 2 below it is the member-count prefix.
            total += 1;
            total += 2;
            for (int i = 0, j = Members.Length; i < j; i++)
            {
                // Each member costs a 2-byte prefix plus its UTF-8 length. The strings are encoded
                // again here rather than reused from Pack, so the two results only agree while the
                // properties are not changed between the calls.
                total += 2;
                total += Encoding.UTF8.GetBytes(Members[i]).Length;
            }
            // This covers the 2-byte slot-count prefix, followed by one byte per slot.
            total += 2;
            total += Slots.Length;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only public properties are listed. The _Type and CallerId fields and the private
            // _2bytes do not appear. Array properties print through Object.ToString, which gives
            // the type name such as System.String[] rather than the elements.
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                // A null property prints as "(null)" instead of throwing on val.ToString().
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }




    /// <summary>
    /// 加入愛心程序房間
    /// </summary>
    public class JoinRoomSync
    {
        /// <summary>
        /// 封包TYPE 4001
        /// </summary>
        public UInt16 _Type = 4001;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        /// <summary>
        /// 房間加密KEY
        /// </summary>
        public string RoomKey { get; set; }

        /// <summary>
        /// 角色編號0~3
        /// </summary>
        public byte SlotNumber { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Decodes the payload without a CallerId: after the skipped type it reads Uid, RoomId,
        /// RoomKey and then SlotNumber. Because the type is not checked, feeding it a payload that
        /// has a CallerId would read the CallerId bytes as the Uid length.
        /// </summary>
        public JoinRoomSync(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                // As in the other classes, the first 2 bytes (the type) are dropped and the
                // remaining fields are read from arrSrc starting at 0.
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;

                // The very first two bytes of arrSrc are the Uid length prefix here, not a
                // CallerId.
                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                RoomId = Encoding.UTF8.GetString(arrRIdSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // RoomKey follows RoomId using the same big-endian length prefix. A zero length
                // decodes to an empty string.
                int totalRKeyBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRkeySection = new byte[totalRKeyBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRkeySection, 0, totalRKeyBytes);
                offset += totalRKeyBytes;

                RoomKey = Encoding.UTF8.GetString(arrRkeySection);

                // SlotNumber is the last field, and any bytes after it are ignored.
                SlotNumber = arrSrc[offset];
                offset += 1;
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // Writes type, Uid, RoomId, RoomKey and SlotNumber in exactly the order the
            // constructor reads them, into a buffer sized by GetByteLength.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 4001 is 0x0FA1, so the wire begins 0F A1 on a little-endian host. No CallerId
            // follows.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            // Uid, RoomId and RoomKey must be non-null, and each must encode to at most 65535
            // bytes to fit its UInt16 prefix.
            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            byte[] strRKeyBytes = Encoding.UTF8.GetBytes(RoomKey);

            byte[] totalRKeyBytes = BitConverter.GetBytes((UInt16)strRKeyBytes.Length);
            Array.Reverse(totalRKeyBytes); //BE
            Buffer.BlockCopy(totalRKeyBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRKeyBytes, 0, packetData, offset, strRKeyBytes.Length);
            offset += strRKeyBytes.Length;

            // Only the first byte of the widened value is written. On a little-endian host that is
            // SlotNumber.
            byte[] bSlotNumber = BitConverter.GetBytes((short)SlotNumber);
            Buffer.BlockCopy(bSlotNumber, 0, packetData, offset, 1);
            offset += 1;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 2;

            // Only 2 bytes are counted for the header, because this message has a type but no
            // CallerId. Example: Uid "ab", RoomId "r1", RoomKey "k" gives 2+4+4+3+1 = 14 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomKey).Length;
            total += 1;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lists Uid, RoomId, RoomKey and SlotNumber. The _Type field is not a property and is
            // left out.
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }





    /// <summary>
    /// 踢除用戶
    /// </summary>
    public class KickUser
    {
        /// <summary>
        /// 呼叫人ID
        /// </summary>
        public UInt16 CallerId;

        /// <summary>
        /// 封包TYPE 2005
        /// </summary>
        public UInt16 _Type = 2005;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 目標UID
        /// </summary>
        public string TargetUid { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Decodes CallerId and then three prefixed strings: Uid, TargetUid and RoomId. There is no
        /// slot byte. KickUserRes uses the same byte layout, so with the type unchecked either
        /// class will decode the other's payload.
        /// </summary>
        public KickUser(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;
                // CallerId is read into its own 2-byte array and byte-reversed from big-endian to
                // host order before conversion.
                byte[] bytes2to1 = new byte[2];
                Buffer.BlockCopy(arrSrc, offset, bytes2to1, 0, 2);
                Array.Reverse(bytes2to1);
                CallerId = BitConverter.ToUInt16(bytes2to1, 0);
                offset += 2;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // TargetUid sits between Uid and RoomId. Swapping the read order here or in Pack
                // would pair the values with the wrong properties on the other side.
                int totalTUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrTUidSection = new byte[totalTUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrTUidSection, 0, totalTUidBytes);
                offset += totalTUidBytes;

                TargetUid = Encoding.UTF8.GetString(arrTUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                // RoomId is the last field, and trailing bytes are ignored.
                RoomId = Encoding.UTF8.GetString(arrRIdSection);
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // Emits type, CallerId, Uid, TargetUid and RoomId, mirroring the constructor's order.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 2005 is 0x07D5, written as 07 D5 after the reverse on a little-endian host.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            //Set CallerID.
            byte[] bytesCallerId = BitConverter.GetBytes(CallerId);
            Array.Reverse(bytesCallerId);
            Buffer.BlockCopy(bytesCallerId, 0, packetData, offset, 2);
            offset += 2;

            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            // TargetUid must be set, or UTF8.GetBytes throws. Its prefix and bytes follow Uid
            // directly.
            byte[] strTUidBytes = Encoding.UTF8.GetBytes(TargetUid);

            byte[] totalTUidBytes = BitConverter.GetBytes((UInt16)strTUidBytes.Length);
            Array.Reverse(totalTUidBytes); //BE
            Buffer.BlockCopy(totalTUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strTUidBytes, 0, packetData, offset, strTUidBytes.Length);
            offset += strTUidBytes.Length;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 4;

            // The 4 header bytes are the type plus CallerId. Example: Uid "a", TargetUid "bc",
            // RoomId "r" gives 4+3+4+3 = 14 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 2 + Encoding.UTF8.GetBytes(TargetUid).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints Uid, TargetUid and RoomId. CallerId is a field and is not included.
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }







    /// <summary>
    /// 踢除房間指令Res
    /// </summary>
    public class KickUserRes
    {
        /// <summary>
        /// 呼叫人ID
        /// </summary>
        public UInt16 CallerId;

        /// <summary>
        /// 封包TYPE 3005
        /// </summary>
        public UInt16 _Type = 3005;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 目標UID
        /// </summary>
        public string TargetUid { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Reads CallerId, Uid, TargetUid and RoomId, the same order and encoding as KickUser. Only
        /// the type code set in _Type differs.
        /// </summary>
        public KickUserRes(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;
                // CallerId comes first after the type, in big-endian order, and is reversed into
                // host order.
                byte[] bytes2to1 = new byte[2];
                Buffer.BlockCopy(arrSrc, offset, bytes2to1, 0, 2);
                Array.Reverse(bytes2to1);
                CallerId = BitConverter.ToUInt16(bytes2to1, 0);
                offset += 2;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // The TargetUid prefix is read right after the Uid bytes end. Its bytes are UTF-8,
                // and a zero prefix yields an empty string.
                int totalTUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrTUidSection = new byte[totalTUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrTUidSection, 0, totalTUidBytes);
                offset += totalTUidBytes;

                TargetUid = Encoding.UTF8.GetString(arrTUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                // RoomId closes the packet, and offset is not checked against the payload length.
                RoomId = Encoding.UTF8.GetString(arrRIdSection);
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // The buffer size comes from GetByteLength, and the writes below must add up to
            // exactly that size.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 3005 is 0x0BBD, so the packet starts 0B BD on a little-endian host.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            //Set CallerID.
            byte[] bytesCallerId = BitConverter.GetBytes(CallerId);
            Array.Reverse(bytesCallerId);
            Buffer.BlockCopy(bytesCallerId, 0, packetData, offset, 2);
            offset += 2;

            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            // Each string prefix is a UInt16, so TargetUid longer than 65535 UTF-8 bytes would
            // wrap its prefix and break decoding.
            byte[] strTUidBytes = Encoding.UTF8.GetBytes(TargetUid);

            byte[] totalTUidBytes = BitConverter.GetBytes((UInt16)strTUidBytes.Length);
            Array.Reverse(totalTUidBytes); //BE
            Buffer.BlockCopy(totalTUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strTUidBytes, 0, packetData, offset, strTUidBytes.Length);
            offset += strTUidBytes.Length;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 4;

            // For example, Uid "ab", TargetUid "c", RoomId "r9" gives 4+4+3+4 = 15 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 2 + Encoding.UTF8.GetBytes(TargetUid).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reflection lists the public properties, and null values print as "(null)".
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }








    /// <summary>
    /// 離開愛心程序房間
    /// </summary>
    public class LeaveRoom
    {
        /// <summary>
        /// 呼叫人ID
        /// </summary>
        public UInt16 CallerId;

        /// <summary>
        /// 封包TYPE 2003
        /// </summary>
        public UInt16 _Type = 2003;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 角色編號0~3
        /// </summary>
        public byte SlotNumber { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Reads CallerId, Uid, SlotNumber and then RoomId. Unlike JoinRoomRes, the slot byte sits
        /// between two strings here, so RoomId's prefix starts one byte after the Uid bytes.
        /// </summary>
        public LeaveRoom(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;
                // CallerId is converted from big-endian through a reversed 2-byte copy, as in the
                // other messages.
                byte[] bytes2to1 = new byte[2];
                Buffer.BlockCopy(arrSrc, offset, bytes2to1, 0, 2);
                Array.Reverse(bytes2to1);
                CallerId = BitConverter.ToUInt16(bytes2to1, 0);
                offset += 2;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                // The slot byte is read at the offset just past the Uid bytes. Advancing by 1 is
                // what lines the next read up with the RoomId prefix.
                SlotNumber = arrSrc[offset];
                offset += 1;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // The RoomId length prefix is read from the two bytes after the slot byte.
                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                RoomId = Encoding.UTF8.GetString(arrRIdSection);
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // Writes type, CallerId, Uid, the slot byte and RoomId in the constructor's order.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 2003 is 0x07D3, giving wire bytes 07 D3 on a little-endian host.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            //Set CallerID.
            byte[] bytesCallerId = BitConverter.GetBytes(CallerId);
            Array.Reverse(bytesCallerId);
            Buffer.BlockCopy(bytesCallerId, 0, packetData, offset, 2);
            offset += 2;

            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            // On a little-endian host the low byte of the widened value, SlotNumber, goes between
            // the Uid bytes and the RoomId prefix.
            byte[] bSlotNumber = BitConverter.GetBytes((short)SlotNumber);
            Buffer.BlockCopy(bSlotNumber, 0, packetData, offset, 1);
            offset += 1;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 4;

            // After the 4 header bytes: the Uid prefix and bytes, 1 slot byte, then the RoomId
            // prefix and bytes. Example: Uid "ab", RoomId "r1" gives 4+4+1+4 = 13 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 1;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lists Uid, SlotNumber and RoomId. The _Type and CallerId fields are skipped.
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }







    /// <summary>
    /// 離開房間指令Res
    /// </summary>
    public class LeaveRoomRes
    {
        /// <summary>
        /// 呼叫人ID
        /// </summary>
        public UInt16 CallerId;

        /// <summary>
        /// 封包TYPE 3003
        /// </summary>
        public UInt16 _Type = 3003;

        /// <summary>
        /// 使用者UID
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 房間ID
        /// </summary>
        public string RoomId { get; set; }

        //## Convert to Bytes ##
        //=>必須與Server端一致。
        private byte[] _2bytes = new byte[2];

        /// <summary>
        /// Reads CallerId, Uid and RoomId only. There is no slot byte, even though LeaveRoom
        /// carries one, so the two layouts are not interchangeable.
        /// </summary>
        public LeaveRoomRes(byte[] payload = null)
        {
            if (payload != null)
            {
                //把Type過濾掉
                byte[] arrSrc = new byte[payload.Length - 2];
                Buffer.BlockCopy(payload, 2, arrSrc, 0, arrSrc.Length);

                int offset = 0;
                // CallerId occupies the first 2 bytes after the type and is reversed from
                // big-endian before conversion.
                byte[] bytes2to1 = new byte[2];
                Buffer.BlockCopy(arrSrc, offset, bytes2to1, 0, 2);
                Array.Reverse(bytes2to1);
                CallerId = BitConverter.ToUInt16(bytes2to1, 0);
                offset += 2;

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                int totalUidBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrUidSection = new byte[totalUidBytes];
                Buffer.BlockCopy(arrSrc, offset, arrUidSection, 0, totalUidBytes);
                offset += totalUidBytes;

                Uid = Encoding.UTF8.GetString(arrUidSection);

                Buffer.BlockCopy(arrSrc, offset, _2bytes, 0, 2);
                Array.Reverse(_2bytes);
                offset += 2;

                // The RoomId prefix comes right after the Uid bytes. A prefix larger than the
                // remaining bytes makes BlockCopy throw.
                int totalRIdBytes = BitConverter.ToUInt16(_2bytes, 0);
                byte[] arrRIdSection = new byte[totalRIdBytes];
                Buffer.BlockCopy(arrSrc, offset, arrRIdSection, 0, totalRIdBytes);
                offset += totalRIdBytes;

                RoomId = Encoding.UTF8.GetString(arrRIdSection);
            }
        }


        /// <summary>
        /// Pack TO Bytes[]
        /// </summary>
        /// <returns></returns>
        public byte[] Pack()
        {
            // Writes type, CallerId, Uid and RoomId into a buffer sized by GetByteLength.
            int offset = 0;

            int byteLength = GetByteLength();
            byte[] packetData = new byte[byteLength];

            //Set Type
            byte[] bytesType = BitConverter.GetBytes(_Type);
            // Type 3003 is 0x0BBB, so both wire bytes are 0B BB after the reverse.
            Array.Reverse(bytesType);
            Buffer.BlockCopy(bytesType, 0, packetData, offset, 2);
            offset += 2;

            //Set CallerID.
            byte[] bytesCallerId = BitConverter.GetBytes(CallerId);
            Array.Reverse(bytesCallerId);
            Buffer.BlockCopy(bytesCallerId, 0, packetData, offset, 2);
            offset += 2;

            byte[] strUidBytes = Encoding.UTF8.GetBytes(Uid);

            byte[] totalUidBytes = BitConverter.GetBytes((UInt16)strUidBytes.Length);
            Array.Reverse(totalUidBytes); //BE
            Buffer.BlockCopy(totalUidBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strUidBytes, 0, packetData, offset, strUidBytes.Length);
            offset += strUidBytes.Length;

            byte[] strRIdBytes = Encoding.UTF8.GetBytes(RoomId);

            byte[] totalRIdBytes = BitConverter.GetBytes((UInt16)strRIdBytes.Length);
            Array.Reverse(totalRIdBytes); //BE
            Buffer.BlockCopy(totalRIdBytes, 0, packetData, offset, 2);
            offset += 2;

            Buffer.BlockCopy(strRIdBytes, 0, packetData, offset, strRIdBytes.Length);
            offset += strRIdBytes.Length;

            //Return Packet Bytes.
            return packetData;
        }


        /// <summary>
        /// Get Structure Bytes Length.
        /// </summary>
        /// <returns></returns>
        public int GetByteLength()
        {
            int total = 0;

            //Type
            total += 4;

            // Example: Uid "ab", RoomId "r1" gives 4+4+4 = 12 bytes.
            total += 2 + Encoding.UTF8.GetBytes(Uid).Length;
            total += 2 + Encoding.UTF8.GetBytes(RoomId).Length;

            return total;
        }


        /// <summary>
        /// 把object轉成字串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints Uid and RoomId from the public properties. The fields are not included.
            PropertyInfo[] arrProperty = GetType().GetProperties();
            StringBuilder builder = new StringBuilder();
            foreach (PropertyInfo pi in arrProperty)
            {
                object val = pi.GetValue(this, null) ?? "(null)";
                builder.AppendLine(pi.Name + ": " + val.ToString());
            }
            return builder.ToString();
        }
    }
}
