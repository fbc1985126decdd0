/*
 * Gives a typed, read-only view of the response to updating a party formation. The outer class
 * exposes the shared envelope fields, and the nested result carries only an optional inventory.
 */
namespace WebApi
{
    namespace Decoder
    {
        namespace Api
        {
            namespace Party
            {
                /// <summary>
                /// 編成の更新
                /// </summary>
                public sealed class Modify : YamlSchemaBakedClassGenerator.BakedBaseOuter<Modify>
                {
                    /// <summary>
                    /// Passes the parsed response to the base; all getters below read it back
                    /// through AsMapAny on every access.
                    /// </summary>
                    public Modify(object yaml) : base(yaml)
                    {
                    }

                    static Modify()
                    {
                    }

                    public string Debug
                    {
                        // Debug, ExpireAt, ReqId and SessionId each test presence first, so each
                        // is null when its key is missing.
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
                        // Looked up with the indexer and no presence test; a present null gives a
                        // null Result.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    public long ResultCode
                    {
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
                            // The test is ContainsKey, not a null check on the value. So a missing
                            // inventory gives null, but a key present with a null value is still
                            // passed to CommonInventoryType's constructor.
                            get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; }
                        }
                    }
                }
            }
        }
    }
}
