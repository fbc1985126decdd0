/*
 * Reads an exchange shop group: its ID and its list of exchange entries.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    /// <summary>
    /// アイテム交換所のグループとその交換品
    /// </summary>
    public sealed class CommonItemExchangeGroupType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonItemExchangeGroupType(object yaml) : base(yaml) { }
        public string GroupId { get { return asMapString("group_id"); } }
        /// <summary>
        /// Each read builds a new list, and null elements stay null.
        /// </summary>
        public IList<CommonItemExchangeDetailType> Items { get { return asMapArrayAny("items").Select(i => i == null ? null : new CommonItemExchangeDetailType(i)).ToList(); } }
    }
}
