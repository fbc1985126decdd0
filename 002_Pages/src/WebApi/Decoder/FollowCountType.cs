/*
 * Exposes a user's follower and following counts, each read as an integer from the wrapped map.
 */
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class FollowCountType : BakedBase {
    public FollowCountType(object yaml) :base(yaml) {}

    /* ユーザーをフォローしている人数 */
    public long FollowerCount { get {return asMapInteger("follower_count");}}

    /* ユーザーのフォロー人数 */
    public long FollowingCount { get {return asMapInteger("following_count");}}
  }
}
