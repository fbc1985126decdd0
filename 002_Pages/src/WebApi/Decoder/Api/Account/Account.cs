/*
 * Wraps each parsed response map in a typed, read-only view, with one outer class per response
 * kind. Each outer class passes the raw node to the YAML-schema base BakedBaseOuter<T> and exposes
 * the shared envelope keys: debug, expire_at, req_id, result, result_code, server_time and
 * session_id. Its nested ResultType wraps the "result" sub-node through the JSON-schema BakedBase.
 * The classes hold no values of their own: each getter looks its key up in AsMapAny at call time,
 * and each nested object is built as a new wrapper on every access. Optional keys are guarded by
 * ContainsKey or a null check and come back as null, while required keys go straight to
 * asMapInteger, asMapString or asMapBoolean.
 */
namespace WebApi.Decoder.Api.Account {
    /// <summary>
    /// Envelope whose result carries only a status number. The constructor hands the raw node to
    /// the base class, which is where AsMapAny and the asMap* readers get their data.
    /// </summary>
    public sealed class AgreeTos : YamlSchemaBakedClassGenerator.BakedBaseOuter<AgreeTos> {
        public AgreeTos(object yaml) : base(yaml) {
        }
        static AgreeTos() {
        }
        /// <summary>
        /// Optional: if the "debug" key is absent this returns null rather than an empty string. A
        /// present key is read through asMapString.
        /// </summary>
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        /// <summary>
        /// Both branches are cast to long? so that the conditional expression has a single type. An
        /// absent "expire_at" gives null instead of 0, which lets callers tell a missing value from
        /// a stored zero.
        /// </summary>
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        /// <summary>
        /// Follows the same absent-to-null rule as ExpireAt. A map holding "req_id": 5 gives 5, and
        /// a map without the key gives null.
        /// </summary>
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Wraps the "result" sub-node. It derives from the JSON-schema BakedBase while the outer
        /// class derives from the YAML-schema BakedBaseOuter&lt;T&gt;, so the two levels read
        /// through different base classes.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Required field: it has no ContainsKey guard, so a missing "status" is left to
            /// asMapInteger to handle.
            /// </summary>
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
        }
        /// <summary>
        /// The node is fetched through the AsMapAny indexer with no ContainsKey check, and null
        /// comes back only when the stored value is null. Each call wraps the same node in a new
        /// ResultType, so hold on to the returned object when reading several fields.
        /// </summary>
        public AgreeTos.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new AgreeTos.ResultType(node) : null;
            }
        }
        /// <summary>
        /// Required envelope fields: result_code and server_time are read unguarded and returned as
        /// plain long, never null.
        /// </summary>
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        /// <summary>
        /// The envelope's session id is optional here, unlike the required session_id that some
        /// results, such as Create.ResultType, read directly.
        /// </summary>
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result carries account identifiers and credentials (login_id, user_id, token,
    /// uh, session_id), plus asset version and tutorial progress sub-objects.
    /// </summary>
    public sealed class Create : YamlSchemaBakedClassGenerator.BakedBaseOuter<Create> {
        public Create(object yaml) : base(yaml) {
        }
        static Create() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Uses the indexer-then-null pattern, not ContainsKey: a non-null node is wrapped in
            /// CommonAssetVersionType, and a null node gives null.
            /// </summary>
            public CommonAssetVersionType AssetVersion {
                get {
                    object node = AsMapAny["asset_version"];
                    return node != null ? new CommonAssetVersionType(node) : null;
                }
            }
            /// <summary>
            /// login_id and user_id are both required and returned as long, with no null state.
            /// </summary>
            public long LoginId {
                get {
                    return asMapInteger("login_id");
                }
            }
            /// <summary>
            /// Required inside the result, so it is read without a guard, while the envelope-level
            /// SessionId further down stays optional.
            /// </summary>
            public string SessionId {
                get {
                    return asMapString("session_id");
                }
            }
            /// <summary>
            /// Required string, read as-is. The token and uh keys here match those in the
            /// login-by-id and migration results.
            /// </summary>
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Same indexer-then-null pattern as AssetVersion. The node is wrapped in
            /// CommonTutorialProgressType anew on each access.
            /// </summary>
            public CommonTutorialProgressType TutorialProgress {
                get {
                    object node = AsMapAny["tutorial_progress"];
                    return node != null ? new CommonTutorialProgressType(node) : null;
                }
            }
            /// <summary>
            /// Required string under the key "uh", returned unchanged.
            /// </summary>
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Same indexer-then-null access as the other Result getters, here producing a
        /// Create.ResultType.
        /// </summary>
        public Create.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new Create.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        /// <summary>
        /// Optional envelope session id. It comes back null when the key is absent, even when
        /// Result.SessionId holds a value.
        /// </summary>
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose ResultType has the same four keys as GetMigrationNumber.ResultType but is a
    /// separate type, so a change made to one is not shared with the other.
    /// </summary>
    public sealed class CreateMigrationNumber : YamlSchemaBakedClassGenerator.BakedBaseOuter<CreateMigrationNumber> {
        public CreateMigrationNumber(object yaml) : base(yaml) {
        }
        static CreateMigrationNumber() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// All four result fields are required longs, read without any guard.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Read unguarded as a long, so there is no null state to test. A result missing
            /// "available_at" goes to asMapInteger as is.
            /// </summary>
            public long AvailableAt {
                get {
                    return asMapInteger("available_at");
                }
            }
            /// <summary>
            /// This ExpireAt reads "expire_at" from the result sub-map and is a required long. It
            /// is distinct from the outer, optional long? ExpireAt, which reads the same key name
            /// from the envelope map.
            /// </summary>
            public long ExpireAt {
                get {
                    return asMapInteger("expire_at");
                }
            }
            /// <summary>
            /// Required number under "migration_number", returned as a long. Whatever width
            /// asMapInteger delivers is what callers get.
            /// </summary>
            public long MigrationNumber {
                get {
                    return asMapInteger("migration_number");
                }
            }
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a CreateMigrationNumber.ResultType.
        /// </summary>
        public CreateMigrationNumber.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new CreateMigrationNumber.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result holds a single required string under "torvatra_games_id".
    /// </summary>
    public sealed class GetTorvatraGamesId : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetTorvatraGamesId> {
        public GetTorvatraGamesId(object yaml) : base(yaml) {
        }
        static GetTorvatraGamesId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Read directly with asMapString, with no guard, so this getter never substitutes null
            /// for a missing key.
            /// </summary>
            public string TorvatraGamesId {
                get {
                    return asMapString("torvatra_games_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a GetTorvatraGamesId.ResultType.
        /// </summary>
        public GetTorvatraGamesId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new GetTorvatraGamesId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result reports a boolean for terms agreement and may carry a terms object.
    /// </summary>
    public sealed class GetTorvatraProperty : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetTorvatraProperty> {
        public GetTorvatraProperty(object yaml) : base(yaml) {
        }
        static GetTorvatraProperty() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Required boolean read by asMapBoolean. There is no nullable form, so a result that
            /// reads successfully gives either true or false.
            /// </summary>
            public bool IsAgreedTos {
                get {
                    return asMapBoolean("is_agreed_tos");
                }
            }
            /// <summary>
            /// Guarded by ContainsKey rather than a null check. An absent "tos" gives null, but a
            /// present key whose value is null is still passed to CommonTosType.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a GetTorvatraProperty.ResultType.
        /// </summary>
        public GetTorvatraProperty.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new GetTorvatraProperty.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Same shape as GetTorvatraProperty but a distinct type. Changes to one are not carried over to the
    /// other.
    /// </summary>
    public sealed class GetTorvatraPropertyByViewerId : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetTorvatraPropertyByViewerId> {
        /// <summary>
        /// Its nested ResultType is also separate from GetTorvatraProperty.ResultType. Code that
        /// handles both must accept each type, or read the shared is_agreed_tos and tos fields from
        /// each one itself.
        /// </summary>
        public GetTorvatraPropertyByViewerId(object yaml) : base(yaml) {
        }
        static GetTorvatraPropertyByViewerId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Required boolean, read the same way as in GetTorvatraProperty.ResultType.
            /// </summary>
            public bool IsAgreedTos {
                get {
                    return asMapBoolean("is_agreed_tos");
                }
            }
            /// <summary>
            /// Uses the ContainsKey guard, as in GetTorvatraProperty, so a present key with a null
            /// value still reaches the CommonTosType constructor.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a GetTorvatraPropertyByViewerId.ResultType.
        /// </summary>
        public GetTorvatraPropertyByViewerId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new GetTorvatraPropertyByViewerId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result mirrors the keys of CreateMigrationNumber's result: available_at,
    /// expire_at, migration_number and status.
    /// </summary>
    public sealed class GetMigrationNumber : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetMigrationNumber> {
        public GetMigrationNumber(object yaml) : base(yaml) {
        }
        static GetMigrationNumber() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            /// <summary>
            /// Each of this result's four fields is a required long read straight through
            /// asMapInteger.
            /// </summary>
            public long AvailableAt {
                get {
                    return asMapInteger("available_at");
                }
            }
            /// <summary>
            /// Read from the result sub-map as a required long. This differs from the nullable
            /// outer ExpireAt, which reads the same key name from the envelope.
            /// </summary>
            public long ExpireAt {
                get {
                    return asMapInteger("expire_at");
                }
            }
            public long MigrationNumber {
                get {
                    return asMapInteger("migration_number");
                }
            }
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a GetMigrationNumber.ResultType.
        /// </summary>
        public GetMigrationNumber.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new GetMigrationNumber.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result adds an optional information message, a multi-device status and terms.
    /// Unlike LoginByTorvatraGamesId and LoginByTorvatraViewerId, it has no token, uh or user_id.
    /// </summary>
    public sealed class Login : YamlSchemaBakedClassGenerator.BakedBaseOuter<Login> {
        public Login(object yaml) : base(yaml) {
        }
        static Login() {
        }
        /// <summary>
        /// multi_device_status: Next stops this device (the account is in use on another one).
        /// </summary>
        public enum ConstantsMultiDeviceStatus {
            /// <summary>
            /// The enum's only named value. MultiDeviceStatus is a long?, so compare by casting,
            /// for example result.MultiDeviceStatus == (long)Login.ConstantsMultiDeviceStatus.Next.
            /// That is true for a stored 2, and false for null or any other number.
            /// </summary>
            Next = 2,
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Wraps Login's "result" node. Here session_id is required, and information,
        /// multi_device_status and tos are optional.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public CommonAssetVersionType AssetVersion {
                get {
                    object node = AsMapAny["asset_version"];
                    return node != null ? new CommonAssetVersionType(node) : null;
                }
            }
            /// <summary>
            /// Message payload with a required text and a required numeric message_type. Login,
            /// LoginByTorvatraGamesId and LoginByTorvatraViewerId each declare their own copy of
            /// this type, so the copies are not interchangeable.
            /// </summary>
            public sealed class InformationType : JsonSchemaBakedClassGenerator.BakedBase {
                public InformationType(object yaml) : base(yaml) {
                }
                public string Message {
                    get {
                        return asMapString("message");
                    }
                }
                public long MessageType {
                    get {
                        return asMapInteger("message_type");
                    }
                }
            }
            /// <summary>
            /// Guarded by ContainsKey, so an absent "information" gives null. A new InformationType
            /// is built on each call.
            /// </summary>
            public Login.ResultType.InformationType Information {
                get {
                    return AsMapAny.ContainsKey("information") ? new Login.ResultType.InformationType(AsMapAny["information"]) : null;
                }
            }
            /// <summary>
            /// An absent key gives null. A stored 2 matches ConstantsMultiDeviceStatus.Next, and
            /// other numbers have no name in the enum, so code that switches on the value needs a
            /// default branch.
            /// </summary>
            public long? MultiDeviceStatus {
                get {
                    return AsMapAny.ContainsKey("multi_device_status") ? (long?)asMapInteger("multi_device_status") : (long?)null;
                }
            }
            /// <summary>
            /// Required string inside the result, read unguarded, unlike the optional envelope
            /// SessionId.
            /// </summary>
            public string SessionId {
                get {
                    return asMapString("session_id");
                }
            }
            /// <summary>
            /// Guarded by ContainsKey, so a key that is present with a null value is still handed
            /// to CommonTosType.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
            /// <summary>
            /// Indexer-then-null pattern rather than ContainsKey, in contrast to the guarded
            /// Information and Tos getters just above.
            /// </summary>
            public CommonTutorialProgressType TutorialProgress {
                get {
                    object node = AsMapAny["tutorial_progress"];
                    return node != null ? new CommonTutorialProgressType(node) : null;
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a Login.ResultType.
        /// </summary>
        public Login.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new Login.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Login variant whose result combines Login's fields with the credential fields seen in Create
    /// (token, uh, user_id). The named multi-device value is declared only on Login, as
    /// Login.ConstantsMultiDeviceStatus.
    /// </summary>
    public sealed class LoginByTorvatraGamesId : YamlSchemaBakedClassGenerator.BakedBaseOuter<LoginByTorvatraGamesId> {
        public LoginByTorvatraGamesId(object yaml) : base(yaml) {
        }
        static LoginByTorvatraGamesId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Of this result's fields, only information, multi_device_status and tos are optional.
        /// Every other key is required, and asset_version and tutorial_progress are null-checked
        /// after indexing.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public CommonAssetVersionType AssetVersion {
                get {
                    object node = AsMapAny["asset_version"];
                    return node != null ? new CommonAssetVersionType(node) : null;
                }
            }
            /// <summary>
            /// A separate copy of the information payload with the same two required keys as
            /// Login's. Values cannot be assigned across the copies.
            /// </summary>
            public sealed class InformationType : JsonSchemaBakedClassGenerator.BakedBase {
                public InformationType(object yaml) : base(yaml) {
                }
                public string Message {
                    get {
                        return asMapString("message");
                    }
                }
                public long MessageType {
                    get {
                        return asMapInteger("message_type");
                    }
                }
            }
            /// <summary>
            /// ContainsKey guard: an absent "information" gives null, and a present key is wrapped
            /// in this class's own InformationType.
            /// </summary>
            public LoginByTorvatraGamesId.ResultType.InformationType Information {
                get {
                    return AsMapAny.ContainsKey("information") ? new LoginByTorvatraGamesId.ResultType.InformationType(AsMapAny["information"]) : null;
                }
            }
            /// <summary>
            /// Nullable status, with the same encoding as Login: compare it against
            /// (long)Login.ConstantsMultiDeviceStatus.Next, and treat null as an absent key.
            /// </summary>
            public long? MultiDeviceStatus {
                get {
                    return AsMapAny.ContainsKey("multi_device_status") ? (long?)asMapInteger("multi_device_status") : (long?)null;
                }
            }
            public string SessionId {
                get {
                    return asMapString("session_id");
                }
            }
            /// <summary>
            /// Required credential string, read unguarded like uh below.
            /// </summary>
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Guarded by ContainsKey, as in Login, so only an absent key gives null.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
            public CommonTutorialProgressType TutorialProgress {
                get {
                    object node = AsMapAny["tutorial_progress"];
                    return node != null ? new CommonTutorialProgressType(node) : null;
                }
            }
            /// <summary>
            /// Required string under "uh", returned unchanged.
            /// </summary>
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            /// <summary>
            /// Required numeric user id, read as long.
            /// </summary>
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a LoginByTorvatraGamesId.ResultType.
        /// </summary>
        public LoginByTorvatraGamesId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new LoginByTorvatraGamesId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Login by viewer id. Unlike LoginByTorvatraGamesId, its result has no terms field.
    /// </summary>
    public sealed class LoginByTorvatraViewerId : YamlSchemaBakedClassGenerator.BakedBaseOuter<LoginByTorvatraViewerId> {
        /// <summary>
        /// Apart from the missing terms field, its result keys match LoginByTorvatraGamesId,
        /// including its own copy of InformationType.
        /// </summary>
        public LoginByTorvatraViewerId(object yaml) : base(yaml) {
        }
        static LoginByTorvatraViewerId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Wraps this variant's "result" node. Here only information and multi_device_status are
        /// guarded by ContainsKey.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public CommonAssetVersionType AssetVersion {
                get {
                    object node = AsMapAny["asset_version"];
                    return node != null ? new CommonAssetVersionType(node) : null;
                }
            }
            /// <summary>
            /// A third copy of the information payload, with required message and message_type,
            /// kept separate from the other two.
            /// </summary>
            public sealed class InformationType : JsonSchemaBakedClassGenerator.BakedBase {
                public InformationType(object yaml) : base(yaml) {
                }
                public string Message {
                    get {
                        return asMapString("message");
                    }
                }
                public long MessageType {
                    get {
                        return asMapInteger("message_type");
                    }
                }
            }
            /// <summary>
            /// ContainsKey guard: an absent key gives null instead of an InformationType.
            /// </summary>
            public LoginByTorvatraViewerId.ResultType.InformationType Information {
                get {
                    return AsMapAny.ContainsKey("information") ? new LoginByTorvatraViewerId.ResultType.InformationType(AsMapAny["information"]) : null;
                }
            }
            /// <summary>
            /// An absent key gives null. Named values are looked up in
            /// Login.ConstantsMultiDeviceStatus, since this class declares no enum.
            /// </summary>
            public long? MultiDeviceStatus {
                get {
                    return AsMapAny.ContainsKey("multi_device_status") ? (long?)asMapInteger("multi_device_status") : (long?)null;
                }
            }
            public string SessionId {
                get {
                    return asMapString("session_id");
                }
            }
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Indexer-then-null pattern, wrapping the node in CommonTutorialProgressType only when
            /// it is non-null.
            /// </summary>
            public CommonTutorialProgressType TutorialProgress {
                get {
                    object node = AsMapAny["tutorial_progress"];
                    return node != null ? new CommonTutorialProgressType(node) : null;
                }
            }
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            /// <summary>
            /// Required numeric user id, returned as long with no null state.
            /// </summary>
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a LoginByTorvatraViewerId.ResultType.
        /// </summary>
        public LoginByTorvatraViewerId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new LoginByTorvatraViewerId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Envelope whose result returns login_id, status and credentials, plus an optional terms
    /// object.
    /// </summary>
    public sealed class Migrate : YamlSchemaBakedClassGenerator.BakedBaseOuter<Migrate> {
        public Migrate(object yaml) : base(yaml) {
        }
        static Migrate() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Of the result's fields, only tos is optional. login_id, status, token, uh and user_id
        /// are read unguarded.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public long LoginId {
                get {
                    return asMapInteger("login_id");
                }
            }
            /// <summary>
            /// Required status number, with no nullable form. The result code of the envelope is a
            /// separate field.
            /// </summary>
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Guarded by ContainsKey, so a missing "tos" gives null while a present null value
            /// still reaches CommonTosType.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a Migrate.ResultType.
        /// </summary>
        public Migrate.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new Migrate.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Its result has the same keys as Migrate's, including the optional tos, but lives in a
    /// separate nested type.
    /// </summary>
    public sealed class MigrateWithTorvatraGamesId : YamlSchemaBakedClassGenerator.BakedBaseOuter<MigrateWithTorvatraGamesId> {
        public MigrateWithTorvatraGamesId(object yaml) : base(yaml) {
        }
        static MigrateWithTorvatraGamesId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Same field set and guards as Migrate.ResultType. Any change to one has to be repeated by
        /// hand in the other.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public long LoginId {
                get {
                    return asMapInteger("login_id");
                }
            }
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Guarded by ContainsKey, so an absent key gives null.
            /// </summary>
            public CommonTosType Tos {
                get {
                    return AsMapAny.ContainsKey("tos") ? new CommonTosType(AsMapAny["tos"]) : null;
                }
            }
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a MigrateWithTorvatraGamesId.ResultType.
        /// </summary>
        public MigrateWithTorvatraGamesId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new MigrateWithTorvatraGamesId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
    /// <summary>
    /// Its result drops the tos key that Migrate and MigrateWithTorvatraGamesId keep, so every
    /// remaining result field is required.
    /// </summary>
    public sealed class MigrateWithViewerId : YamlSchemaBakedClassGenerator.BakedBaseOuter<MigrateWithViewerId> {
        public MigrateWithViewerId(object yaml) : base(yaml) {
        }
        static MigrateWithViewerId() {
        }
        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }
        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : (long?)null;
            }
        }
        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : (long?)null;
            }
        }
        /// <summary>
        /// Five required fields (login_id, status, token, uh, user_id), each read directly with no
        /// ContainsKey guard.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }
            public long LoginId {
                get {
                    return asMapInteger("login_id");
                }
            }
            /// <summary>
            /// Required status, read as long. There is no null state to test.
            /// </summary>
            public long Status {
                get {
                    return asMapInteger("status");
                }
            }
            public string Token {
                get {
                    return asMapString("token");
                }
            }
            /// <summary>
            /// Required string under "uh", returned unchanged.
            /// </summary>
            public string Uh {
                get {
                    return asMapString("uh");
                }
            }
            public long UserId {
                get {
                    return asMapInteger("user_id");
                }
            }
        }
        /// <summary>
        /// Indexer-then-null access, producing a MigrateWithViewerId.ResultType.
        /// </summary>
        public MigrateWithViewerId.ResultType Result {
            get {
                object node = AsMapAny["result"];
                return node != null ? new MigrateWithViewerId.ResultType(node) : null;
            }
        }
        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }
        /// <summary>
        /// Optional envelope session id: it gives null when the key is absent, because this result
        /// carries no session_id of its own.
        /// </summary>
        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }
    }
}
