/*
 * Reads one drop record from a decoded map, holding an area, a wave identifier and two kinds of
 * treasure lists. Wipeout treasures sit directly on the record. Defeats is an array of DefeatsType
 * entries, each with its own target and treasures array, so those treasures are reached through
 * two levels of wrapping.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonDropElementType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonDropElementType(object yaml) : base(yaml)
        {
        }

        public long Area
        {
            get
            {
                return asMapInteger("area");
            }
        }
        public IList<CommonDropElementType.DefeatsType> Defeats
        {
            get
            {
                // Each defeats element is wrapped in the nested DefeatsType; null elements remain
                // null and keep their positions.
                return asMapArrayAny("defeats").Select(i => i == null ? null : new CommonDropElementType.DefeatsType(i)).ToList();
            }
        }
        public long WaveId
        {
            get
            {
                return asMapInteger("wave_id");
            }
        }
        public IList<CommonTreasureType> WipeoutTreasures
        {
            get
            {
                return asMapArrayAny("wipeout_treasures").Select(i => i == null ? null : new CommonTreasureType(i)).ToList();
            }
        }
        /// <summary>
        /// These treasures use the same CommonTreasureType wrapper as WipeoutTreasures above, but
        /// are read from the defeat entry's own map under "treasures".
        /// </summary>
        public sealed class DefeatsType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public DefeatsType(object yaml) : base(yaml)
            {
            }

            public long Target
            {
                get
                {
                    return asMapInteger("target");
                }
            }
            public IList<CommonTreasureType> Treasures
            {
                get
                {
                    return asMapArrayAny("treasures").Select(i => i == null ? null : new CommonTreasureType(i)).ToList();
                }
            }
        }
    }
}
