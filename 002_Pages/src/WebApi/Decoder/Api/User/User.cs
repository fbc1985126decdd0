/*
 * Exposes decoded responses from the user API calls as typed, read-only views over a key-value
 * map, with one sealed class per call. Each outer class hands the raw decoded object to its base
 * and then reads fields from AsMapAny on every property access. Nothing is cached, so repeated
 * reads rebuild any wrapper objects and lists. Optional keys are checked with ContainsKey and give
 * null when absent, while result_code, server_time and status are read directly. Most calls wrap
 * their payload in a nested ResultType built from the "result" value; ResetNewer and SetAnyOlder
 * return it as a raw dictionary instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using YamlSchemaBakedClassGenerator;
using JsonSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Passes its own type as the generic argument to BakedBaseOuter, as every outer response class
    /// here does; the nested ResultType derives from the plain BakedBase instead.
    /// </summary>
    public sealed class GetProperty : BakedBaseOuter<GetProperty>
    {
        /// <summary>
        /// The decoded object is handed to the base unchanged; every property below reads from it
        /// through AsMapAny, so this constructor does no parsing or checking of its own.
        /// </summary>
        public GetProperty(object yaml) : base(yaml) { }


        /// <summary>
        /// Debug, ExpireAt and ReqId are optional in the envelope: each getter checks ContainsKey
        /// first and returns null when the key is missing, rather than calling the typed accessor
        /// on an absent key.
        /// </summary>
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        /// <summary>
        /// The nullable return keeps a missing key apart from a real value. A response without
        /// "expire_at" gives null, while one carrying expire_at: 0 gives 0.
        /// </summary>
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static GetProperty()
        {
        }


        /// <summary>
        /// A typed view over the "result" map of this call. Almost every member is optional and
        /// returns null when its key is absent, so callers must check for null on each field they
        /// use.
        /// </summary>
        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			/// <summary>
			/// Scalar string lists come straight from asMapArrayString. Object lists, such as the
			/// one below, are mapped element by element into wrapper types.
			/// </summary>
			public IList<string> Accessories { get { return AsMapAny.ContainsKey("accessories") ? asMapArrayString("accessories") : null; } }
			/// <summary>
			/// Each read runs Select and ToList again, so it returns a new list of new wrappers.
			/// Null elements stay as null entries instead of being dropped, so indexes match the
			/// source array. For example, [a, null, b] gives three entries with the middle one
			/// null.
			/// </summary>
			public IList<CommonActressType> Actresses { get { return AsMapAny.ContainsKey("actresses") ? asMapArrayAny("actresses").Select((i) => i != null ? new CommonActressType (i) : null).ToList() : null; } }
			public IList<CommonAnalyzeOrderType> AnalyzeOrders { get { return AsMapAny.ContainsKey("analyze_orders") ? asMapArrayAny("analyze_orders").Select((i) => i != null ? new CommonAnalyzeOrderType (i) : null).ToList() : null; } }
			/// <summary>
			/// Single nested objects are wrapped from the raw value at the key once ContainsKey
			/// succeeds. Unlike Result on the outer class, there is no null check on that value, so
			/// it is passed to the wrapper constructor as it is.
			/// </summary>
			public CommonArbeitProgressType ArbeitProgress { get { return AsMapAny.ContainsKey("arbeit_progress") ? new CommonArbeitProgressType (AsMapAny["arbeit_progress"]) : null; } }
			public IList<CommonArbeitProjectType> ArbeitProjects { get { return AsMapAny.ContainsKey("arbeit_projects") ? asMapArrayAny("arbeit_projects").Select((i) => i != null ? new CommonArbeitProjectType (i) : null).ToList() : null; } }
			public CommonCapacitiesType Capacities { get { return AsMapAny.ContainsKey("capacities") ? new CommonCapacitiesType (AsMapAny["capacities"]) : null; } }
			public IList<string> Costumes { get { return AsMapAny.ContainsKey("costumes") ? asMapArrayString("costumes") : null; } }
			public IList<CommonEquipmentV2Type> Equipments { get { return AsMapAny.ContainsKey("equipments") ? asMapArrayAny("equipments").Select((i) => i != null ? new CommonEquipmentV2Type (i) : null).ToList() : null; } }
			public IList<CommonExchangeResourceType> ExchangeResources { get { return AsMapAny.ContainsKey("exchange_resources") ? asMapArrayAny("exchange_resources").Select((i) => i != null ? new CommonExchangeResourceType (i) : null).ToList() : null; } }
			public IList<CommonExpirationItemType> ExpirationItems { get { return AsMapAny.ContainsKey("expiration_items") ? asMapArrayAny("expiration_items").Select((i) => i != null ? new CommonExpirationItemType (i) : null).ToList() : null; } }
			public IList<CommonFestaResouceType> FestaResources { get { return AsMapAny.ContainsKey("festa_resources") ? asMapArrayAny("festa_resources").Select((i) => i != null ? new CommonFestaResouceType (i) : null).ToList() : null; } }
			public IList<CommonItemEffectType> ItemEffects { get { return AsMapAny.ContainsKey("item_effects") ? asMapArrayAny("item_effects").Select((i) => i != null ? new CommonItemEffectType (i) : null).ToList() : null; } }
			public IList<CommonItemType> Items { get { return AsMapAny.ContainsKey("items") ? asMapArrayAny("items").Select((i) => i != null ? new CommonItemType (i) : null).ToList() : null; } }
			public CommonMaxResourceType MaxResource { get { return AsMapAny.ContainsKey("max_resource") ? new CommonMaxResourceType (AsMapAny["max_resource"]) : null; } }
			public IList<CommonMemocaType> Memocas { get { return AsMapAny.ContainsKey("memocas") ? asMapArrayAny("memocas").Select((i) => i != null ? new CommonMemocaType (i) : null).ToList() : null; } }
			public IList<string> Olders { get { return AsMapAny.ContainsKey("olders") ? asMapArrayString("olders") : null; } }
			/// <summary>
			/// Unlike its neighbours, this getter has no ContainsKey guard, and the untyped map is
			/// returned as asMapMapAny gives it, without wrapping its entries.
			/// </summary>
			public Dictionary<string, object> Parties { get { return asMapMapAny("parties"); } }
			public CommonProfileType Profile { get { return AsMapAny.ContainsKey("profile") ? new CommonProfileType (AsMapAny["profile"]) : null; } }
			public CommonResourceType Resource { get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType (AsMapAny["resource"]) : null; } }
			public CommonSettingType Setting { get { return AsMapAny.ContainsKey("setting") ? new CommonSettingType (AsMapAny["setting"]) : null; } }
			public IList<string> Titles { get { return AsMapAny.ContainsKey("titles") ? asMapArrayString("titles") : null; } }
			/// <summary>
			/// Titles2 reads its own "titles2" key, separate from the string list under "titles",
			/// and wraps each element in the same null-preserving way as the other object lists.
			/// </summary>
			public IList<CommonTitleType> Titles2 { get { return AsMapAny.ContainsKey("titles2") ? asMapArrayAny("titles2").Select((i) => i != null ? new CommonTitleType (i) : null).ToList() : null; } }
			public CommonTutorialProgressType TutorialProgress { get { return AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType (AsMapAny["tutorial_progress"]) : null; } }
			/// <summary>
			/// Units and Weapons use the V2 common types. Like the other object lists, each access
			/// builds a fresh list, so a caller that needs a stable collection should keep the
			/// result of one read.
			/// </summary>
			public IList<CommonUnitV2Type> Units { get { return AsMapAny.ContainsKey("units") ? asMapArrayAny("units").Select((i) => i != null ? new CommonUnitV2Type (i) : null).ToList() : null; } }
			public IList<CommonWeaponV2Type> Weapons { get { return AsMapAny.ContainsKey("weapons") ? asMapArrayAny("weapons").Select((i) => i != null ? new CommonWeaponV2Type (i) : null).ToList() : null; } }
		}

		/// <summary>
		/// Reads "result" through the indexer with no ContainsKey check, so this getter expects the
		/// key to be present. A key that is present but null gives null; otherwise a new ResultType
		/// is built on each access.
		/// </summary>
		public GetProperty.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new GetProperty.ResultType(propertyValue) : null; } }
		/// <summary>
		/// ResultCode and ServerTime are not nullable and have no presence check, so they are
		/// treated as always present in the envelope. ResultCode is the value a caller would
		/// inspect before trusting Result.
		/// </summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>
		/// SessionId is optional, like Debug, and gives null when "session_id" is absent.
		/// </summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for the recommended-users call. Its envelope matches the other classes here, and
    /// its ResultType holds only the list of other users.
    /// </summary>
    public sealed class GetRecommendUsers : BakedBaseOuter<GetRecommendUsers>
    {
        public GetRecommendUsers(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static GetRecommendUsers()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			/// <summary>
			/// Unlike the lists in GetProperty.ResultType, "other_users" is read with no
			/// ContainsKey guard, so this getter relies on the key being present. Null elements are
			/// still kept as null entries.
			/// </summary>
			public IList<CommonOtherUserType> OtherUsers { get { return asMapArrayAny("other_users").Select((i) => i != null ? new CommonOtherUserType (i) : null).ToList(); } }
		}

		/// <summary>
		/// Same pattern as the other Result getters: the key is read without a presence check, and
		/// a null value gives null instead of a wrapper.
		/// </summary>
		public GetRecommendUsers.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new GetRecommendUsers.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for registering a device token. The payload is only a numeric status, read as a
    /// required integer.
    /// </summary>
    public sealed class RegisterDeviceToken : BakedBaseOuter<RegisterDeviceToken>
    {
        public RegisterDeviceToken(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static RegisterDeviceToken()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			/// <summary>
			/// Status has no presence check and is not nullable, unlike the optional envelope
			/// fields.
			/// </summary>
			public long Status { get { return asMapInteger("status"); } }
		}

		public RegisterDeviceToken.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new RegisterDeviceToken.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for removing a follower. Its shape is the same as RegisterDeviceToken, with a
    /// ResultType that holds only a required status.
    /// </summary>
    public sealed class RemoveFollower : BakedBaseOuter<RemoveFollower>
    {
        public RemoveFollower(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static RemoveFollower()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			public long Status { get { return asMapInteger("status"); } }
		}

		/// <summary>
		/// A null "result" value gives a null Result, so callers should check it before reading
		/// Status.
		/// </summary>
		public RemoveFollower.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new RemoveFollower.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Here the members are declared before the static constructor, and there is no nested
    /// ResultType. The payload is exposed only as an untyped map.
    /// </summary>
    public sealed class ResetNewer : BakedBaseOuter<ResetNewer>
    {
        public ResetNewer(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Result is the raw map from asMapMapAny rather than a typed wrapper, so callers must look
        /// up keys themselves.
        /// </summary>
        public Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        static ResetNewer()
        {
        }


    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for resetting the parental password, with a ResultType that holds only a required
    /// status.
    /// </summary>
    public sealed class ResetParentalPassword : BakedBaseOuter<ResetParentalPassword>
    {
        public ResetParentalPassword(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static ResetParentalPassword()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			public long Status { get { return asMapInteger("status"); } }
		}

		/// <summary>
		/// Built anew on each access from the "result" value. A present but null value gives null.
		/// </summary>
		public ResetParentalPassword.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new ResetParentalPassword.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for sending an opinion, with the same status-only ResultType as the other simple
    /// calls in this namespace.
    /// </summary>
    public sealed class SendOpinion : BakedBaseOuter<SendOpinion>
    {
        public SendOpinion(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static SendOpinion()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			public long Status { get { return asMapInteger("status"); } }
		}

		public SendOpinion.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new SendOpinion.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for sending a private message. Its ResultType carries the message list alongside
    /// the status.
    /// </summary>
    public sealed class SendPrivateMessage : BakedBaseOuter<SendPrivateMessage>
    {
        public SendPrivateMessage(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static SendPrivateMessage()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			/// <summary>
			/// "messages" is read with no ContainsKey guard, as in GetRecommendUsers, so the key is
			/// expected in every result. Each read builds a new list that keeps null elements in
			/// place.
			/// </summary>
			public IList<CommonChatMessageType> Messages { get { return asMapArrayAny("messages").Select((i) => i != null ? new CommonChatMessageType (i) : null).ToList(); } }
			public long Status { get { return asMapInteger("status"); } }
		}

		/// <summary>
		/// As with the other calls, a present but null "result" gives null, so check it before
		/// reading Messages or Status.
		/// </summary>
		public SendPrivateMessage.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new SendPrivateMessage.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Same shape as ResetNewer: envelope fields plus an untyped Result map, and no nested
    /// ResultType.
    /// </summary>
    public sealed class SetAnyOlder : BakedBaseOuter<SetAnyOlder>
    {
        public SetAnyOlder(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Returned as the raw dictionary, with no presence check on "result".
        /// </summary>
        public Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        static SetAnyOlder()
        {
        }


    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for setting a birthday, with a ResultType that holds only a required status.
    /// </summary>
    public sealed class SetBirthday : BakedBaseOuter<SetBirthday>
    {
        public SetBirthday(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static SetBirthday()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			public long Status { get { return asMapInteger("status"); } }
		}

		/// <summary>
		/// A null "result" value gives null. Otherwise a new SetBirthday.ResultType is made on each
		/// read.
		/// </summary>
		public SetBirthday.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new SetBirthday.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}

namespace WebApi.Decoder.Api.User
{
    /// <summary>
    /// Response for setting a comment. Its ResultType can carry the updated profile alongside the
    /// status.
    /// </summary>
    public sealed class SetComment : BakedBaseOuter<SetComment>
    {
        public SetComment(object yaml) : base(yaml) { }


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        static SetComment()
        {
        }


        public sealed class ResultType : BakedBase
        {
			public ResultType(object yaml) : base(yaml) { }


			/// <summary>
			/// Profile is optional and gives null when "profile" is absent, while Status below is
			/// required.
			/// </summary>
			public CommonProfileType Profile { get { return AsMapAny.ContainsKey("profile") ? new CommonProfileType (AsMapAny["profile"]) : null; } }
			public long Status { get { return asMapInteger("status"); } }
		}

		/// <summary>
		/// Same pattern as the other Result getters: the key is read without a presence check, and
		/// a null value gives null.
		/// </summary>
		public SetComment.ResultType Result { get { object propertyValue = AsMapAny["result"]; return propertyValue != null ? new SetComment.ResultType(propertyValue) : null; } }
		public long ResultCode { get { return asMapInteger("result_code"); } }
		public long ServerTime { get { return asMapInteger("server_time"); } }
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}
