/*
 * Plain data holders: ParsedPacketData carries version, size, reply, status, sequence, payload and
 * consumed-length values plus three flags that start false, and Status names integer result codes.
 */
using System;

namespace Care.Library
{
    public class ParsedPacketData
    {
        public uint Version { get; set; }
        public uint PayloadSize { get; set; }
        public bool IsReply { get; set; }

        public uint Status { get; set; }
        public uint Seq { get; set; }
        public byte[] Payload { get; set; }

        public int ConsumedLength { get; set; }

        public bool IsPing = false;
        public bool Invalid = false;
        public bool IsFallbackNotification = false;
    }

    public class Status
    {
        public const int OK = 1;
        public const int BAD_REQ = 2;
        public const int FORBIDDEN = 3;
        public const int NOT_FOUND = 4;
        public const int SERVER_ERR = 5;
        public const int UNAVAILABLE = 6;
        /// <summary>
        /// UNKNOWN stands apart from the contiguous codes 1 through 6.
        /// </summary>
        public const int UNKNOWN = 99;
    }
}
