/*
 * Reads another user's profile: ID, name, comment, levels, title, follow state, online flag and
 * last access time. Every field is read without a presence test, unlike the optional fields in the
 * other decoders.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// 他のユーザーのプロフィール
    /// </summary>
    public sealed class CommonOtherProfileType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonOtherProfileType(object yaml) : base(yaml) { }
        public long UserId { get { return asMapInteger("user_id"); } }
        public string Name { get { return asMapString("name"); } }
        public string Comment { get { return asMapString("comment"); } }
        public long Level { get { return asMapInteger("level"); } }
        public long MultiLevel { get { return asMapInteger("multi_level"); } }
        public string TitleId { get { return asMapString("title_id"); } }
        /// <summary>
        /// FollowState の値
        /// </summary>
        public long FollowStatus { get { return asMapInteger("follow_status"); } }
        public bool IsOnline { get { return asMapBoolean("is_online"); } }
        public long LastAccessAt { get { return asMapInteger("last_access_at"); } }
    }
}
