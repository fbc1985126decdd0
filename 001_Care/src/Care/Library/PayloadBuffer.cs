/*
 * Keeps the latest payloads for one command, up to a set count. Add compares the incoming command
 * with the stored one. On a change it empties the list before storing, so only a run of payloads
 * for a single command is ever held.
 */
using System.Collections.Generic;

namespace Care.Library {
    public class PayloadBuffer {
        public class PayloadList {
            public short Command = 0;
            private int _listLength = 0;
            public List<byte []> Payloads = new List<byte []>();
            public PayloadList(int listLength) {
                _listLength = listLength;
            }
            public void Add(byte[] payload) {
                // When full, the oldest payload is dropped first; with length 2, adding a, b, c
                // leaves [b, c].
                if (Payloads.Count == _listLength) {
                    Payloads.RemoveAt(0);
                }
                Payloads.Add(payload);
            }
            public void Clear() {
                Command = 0;
                Payloads = new List<byte[]>();
            }
        }

        private PayloadList _list;
        private int _listLength = 1;


        public PayloadBuffer() {
            _list = new PayloadList(_listLength);
        }

        public void SetListLength(int listLength) {
            _listLength = listLength;
            // Replaces the list, so the stored payloads and command are discarded.
            _list = new PayloadList(_listLength);
        }
        public void Add(short command, byte[] payload) {
            if (_list.Command != command) {
                _list.Clear();
                _list.Command = command;
            }
            _list.Add(payload);
        }
        public void Clear() {
            _list.Clear();
        }
        /// <summary>
        /// Returns the live list object, which later calls to Add and Clear keep changing.
        /// </summary>
        public PayloadList GetPayloads() {
            return _list;
        }
    }
}
