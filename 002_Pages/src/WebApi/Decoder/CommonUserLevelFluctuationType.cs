/*
 * Decodes a user level change as three nested maps, prev, after and additional, each holding the
 * same six integer keys: cube, energy, follow, follower, gold and level. The three nested types
 * share that shape but are separate classes, so each outer property returns its own type. A null
 * nested value yields a null wrapper rather than an object with zero fields.
 */
namespace WebApi.Decoder
{
    public sealed class CommonUserLevelFluctuationType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUserLevelFluctuationType(object yaml)
            : base(yaml)
        {
        }

        // additional
        public AdditionalType Additional
        {
            get
            {
                // Read through the indexer like prev and after; a null value gives null, otherwise
                // the map is wrapped as AdditionalType.
                var j = AsMapAny["additional"];
                return j == null ? default(AdditionalType) : new AdditionalType(j);
            }
        }

        // after
        public AfterType After
        {
            get
            {
                // An after map {"level": 5} read beside a prev map {"level": 4} gives After.Level
                // 5 and Prev.Level 4; any comparison between them is left to the caller.
                var j = AsMapAny["after"];
                return j == null ? default(AfterType) : new AfterType(j);
            }
        }

        // prev
        public PrevType Prev
        {
            get
            {
                // Same null rule as after and additional; no check ties the three maps together,
                // so their fields are never cross-checked here.
                var j = AsMapAny["prev"];
                return j == null ? default(PrevType) : new PrevType(j);
            }
        }

        /// <summary>
        /// Six integer fields read on each access; no ContainsKey guard is used, so every key is
        /// read directly.
        /// </summary>
        public sealed class AdditionalType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public AdditionalType(object yaml)
                : base(yaml)
            {
            }

            // cube
            public long Cube
            {
                get
                {
                    // Read as a long integer, so a map holding cube 3 gives Cube 3; follow and
                    // follower below are separate keys despite their similar names.
                    return asMapInteger("cube");
                }
            }

            // energy
            public long Energy
            {
                get
                {
                    return asMapInteger("energy");
                }
            }

            // follow
            public long Follow
            {
                get
                {
                    return asMapInteger("follow");
                }
            }

            // follower
            public long Follower
            {
                get
                {
                    return asMapInteger("follower");
                }
            }

            // gold
            public long Gold
            {
                get
                {
                    return asMapInteger("gold");
                }
            }

            // level
            public long Level
            {
                get
                {
                    return asMapInteger("level");
                }
            }
        }

        /// <summary>
        /// Same six keys as AdditionalType, read from the after map.
        /// </summary>
        public sealed class AfterType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public AfterType(object yaml)
                : base(yaml)
            {
            }

            // cube
            public long Cube
            {
                get
                {
                    return asMapInteger("cube");
                }
            }

            // energy
            public long Energy
            {
                get
                {
                    return asMapInteger("energy");
                }
            }

            // follow
            public long Follow
            {
                get
                {
                    return asMapInteger("follow");
                }
            }

            // follower
            public long Follower
            {
                get
                {
                    return asMapInteger("follower");
                }
            }

            // gold
            public long Gold
            {
                get
                {
                    return asMapInteger("gold");
                }
            }

            // level
            public long Level
            {
                get
                {
                    return asMapInteger("level");
                }
            }
        }

        /// <summary>
        /// Same six keys again, read from the prev map; the three classes are not interchangeable
        /// despite matching fields.
        /// </summary>
        public sealed class PrevType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public PrevType(object yaml)
                : base(yaml)
            {
            }

            // cube
            public long Cube
            {
                get
                {
                    return asMapInteger("cube");
                }
            }

            // energy
            public long Energy
            {
                get
                {
                    return asMapInteger("energy");
                }
            }

            // follow
            public long Follow
            {
                get
                {
                    return asMapInteger("follow");
                }
            }

            // follower
            public long Follower
            {
                get
                {
                    return asMapInteger("follower");
                }
            }

            // gold
            public long Gold
            {
                get
                {
                    return asMapInteger("gold");
                }
            }

            // level
            public long Level
            {
                get
                {
                    return asMapInteger("level");
                }
            }
        }
    }
}
