/*
 * Decodes the responses of the payment calls: deposits for several store channels and their
 * request registrations, a purchase-eligibility check, transaction cancellation, a payment-result
 * fetch and a payment recovery. Each outer class wraps the parsed response, exposes the same
 * envelope fields, and builds a nested ResultType on demand from the result key. Two result shapes
 * recur: a status alone, for the check, cancellation and registration calls, and a status plus
 * optional inventory, resource and rewards, for calls that grant items. Every getter reads
 * AsMapAny afresh, so repeated access builds new wrappers and lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace WebApi
{
    namespace Decoder
    {
        namespace Api
        {
            namespace Payment
            {
                /// <summary>
                /// 決済（AppStore）
                /// </summary>
                public sealed class ApppurchaseDeposit : YamlSchemaBakedClassGenerator.BakedBaseOuter<ApppurchaseDeposit>
                {
                    /// <summary>
                    /// Deposit response. The parsed object handed to the base is the map in which
                    /// every getter below looks up its keys.
                    /// </summary>
                    public ApppurchaseDeposit(object yaml) : base(yaml)
                    {
                    }

                    /// <summary>
                    /// Empty static constructor; it prepares no type-level state.
                    /// </summary>
                    static ApppurchaseDeposit()
                    {
                    }

                    public string Debug
                    {
                        // Debug, ExpireAt, ReqId and SessionId all test presence first, so each is
                        // null when its key is absent.
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Read through the indexer with no presence test. A present null maps to a
                        // null Result, and anything else maps to a new ResultType.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    public long ResultCode
                    {
                        // No presence test and no nullable type, so the response is treated as
                        // always carrying result_code.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    /// <summary>
                    /// Result shape shared by the grant-carrying calls in this file: a status plus
                    /// optional inventory, resource and rewards.
                    /// </summary>
                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public CommonInventoryType Inventory
                        {
                            // A missing inventory key gives null. Because only ContainsKey is
                            // tested, a key present with a null value still reaches the
                            // CommonInventoryType constructor.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }

                        public CommonResourceType Resource
                        {
                            // Applies the same presence rule as Inventory to the resource key.
                            get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; }
                        }

                        public IList<CommonRewardType> Rewards
                        {
                            // A missing rewards key gives null, not an empty list, so check for
                            // null before iterating. When present, each read maps the array again
                            // and keeps null elements; for example, [r1, null] becomes a two-item
                            // list with null at index 1.
                            get { return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => (i == null) ? null : new CommonRewardType(i)).ToList() : null; }
                        }

                        public long Status
                        {
                            // Required, unlike the three optional fields above: read from the
                            // result map with no presence test.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 購入可能かどうか確認
                /// </summary>
                public sealed class CanPurchase : YamlSchemaBakedClassGenerator.BakedBaseOuter<CanPurchase>
                {
                    /// <summary>
                    /// Eligibility check before a purchase; its result carries nothing but a
                    /// status.
                    /// </summary>
                    public CanPurchase(object yaml) : base(yaml)
                    {
                    }

                    static CanPurchase()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Each access builds a new ResultType, so read Status once and keep the
                        // value if it is tested more than once.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // Compare with 1 exactly; for example, a code of 0 or -3 means Status is
                        // skipped.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        /// <summary>
                        /// A plain long with no presence test, and this type assigns no meaning to
                        /// its values.
                        /// </summary>
                        public long Status
                        {
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（TORVATRA）取引の取り消し
                /// </summary>
                public sealed class ConfirmDeleteTransaction : YamlSchemaBakedClassGenerator.BakedBaseOuter<ConfirmDeleteTransaction>
                {
                    /// <summary>
                    /// Response to cancelling a transaction: the shared envelope with a status-only
                    /// result.
                    /// </summary>
                    public ConfirmDeleteTransaction(object yaml) : base(yaml)
                    {
                    }

                    static ConfirmDeleteTransaction()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // A result key holding null gives a null Result, so test Result before
                        // reading Status.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // Read this first. With result_code 1 and status 1 the cancellation
                        // succeeded; with result_code 1 and status 0 it did not. With any other
                        // code, Status is not consulted at all.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    /// <summary>
                    /// 取引の取り消し成功で1、それ以外で0
                    /// </summary>
                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        /// <summary>
                        /// Read unconditionally from the result map; the meaning of its values is
                        /// given in the note on ResultType.
                        /// </summary>
                        public long Status
                        {
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（DMMクライアント）結果取得
                /// </summary>
                public sealed class GetTorvatraClientPaymentResult : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetTorvatraClientPaymentResult>
                {
                    /// <summary>
                    /// Fetches the outcome of a client-side payment. Its result has the
                    /// grant-carrying shape, so Inventory, Resource and Rewards may appear
                    /// alongside Status.
                    /// </summary>
                    public GetTorvatraClientPaymentResult(object yaml) : base(yaml)
                    {
                    }

                    static GetTorvatraClientPaymentResult()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Each read wraps the result value anew; a null value gives a null Result.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // Check this before reading Status, as for the other status-carrying calls
                        // here. Inventory, Resource and Rewards need no such gate for null safety,
                        // because each tests its own key.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public CommonInventoryType Inventory
                        {
                            // Each getter in this type tests only whether its key is present; the
                            // stored value itself is not checked for null.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }

                        public CommonResourceType Resource
                        {
                            get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; }
                        }

                        public IList<CommonRewardType> Rewards
                        {
                            // Returns null for a missing rewards key but an empty list for an
                            // empty array, so a caller can tell the two cases apart.
                            get { return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => (i == null) ? null : new CommonRewardType(i)).ToList() : null; }
                        }

                        public long Status
                        {
                            // Read with no presence test, unlike the three optional fields above.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（Google Play）
                /// </summary>
                public sealed class InappbillingDeposit : YamlSchemaBakedClassGenerator.BakedBaseOuter<InappbillingDeposit>
                {
                    /// <summary>
                    /// Deposit response for another store channel, with the same fields as
                    /// ApppurchaseDeposit. The types are distinct, though, so one cannot be passed
                    /// where the other is expected.
                    /// </summary>
                    public InappbillingDeposit(object yaml) : base(yaml)
                    {
                    }

                    static InappbillingDeposit()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // The getter can return null when the stored result value is null, so
                        // check it before reaching into Status or the optional fields.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    public long ResultCode
                    {
                        // Carries no note here about Status, but Status still sits inside a Result
                        // that may be null.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public CommonInventoryType Inventory
                        {
                            // Yields null only when the key is absent; a present key is always
                            // wrapped.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }

                        public CommonResourceType Resource
                        {
                            get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; }
                        }

                        public IList<CommonRewardType> Rewards
                        {
                            // Recomputed on each access: reading Rewards twice maps the array
                            // twice and returns two separate lists.
                            get { return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => (i == null) ? null : new CommonRewardType(i)).ToList() : null; }
                        }

                        public long Status
                        {
                            // Read unconditionally from the result map as a long.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（Google Play）の決済リクエスト登録
                /// </summary>
                public sealed class InappbillingRequest : YamlSchemaBakedClassGenerator.BakedBaseOuter<InappbillingRequest>
                {
                    /// <summary>
                    /// Response to registering a payment request; the result carries only a status.
                    /// </summary>
                    public InappbillingRequest(object yaml) : base(yaml)
                    {
                    }

                    static InappbillingRequest()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // A new ResultType is built per access from the result value, or null when
                        // that value is null.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // For example, result_code 1 means Result.Status should be read, and
                        // result_code -2 means it should be left alone.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public long Status
                        {
                            // Raw long from the result map, read with no presence test.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（レシボ）
                /// </summary>
                public sealed class ReciboDeposit : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReciboDeposit>
                {
                    /// <summary>
                    /// Deposit response with the grant-carrying result shape, laid out the same as
                    /// the other deposit classes in this file.
                    /// </summary>
                    public ReciboDeposit(object yaml) : base(yaml)
                    {
                    }

                    static ReciboDeposit()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Each read returns a new wrapper, or null for a null result value.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    public long ResultCode
                    {
                        // Read with no presence test; the envelope is treated as always including
                        // result_code.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public CommonInventoryType Inventory
                        {
                            // Presence-tested: an absent inventory key gives null.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }

                        public CommonResourceType Resource
                        {
                            get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; }
                        }

                        public IList<CommonRewardType> Rewards
                        {
                            // Returns null when rewards is missing. Otherwise it returns a new
                            // list on every read, with null array elements kept as null entries.
                            get { return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => (i == null) ? null : new CommonRewardType(i)).ToList() : null; }
                        }

                        public long Status
                        {
                            // Required field of this result, read with no presence test.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（レシボ）の決済リクエスト登録
                /// </summary>
                public sealed class ReciboRequest : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReciboRequest>
                {
                    /// <summary>
                    /// Response to registering a payment request for the same channel as
                    /// ReciboDeposit, with a status-only result.
                    /// </summary>
                    public ReciboRequest(object yaml) : base(yaml)
                    {
                    }

                    static ReciboRequest()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // A null result value gives a null Result, so test it before reading
                        // Status.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // For example, a code of 1 lets Status be read, and a code of 0 or a
                        // negative one means Status is ignored.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public long Status
                        {
                            // Raw long from the result map; this type gives no meaning to its
                            // values.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
                /// <summary>
                /// 決済（DMMクライアント）リカバー
                /// </summary>
                public sealed class RecoverTorvatraClientPayment : YamlSchemaBakedClassGenerator.BakedBaseOuter<RecoverTorvatraClientPayment>
                {
                    /// <summary>
                    /// Response to recovering a client-side payment. The result is grant-carrying,
                    /// and its status separates three outcomes.
                    /// </summary>
                    public RecoverTorvatraClientPayment(object yaml) : base(yaml)
                    {
                    }

                    static RecoverTorvatraClientPayment()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Built anew per access, or null when the result value is null.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// ※resultCodeが1以外の場合statusは参照しない
                    /// </summary>
                    public long ResultCode
                    {
                        // Only a code of 1 gives Status a meaning. Then branch three ways: status
                        // 1 means the payment succeeded, status 0 means the reward was already
                        // granted, so rewards should not be granted twice, and status -1 reports a
                        // failed payment.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    /// <summary>
                    /// 決済成功で1、報酬付与済で0、決済失敗で-1
                    /// </summary>
                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public CommonInventoryType Inventory
                        {
                            // The inventory key is tested for presence only, so a present null
                            // still reaches the CommonInventoryType constructor.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }

                        public CommonResourceType Resource
                        {
                            // Applies the same presence rule to the resource key.
                            get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; }
                        }

                        public IList<CommonRewardType> Rewards
                        {
                            // A missing rewards key gives null, and an empty array gives an empty
                            // list; each read maps the array again.
                            get { return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => (i == null) ? null : new CommonRewardType(i)).ToList() : null; }
                        }

                        public long Status
                        {
                            // Three values are described on ResultType, so a switch on this long
                            // needs a default branch for any other value.
                            get { return asMapInteger("status"); }
                        }
                    }
                }
            }
        }
    }
}
