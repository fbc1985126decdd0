// Stand-in for the game's room relay server: one room, its members keyed by uid with their 1-based slots.
using System.Collections.Generic;
using System.Linq;

namespace RelayServer
{
    public class Room
    {
        public string Id;
        public string Key;
        public int MaxMembers;
        public string Host;
        public readonly Dictionary<string, byte> Slots = new Dictionary<string, byte>();

        // The asked slot when it is free and in range, else the lowest free one; 0 when the room is full.
        public byte FreeSlot(byte wanted)
        {
            if (Slots.Count >= MaxMembers)
            {
                return 0;
            }
            if (wanted > 0 && wanted <= MaxMembers && !Slots.ContainsValue(wanted))
            {
                return wanted;
            }
            for (byte slot = 1; slot <= MaxMembers; slot++)
            {
                if (!Slots.ContainsValue(slot))
                {
                    return slot;
                }
            }
            return 0;
        }

        public string[] Members()
        {
            return Slots.OrderBy(m => m.Value).Select(m => m.Key).ToArray();
        }

        public byte[] SlotNumbers()
        {
            return Slots.OrderBy(m => m.Value).Select(m => m.Value).ToArray();
        }
    }
}
