/*
 * Reads tutorial progress as two id-and-step pairs, main and frontier, plus an optional list of
 * integer flags. Ids are strings and steps are integers, each read from the map on every access.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Collections.Generic;

    public sealed class CommonTutorialProgressType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTutorialProgressType(object yaml)
            : base(yaml)
        {
        }

        // flags
        public IList<long> Flags
        {
            get
            {
                // A missing flags key gives null, not an empty list, so check for null before
                // iterating.
                return AsMapAny.ContainsKey("flags") ? asMapArrayInteger("flags") : (IList<long>) default(IList<long>);
            }
        }

        // frontier_id
        public string FrontierId
        {
            get
            {
                return asMapString("frontier_id");
            }
        }

        // frontier_step
        public long FrontierStep
        {
            get
            {
                return asMapInteger("frontier_step");
            }
        }

        // main_id
        public string MainId
        {
            get
            {
                return asMapString("main_id");
            }
        }

        // main_step
        public long MainStep
        {
            get
            {
                return asMapInteger("main_step");
            }
        }
    }
}
