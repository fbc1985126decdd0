
/*
 * Plain holder pairing a payload byte array with an integer sequence number.
 */
namespace Care
{
    public class ReceivedData
    {
        public ReceivedData() {}

        public int Seq { get; set; }
        /// <summary>
        /// Starts as null until a caller assigns it.
        /// </summary>
        public byte[] Payload { get; set; }
    }
}
