/*
 * Wraps the game's HTTP web API in a Unity component. Public api_* methods and typed helpers build
 * a parameter dictionary, stamp it with a request id and device id in getSendParameter, and pass
 * it to httpCall, which records a Parameter and runs httpCallCoroutine around sendHttpCall. Each
 * attempt waits for connectivity, packs MessagePack (optionally encrypted) or JSON form data,
 * posts it, retries timeouts and transient failures, and decodes the reply off the main thread
 * before the responder runs. Login calls store the token, key, session id and table version that
 * later request headers carry, and Awake must run before any request is made.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UniRx;
using UnityEngine.Networking;
using MiniJSON;
using Ionic.Zlib;

namespace WebApi
{
    public class Client : MonoBehaviour
    {
        /// <summary>
        /// Key used for requests that do not use the session key: server status, account create,
        /// login, debug login and migrate. sendHttpCall uses the key only in the MessagePack path,
        /// to encrypt the body and, when the response header asks for it, to decrypt the reply.
        /// </summary>
        private const string DEFAULT_NETWORK_HASH = "NETWORK_HASH_PLACEHOLDER_0000000";
        /// <summary>
        /// IV paired with the default key. login, createAccount and debugLogin also copy it into
        /// RSAIV, so every later session-keyed request uses this IV as well.
        /// </summary>
        private const string DEFAULT_IV_128 = "IV_PLACEHOLDER16";
        /// <summary>
        /// Preference key under which createAccount saves the server-assigned login id and from
        /// which login reads it back, falling back to 0 when nothing was saved.
        /// </summary>
        private const string loginIdKey_g = "loginIdKey";

        /// <summary>
        /// Login id sent by login. It comes from the create response or from the saved preference,
        /// and the server's numeric value is cast to int.
        /// </summary>
        private int loginId_;
        /// <summary>
        /// Device and version data sent as login_args by createAccount, login and debugLogin. The
        /// same dictionary object goes into each of those requests, and updateInjusticeParam adds
        /// or overwrites its device-state keys right before each send. The initializer runs when
        /// the component is constructed, so BattleConfigs and Native must already be usable at that
        /// point.
        /// </summary>
        private Dictionary<string, object> loginArgs_ = new Dictionary<string, object>() {
			{ "multi_version", BattleConfigs.onlineVersion_g },
			{ "device_model", Native.GetDeviceModel() }
        };

        /// <summary>
        /// Default value of the "d" field from createDefaultApiParam. getSendParameter always
        /// overwrites "d" with Configs.UniqueDeviceId, so this value never reaches the server
        /// through that method.
        /// </summary>
        private const string platformDeviceName_g = "Android";
        /// <summary>
        /// Response field read by updateSessionId. A non-empty string under this key replaces
        /// SessionId for all later requests.
        /// </summary>
        private const string sessionKeyName_g = "session_id";
        /// <summary>
        /// Field that carries the per-request ticket id. getSendParameter writes it into outgoing
        /// parameters, and isPassThrough reads it from responses to consume the matching ticket.
        /// </summary>
        private const string requestIdKeyName_g = "req_id";

        /// <summary>
        /// One-byte body sent in MessagePack mode when a request has no parameter dictionary, so
        /// the post is never empty in that mode.
        /// </summary>
        private static readonly byte[] dummyPacket_g = new byte[] { 0xC0 };
        /// <summary>
        /// Lower-case fragments searched for in the lowered error message by isRetransmission. A
        /// match makes the request go out again instead of being reported.
        /// </summary>
        private static string[] deviceConnectionErrorMessage_g = new string[]
        {
            "the network connection was lost.",
        };
        /// <summary>
        /// HTTP status codes that isRetransmission treats as transient. A request failing with one
        /// of them is sent again after ERROR_WAIT_SEC instead of being reported.
        /// </summary>
        private static int[] httpStatusErrorMessage_g = new int[]
        {
            503, // SERVICE_UNAVAILABLE
            504, // GATEWAY_TIMEOUT
            408, // REQUEST_TIMEOUT
        };

        /// <summary>
        /// Receives the decoded response object. It receives null when a failure is reported inside
        /// a restart critical section (see notiferError).
        /// </summary>
        public delegate void Responder(object result);
        /// <summary>
        /// Listener signature for reported failures: the api path, a message and a status. The
        /// status is the HTTP status, 0 for decode, filter or responder failures, and -1 when the
        /// retry time limit ran out.
        /// </summary>
        public delegate void ErrorNotifer(string api, string error, int status);
        /// <summary>
        /// Returns true when a decoded response must be handled as an error. The default installed
        /// in Awake accepts every response.
        /// </summary>
        public delegate bool ErrorFilter(object result);
        /// <summary>
        /// Returns true when a decoded response must be sent again. It is checked after the error
        /// filter, and the default installed in Awake never asks for a resend.
        /// </summary>
        public delegate bool RetransmissionFilter(object result);
        /// <summary>
        /// Coroutine factory run while the device is offline or after a request timed out. The bool
        /// tells whether the device is currently disconnected.
        /// </summary>
        public delegate IEnumerator DisconnectNotifer(bool isDisconnect, string msg);
        public delegate string JsonEncode(object value);
        public delegate object JsonDecode(string value);

        /// <summary>
        /// Responder wrapper used by the quest, tutorial, multiquest and frontier helpers. It shows
        /// a connecting indicator for the lifetime of one request and runs a shared hook after the
        /// response.
        /// </summary>
        class CustomResponder
        {
            /// <summary>
            /// Static hook shared by every CustomResponder instance. It is set with setCallback and
            /// runs after the wrapped responder for each response delivered to a wrapper.
            /// </summary>
            private static System.Action<object> callback;
            private Responder responder_;
            private Common.LoadingEffect.Handle lfxHandle_;

            public CustomResponder(Responder responder)
            {
                // The indicator starts when the helper builds the wrapper, which is before the
                // request is queued. It is released only inside Responder, so it stays up until a
                // result is delivered to this wrapper.
                lfxHandle_ = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
                responder_ = responder;
            }

            /// <summary>
            /// Order matters here: the caller's responder consumes the result first, then the
            /// indicator is disposed, then the shared hook sees the same result. If the wrapped
            /// responder throws, the remaining steps are skipped and the exception reaches the try
            /// block around the responder call in sendHttpCall.
            /// </summary>
            public void Responder(object result)
            {
                responder_(result);
                lfxHandle_.Dispose();
                lfxHandle_ = null;
                if (null != callback)
                    callback(result);
            }

            /// <summary>
            /// Replaces the shared hook rather than adding to it; passing null turns the hook off.
            /// </summary>
            public static void setCallback(System.Action<object> func)
            {
                callback = func;
            }
        }

        public static uint RequestId { get; private set; }

        /// <summary>
        /// Unity creates the component, so these assignments run at construction, before Awake.
        /// defaultApiParam_, both filters and the ticket counter are created only in Awake, so no
        /// request may be issued before Awake has run.
        /// </summary>
        public Client()
        {
            // Placeholder host. sendHttpCall replaces base_ with Configs.WebApiHostName before it
            // builds each relative URL, and endpont_ stays as the separator between host and api
            // path.
            base_ = "http://127.0.0.1";
            endpont_ = "/";

            // Starting the multicast delegate with the static no-op onError keeps it non-null.
            // This matters because sendHttpCall invokes errorNotiferFunction_ without a null check
            // when a responder throws; addErrorNotifer appends further listeners to it.
            errorNotiferFunction_ = new ErrorNotifer(onError);

            // An empty token means no login yet. getSendParameter compares the token against
            // string.Empty and issues request-id tickets only once a token has been set.
            playerToken_ = string.Empty;
            sessionId_ = string.Empty;
            rsaKey_ = string.Empty;
            rsaIV_ = string.Empty;

            // Packer used both to build MessagePack request bodies and to unpack MessagePack
            // responses. The unpacking runs on a thread-pool thread in receiveDataAsObservable.
            msgPacker_ = new JsonTablePacker();

            // apiCallList_ holds keys of requests currently inside the send loop. activeRequests_
            // holds their Parameter objects so that clearAllRequest can dispose them.
            apiCallList_ = new HashSet<string>();
            activeRequests_ = new List<Parameter>();
        }

        /// <summary>
        /// Each generated endpoint wrapper stamps param in place through getSendParameter, or
        /// builds defaults when param is null, and posts to its fixed path. All wrappers use the
        /// four-argument httpCall overload, which takes both the MessagePack and the encryption
        /// flag from Configs.IsUseMessagePack, uses the session key and IV, reports errors and
        /// keeps SSL pinning on, whatever isUseMsgPack is passed. The request id is taken when the
        /// wrapper runs, so resends of the same call carry the same id.
        /// </summary>
        public void api_account_agree_tos(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/agree_tos", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_create(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/create", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_create_migration_number(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/create_migration_number", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_get_torvatra_games_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/get_torvatra_games_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_get_torvatra_property(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/get_torvatra_property", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_get_torvatra_property_by_viewer_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/get_torvatra_property_by_viewer_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_get_migration_number(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/get_migration_number", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_login(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/login", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_login_by_torvatra_games_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/login_by_torvatra_games_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_login_by_torvatra_viewer_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/login_by_torvatra_viewer_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_migrate(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/migrate", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_migrate_with_torvatra_games_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/migrate_with_torvatra_games_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_account_migrate_with_viewer_id(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/account/migrate_with_viewer_id", getSendParameter(param), isUseMsgPack, responder); }
        public void api_achievement_end_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/achievement/end_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_achievement_get_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/achievement/get_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_analyze_force_ready(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/analyze/force_ready", getSendParameter(param), isUseMsgPack, responder); }
        public void api_analyze_get_orders(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/analyze/get_orders", getSendParameter(param), isUseMsgPack, responder); }
        public void api_analyze_request_order(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/analyze/request_order", getSendParameter(param), isUseMsgPack, responder); }
        public void api_analyze_sell_all(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/analyze/sell_all", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_abort_project(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/abort_project", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_abort_task(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/abort_task", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_end_project(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/end_project", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_end_task(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/end_task", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_inspect_project(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/inspect_project", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_start_project(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/start_project", getSendParameter(param), isUseMsgPack, responder); }
        public void api_arbeit_start_task(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/arbeit/start_task", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_enhance(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/enhance", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_extend_capacity(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/extend_capacity", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_inheritance(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/inheritance", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_remodel(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/remodel", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_sell(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/sell", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_set_favorite(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/set_favorite", getSendParameter(param), isUseMsgPack, responder); }
        public void api_armament_set_memoca_slot(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/armament/set_memoca_slot", getSendParameter(param), isUseMsgPack, responder); }
        public void api_beta_can_purchase(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/beta/can_purchase", getSendParameter(param), isUseMsgPack, responder); }
        public void api_beta_inappbilling_request(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/beta/inappbilling_request", getSendParameter(param), isUseMsgPack, responder); }
        public void api_buildfesta_invest_facility(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/buildfesta/invest_facility", getSendParameter(param), isUseMsgPack, responder); }
        public void api_buildfesta_invest_product(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/buildfesta/invest_product", getSendParameter(param), isUseMsgPack, responder); }
        public void api_dailymission_end_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/dailymission/end_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_dailymission_get_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/dailymission/get_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_eventlogin_get_progress(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/eventlogin/get_progress", getSendParameter(param), isUseMsgPack, responder); }
        public void api_festa_get_chapters(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/festa/get_chapters", getSendParameter(param), isUseMsgPack, responder); }
        public void api_festa_get_info(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/festa/get_info", getSendParameter(param), isUseMsgPack, responder); }
        public void api_festa_get_scenarios(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/festa/get_scenarios", getSendParameter(param), isUseMsgPack, responder); }
        public void api_festa_read_scenario(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/festa/read_scenario", getSendParameter(param), isUseMsgPack, responder); }
        public void api_festa_receive_rewards(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/festa/receive_rewards", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_achieve_map(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/achieve_map", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_close_march(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/close_march", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_continue_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/continue_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_end_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/end_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_get_accum_bonus(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/get_accum_bonus", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_get_stage_info(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/get_stage_info", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_get_supporters(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/get_supporters", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_give_up(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/give_up", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_modify_stock_order(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/modify_stock_order", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_occupy_hex(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/occupy_hex", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_release_hex(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/release_hex", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_reset_march(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/reset_march", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_resolve_accum_bonus(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/resolve_accum_bonus", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_retry_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/retry_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_setup_march(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/setup_march", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_start_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/start_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_subcontract_hex(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/subcontract_hex", getSendParameter(param), isUseMsgPack, responder); }
        public void api_frontier_top(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/frontier/top", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha_exchange(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha/exchange", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha_get_list(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha/get_list", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha_lot(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha/lot", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha3_fix_retry_lot(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha3/fix_retry_lot", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha3_get_list(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha3/get_list", getSendParameter(param), isUseMsgPack, responder); }
        public void api_gacha3_lot(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/gacha3/lot", getSendParameter(param), isUseMsgPack, responder); }
        public void api_home_bingo(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/home/bingo", getSendParameter(param), isUseMsgPack, responder); }
        public void api_home_top(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/home/top", getSendParameter(param), isUseMsgPack, responder); }
        public void api_inbox_get_receivables(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/inbox/get_receivables", getSendParameter(param), isUseMsgPack, responder); }
        public void api_inbox_receive(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/inbox/receive", getSendParameter(param), isUseMsgPack, responder); }
        public void api_item_exchange(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/item/exchange", getSendParameter(param), isUseMsgPack, responder); }
        public void api_item_gacha_point_exchange(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/item/gacha_point_exchange", getSendParameter(param), isUseMsgPack, responder); }
        public void api_item_get_exchange_list(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/item/get_exchange_list", getSendParameter(param), isUseMsgPack, responder); }
        public void api_item_set_older_exchange_list(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/item/set_older_exchange_list", getSendParameter(param), isUseMsgPack, responder); }
        public void api_item_use(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/item/use", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_accept_invitation(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/accept_invitation", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_accept_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/accept_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_chapter_recommended_join_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/chapter_recommended_join_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_create_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/create_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_describe_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/describe_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_inquiry_rejoinable_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/inquiry_rejoinable_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_invite(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/invite", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_join_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/join_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_kick_member(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/kick_member", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_list_invitation(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/list_invitation", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_list_invitee(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/list_invitee", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_list_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/list_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_list_mutual_follow_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/list_mutual_follow_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_modify_lobby_condition(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/modify_lobby_condition", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_random_join_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/random_join_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_recommended_join_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/recommended_join_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_refuse_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/refuse_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_matching_rejoin_lobby(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/matching/rejoin_lobby", getSendParameter(param), isUseMsgPack, responder); }
        public void api_memoca_extend_capacity(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/memoca/extend_capacity", getSendParameter(param), isUseMsgPack, responder); }
        public void api_multiquest_end_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/multiquest/end_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_multiquest_prepare_end_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/multiquest/prepare_end_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_multiquest_prepare_start_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/multiquest/prepare_start_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_multiquest_start_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/multiquest/start_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_offerboard_end_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/offerboard/end_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_offerboard_get_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/offerboard/get_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_offerboard_receive_missions(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/offerboard/receive_missions", getSendParameter(param), isUseMsgPack, responder); }
        public void api_party_modify(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/party/modify", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_apppurchase_deposit(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/apppurchase_deposit", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_can_purchase(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/can_purchase", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_confirm_delete_transaction(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/confirm_delete_transaction", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_get_torvatra_client_payment_result(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/get_torvatra_client_payment_result", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_inappbilling_deposit(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/inappbilling_deposit", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_inappbilling_request(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/inappbilling_request", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_recibo_deposit(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/recibo_deposit", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_recibo_request(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/recibo_request", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_recover_torvatra_client_payment(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/recover_torvatra_client_payment", getSendParameter(param), isUseMsgPack, responder); }
        public void api_payment_register_deleted_transaction(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/payment/register_deleted_transaction", getSendParameter(param), isUseMsgPack, responder); }
        public void api_quest_get_chapters(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/quest/get_chapters", getSendParameter(param), isUseMsgPack, responder); }
        public void api_quest_get_parts(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/quest/get_parts", getSendParameter(param), isUseMsgPack, responder); }
        public void api_quest_get_sections(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/quest/get_sections", getSendParameter(param), isUseMsgPack, responder); }
        public void api_questquiz_end_quiz(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/questquiz/end_quiz", getSendParameter(param), isUseMsgPack, responder); }
        public void api_questquiz_start_quiz(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/questquiz/start_quiz", getSendParameter(param), isUseMsgPack, responder); }
        public void api_relay_login(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/relay/login", getSendParameter(param), isUseMsgPack, responder); }
        public void api_scenario_end_scenario(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/scenario/end_scenario", getSendParameter(param), isUseMsgPack, responder); }
        public void api_scenario_get_list(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/scenario/get_list", getSendParameter(param), isUseMsgPack, responder); }
        public void api_scenario_get_scenarios(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/scenario/get_scenarios", getSendParameter(param), isUseMsgPack, responder); }
        public void api_scenario_start_scenario(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/scenario/start_scenario", getSendParameter(param), isUseMsgPack, responder); }
        public void api_server_maintenance_status(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/server/maintenance_status", getSendParameter(param), isUseMsgPack, responder); }
        public void api_server_ping(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/server/ping", getSendParameter(param), isUseMsgPack, responder); }
        public void api_server_status(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/server/status", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_continue_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/continue_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_end_scenario(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/end_scenario", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_end_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/end_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_get_stage_info(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/get_stage_info", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_get_supporters(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/get_supporters", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_retry_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/retry_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_start_scenario(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/start_scenario", getSendParameter(param), isUseMsgPack, responder); }
        public void api_singlequest_start_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/singlequest/start_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_tutorial_end_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/tutorial/end_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_tutorial_gacha_lot(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/tutorial/gacha_lot", getSendParameter(param), isUseMsgPack, responder); }
        public void api_tutorial_start_stage(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/tutorial/start_stage", getSendParameter(param), isUseMsgPack, responder); }
        public void api_unit_enhance(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/unit/enhance", getSendParameter(param), isUseMsgPack, responder); }
        public void api_unit_modify(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/unit/modify", getSendParameter(param), isUseMsgPack, responder); }
        public void api_unit_present(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/unit/present", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_check_parental_password(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/check_parental_password", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_delete_device_token(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/delete_device_token", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_find_by_name(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/find_by_name", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_follow(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/follow", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_follow(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_follow", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_follower(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_follower", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_other_user(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_other_user", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_private_message(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_private_message", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_property(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_property", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_get_recommend_users(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/get_recommend_users", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_register_device_token(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/register_device_token", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_remove_follower(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/remove_follower", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_reset_parental_password(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/reset_parental_password", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_send_opinion(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/send_opinion", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_send_private_message(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/send_private_message", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_any_older(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_any_older", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_birthday(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_birthday", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_comment(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_comment", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_control_type(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_control_type", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_event_announce_older(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_event_announce_older", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_frontier_tutorial_step(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_frontier_tutorial_step", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_name(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_name", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_older(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_older", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_parental_password(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_parental_password", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_platform_connect_flag(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_platform_connect_flag", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_push_notify(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_push_notify", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_stopper(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_stopper", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_title(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_title", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_tutorial_flag(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_tutorial_flag", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_set_tutorial_step(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/set_tutorial_step", getSendParameter(param), isUseMsgPack, responder); }
        public void api_user_unfollow(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/user/unfollow", getSendParameter(param), isUseMsgPack, responder); }
        public void api_webstorage_get_items(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/webstorage/get_items", getSendParameter(param), isUseMsgPack, responder); }
        public void api_webstorage_set_items(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"api/v2/webstorage/set_items", getSendParameter(param), isUseMsgPack, responder); }
        /// <summary>
        /// Debug endpoints follow the same path through httpCall and differ from the others only in
        /// their apidebug prefix.
        /// </summary>
        public void apidebug_account_login_by_name(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/account/login_by_name", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_achievement_force_complete(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/achievement/force_complete", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_eventcode_resolve(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/eventcode/resolve", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_eventlogin_addcontainer(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/eventlogin/addcontainer", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_eventlogin_addcontent(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/eventlogin/addcontent", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_frontier_switch_map(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/frontier/switch_map", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_inbox_add(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/inbox/add", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_offerboard_force_complete(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/offerboard/force_complete", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_server_error(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/server/error", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_unit_modify_parameter(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/unit/modify_parameter", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_user_add_from_catalog(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/user/add_from_catalog", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_user_delete_from_catalog(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/user/delete_from_catalog", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_user_modify_all_tutorial(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/user/modify_all_tutorial", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_user_mutual_follow(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/user/mutual_follow", getSendParameter(param), isUseMsgPack, responder); }
        public void apidebug_user_open_quest(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"apidebug/v2/user/open_quest", getSendParameter(param), isUseMsgPack, responder); }
        /// <summary>
        /// Same pattern with a reception prefix. Every wrapper builds a relative path, so
        /// sendHttpCall prepends the configured host.
        /// </summary>
        public void reception_access_go_through(Dictionary<string, object> param, Responder responder, bool isUseMsgPack = false) { httpCall(@"reception/v2/access/go_through", getSendParameter(param), isUseMsgPack, responder); }

        /// <summary>
        /// Refreshes the device-state flags in loginArgs_ right before an account request, so the
        /// server receives the current state instead of values from construction time.
        /// </summary>
        private void updateInjusticeParam()
        {
            // Any exception from the native checks is swallowed. loginArgs_ then keeps whatever
            // flags were written before the failure, or the values of an earlier call, and the
            // account request still goes out.
            try
            {
                // One native check feeds two flags. Any kind other than MASK_NONE, or
                // AppInfo.IsRoot, sets jailbreak, and emulator tests only the single emulator mask
                // bit of the same kind. Example: kind equal to MASK_NONE with IsRoot false gives
                // jailbreak false and emulator false.
                var kind = Native.checkRootedDevice();
                loginArgs_["jailbreak"] = AppInfo.IsRoot || (kind != Native.InjusticeKind.MASK_NONE);
                loginArgs_["debugger"] = AppInfo.IsDebuggerConnected;
                loginArgs_["emulator"] = ((int)kind & (int)Native.InjusticeKind.MASK_ON_BLUESTACKS) != 0;
            }
            catch (System.Exception) { }
        }
		
		/// <summary>
		/// Signature shared by the three RpcQueue entry points, so createQueue can pick one of them
		/// and call it the same way.
		/// </summary>
		private delegate void queueFunc(System.Action<object> func);
		/// <summary>
		/// Selects which RpcQueue method createQueue hands the action to. What each mode does is
		/// decided inside RpcQueue.
		/// </summary>
		public enum QueueType{
			sequential = 0,
			reliable = 1,
			predicable = 2
		}
		
		/// <summary>
		/// Schedules action on the shared RpcQueue found through ServiceLocator. The queue later
		/// invokes the wrapper with a sender that is cast to Client, so a sender of any other type
		/// throws InvalidCastException before action runs.
		/// </summary>
		public static void createQueue(System.Action<Client> action, QueueType type = QueueType.sequential)
		{
            var queue = ServiceLocator<RpcQueue>.Instance;
			queueFunc func = null;
			switch(type){
                case QueueType.predicable:
                    func = queue.predicable;
                    break;
                case QueueType.reliable:
                    func = queue.reliable;
                    break;
                case QueueType.sequential :
                    func = queue.sequential;
                    break;
			}
			// func stays null only for a QueueType value outside the three named members, such as
			// a cast integer. In that case nothing is queued and action never runs.
			if(null == func)
				return;
			
			func((sender)=>{
                var self = (Client)sender;
                action(self);
            });
		}

        public void getDestinationServer(Responder responder)
        {
        }

        /// <summary>
        /// Reads the global setting on each access. The request paths below read
        /// Configs.IsUseMessagePack directly instead of going through this property.
        /// </summary>
        public bool IsUseMsgPack
        {
            get
            {
                return Configs.IsUseMessagePack;
            }
        }

        /// <summary>
        /// Cold observable: every Subscribe sends a new status request. It uses the default key and
        /// IV, turns SSL pinning off and passes ignoreError through. With ignoreError true a failed
        /// request never reaches the responder, so the sequence neither emits nor completes.
        /// Returning Disposable.Empty means unsubscribing does not cancel the request.
        /// </summary>
        public IObservable<WebApi.Decoder.Api.Server.Status> getServerStatus(bool ignoreError=false)
        {
            return Observable.Create<WebApi.Decoder.Api.Server.Status>(
                (obs) =>{
                    httpCall(
                        @"api/v2/server/status", 
                        getSendParameter(null), 
                        Configs.IsUseMessagePack, 
                        Configs.IsUseMessagePack,
                        DEFAULT_NETWORK_HASH,
                        DEFAULT_IV_128, ignoreError, false,
                        (r)=>{
                            WebApi.Decoder.Api.Server.Status tmpRes =  (WebApi.Decoder.Api.Server.Status)r;
                            // Syncs the client's server clock from each status reply before
                            // subscribers see it, so OnNext handlers can already rely on the
                            // updated time.
                            Timer.ServerClock.update( tmpRes.ServerTime );
                            obs.OnNext((WebApi.Decoder.Api.Server.Status)r);
                            obs.OnCompleted();
                        }
                    );
                    return Disposable.Empty;
                }
            );
        }

        /// <summary>
        /// Same cold, non-cancellable pattern as getServerStatus, but the request is encrypted with
        /// the session key and IV, errors are ignored and SSL pinning stays on.
        /// </summary>
        public IObservable<WebApi.Decoder.Api.Server.MaintenanceStatus> getMentenansStatus()
        {
            return Observable.Create<WebApi.Decoder.Api.Server.MaintenanceStatus>(
                (obs) =>{
                    var sendParam = Common.ArrayHash.Root.Temp?.dump(true);
                    string eventWinData = Common.EventWin.Root.Instance?.reload(true);
                    // The master field is added only when the event window reload returns data;
                    // otherwise the dumped parameters are sent as they are.
                    if(eventWinData!=null)
                    {
                        sendParam.Add("master", eventWinData);
                    }

                    httpCall(
                        @"api/v2/server/maintenance_status", 
                        getSendParameter(sendParam), 
                        Configs.IsUseMessagePack, 
                        Configs.IsUseMessagePack,
                        RSAKey,
                        RSAIV, true, true,
                        (r)=>{
                            WebApi.Decoder.Api.Server.MaintenanceStatus tmpRes =  (WebApi.Decoder.Api.Server.MaintenanceStatus)r;
                            Timer.ServerClock.update( tmpRes.ServerTime );
                            obs.OnNext((WebApi.Decoder.Api.Server.MaintenanceStatus)r);
                            obs.OnCompleted();
                        }
                    );
                    return Disposable.Empty;
                }
            );
        }
        /// <summary>
        /// Sends the push device token under the session key with errors ignored. Like the other
        /// observable helpers, it emits once per subscription and only when a response arrives, and
        /// it refreshes the server clock before emitting.
        /// </summary>
        public IObservable<WebApi.Decoder.Api.User.RegisterDeviceToken> registerDeviceToken(string id)
        {
            return Observable.Create<WebApi.Decoder.Api.User.RegisterDeviceToken>(
                (obs) =>{
                    var api_name = @"api/v2/user/register_device_token";
                    
                    Dictionary<string, object> param = new Dictionary<string,object>();
                    param.Add("device_token", id);
                    
                    httpCall(
                        api_name, 
                        getSendParameter(param), 
                        Configs.IsUseMessagePack,  
                        Configs.IsUseMessagePack,
                        RSAKey,
                        RSAIV, true, true,
                        (r)=>{
                            var x = (WebApi.Decoder.Api.User.RegisterDeviceToken)r;
                            Timer.ServerClock.update( x.ServerTime );
                            obs.OnNext( x );
                            obs.OnCompleted();
                        }
                    );
                    return Disposable.Empty;
                }
            );
        }


		
		public void createAccount(string deviceId, UserFromAttributeData userFromAttribute,  Responder responder)
		{
			// createDefaultApiParam supplies "d", which getSendParameter then overwrites with the
			// unique device id. A request id is added only if a player token was already set, and
			// the c, a and p attribution fields are added only when userFromAttribute is given,
			// each null field being sent as an empty string.
			var param = getSendParameter(createDefaultApiParam());
            // param holds the same loginArgs_ object, so the flags refreshed here are the ones
            // packed when sendHttpCall builds the body.
            updateInjusticeParam();
            param.Add("login_args", loginArgs_);
            if(null != userFromAttribute)
            {
                param.Add("c", userFromAttribute.fromCode ?? string.Empty);
                param.Add("a", userFromAttribute.fromAffiliate ?? string.Empty);
                param.Add("p", userFromAttribute.fromParam ?? string.Empty);   
            }
            // Sent with the default key and IV; errors are reported and SSL pinning stays on.
            httpCall(
				@"api/v2/account/create", param, Configs.IsUseMessagePack, 
                Configs.IsUseMessagePack,
				DEFAULT_NETWORK_HASH, DEFAULT_IV_128, false, true,
				(r)=>{
					// All session state is stored before the caller's responder runs, so code in
					// that responder can issue session-keyed requests right away. Uh becomes the
					// key for later encryption, the IV resets to the default, and the login id is
					// persisted so later login calls can send it.
					var x = (WebApi.Decoder.Api.Account.Create)r;
					PlayerToken = x.Result.Token;
					RSAKey = x.Result.Uh;
					RSAIV = DEFAULT_IV_128;
					SessionId = x.Result.SessionId;
                    loginId_ = (int)x.Result.LoginId;
					TableVersion = (int)x.Result.AssetVersion.Sheet;
                    Timer.ServerClock.update( x.ServerTime );
                    AppInfo.saveInteger(loginIdKey_g, loginId_);
					responder(r);
				}
			);
		}

        /// <summary>
        /// Restores a saved account. The token and user hash become PlayerToken and RSAKey before
        /// the request is built, so getSendParameter issues a request id for it, but the login
        /// request itself is encrypted with the default key and the default IV.
        /// </summary>
        public void login(string playerToken, string userHash, Responder responder)
        {
            PlayerToken = playerToken;
            RSAKey = userHash;
            RSAIV = DEFAULT_IV_128;
            // Reads the id saved by createAccount; 0 is sent when none was saved.
            loginId_ = AppInfo.loadInteger(loginIdKey_g, 0);
            updateInjusticeParam();
            var param = new Dictionary<string, object>()
            {
                {"login_id", loginId_ },
                {"login_args", loginArgs_ }
            };
            httpCall(@"api/v2/account/login", getSendParameter(param), Configs.IsUseMessagePack,
                Configs.IsUseMessagePack,
                DEFAULT_NETWORK_HASH, RSAIV, false, true,
                (r) =>
                {
                    // Only the session id, table version and clock come from the reply; token and
                    // key keep the values passed in.
                    var x = (WebApi.Decoder.Api.Account.Login)r;
                    SessionId = x.Result.SessionId;
                    TableVersion = (int)x.Result.AssetVersion.Sheet;
                    Timer.ServerClock.update(x.ServerTime);
                    responder(r);
                }
            );
        }
		
		public void debugLogin(string name, Responder responder)
		{
            // Debug login by account name that skips the tutorial. It stores the returned token,
            // key and session like createAccount, except the login id, which is neither read nor
            // saved.
            updateInjusticeParam();
            var param = new Dictionary<string, object>()
            {
                {"name", name},
                {"is_skip_tutorial", true },
                {"login_args", loginArgs_ }
            };
            httpCall(@"apidebug/v2/account/login_by_name", getSendParameter(param), Configs.IsUseMessagePack,
                Configs.IsUseMessagePack, 
                DEFAULT_NETWORK_HASH, DEFAULT_IV_128, false, true,
				(r)=>{
					var x = (WebApi.Decoder.Apidebug.Account.LoginByName)r;
					PlayerToken = x.Result.Token;
					RSAKey = x.Result.Uh;
					RSAIV = DEFAULT_IV_128;
					SessionId = x.Result.SessionId;
					TableVersion = (int)x.Result.AssetVersion.Sheet;
                    Timer.ServerClock.update( x.ServerTime );
					responder(r);
				}
			);
		}	
		
		//=====================================================================================
		public void questGetSections(string partId, string chapterId, Responder responder)
		{
			// From here on the helpers build named parameters and go through the matching api_*
			// wrapper with a CustomResponder, so each of them shows the connecting indicator until
			// its response is handed over.
			var param = new Dictionary<string, object>()
			{
				{"part_id", partId},
				{"chapter_id", chapterId},
			};
			
			api_quest_get_sections(param, new Responder(new CustomResponder(responder).Responder));
		}
		
		public void singleQuestStartStage(int questType, string sectionId, int level, int partyNumber, long? supporterId,Responder responder)
		{
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"party_number", partyNumber},
			};
			// supporter_user_id is sent only when a supporter is chosen; with supporterId null the
			// key is absent rather than sent as null.
			if (supporterId.HasValue)
			{
				param.Add("supporter_user_id", supporterId);
			}
			api_singlequest_start_stage(param, new Responder(new CustomResponder(responder).Responder));
		}
		
		public void singleQuestEndStage(int questType, string sectionId, int level, string gameId,bool isWin, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder)
		{
			// Battle result without a score. The overload below adds a score field and otherwise
			// sends the same keys to the same endpoint.
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"game_id", gameId},
				{"is_win", isWin},
				{"defeats", defeats},
				{"logs", logs},
			};
			api_singlequest_end_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		public void singleQuestEndStage(int questType, string sectionId, int level, string gameId, int score, bool isWin, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder)
		{
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"game_id", gameId},
				{"score", score},
				{"is_win", isWin},
				{"defeats", defeats},
				{"logs", logs},
			};
			api_singlequest_end_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		public void singleQuestContinueStage(int questType, string sectionId, int level, int partyNumber, long? supporterId,string game_id,Responder responder)
		{			
			// Continues a stage under its existing game_id; the supporter is optional, as in
			// singleQuestStartStage.
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"party_number", partyNumber},
				{"game_id", game_id},				
			};
			if (supporterId.HasValue) {
				param.Add("supporter_user_id", supporterId);
			}
			api_singlequest_continue_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		public void singleQuestRetryStage(string game_id, int retryType, Responder responder)
		{			
			// Sent as retry_type together with the game id of the stage being retried.
			var param = new Dictionary<string, object>()
			{
				{"game_id", game_id},
				{"retry_type", retryType},
			};
			api_singlequest_retry_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

        public void multiquestPrepareStartStage(long lobbyId, long[] entryUsers, Responder responder)
        {
            // entry_users becomes a list of one-key dictionaries instead of a plain id array.
            // Example: entryUsers {7, 9} is sent as [{user_id: 7}, {user_id: 9}], and an empty
            // array sends an empty list.
            var param = new Dictionary<string, object>()
            {
                {"lobby_id", lobbyId},
            };

            var userIds = new List<Dictionary<string,long>>();
            for(var k=0; k<entryUsers.Length; k++)
            {
                var user = new Dictionary<string,long>();
                user.Add("user_id", entryUsers[k]);
                userIds.Add(user);                
            }
            param.Add("entry_users", userIds);

            api_multiquest_prepare_start_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

        public void multiquestStartStage(string gameId, Responder responder)
        {
            var param = new Dictionary<string, object>()
            {
                {"game_id", gameId},
            };
            api_multiquest_start_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

        public void multiquestPrePareEndStage(string gameId, bool isWin, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder)
        {
            // The prepare request carries the result, defeats and logs, while multiquestEndStage
            // sends only the game id.
            var param = new Dictionary<string, object>()
            {
                {"game_id", gameId},
                {"is_win", isWin},
                {"defeats", defeats},
                {"logs", logs},
            };
            api_multiquest_prepare_end_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

        public void multiquestEndStage(string gameId, Responder responder)
        {
            var param = new Dictionary<string, object>()
            {
                {"game_id", gameId},
            };
            api_multiquest_end_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

        public void setTutorialStep(long step, Responder responder)
        {
            // The tutorial step goes out as a long under the step key.
            var param = new Dictionary<string, object>()
            {
				{"step", step},
            };
            api_user_set_tutorial_step(param, new Responder(new CustomResponder(responder).Responder));
        }
		
		public void tutorialStartStage(int questType, string sectionId, int level, int partyNumber, long? supporterId,Responder responder)
		{
			// Tutorial counterpart of singleQuestStartStage, sending quest type, section, level
			// and party number to the tutorial endpoint.
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"party_number", partyNumber},
			};
			api_tutorial_start_stage(param, new Responder(new CustomResponder(responder).Responder));
		}
		
		public void tutorialEndStage(int questType, string sectionId, int level, string gameId,bool isWin, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder)
		{
			// Same result fields as singleQuestEndStage without a score, posted to the tutorial
			// endpoint.
			var param = new Dictionary<string, object>()
			{
				{"quest_type", questType},
				{"section_id", sectionId},
				{"level", level},
				{"game_id", gameId},
				{"is_win", isWin},
				{"defeats", defeats},
				{"logs", logs},
			};
			api_tutorial_end_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		//frontier用のメソッド===========================================================
		public void frontierStartStage(string frontierId, long hexId, int partyNumber, long? supporterId, Responder responder)
		{
			// Frontier stages are addressed by frontier id and hex id instead of section and
			// level; the supporter key is added only when a supporter is given.
			var param = new Dictionary<string, object>()
			{
				{"frontier_id",frontierId}, 
				{"hex_id",hexId},
				{"party_number",partyNumber},
			};
			if (supporterId.HasValue)
			{
				param.Add("supporter_user_id", supporterId);
			}
			api_frontier_start_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		public void frontierEndStage(string gameId, bool isWin, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder)
		{
			// Frontier result with only game id, win flag, defeats and logs; the frontier and hex
			// are not resent.
			var param = new Dictionary<string, object>()
			{
				{"game_id", gameId},
				{"is_win", isWin},
				{"defeats", defeats},
				{"logs", logs},
			};
			api_frontier_end_stage(param, new Responder(new CustomResponder(responder).Responder));
		}		
		
		public void frontierContinueStage(int questType, string frontierId,long hexId, int partyNumber, long? supporterId,string game_id,Responder responder)
		{			
			// The continue request reuses the single-quest key names: the frontier id goes out as
			// section_id and the hex id as level, next to quest_type, party_number and game_id.
			var param = new Dictionary<string, object>()
			{				
				{"quest_type", questType},
				{"section_id", frontierId},
				{"level", hexId},
				{"party_number", partyNumber},
				{"game_id", game_id},				
			};
			if (supporterId.HasValue) {
				param.Add("supporter_user_id", supporterId);
			}
			api_frontier_continue_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

		public IObservable<WebApi.Decoder.Api.Account.Migrate> migrate(Dictionary<string, object> param)
		{
			// Account migration as a cold observable with the default key and IV; the caller's
			// param dictionary is stamped in place by getSendParameter, and the server clock is
			// updated before emitting.
			return Observable.Create<WebApi.Decoder.Api.Account.Migrate>(
				(obs) =>{
					httpCall(
						@"api/v2/account/migrate", 
						getSendParameter(param), 
						Configs.IsUseMessagePack,
						Configs.IsUseMessagePack,
						DEFAULT_NETWORK_HASH, DEFAULT_IV_128, false, true,
						(r)=>{
							WebApi.Decoder.Api.Account.Migrate tmpRes =  (WebApi.Decoder.Api.Account.Migrate)r;
                            Timer.ServerClock.update( tmpRes.ServerTime );
							obs.OnNext((WebApi.Decoder.Api.Account.Migrate)r);
							obs.OnCompleted();
						}
					);
					return Disposable.Empty;
				}
			);
		}

		public void frontierRetryStage(string game_id, int retryType, Responder responder)
		{			
			// Frontier counterpart of singleQuestRetryStage with the same two fields.
			var param = new Dictionary<string, object>()
			{
				{"game_id", game_id},
				{"retry_type", retryType},
			};
            api_frontier_retry_stage(param, new Responder(new CustomResponder(responder).Responder));
		}

        public void marchFrontierStartStage(string frontierId, long hexId, int partyNumber, long? supporterId, Responder responder)
        {
            // Sends exactly the same fields to the same endpoint as frontierStartStage.
            var param = new Dictionary<string, object>()
            {
				{"frontier_id",frontierId}, 
				{"hex_id",hexId},
				{"party_number",partyNumber},
            };
            if (supporterId.HasValue)
            {
                param.Add("supporter_user_id", supporterId);
            }
            api_frontier_start_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

        public void marchFrontierEndStage(string gameId, bool isWin, List<Dictionary<string, object>> units, List<Dictionary<string, object>> defeats, Dictionary<string, object> logs, Responder responder, int withdraw=-1)
        {
            // continuations carries the units list. withdraw is a tri-state int: below 0 (the
            // default -1) omits is_withdraw, 1 sends true, and 0 or any other non-negative value
            // sends false. Example: withdraw = 2 sends is_withdraw = false.
            var param = new Dictionary<string, object>()
            {
				{"game_id",gameId},
				{"is_win", isWin},
				{"defeats", defeats},
				{"continuations", units},
				{"logs", logs},
            };
            if (withdraw >= 0)
            {
                param.Add("is_withdraw", (withdraw == 1) ? true : false);
            }
            api_frontier_end_stage(param, new Responder(new CustomResponder(responder).Responder));
        }

		public Dictionary<string, object> createDefaultApiParam()
		{
			// Fresh two-slot dictionary holding only the platform name under "d". Awake keeps one
			// copy as defaultApiParam_, which getSendParameter copies for parameterless requests.
			Dictionary<string, object> param = new Dictionary<string, object>(2);
			param.Add("d", platformDeviceName_g);
			
			return param;
		}

        public string PlayerToken
        {
            // Sent in a header on every request; once it is non-empty, getSendParameter also
            // stamps request ids.
            get {return playerToken_;}
            set {playerToken_ = value;}
        }

        public string SessionId
        {
            // Sent in a header; set by the login calls and replaced by any response carrying a
            // non-empty session id.
            get {return sessionId_;}
            set {sessionId_ = value;}
        }

        public string RSAKey
        {
            // Key that the four-argument httpCall passes for encrypting bodies and decrypting
            // replies of session requests; set from the account's user hash.
            get {return rsaKey_;}
            set {rsaKey_ = value;}
        }

        public string RSAIV
        {
            get {return rsaIV_;}
            set {rsaIV_ = value;}
        }
        
        public int TableVersion
        {
            // Sheet asset version from the last login-type reply, sent as a header on every
            // request.
            get {return tableVersion_;}
            set {tableVersion_ = value;}
        }

        public int TokenUpdateTime
        {
            get {return tokenUpdateTime_;}
        }
        
        public bool IsRunning
        {
            // The count rises in httpCall and falls when a request finishes, is dropped or is
            // reported through notiferError, but not when a request is handed back for a resend,
            // so a request waiting to be resent keeps this true.
            get {return 0 < httpCallCount_;}
        }

        //=============================================================================
        // Unityメソッド
        //=============================================================================
        void Awake()
        {
			// Must run before any request: getSendParameter copies defaultApiParam_ and buys
			// tickets from ticketCounter_, and sendHttpCall calls both filters without null
			// checks, so setErrorFillter and setRetransmissionFilter need non-null arguments.
			defaultApiParam_ = createDefaultApiParam();
	
			errorFilter_ = new ErrorFilter((r) => { return false; });
			retransmissionFilter_ = new RetransmissionFilter((r) => { return false; });
			
			ticketCounter_ = new TicketCounter(64u);
        }

        //=============================================================================
        // 内部クラス
        //=============================================================================
        private class Parameter
        {
            /// <summary>
            /// Relative path or absolute URL; sendHttpCall treats any value starting with "http" as
            /// a full URL.
            /// </summary>
            public string api;

            /// <summary>
            /// The stamped parameter dictionary. It is packed again on every attempt, and its
            /// request id is looked up when the response is matched.
            /// </summary>
            public Dictionary<string, object> parameter;

            public Responder responder;

            public bool isUseMsgPack;

            /// <summary>
            /// When set, failures end quietly: no listener is told and the responder is not called,
            /// though the call count and check point are still updated.
            /// </summary>
            public bool isIgnoreErrors;

            /// <summary>
            /// Forwarded to Request.post on every attempt.
            /// </summary>
            public bool isSSLPinning;

            public bool isEncryption;
            
            public string rsaKey;
            
            public string rsaInitializeVector; //AESのIV
            
            // コールバック呼び出しチェック用のインスタンス
            public CheckPointCallback checkPoint;
            
            public WWW request;
            
            /// <summary>
            /// Realtime of the first send attempt, 0 until then. It is set once, so
            /// httpCallCoroutine can measure the total time across resends against
            /// PROCESS_LIMIT_TIME.
            /// </summary>
            public float startTime;

            public Parameter(
				string              api,
				Dictionary<string, object> param,
				bool                isUseMsgPack,
				bool                isEncryption,
				string              rsaKey,
				string              rsaInitializeVector,
				CheckPointCallback  checkPoint,
				Responder           responder,
                bool                isIgnoreErrors = false,
                bool                isSSLPinning = true
				)
            {
                this.api = api;
                parameter = param;

                // Encryption exists only in the MessagePack branch of sendHttpCall, so an
                // encrypted request is forced to MessagePack; the isUseMsgPack argument counts
                // only when isEncryption is false.
                this.isUseMsgPack = (false == isEncryption) ? isUseMsgPack : true;
                this.isEncryption = isEncryption;
                this.rsaKey = rsaKey;
                this.rsaInitializeVector = rsaInitializeVector;
                this.checkPoint = checkPoint;
                this.responder = responder;
                this.request = null;                
                this.isIgnoreErrors = isIgnoreErrors;
                this.isSSLPinning = isSSLPinning;
                this.startTime = 0.0f;
            }
            
            /// <summary>
            /// Repeated calls do nothing after the first because request is then null. The finally
            /// clears the field even if Dispose throws, and that exception still propagates to the
            /// caller.
            /// </summary>
            public void clearRequest()
            {
                if (null == request) return;
                
                try {
                    request.Dispose();
                } finally {
                    request = null;
                }
            }
        }

        //=============================================================================
        // コールバック呼出し確認クラス
        //=============================================================================
        public class CheckPointCallback : TriggerReference<int>
        {
        	/// <summary>
        	/// Number of requests the check point still waits for; process sets it and each passing
        	/// call lowers it by one.
        	/// </summary>
        	private int counter_;
	        /// <summary>
	        /// Arms the trigger: counter_ starts at limit and setup receives a predicate that
	        /// matches only 0, so callback is bound to the tracked value reaching zero. Example:
	        /// limit 3 followed by three passing calls sets Reference to 2, then 1, then 0.
	        /// </summary>
	        public void process(int limit, System.Action callback)
	        {
	        	counter_ = limit;
	            setup(limit, (value) => { return 0 == value; }, callback);
	        }
	        /// <summary>
	        /// Called once for each finished request that carried this check point; writing the
	        /// lowered value to Reference is what the zero predicate is tested against.
	        /// </summary>
	        public void passing()
	        {
	        	Reference = counter_ = counter_ - 1;
	        }
        }        

        //=============================================================================
        // メンバ変数
        //=============================================================================
        // ネットワーク処理変数
        //-----------------------------------------------------------------------------
        private string      base_;
        /// <summary>
        /// Separator between host and path. sendHttpCall builds host + endpont_ + api, so a host H
        /// and api "api/v2/server/ping" give H/api/v2/server/ping.
        /// </summary>
        private string      endpont_;

        private ErrorNotifer          errorNotiferFunction_; // エラー通知関数
        private ErrorFilter           errorFilter_;          // エラー判定フィルター
        private RetransmissionFilter  retransmissionFilter_; // リトランスミッションフィルター
        
        private const int  RETRY_COUNT = 10; // リトライ回数

        private string playerToken_;
        private string sessionId_;
        private string rsaKey_;
        private string rsaIV_;
        private int    tableVersion_;
        
        /// <summary>
        /// Template for parameterless requests; created in Awake and only copied, never modified,
        /// by getSendParameter.
        /// </summary>
        private Dictionary<string, object> defaultApiParam_;
        
        /// <summary>
        /// Issues and consumes request ids. getSendParameter buys one per request once a token
        /// exists, isPassThrough consumes the id echoed by the response, and clearAllRequest clears
        /// it.
        /// </summary>
        private TicketCounter ticketCounter_;
        
        private int tokenUpdateTime_;

        /// <summary>
        /// Requests started but not yet finished, reported or dropped; it backs IsRunning and the
        /// check-point window.
        /// </summary>
        private int httpCallCount_;
        /// <summary>
        /// Process-wide count of httpCall invocations that is never decremented; sendHttpCall uses
        /// its value as a prefix that keeps apiCallList_ keys distinct.
        /// </summary>
        public static int httpCallTotalCount_g = 0;

        //-----------------------------------------------------------------------------
        // 通信失敗時のメッセージウインドウ用
        //-----------------------------------------------------------------------------
        private const float ERROR_WAIT_SEC      = 3.0f;

        //-----------------------------------------------------------------------------
        // 回線断時のメッセージウインドウ用
        //-----------------------------------------------------------------------------
        //  切断チェック間隔
        private const float DISCONNECT_WAIT_SEC = 6.0f;

        //  回線切断時に呼び出すコールバック
        //  使わない場合は、呼出し元で null にする
        private DisconnectNotifer disconnectNotifer_; // 通信エラー時に通知する用
        private bool isDuringDisconnectNotification_; // 通信エラー時にアクセスがあると増えるので判定追加
        
        //-----------------------------------------------------------------------------
        // サーバー処理状態管理
        //-----------------------------------------------------------------------------
        private CheckPointCallback checkPointCallback_;
        /// <summary>
        /// httpCallCount_ at the time beginCheckPoint ran, which endCheckPoint uses to work out how
        /// many requests started in between.
        /// </summary>
        private int startCheckPointHttpCallCount_;

        //-----------------------------------------------------------------------------
        // メッセージパック
        //-----------------------------------------------------------------------------
        private JsonTablePacker msgPacker_;

        //-----------------------------------------------------------------------------
        // キャンセル管理
        //-----------------------------------------------------------------------------
        private HashSet<string>  apiCallList_;
        private List<Parameter>  activeRequests_;

        private const float PROCESS_LIMIT_TIME = 30.0f; // リクエストの通信を試みる制限時間


        //=============================================================================
        // コールバックデリゲート
        //=============================================================================
        private static void onError(string api, string error, int status)
        {
        }

        //=============================================================================
        // メソッド
        //=============================================================================
        public void addErrorNotifer(ErrorNotifer errorNotifer)
        {
            // Adds to the multicast list, so every registered listener plus the initial no-op runs
            // for each reported failure.
            errorNotiferFunction_ += errorNotifer;
        }
        
        public void setErrorFillter(ErrorFilter errorFilter)
        {
            // Replaces the single filter. It must not be null because sendHttpCall calls it
            // directly on every decoded response.
            errorFilter_ = errorFilter;
        }
        
        public void setRetransmissionFilter(RetransmissionFilter retransmissionFilter)
        {
            // Replaces the single resend filter; the same non-null requirement as for the error
            // filter applies.
            retransmissionFilter_ = retransmissionFilter;
        }
        
        public void setDisconnectNotifer(DisconnectNotifer notifer)
        {
            // Null turns the offline notices off: disconnectNotification returns at once and
            // joinNetwork only waits between reachability checks.
            disconnectNotifer_ = notifer;
        }
        
        public void clear()
        {
			// Stops every coroutine on this component, including any that were not started by
			// httpCall.
			clearAllRequest();
        }

        public void beginCheckPoint()
        {
            // 現在の checkPoint_ が存在する場合は強制的に
            // 処理を終わらせて、キャンセル扱いにする
            if (null != checkPointCallback_) {
            	// The forced close uses a no-op callback, so requests from the previous window
            	// still count down but nothing runs when they finish.
            	endCheckPoint(
            		() => {}
            		);
            }

            checkPointCallback_    = null;
            checkPointCallback_    = new CheckPointCallback();
            // Snapshot of the running count; endCheckPoint subtracts it from the count at that
            // time.
            startCheckPointHttpCallCount_ = httpCallCount_;
        }

        public int endCheckPoint(System.Action callback)
        {
            if (null == checkPointCallback_) return 0;

            // Requests counted since beginCheckPoint, clamped at 0 because httpCallCount_ also
            // falls as calls finish. Example: count 2 at begin and 5 now gives 3, and callback is
            // armed to fire when three passing calls bring the counter to 0. When the result is 0,
            // process is not called, so callback never runs and the caller sees only the returned
            // 0.
            int waitCallCount = Mathf.Max(0, httpCallCount_ - startCheckPointHttpCallCount_);
            if (0 < waitCallCount) {
                checkPointCallback_.process(waitCallCount, callback);
            }
            
            // Detaching here keeps requests started after endCheckPoint out of this window, while
            // earlier requests still hold the instance in their Parameter.
            checkPointCallback_ = null;

            return waitCallCount;
        }
        
        private void httpCall(string api, Dictionary<string, object> parameter, Responder responder)
        {
            // Convenience overload; both shorter overloads end in the full one with the session
            // key and IV, errors reported and SSL pinning on.
            httpCall(api, parameter, Configs.IsUseMessagePack, responder);
        }
		
		private void httpCall(string api, Dictionary<string, object> parameter,bool isOrderMsgPack ,Responder responder)
		{
			// Both the MessagePack and the encryption flag are taken from
			// Configs.IsUseMessagePack: with the setting off the body is JSON form data, and with
			// it on the body is encrypted MessagePack.
			httpCall(api, parameter, Configs.IsUseMessagePack, 
				Configs.IsUseMessagePack, RSAKey, RSAIV, false, true, responder);
		}
		
		private void httpCall(string api, Dictionary<string, object> parameter, 
            bool isOrderMsgPack, bool isEncryption, 
            string rsaKey, string rsaIV, 
            bool isIgnoreErrors, bool isSSLPinning,
			Responder responder)
		{
			// Both counters rise before the coroutine starts. sendHttpCall reads the total as its
			// call id while it runs synchronously inside StartCoroutine, so the first attempt's id
			// equals this call's number.
			httpCallTotalCount_g++;
			httpCallCount_++;

            // The setting forces MessagePack on; isOrderMsgPack matters only when the setting is
            // off, and the Parameter constructor forces MessagePack again whenever isEncryption is
            // set.
            bool isUseMsgPack = Configs.IsUseMessagePack ? true : isOrderMsgPack;
            
            // Captures the check point that is open now, if any, so this request counts toward it
            // when it finishes.
            Parameter param = new Parameter(api, parameter, isUseMsgPack, isEncryption, rsaKey, rsaIV, checkPointCallback_, responder, isIgnoreErrors, isSSLPinning);
            
            // キャンセル用に追加
            activeRequests_.Add(param);

            // The coroutine runs synchronously up to its first yield, so the first part of
            // sendHttpCall, including the disconnect check and body packing, happens before
            // httpCall returns.
            StartCoroutine(httpCallCoroutine(param));
		}

        private IEnumerator sendRequest(WWW www, Parameter param)
        {
            float timeOut = Configs.WebApiTimeOut;
            
            float tempTime = 0.0f;
            float lastTime = UnityEngine.Time.time;
            
            while(!www.isDone && tempTime < timeOut){
                tempTime += UnityEngine.Time.time - lastTime;
                lastTime = UnityEngine.Time.time;
                yield return 0;
            }
            if (tempTime >= timeOut) {
                // WWWのエラーの場合は終了
                param.clearRequest();

                www = null;
                yield return null;
                yield return null;
                yield break;
            }
            
            yield return www;
        }


        private IEnumerator disconnectNotification(bool isDisconnect)
        {
            // Runs the notifier at most once at a time: a caller arriving while one runs only
            // waits for it to end and returns, so several timed-out requests produce a single
            // notice.
            if (null == disconnectNotifer_) yield break;
            
            if (isDuringDisconnectNotification_)
            {
                while(isDuringDisconnectNotification_)
                {
                    yield return null;
                }
                yield break;
            }

            isDuringDisconnectNotification_ = true;
            
            {
                // The notifier's enumerator is stepped by hand with its yields forwarded, so it
                // runs inside this coroutine instead of as a separate one.
                var wait = disconnectNotifer_(isDisconnect, null);
                // 通信できない旨のユーザーへの通知
                while(wait.MoveNext()){
                    yield return wait.Current;
                }
                // The pause keeps the flag set, so timeouts during it join the wait instead of
                // showing another notice.
                yield return new WaitForSeconds(DISCONNECT_WAIT_SEC);
            }
            
            isDuringDisconnectNotification_ = false;
        }

        private bool IsDisconnect
        {
            // Either no reachability or the Configs force flag counts as disconnected.
            get { return (Application.internetReachability == NetworkReachability.NotReachable) || Configs.IsForceDisconnectWeb; }
        }
        
        private IEnumerator joinNetwork(bool isPreDisconnect)
        {
            // Blocks until the device is reachable: while disconnected it runs the notifier if one
            // is set, waits ERROR_WAIT_SEC and checks again, with no limit on rounds.
            // isPreDisconnect true forces at least one round even when reachable; sendHttpCall
            // passes false, so a reachable device passes straight through.
            bool isDisconnect = IsDisconnect ? true : isPreDisconnect;
            
            while (isDisconnect)
            {
                if (null != disconnectNotifer_)
                {
                    var wait = disconnectNotifer_(isDisconnect, null);
                    while(wait.MoveNext()){ 
                        yield return wait.Current;
                    }
                }
                {
                    var waitSec = Observable.Timer(System.TimeSpan.FromSeconds(ERROR_WAIT_SEC)).ToYieldInstruction();
                    while(!waitSec.IsDone) {
                        yield return null;
                    }
                }
                // Same test as IsDisconnect, evaluated again after each wait.
                isDisconnect = (Application.internetReachability == NetworkReachability.NotReachable) || Configs.IsForceDisconnectWeb;                
            }
            
            yield break;
        }        
        
        private IEnumerator httpCallCoroutine(Parameter param)
        {
            // Outer resend loop. Each round runs one sendHttpCall attempt in place, forwards its
            // yields, and reads the value yielded last as the resend flag: false ends the request,
            // true waits ERROR_WAIT_SEC and sends the same Parameter again, so the same parameters
            // and request id go out.
            for (;;)
            {
                var httpCoroutine = sendHttpCall(param);
                // Stepping the inner enumerator by hand, instead of yielding it as a nested
                // coroutine, is what lets this loop read its final Current as the result.
                while(httpCoroutine.MoveNext()) {
                    yield return httpCoroutine.Current;
                }

                bool isRetry = (bool)httpCoroutine.Current;
                if (false == isRetry) yield break;

                // startTime is set on the first send and never reset, so this measures time since
                // the first attempt. Example: first send at 100 s and a resend decision at 131 s
                // gives 31 > PROCESS_LIMIT_TIME (30), so the request is reported with status -1
                // and an empty message and is not sent again.
                if (0.0f < param.startTime) {
                    if ((UnityEngine.Time.realtimeSinceStartup - param.startTime) > PROCESS_LIMIT_TIME) {
                        // notiferError runs non-blocking here and lowers httpCallCount_, balancing
                        // the increment from httpCall, since the resend path left the count
                        // untouched.
                        var wait = notiferError(param.api, string.Empty, -1, param, false).ToYieldInstruction();
                        while(!wait.IsDone) {
                            yield return null;
                        }
                        yield break;
                    }
                }

                //リトライ待機
                yield return new WaitForSeconds(ERROR_WAIT_SEC);
            }
        }




        private bool isPassThrough(object param, object orderReqId)
        {
            // Matches a decoded response against its request-id ticket. A non-dictionary result
            // passes through without touching tickets. Without req_id in the response, the id sent
            // with the request, if any, is consumed and false is returned; otherwise the echoed id
            // is consumed and the result is true only when consume reports false for it.
            if (!(param is Dictionary<string, object>))
            {
                return true;
            }
            var dic = (Dictionary<string, object>)param;

            if (!(dic.ContainsKey(requestIdKeyName_g)))
            {
                if (null != orderReqId)
                {
                    uint req_id = PMath.NumericalConvert.ToUInt32(orderReqId);
                    ticketCounter_.consume(new TicketCounter.Ticket(req_id));
                }
                return false;
            }


            // The boxed response value is converted to uint so it can be ticketed the same way as
            // the id that was sent.
            uint responseReqId = PMath.NumericalConvert.ToUInt32(dic[requestIdKeyName_g]);

            if (null != orderReqId)
            {
                if (responseReqId != PMath.NumericalConvert.ToUInt32(orderReqId)) {
                }
            }

            bool ret = ticketCounter_.consume(new TicketCounter.Ticket(responseReqId));

            return !ret;
        }

        private bool isRetransmission(ObservableYieldInstruction<Request.Result> webReq)
        {
            // Decides whether a failed request is sent again instead of being reported. Checks run
            // in order: Timeout or Unkown status, a listed HTTP status, status code 0, then a
            // connection-loss phrase in the message. Example: a 503 reply is resent, while a 404
            // whose message matches no phrase is reported.
            if (!webReq.HasError)
                return false;

            // The error is cast to Request.Exception without a check, so Request.post must report
            // failures with that type.
            var responseReq = (Request.Exception)webReq.Error;
            Request.Result res = responseReq.Result;

            string resultMessage = res.Message;

            // 再送する必要があるチェックを先に行う
            if ((res.ErrorStatus == Request.Result.Status.Timeout) || (res.ErrorStatus == Request.Result.Status.Unkown))
            {
                return true;
            }

            for (int i = 0; i < httpStatusErrorMessage_g.Length; i++)
            {
                int httpStatus = httpStatusErrorMessage_g[i];
                if (res.StatusCode == httpStatus)
                {
                    return true;
                }
            }
            try
            {
                if (res.StatusCode == 0)
                {
                    return true;
                }
            }
            catch (System.Exception) { }

            // Matching is case-insensitive because the message is lowered before the lower-case
            // fragments are searched for; a null message ends the check with false.
            string lowerMessage = res.Message?.ToLower();
            if (null == lowerMessage) return false;

            for (int i = 0; i < deviceConnectionErrorMessage_g.Length; i++)
            {
                string deviceMessage = deviceConnectionErrorMessage_g[i];
                if (lowerMessage.Contains(deviceMessage))
                {
                    return true;
                }
            }
            return false;
        }

        private IObservable<Unit> notiferError(string api, string error, int status, Parameter param, bool isBlock)
        {
            // Final error path for a request: it leaves httpCallCount_ (floored at 0), every
            // listener is told, it counts toward its check point and is disposed. Inside a restart
            // critical section the responder also gets null and the result completes at once.
            // Otherwise isBlock decides: false completes at once, true returns Never, so a caller
            // waiting on it stays suspended.
            httpCallCount_ = Mathf.Max(httpCallCount_ - 1, 0);
            if (null != errorNotiferFunction_) {
                errorNotiferFunction_(api, error, status);
            }
            if (null != param.checkPoint) {
                param.checkPoint.passing();
                param.checkPoint = null;
            }
            param.clearRequest();

            if (Restart.CriticalSection.IsInside) {
                try {
                    // Inside the critical section every reported failure still reaches its
                    // responder, with null; a responder that throws on null has the exception
                    // logged instead of propagated.
                    param.responder(null);
                } catch (System.Exception ex) {
                    logException(api, ex);
                }
                return Observable.ReturnUnit();
            }

            if (isBlock) {
                return Observable.Never<Unit>();
            }
            return Observable.ReturnUnit();
        }

		public void clearAllRequest()
		{
			// Abandons every in-flight request without calling responders or error listeners:
			// coroutines stop, requests are disposed, the count drops to 0 and tickets are
			// cleared. Open check points get no passing calls for the stopped requests.
			StopAllCoroutines();

            foreach (var param in activeRequests_) {
                param.clearRequest();
            }

			activeRequests_.Clear();

			httpCallCount_ = 0;

			// ticketCounter_ is created in Awake, so this method may run before it exists.
			if (ticketCounter_ != null) {
            	ticketCounter_.clear();
            }
		}        
        
        private Dictionary<string, object> getSendParameter(Dictionary<string, object> param)
        {
            // Stamps outgoing parameters. A non-null dictionary is modified in place and returned,
            // so the caller's dictionary gains req_id and d; null yields a fresh copy of
            // defaultApiParam_. A new ticket id is stored under req_id only when playerToken_ is
            // not empty, and "d" always ends up as Configs.UniqueDeviceId. Example: before login,
            // null gives {d: device id}; after login it also carries req_id with the next ticket.
            if (null == param) {
                var ret = new System.Collections.Generic.Dictionary<string, object>(defaultApiParam_);

                if (string.Empty != playerToken_) {
                    TicketCounter.Ticket t = ticketCounter_.purchase();
                    ret[requestIdKeyName_g] = t.Identifier;
                }

                ret["d"] = Configs.UniqueDeviceId;

                return ret;
            }
            
            if (string.Empty != playerToken_) {
                uint reqId = ticketCounter_.purchase().Identifier;
                param[requestIdKeyName_g] = reqId;
            }

            param["d"] = Configs.UniqueDeviceId;

            return param;
        }
        
        private static IObservable<string> unzipRequest(byte[] buf)
        {
            // Cold observable that decompresses a gzip body on a thread-pool thread and delivers
            // the string back on the main thread; nothing runs until it is subscribed.
            return Observable.Create<string>(
                (obs)=>
                {
                    // out of memory エラー回避のため新しいスレッド上で実行する
                    return Observable.Start(
                        ()=>{
                            return GZipStream.UncompressString(buf);    
                        }, Scheduler.ThreadPool
                    ).ObserveOnMainThread().Subscribe(obs);
                }
            );
        }
        
        private IEnumerator<string> uncompressedContent(Request.Result www, Parameter param)
        {
            // Enumerator whose last value is the response text. Bodies shorter than two bytes, or
            // without the gzip header bytes 1f 8b, yield the decoded text; anything else is
            // unzipped in the background while this yields null each frame. The caller forwards
            // every yield and then reads Current.
            byte[] pkt = www.Bytes;
            if (null == pkt || pkt.Length < 2)
            {
                yield return www.Text;
                yield break;
            }
            
            if (0x1f != pkt[0]
                || 0x8b != pkt[1])
            {
                yield return www.Text;
                yield break;
            }
            
            var co = unzipRequest(pkt).ToYieldInstruction();
            while(!co.IsDone) {
                yield return null;
            }
            yield return co.Result;
        }
        
        private void logException(string api, System.Exception ex)
        {
            // The stack sent is System.Environment.StackTrace at the reporting point, not the
            // exception's own trace.
            CrashlyticsReporter.SetAPIRequest(api);
            CrashlyticsReporter.ReportException(ex.Message, System.Environment.StackTrace);
        }
        
        private IEnumerator sendHttpCall(Parameter param)
        {
			// Read on each attempt, so on a resend the id is the total at that later moment; it is
			// used only to build the apiCallList_ key.
			int httpCallId = httpCallTotalCount_g;

            // Requests that ignore errors are dropped at once while offline instead of waiting in
            // joinNetwork; other requests go on and wait there for connectivity.
            if (IsDisconnect)
            {
                if (param.isIgnoreErrors) {
                    activeRequests_.Remove(param);

                    param.checkPoint?.passing();
                    param.checkPoint     = null;
                    httpCallCount_       = Mathf.Max(0, httpCallCount_ - 1);
                       
                    param.clearRequest();

                    yield return false;
                    yield break;
                }
            }

			// devのせいでアドレスが変わることもあるため、送信の度にアドレスを取得する
			string   url = string.Empty;
			// The host is read from Configs again on every attempt, so a host change applies to
			// the next send, including resends of a request already in flight.
			if(param.api.StartsWith("http")){
				url = param.api;
			} else {
				base_ = Configs.WebApiHostName;
				url = base_ + endpont_ + param.api;
			}

			// The key combines call id, URL and the loader's query string, so two calls to the
			// same endpoint get separate entries; it is removed right after the send loop.
			string apiName = httpCallId.ToString() + ":" + url + IO.Loader.getQuery();
            apiCallList_.Add(apiName);

			int cmpressedApiRequest = Configs.IsCmpressedWebApiResponse ? 1: 0;
            
            // Headers are built once per attempt, before the timeout loop. Timeout resends inside
            // that loop reuse the token, session id and table version captured here, while a
            // resend through httpCallCoroutine builds them again.
            Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>()
            {
                {"X-BRAROVIK-APP-SET-APV",       AppInfo.VersionNumber},
                {"X-BRAROVIK-APP-SET-PT",        PlayerToken},
                {"X-BRAROVIK-APP-SET-SID",       SessionId},
                {"X-BRAROVIK-APP-SET-SHEETV",    TableVersion.ToString()},
                {"Accept-Encoding",            "gzip"},
                {"Content-Type",               (param.isUseMsgPack) ? "application/octet-stream" : "application/x-www-form-urlencoded"},
                {"User-Agent",                 Configs.DefaultUserAgent},
            };

            byte[] rawData = null;
            
            // MessagePack body: a null parameter sends the one-byte placeholder, otherwise the
            // packed dictionary, encrypted with the request's own key and IV when isEncryption is
            // set.
            if (param.isUseMsgPack) {
                var rawPostData = (null == param.parameter) ? dummyPacket_g : msgPacker_.Pack(param.parameter);

                if (param.isEncryption) {
                    rawData = Brarovik.Cipher.EncryptRJ128Byte(param.rsaKey, param.rsaInitializeVector, rawPostData);
                } else {
                    rawData = rawPostData;
                }
                
            } else {
                // JSON mode sends the serialized parameters as a form field named params, marked
                // with a debug field and header. With a null parameter rawData stays null and the
                // post has no body.
                if (null != param.parameter) {
                    string postData = Json.Serialize(param.parameter);
                    var form = new WWWForm();
                    form.AddField("debug", "dontEncrypt");
                    form.AddField("params", postData);
                
                    // debug用暗号化しないモード
                    rawData = form.data;
                    header["debug"]   = "dontEncrypt";
                }
            }
            
            bool isSSLPinning = param.isSSLPinning;
            // Assigned on every pass of the loop below, so it is non-null once the loop exits.
            ObservableYieldInstruction<Request.Result> webReq = null;
            
            // 回線切断時はリトライする(PM指示)
            for (;;)
            {
                // Each pass first waits for connectivity, which may take any number of
                // ERROR_WAIT_SEC rounds.
                var joinWait = joinNetwork(false).ToObservable().ToYieldInstruction();
                while(!joinWait.IsDone) {
                    yield return null;
                }

                // リトライの場合時間を上書きしてはダメなので
                if (0.0f == param.startTime) {
                    // The time limit checked in httpCallCoroutine is measured from this value.
                    param.startTime = UnityEngine.Time.realtimeSinceStartup;
                }
				
                // ToYieldInstruction(false) keeps a failed post from throwing into this coroutine;
                // the failure is read from HasError and Error instead. The post itself times out
                // after Configs.WebApiTimeOut seconds.
                webReq = Request.post(new System.Uri(url), header, rawData, System.TimeSpan.FromSeconds(Configs.WebApiTimeOut), isSSLPinning).ToYieldInstruction(false);
                while(!webReq.IsDone) {
                    yield return null;
                }

                // Only timeouts of requests that report errors loop here, after the shared
                // disconnect notice and an ERROR_WAIT_SEC pause. This loop has no attempt limit,
                // since PROCESS_LIMIT_TIME is checked only in httpCallCoroutine. Every other
                // outcome, including any failure of a request that ignores errors, leaves the
                // loop.
                if (webReq.HasError && !param.isIgnoreErrors)
                {
                    var responseReq = (Request.Exception)webReq.Error;
                    Request.Result res = responseReq.Result;
                    
                    if (res.ErrorStatus == Request.Result.Status.Timeout)
                    {
                        // タイムアウトは、リトライする
                        {
                          var wait = disconnectNotification(false);
                          while(wait.MoveNext()) {
                              yield return wait.Current;
                          }
                        }
                        
                        {
                          var waitSec = Observable.Timer(System.TimeSpan.FromSeconds(ERROR_WAIT_SEC)).ToYieldInstruction();
                          while(!waitSec.IsDone) {
                              yield return null;
                          }
                        }
                        continue;
                    }
                }

                break;
            }
            // Leaving the send loop ends the request's place in both tracking lists, even when it
            // is about to be resent; a later resend still stops when clearAllRequest calls
            // StopAllCoroutines.
            apiCallList_.Remove(apiName);

            activeRequests_.Remove(param);

            // Ignored failures end quietly: no listener and no responder call, but the check point
            // and the call count are still updated.
            if (null != webReq && webReq.HasError && param.isIgnoreErrors)
            {
                param.checkPoint?.passing();
                param.checkPoint     = null;
                httpCallCount_       = Mathf.Max(0, httpCallCount_ - 1);
                   
                param.clearRequest();
                   
                yield return false;
                yield break;
            }
            
            // Returning true without touching httpCallCount_ keeps the request counted while
            // httpCallCoroutine waits and resends it.
            if (isRetransmission(webReq))
            {
                // 再送する必要があるメッセージの場合は無条件で通信待ちに入る
                param.clearRequest();
                yield return true;
                yield break;
            }
            
            // Remaining failures are reported with the server's message and HTTP status, and the
            // non-blocking wait ends this attempt with false.
            if (webReq.HasError)
            {
                var responseReq = (Request.Exception)webReq.Error;
                Request.Result res = responseReq.Result;
                
                string errorMsg = res.Message;
                int status = responseReq.Result.StatusCode;
                
                var wait = notiferError(
                    param.api,
                    errorMsg,
                    status,
                    param,
                    false
                ).ToYieldInstruction();

                while(!wait.IsDone) {
                    yield return null;
                }
                
                yield return false;
                yield break;
            }
            
            // complete
            if (null != param.responder)
            {
                // Reached only after a successful post; when the responder is null this whole
                // block, request-id matching included, is skipped and only the cleanup at the end
                // runs.
                object result = null;
                bool isReceiveError = false;
                
                var webReqResult = webReq.Result;
                
                IEnumerator<string> iterator;
                object resData;
                // With compressed responses enabled, the body is unzipped only when it starts with
                // the gzip header, so uncompressed replies still work; otherwise the plain text is
                // used.
                if (Configs.IsCmpressedWebApiResponse)
                {
                    iterator = uncompressedContent(webReqResult, param);
                    while (iterator.MoveNext()) { yield return iterator.Current; }
                    resData = iterator.Current;
                }
                else
                {
                    resData = webReqResult.Text;
                }

                // MessagePack replies arrive as text: base64 of the packed bytes, or ciphertext
                // decrypted with the request's key and IV when the first x-compress-encrypt header
                // value is exactly "cipher".
                if (param.isUseMsgPack) {

                    var httpHeaders = webReqResult.ResponseHeaders;
                    bool isEncryption = false;
                    if (httpHeaders.ContainsKey("x-compress-encrypt")) {
                        isEncryption = httpHeaders["x-compress-encrypt"][0] == "cipher";
                    }

                    byte[] bytes;
                    if (isEncryption) {
                        bytes = Brarovik.Cipher.DecryptRJ128Byte(param.rsaKey, param.rsaInitializeVector, resData as string);
                    } else {
                        bytes = System.Convert.FromBase64String(resData as string);
                    }
                    
                    // Unpacking runs on the thread pool. An unpack exception is logged through the
                    // error callback and leaves result null, which the check below turns into an
                    // error.
                    var pipeline = receiveDataAsObservable(bytes)
                        .StartAsCoroutine(
                            (r)=>{
                                result = r;
                            },
                            (ex)=>{
                                logException(param.api, ex);
                            }
                        );
                    // Yielding the Coroutine from StartAsCoroutine makes this coroutine wait until
                    // the unpack finishes and result has been set.
                    yield return pipeline;
                    
                    if (Debug.isDebugBuild) {
                        StringBuilder logBuilder = new StringBuilder();
                        logBuilder.AppendLine("===httpHeader===");
                        foreach (var kvp in httpHeaders)
                        {
                            string headerValue = string.Join(",", kvp.Value.ToArray());
                            logBuilder.AppendLine( string.Format("[ {0} = {1} ]", kvp.Key, headerValue) );
                        }
                    }
                    
                    // Three failures share one path: no bytes, a failed unpack, or a reply the
                    // error filter rejects. Requests that ignore errors end quietly; others are
                    // reported with status 0 and a message holding at most 255 bytes as hex, or
                    // the reply serialized as JSON.
                    if (null == bytes || null == result || errorFilter_(result))
                    {
                        if (param.isIgnoreErrors) {
                            param.checkPoint?.passing();
                            param.checkPoint     = null;
                            httpCallCount_       = Mathf.Max(0, httpCallCount_ - 1);
                               
                            param.clearRequest();
                               
                            yield return false;
                            yield break;
                        }

                        isReceiveError = true;
                        string errorMsg = (null == result)
                        ? "exception message pack unpack error : " + ((null != bytes) ? bytes.Length.ToString() + " byte, debugBytes: [" + bytesToDebugString(bytes, 255) + "]" : "null")
                        : "message pack result error : " + Json.Serialize(result);
                        // isBlock is true, so outside a restart critical section the wait never
                        // completes and this coroutine stays suspended after the report until
                        // StopAllCoroutines ends it; notiferError has already lowered
                        // httpCallCount_.
                        var wait = notiferError(
                            param.api,
                            errorMsg,
                            0,
                            param,
                            true
                        ).ToYieldInstruction();

                        while(!wait.IsDone) {
                            yield return null;
                        }
                        
                        yield break;
                    }

                } else {
                    // The JSON path mirrors the MessagePack one: parse off the main thread, then
                    // treat null text, a failed parse or a filtered reply as an error reported
                    // with the raw text.
                    string text = resData as string;
                    
                    var pipeline = receiveDataAsObservable(text)
                        .StartAsCoroutine(
                            (r)=>{
                                result = r;
                            },
                            (ex)=>{
                                logException(param.api, ex);
                            }
                        );
                    yield return pipeline;
                    
                    if (null == text || null == result || errorFilter_(result))
                    {
                        if (param.isIgnoreErrors) {
                            param.checkPoint?.passing();
                            param.checkPoint     = null;
                            httpCallCount_       = Mathf.Max(0, httpCallCount_ - 1);
                               
                            param.clearRequest();
                               
                            yield return false;
                            yield break;
                        }

                        isReceiveError = true;
                        string errorMsg = ((null == result) ? "exception json decode error : " : "json result error : ") + ((null != text) ? text : " null");
                        var wait = notiferError(
                            param.api,
                            errorMsg,
                            0,
                            param,
                            true
                        ).ToYieldInstruction();

                        while(!wait.IsDone) {
                            yield return null;
                        }
                        
                        yield break;
                    }
                }
 
				// A decoded reply can still ask for a resend through the resend filter; this
				// returns true and httpCallCoroutine sends the same parameters again, subject to
				// its time limit.
				if (retransmissionFilter_(result))
				{
					param.clearRequest();
					yield return true;
					yield break;
				} else
				{
                    //リクエストID取得
                    object reqId = null;
                    // The request id sent with this request, if any, is looked up so isPassThrough
                    // can match it against the response.
                    param.parameter.TryGetValue(requestIdKeyName_g, out reqId);

                    // isReceiveError is always false here, because both places that set it end the
                    // coroutine, so this branch is always taken; the left operand is still
                    // evaluated first, and that is where the request-id ticket is consumed.
                    if (!isPassThrough(result, reqId) || isReceiveError == false)
                    {
                        var decoderGenerator = Singleton<WebApi.Decoder.Generator>.Instance;
                        object decoded = null;
                        {
                            try
                            {
                                // The session id is updated before decoding, so the responder and
                                // any request it starts already send the new id; a non-dictionary
                                // reply makes the cast throw and is only logged.
                                updateSessionId(result);
                            }
                            catch (System.Exception ex)
                            {
                                if (null != ex) logException(param.api, ex);
                            }
                        }

                        // Typed decoding by api path runs on the thread pool. AddTo ties the wait
                        // to this GameObject, so destroying it disposes the wait, and the
                        // IsCanceled check below then leaves without calling the responder or
                        // counting the request down.
                        var decoderGeneratorWait = Observable.Start(() => { return decoderGenerator.process(param.api, result); }, Scheduler.ThreadPool)
							.ToYieldInstruction()
							.AddTo(this.gameObject);

                        while (!decoderGeneratorWait.IsDone)
                        {
                            yield return null;
                        }

                        // A decoder error is only logged here; reading Result and calling the
                        // responder then happen inside the try below.
                        if (decoderGeneratorWait.HasError)
                        {
                            logException(param.api, decoderGeneratorWait.Error);
                        }

                        if (decoderGeneratorWait.IsCanceled)
                        {
                            yield break;
                        }

                        // Exceptions from the responder, including cast errors in helpers that
                        // expect a typed result, are logged and sent to the error listeners with
                        // status 0 unless the request ignores errors; the request is then counted
                        // down as usual.
                        try
                        {
                            decoded = decoderGeneratorWait.Result;
                            param.responder(decoded);
                        }
                        catch (System.Exception ex)
                        {
                            if (false == param.isIgnoreErrors)
                            {
                                if (null != ex) logException(param.api, ex);
                                errorNotiferFunction_(param.api, "exception error, response: " + url + ", exception: " + ex, 0);
                            }
                        }
                    }
                }
            }

            // Common success cleanup: count toward the check point once, lower the call count with
            // a floor of 0, dispose the request, and tell httpCallCoroutine not to resend.
            param.checkPoint?.passing();
            param.checkPoint     = null;
            httpCallCount_       = Mathf.Max(0, httpCallCount_ - 1);
                 
            param.clearRequest();

            yield return false;
            yield break;
        }

        private void updateSessionId(object res)
        {
            // Only a non-empty string replaces SessionId, so replies without the field or with an
            // empty value keep the current session. A non-dictionary reply throws on the cast, as
            // does a non-string session value; the caller logs both.
            var dict = (Dictionary<string, object>)res;
            if (null != dict)
            {
                object sessionId;
                if (dict.TryGetValue(sessionKeyName_g, out sessionId))
                {
                    string sessionStr = (string)sessionId;
                    if (false == string.IsNullOrEmpty(sessionStr)) {
                        SessionId = sessionStr;
                    }
                }
            }
        }
        
        private static string bytesToDebugString(byte[] bytes, int maxLength)
        {
            // Hex dump of at most maxLength bytes without separators, with ".." appended when cut
            // short. Example: {0x0A, 0xFF} gives "0AFF", and 300 bytes with maxLength 255 give 510
            // hex digits plus "..". Null gives an empty string.
            if (null == bytes) return string.Empty;
            
            int outputLen = Mathf.Min(bytes.Length, maxLength);
            string ret = System.BitConverter.ToString(bytes, 0, outputLen).Replace("-", string.Empty);
            if (outputLen < bytes.Length) ret+= "..";
            return ret;
        } 

        private object receiveData(byte[] param)
        {
            // Synchronous unpack that turns empty input and any unpack exception into null, so
            // callers need only a null check.
            if (null == param || 0 == param.Length)
            {
                return null;
            }
            
            try
            {
                return msgPacker_.UnpackHashtable(param);
            }
            catch (System.Exception)
            {
            }
            
            return null;
        }


        private object receiveData(string param)
        {
            // Synchronous JSON counterpart with the same contract: null, empty or unparsable text
            // gives null.
            if (null == param || string.Empty == param)
            {
                return null;
            }
            try
            {
                return Json.Deserialize(param);
            }
            catch (System.Exception)
            {
            }

            return null;
        }
        
        private IObservable<object> receiveDataAsObservable(byte[] param)
        {
            // Empty input returns an already completed null result without leaving the main
            // thread; otherwise a cold observable unpacks on the thread pool and delivers on the
            // main thread. Unlike receiveData, an unpack exception arrives as OnError, which
            // sendHttpCall logs before treating the null result as an error.
            if (null == param || 0 == param.Length)
            {
                return Observable.Return<object>(null);
            }
            
            return Observable.Create<object>(
                (obs) =>{
                    // デコードは時間がかかるので新規スレッド上で実行する
                    return Observable.Start(
                        ()=>{
                            return msgPacker_.UnpackHashtable(param);
                        }, Scheduler.ThreadPool
                    )
                    .ObserveOnMainThread()
                    .Subscribe(obs);
                }
            );
        }
        
        private IObservable<object> receiveDataAsObservable(string param)
        {
            // String counterpart for JSON: null or empty text completes at once with null, and any
            // exception from parsing arrives as OnError rather than as a null result.
            if (string.IsNullOrEmpty(param))
            {
                return Observable.Return<object>(null);
            }
            return Observable.Create<object>(
                (obs) =>{
                    // デコードは時間がかかるので新規スレッド上で実行する
                    return Observable.Start(
                        ()=>{
                            return Json.Deserialize(param);
                        }, Scheduler.ThreadPool
                    )
                    .ObserveOnMainThread()
                    .Subscribe(obs);
                }
            );
        }
    }
}
