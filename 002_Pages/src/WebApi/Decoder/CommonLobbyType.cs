/*
 * Reads a multiplayer lobby: its IDs, quest type, member count, an optional comment, its tags and
 * its owner. The nested tag and owner types read their own fields from the same raw map.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// マルチプレイのロビー
    /// </summary>
    public sealed class CommonLobbyType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonLobbyType(object yaml) : base(yaml) { }
        public string LobbyId { get { return asMapString("lobby_id"); } }
        public long QuestType { get { return asMapInteger("quest_type"); } }
        public string SectionId { get { return asMapString("section_id"); } }
        /// <summary>
        /// An absent comment reads as an empty string, never null.
        /// </summary>
        public string Comment { get { return AsMapAny.ContainsKey("comment") ? asMapString("comment") : string.Empty; } }
        public long MemberCount { get { return asMapInteger("member_count"); } }
        /// <summary>
        /// Tags and Owner are null when their stored value is null.
        /// </summary>
        public TagsType Tags { get { var s = AsMapAny["tags"]; return s == null ? null : new TagsType(s); } }
        public OwnerType Owner { get { var s = AsMapAny["owner"]; return s == null ? null : new OwnerType(s); } }

        /// <summary>
        /// Holds the lobby's rank and round tags as integers.
        /// </summary>
        public sealed class TagsType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public TagsType(object yaml) : base(yaml) { }
            /// <summary>
            /// 0..2
            /// </summary>
            public long Rank { get { return asMapInteger("rank"); } }
            /// <summary>
            /// 0..2
            /// </summary>
            public long Round { get { return asMapInteger("round"); } }
        }

        /// <summary>
        /// Holds the owner's profile and unit, each null when its stored value is null.
        /// </summary>
        public sealed class OwnerType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public OwnerType(object yaml) : base(yaml) { }
            public CommonOtherProfileType Profile { get { var s = AsMapAny["profile"]; return s == null ? null : new CommonOtherProfileType(s); } }
            public CommonUnitV2Type Unit { get { var s = AsMapAny["unit"]; return s == null ? null : new CommonUnitV2Type(s); } }
        }
    }
}
