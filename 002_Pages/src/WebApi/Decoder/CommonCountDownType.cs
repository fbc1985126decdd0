/*
 * Reads a count-down record from a decoded map: an identifier, two required integers and a nested
 * to_inbox array. Each to_inbox element is wrapped in the nested ToInboxType, which reads an
 * amount and a catalog identifier. The list of wrappers is rebuilt on every read.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonCountDownType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonCountDownType(object yaml) : base(yaml)
        {
        }

        public string CountDownId
        {
            get
            {
                return asMapString("count_down_id");
            }
        }
        public long CountEndAt
        {
            get
            {
                return asMapInteger("count_end_at");
            }
        }
        public long RemainDays
        {
            get
            {
                // The value is read as stored; it is not derived here from count_end_at.
                return asMapInteger("remain_days");
            }
        }
        public IList<CommonCountDownType.ToInboxType> ToInbox
        {
            get
            {
                return asMapArrayAny("to_inbox").Select(i => i == null ? null : new CommonCountDownType.ToInboxType(i)).ToList();
            }
        }
        /// <summary>
        /// Holds one to_inbox element map. Both of its properties are required reads with no
        /// presence check.
        /// </summary>
        public sealed class ToInboxType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ToInboxType(object yaml) : base(yaml)
            {
            }

            public long Amount
            {
                get
                {
                    return asMapInteger("amount");
                }
            }
            public string CatalogId
            {
                get
                {
                    return asMapString("catalog_id");
                }
            }
        }
    }
}
