/*
 * Hands out numbered tickets and tracks which ones are outstanding with a ring of bit flags.
 * purchase advances a counter and sets the flag at counter modulo capacity, verify reads that
 * flag, and consume clears it once verify passes. clear drops every outstanding ticket.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WebApi
{
    public sealed class TicketCounter
    {
        BitArray flags_;
        uint capacity_;
        uint counter_;
        public TicketCounter(uint capacity = 64)
        {
            // A capacity of 0 is raised to 1, so the modulo below never divides by zero.
            capacity_ = System.Math.Max(capacity, 1);
            flags_ = new BitArray((int)capacity_);
            // The int overload of Range excludes its maximum, so the start lies in [0, 65534].
            counter_ = (uint)UnityEngine.Random.Range(0, ushort.MaxValue);
            clear();
        }

        public Ticket purchase()
        {
            ++counter_;
            // With capacity 64 and the counter at 101, the slot is 37; an id 64 higher maps to the
            // same slot, because only the slot is stored.
            var index = counter_ % capacity_;
            flags_.Set((int)index, true);
            return new Ticket(counter_);
        }

        public bool consume(Ticket ticket)
        {
            if (!verify(ticket)) { return false; }
            var index = ticket.Identifier % capacity_;
            flags_.Set((int)index, false);

            return true;
        }

        public bool verify(Ticket ticket)
        {
            var index = ticket.Identifier % capacity_;
            return flags_.Get((int)index);
        }

        public void clear()
        {
            flags_.SetAll(false);
        }

        public struct Ticket
        {
            public Ticket(uint id)
            {
                identifier_ = id;
            }

            uint identifier_;
            public uint Identifier
            {
                get { return identifier_; }
                private set { identifier_ = value; }
            }
        }
    }
}
