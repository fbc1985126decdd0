/*
 * Turns a route string such as "api/v2/account/login" into a response object by looking the route
 * up in a static table of factory delegates and calling the match with the caller's value. The
 * static constructor fills that table once, and each factory passes its argument to the
 * constructor of one decoder class. process is the entry point: it fetches the factory through
 * getGenerateFunction and, when none is registered, hands the input back unchanged. remove deletes
 * a route from the same static table, so the change is seen by every Generator instance for the
 * rest of the process.
 */
using System;
using System.Collections.Generic;

namespace WebApi {
	namespace Decoder {
		/// <summary>
		/// Overrides getGenerateFunction and remove from Base. The instance constructor does
		/// nothing, so all lookup state lives in the static table and any two Generator objects
		/// behave identically.
		/// </summary>
		public class Generator : Base {
			// マップリスト
			static private Dictionary<String, GenerateFunction> decoderTypeTable_g;

			// コンストラクタ
			public						Generator() {
			}

			// ジェネレーター関数の取得
			protected override GenerateFunction	getGenerateFunction	( String name ) {
				// Left unassigned here because TryGetValue always writes its out parameter: the
				// found delegate, or null when the route is absent.
				GenerateFunction		func;
				// A null name makes TryGetValue throw ArgumentNullException, but a route missing
				// from the table is not an error. Keys compare with the default string comparer,
				// which is ordinal and case-sensitive, so "API/v2/server/ping" or a key with a
				// trailing slash finds nothing.
				decoderTypeTable_g.TryGetValue( name, out func );
				// Null here means no generator for this route; process relies on that null to fall
				// back to returning its input.
				return func;
			}

			// 削除
			public override void	remove	( String name ) {
				// Removing a route that is not present returns false and changes nothing; a null
				// name throws ArgumentNullException. The table is static, so the route disappears
				// for every instance. No code in this class adds entries after the static
				// constructor, so from then on process passes that route's values through
				// unchanged.
				decoderTypeTable_g.Remove( name );
			}

			// 処理
			public object		process	( String name, object param ) {
				// Resolves through the overridable getGenerateFunction rather than reading the
				// table directly, so a class derived from Generator that overrides the lookup also
				// changes what process builds.
				GenerateFunction	func = getGenerateFunction( name );
				// An unknown route is not an error, so code using the result must cope with either
				// a decoder object or the raw value. For example, process("api/v2/server/ping", x)
				// returns a new Api.Server.Ping built from x, while
				// process("api/v2/server/unknown", x) returns x.
				if ( func == null ) {
					// The input reference itself is returned, not a copy or a wrapper, so the
					// caller gets back exactly the object it passed in.
					return param;
				}
				
				// Anything thrown while the decoder class is being constructed is caught and
				// thrown again, so it reaches the caller of process; nothing is logged or
				// swallowed here.
				try {
					// Each call builds a fresh object and nothing is cached, so two calls with the
					// same route and the same input give two distinct instances.
					return func( param );
				} catch ( Exception ex ) {
					throw ex;
				}
			}

			// タイプテーブル
			static						Generator() {
				// Entries are collected in a local dictionary and only stored in
				// decoderTypeTable_g at the end, so the field stays null until every route has
				// been added. Dictionary.Add throws ArgumentException on a repeated key, so each
				// route string here must be unique. A duplicate would make the static constructor
				// fail, and after that any use of Generator throws TypeInitializationException.
				Dictionary<String, GenerateFunction>	tmp = new Dictionary<String, GenerateFunction>();
				// Keys are route paths and values wrap the matching private static factory below.
				// The decoder class name follows the path with the v2 segment dropped and each
				// snake_case segment turned into PascalCase, so "api/v2/account/agree_tos" leads
				// to Api.Account.AgreeTos.
				tmp.Add( "api/v2/account/agree_tos", new GenerateFunction( generateApiAccountAgreeTos ) );
				tmp.Add( "api/v2/account/create", new GenerateFunction( generateApiAccountCreate ) );
				tmp.Add( "api/v2/account/create_migration_number", new GenerateFunction( generateApiAccountCreateMigrationNumber ) );
				tmp.Add( "api/v2/account/get_torvatra_games_id", new GenerateFunction( generateApiAccountGetTorvatraGamesId ) );
				tmp.Add( "api/v2/account/get_torvatra_property", new GenerateFunction( generateApiAccountGetTorvatraProperty ) );
				// Longest account key; the same pattern gives "get_torvatra_property_by_viewer_id"
				// the class GetTorvatraPropertyByViewerId, one capital per underscore-separated
				// word.
				tmp.Add( "api/v2/account/get_torvatra_property_by_viewer_id", new GenerateFunction( generateApiAccountGetTorvatraPropertyByViewerId ) );
				tmp.Add( "api/v2/account/get_migration_number", new GenerateFunction( generateApiAccountGetMigrationNumber ) );
				// Login also appears under the relay group further down; the two keys differ in
				// their group segment, so they build Api.Account.Login and Api.Relay.Login
				// respectively.
				tmp.Add( "api/v2/account/login", new GenerateFunction( generateApiAccountLogin ) );
				tmp.Add( "api/v2/account/login_by_torvatra_games_id", new GenerateFunction( generateApiAccountLoginByTorvatraGamesId ) );
				tmp.Add( "api/v2/account/login_by_torvatra_viewer_id", new GenerateFunction( generateApiAccountLoginByTorvatraViewerId ) );
				tmp.Add( "api/v2/account/migrate", new GenerateFunction( generateApiAccountMigrate ) );
				tmp.Add( "api/v2/account/migrate_with_torvatra_games_id", new GenerateFunction( generateApiAccountMigrateWithTorvatraGamesId ) );
				tmp.Add( "api/v2/account/migrate_with_viewer_id", new GenerateFunction( generateApiAccountMigrateWithViewerId ) );
				// end_missions and get_missions recur under dailymission and offerboard. Only the
				// group segment of the key decides which EndMissions or GetMissions class is
				// constructed.
				tmp.Add( "api/v2/achievement/end_missions", new GenerateFunction( generateApiAchievementEndMissions ) );
				tmp.Add( "api/v2/achievement/get_missions", new GenerateFunction( generateApiAchievementGetMissions ) );
				tmp.Add( "api/v2/analyze/force_ready", new GenerateFunction( generateApiAnalyzeForceReady ) );
				tmp.Add( "api/v2/analyze/get_orders", new GenerateFunction( generateApiAnalyzeGetOrders ) );
				tmp.Add( "api/v2/analyze/request_order", new GenerateFunction( generateApiAnalyzeRequestOrder ) );
				tmp.Add( "api/v2/analyze/sell_all", new GenerateFunction( generateApiAnalyzeSellAll ) );
				tmp.Add( "api/v2/arbeit/abort_project", new GenerateFunction( generateApiArbeitAbortProject ) );
				tmp.Add( "api/v2/arbeit/abort_task", new GenerateFunction( generateApiArbeitAbortTask ) );
				tmp.Add( "api/v2/arbeit/end_project", new GenerateFunction( generateApiArbeitEndProject ) );
				tmp.Add( "api/v2/arbeit/end_task", new GenerateFunction( generateApiArbeitEndTask ) );
				tmp.Add( "api/v2/arbeit/inspect_project", new GenerateFunction( generateApiArbeitInspectProject ) );
				tmp.Add( "api/v2/arbeit/start_project", new GenerateFunction( generateApiArbeitStartProject ) );
				tmp.Add( "api/v2/arbeit/start_task", new GenerateFunction( generateApiArbeitStartTask ) );
				// The armament group's extend_capacity has a twin under memoca; the keys differ
				// only in their group segment and map to different classes.
				tmp.Add( "api/v2/armament/enhance", new GenerateFunction( generateApiArmamentEnhance ) );
				tmp.Add( "api/v2/armament/extend_capacity", new GenerateFunction( generateApiArmamentExtendCapacity ) );
				tmp.Add( "api/v2/armament/inheritance", new GenerateFunction( generateApiArmamentInheritance ) );
				tmp.Add( "api/v2/armament/remodel", new GenerateFunction( generateApiArmamentRemodel ) );
				tmp.Add( "api/v2/armament/sell", new GenerateFunction( generateApiArmamentSell ) );
				tmp.Add( "api/v2/armament/set_favorite", new GenerateFunction( generateApiArmamentSetFavorite ) );
				tmp.Add( "api/v2/armament/set_memoca_slot", new GenerateFunction( generateApiArmamentSetMemocaSlot ) );
				// The beta group registers can_purchase and inappbilling_request, and the payment
				// group registers keys with the same last segments. Because the middle segment
				// differs, "api/v2/beta/can_purchase" builds Api.Beta.CanPurchase while
				// "api/v2/payment/can_purchase" builds Api.Payment.CanPurchase.
				tmp.Add( "api/v2/beta/can_purchase", new GenerateFunction( generateApiBetaCanPurchase ) );
				tmp.Add( "api/v2/beta/inappbilling_request", new GenerateFunction( generateApiBetaInappbillingRequest ) );
				tmp.Add( "api/v2/buildfesta/invest_facility", new GenerateFunction( generateApiBuildfestaInvestFacility ) );
				tmp.Add( "api/v2/buildfesta/invest_product", new GenerateFunction( generateApiBuildfestaInvestProduct ) );
				tmp.Add( "api/v2/dailymission/end_missions", new GenerateFunction( generateApiDailymissionEndMissions ) );
				tmp.Add( "api/v2/dailymission/get_missions", new GenerateFunction( generateApiDailymissionGetMissions ) );
				tmp.Add( "api/v2/eventlogin/get_progress", new GenerateFunction( generateApiEventloginGetProgress ) );
				tmp.Add( "api/v2/festa/get_chapters", new GenerateFunction( generateApiFestaGetChapters ) );
				tmp.Add( "api/v2/festa/get_info", new GenerateFunction( generateApiFestaGetInfo ) );
				tmp.Add( "api/v2/festa/get_scenarios", new GenerateFunction( generateApiFestaGetScenarios ) );
				tmp.Add( "api/v2/festa/read_scenario", new GenerateFunction( generateApiFestaReadScenario ) );
				tmp.Add( "api/v2/festa/receive_rewards", new GenerateFunction( generateApiFestaReceiveRewards ) );
				tmp.Add( "api/v2/frontier/achieve_map", new GenerateFunction( generateApiFrontierAchieveMap ) );
				tmp.Add( "api/v2/frontier/close_march", new GenerateFunction( generateApiFrontierCloseMarch ) );
				tmp.Add( "api/v2/frontier/continue_stage", new GenerateFunction( generateApiFrontierContinueStage ) );
				// Stage routes such as end_stage, start_stage, retry_stage and continue_stage
				// exist under frontier, singlequest, multiquest and tutorial, each pointing at its
				// own class, so the whole key must match.
				tmp.Add( "api/v2/frontier/end_stage", new GenerateFunction( generateApiFrontierEndStage ) );
				tmp.Add( "api/v2/frontier/get_accum_bonus", new GenerateFunction( generateApiFrontierGetAccumBonus ) );
				tmp.Add( "api/v2/frontier/get_stage_info", new GenerateFunction( generateApiFrontierGetStageInfo ) );
				tmp.Add( "api/v2/frontier/get_supporters", new GenerateFunction( generateApiFrontierGetSupporters ) );
				tmp.Add( "api/v2/frontier/give_up", new GenerateFunction( generateApiFrontierGiveUp ) );
				tmp.Add( "api/v2/frontier/modify_stock_order", new GenerateFunction( generateApiFrontierModifyStockOrder ) );
				tmp.Add( "api/v2/frontier/occupy_hex", new GenerateFunction( generateApiFrontierOccupyHex ) );
				tmp.Add( "api/v2/frontier/release_hex", new GenerateFunction( generateApiFrontierReleaseHex ) );
				tmp.Add( "api/v2/frontier/reset_march", new GenerateFunction( generateApiFrontierResetMarch ) );
				tmp.Add( "api/v2/frontier/resolve_accum_bonus", new GenerateFunction( generateApiFrontierResolveAccumBonus ) );
				tmp.Add( "api/v2/frontier/retry_stage", new GenerateFunction( generateApiFrontierRetryStage ) );
				tmp.Add( "api/v2/frontier/setup_march", new GenerateFunction( generateApiFrontierSetupMarch ) );
				tmp.Add( "api/v2/frontier/start_stage", new GenerateFunction( generateApiFrontierStartStage ) );
				tmp.Add( "api/v2/frontier/subcontract_hex", new GenerateFunction( generateApiFrontierSubcontractHex ) );
				tmp.Add( "api/v2/frontier/top", new GenerateFunction( generateApiFrontierTop ) );
				tmp.Add( "api/v2/gacha/exchange", new GenerateFunction( generateApiGachaExchange ) );
				// get_list appears under gacha, gacha3 and scenario, each with its own GetList
				// class in its own namespace.
				tmp.Add( "api/v2/gacha/get_list", new GenerateFunction( generateApiGachaGetList ) );
				tmp.Add( "api/v2/gacha/lot", new GenerateFunction( generateApiGachaLot ) );
				// gacha3 is a group separate from gacha: "api/v2/gacha3/lot" and
				// "api/v2/gacha/lot" map to Api.Gacha3.Lot and Api.Gacha.Lot. The digit is kept
				// as-is in the class namespace.
				tmp.Add( "api/v2/gacha3/fix_retry_lot", new GenerateFunction( generateApiGacha3FixRetryLot ) );
				tmp.Add( "api/v2/gacha3/get_list", new GenerateFunction( generateApiGacha3GetList ) );
				tmp.Add( "api/v2/gacha3/lot", new GenerateFunction( generateApiGacha3Lot ) );
				tmp.Add( "api/v2/home/bingo", new GenerateFunction( generateApiHomeBingo ) );
				tmp.Add( "api/v2/home/top", new GenerateFunction( generateApiHomeTop ) );
				tmp.Add( "api/v2/inbox/get_receivables", new GenerateFunction( generateApiInboxGetReceivables ) );
				tmp.Add( "api/v2/inbox/receive", new GenerateFunction( generateApiInboxReceive ) );
				tmp.Add( "api/v2/item/exchange", new GenerateFunction( generateApiItemExchange ) );
				tmp.Add( "api/v2/item/gacha_point_exchange", new GenerateFunction( generateApiItemGachaPointExchange ) );
				tmp.Add( "api/v2/item/get_exchange_list", new GenerateFunction( generateApiItemGetExchangeList ) );
				tmp.Add( "api/v2/item/set_older_exchange_list", new GenerateFunction( generateApiItemSetOlderExchangeList ) );
				tmp.Add( "api/v2/item/use", new GenerateFunction( generateApiItemUse ) );
				tmp.Add( "api/v2/matching/accept_invitation", new GenerateFunction( generateApiMatchingAcceptInvitation ) );
				tmp.Add( "api/v2/matching/accept_lobby", new GenerateFunction( generateApiMatchingAcceptLobby ) );
				tmp.Add( "api/v2/matching/chapter_recommended_join_lobby", new GenerateFunction( generateApiMatchingChapterRecommendedJoinLobby ) );
				tmp.Add( "api/v2/matching/create_lobby", new GenerateFunction( generateApiMatchingCreateLobby ) );
				tmp.Add( "api/v2/matching/describe_lobby", new GenerateFunction( generateApiMatchingDescribeLobby ) );
				tmp.Add( "api/v2/matching/inquiry_rejoinable_lobby", new GenerateFunction( generateApiMatchingInquiryRejoinableLobby ) );
				tmp.Add( "api/v2/matching/invite", new GenerateFunction( generateApiMatchingInvite ) );
				tmp.Add( "api/v2/matching/join_lobby", new GenerateFunction( generateApiMatchingJoinLobby ) );
				tmp.Add( "api/v2/matching/kick_member", new GenerateFunction( generateApiMatchingKickMember ) );
				tmp.Add( "api/v2/matching/list_invitation", new GenerateFunction( generateApiMatchingListInvitation ) );
				tmp.Add( "api/v2/matching/list_invitee", new GenerateFunction( generateApiMatchingListInvitee ) );
				tmp.Add( "api/v2/matching/list_lobby", new GenerateFunction( generateApiMatchingListLobby ) );
				tmp.Add( "api/v2/matching/list_mutual_follow_lobby", new GenerateFunction( generateApiMatchingListMutualFollowLobby ) );
				tmp.Add( "api/v2/matching/modify_lobby_condition", new GenerateFunction( generateApiMatchingModifyLobbyCondition ) );
				tmp.Add( "api/v2/matching/random_join_lobby", new GenerateFunction( generateApiMatchingRandomJoinLobby ) );
				tmp.Add( "api/v2/matching/recommended_join_lobby", new GenerateFunction( generateApiMatchingRecommendedJoinLobby ) );
				tmp.Add( "api/v2/matching/refuse_lobby", new GenerateFunction( generateApiMatchingRefuseLobby ) );
				tmp.Add( "api/v2/matching/rejoin_lobby", new GenerateFunction( generateApiMatchingRejoinLobby ) );
				tmp.Add( "api/v2/memoca/extend_capacity", new GenerateFunction( generateApiMemocaExtendCapacity ) );
				// Multiquest registers four stage keys, prepare_start_stage, start_stage,
				// prepare_end_stage and end_stage, each to its own class; process itself does not
				// enforce any calling order between them.
				tmp.Add( "api/v2/multiquest/end_stage", new GenerateFunction( generateApiMultiquestEndStage ) );
				tmp.Add( "api/v2/multiquest/prepare_end_stage", new GenerateFunction( generateApiMultiquestPrepareEndStage ) );
				tmp.Add( "api/v2/multiquest/prepare_start_stage", new GenerateFunction( generateApiMultiquestPrepareStartStage ) );
				tmp.Add( "api/v2/multiquest/start_stage", new GenerateFunction( generateApiMultiquestStartStage ) );
				tmp.Add( "api/v2/offerboard/end_missions", new GenerateFunction( generateApiOfferboardEndMissions ) );
				tmp.Add( "api/v2/offerboard/get_missions", new GenerateFunction( generateApiOfferboardGetMissions ) );
				tmp.Add( "api/v2/offerboard/receive_missions", new GenerateFunction( generateApiOfferboardReceiveMissions ) );
				tmp.Add( "api/v2/party/modify", new GenerateFunction( generateApiPartyModify ) );
				tmp.Add( "api/v2/payment/apppurchase_deposit", new GenerateFunction( generateApiPaymentApppurchaseDeposit ) );
				tmp.Add( "api/v2/payment/can_purchase", new GenerateFunction( generateApiPaymentCanPurchase ) );
				tmp.Add( "api/v2/payment/confirm_delete_transaction", new GenerateFunction( generateApiPaymentConfirmDeleteTransaction ) );
				tmp.Add( "api/v2/payment/get_torvatra_client_payment_result", new GenerateFunction( generateApiPaymentGetTorvatraClientPaymentResult ) );
				tmp.Add( "api/v2/payment/inappbilling_deposit", new GenerateFunction( generateApiPaymentInappbillingDeposit ) );
				tmp.Add( "api/v2/payment/inappbilling_request", new GenerateFunction( generateApiPaymentInappbillingRequest ) );
				tmp.Add( "api/v2/payment/recibo_deposit", new GenerateFunction( generateApiPaymentReciboDeposit ) );
				tmp.Add( "api/v2/payment/recibo_request", new GenerateFunction( generateApiPaymentReciboRequest ) );
				tmp.Add( "api/v2/payment/recover_torvatra_client_payment", new GenerateFunction( generateApiPaymentRecoverTorvatraClientPayment ) );
				tmp.Add( "api/v2/payment/register_deleted_transaction", new GenerateFunction( generateApiPaymentRegisterDeletedTransaction ) );
				tmp.Add( "api/v2/quest/get_chapters", new GenerateFunction( generateApiQuestGetChapters ) );
				tmp.Add( "api/v2/quest/get_parts", new GenerateFunction( generateApiQuestGetParts ) );
				tmp.Add( "api/v2/quest/get_sections", new GenerateFunction( generateApiQuestGetSections ) );
				tmp.Add( "api/v2/questquiz/end_quiz", new GenerateFunction( generateApiQuestquizEndQuiz ) );
				tmp.Add( "api/v2/questquiz/start_quiz", new GenerateFunction( generateApiQuestquizStartQuiz ) );
				// The relay login key is separate from "api/v2/account/login" and builds
				// Api.Relay.Login.
				tmp.Add( "api/v2/relay/login", new GenerateFunction( generateApiRelayLogin ) );
				tmp.Add( "api/v2/scenario/end_scenario", new GenerateFunction( generateApiScenarioEndScenario ) );
				tmp.Add( "api/v2/scenario/get_list", new GenerateFunction( generateApiScenarioGetList ) );
				tmp.Add( "api/v2/scenario/get_scenarios", new GenerateFunction( generateApiScenarioGetScenarios ) );
				tmp.Add( "api/v2/scenario/start_scenario", new GenerateFunction( generateApiScenarioStartScenario ) );
				tmp.Add( "api/v2/server/maintenance_status", new GenerateFunction( generateApiServerMaintenanceStatus ) );
				tmp.Add( "api/v2/server/ping", new GenerateFunction( generateApiServerPing ) );
				tmp.Add( "api/v2/server/status", new GenerateFunction( generateApiServerStatus ) );
				tmp.Add( "api/v2/singlequest/continue_stage", new GenerateFunction( generateApiSinglequestContinueStage ) );
				tmp.Add( "api/v2/singlequest/end_scenario", new GenerateFunction( generateApiSinglequestEndScenario ) );
				tmp.Add( "api/v2/singlequest/end_stage", new GenerateFunction( generateApiSinglequestEndStage ) );
				tmp.Add( "api/v2/singlequest/get_stage_info", new GenerateFunction( generateApiSinglequestGetStageInfo ) );
				tmp.Add( "api/v2/singlequest/get_supporters", new GenerateFunction( generateApiSinglequestGetSupporters ) );
				tmp.Add( "api/v2/singlequest/retry_stage", new GenerateFunction( generateApiSinglequestRetryStage ) );
				tmp.Add( "api/v2/singlequest/start_scenario", new GenerateFunction( generateApiSinglequestStartScenario ) );
				tmp.Add( "api/v2/singlequest/start_stage", new GenerateFunction( generateApiSinglequestStartStage ) );
				tmp.Add( "api/v2/tutorial/end_stage", new GenerateFunction( generateApiTutorialEndStage ) );
				// The tutorial's gacha_lot builds a class in the Tutorial namespace, not in Gacha
				// or Gacha3, because the decoder namespace follows the key's group segment.
				tmp.Add( "api/v2/tutorial/gacha_lot", new GenerateFunction( generateApiTutorialGachaLot ) );
				tmp.Add( "api/v2/tutorial/start_stage", new GenerateFunction( generateApiTutorialStartStage ) );
				tmp.Add( "api/v2/unit/enhance", new GenerateFunction( generateApiUnitEnhance ) );
				tmp.Add( "api/v2/unit/modify", new GenerateFunction( generateApiUnitModify ) );
				tmp.Add( "api/v2/unit/present", new GenerateFunction( generateApiUnitPresent ) );
				tmp.Add( "api/v2/user/check_parental_password", new GenerateFunction( generateApiUserCheckParentalPassword ) );
				tmp.Add( "api/v2/user/delete_device_token", new GenerateFunction( generateApiUserDeleteDeviceToken ) );
				tmp.Add( "api/v2/user/find_by_name", new GenerateFunction( generateApiUserFindByName ) );
				tmp.Add( "api/v2/user/follow", new GenerateFunction( generateApiUserFollow ) );
				tmp.Add( "api/v2/user/get_follow", new GenerateFunction( generateApiUserGetFollow ) );
				tmp.Add( "api/v2/user/get_follower", new GenerateFunction( generateApiUserGetFollower ) );
				tmp.Add( "api/v2/user/get_other_user", new GenerateFunction( generateApiUserGetOtherUser ) );
				tmp.Add( "api/v2/user/get_private_message", new GenerateFunction( generateApiUserGetPrivateMessage ) );
				tmp.Add( "api/v2/user/get_property", new GenerateFunction( generateApiUserGetProperty ) );
				tmp.Add( "api/v2/user/get_recommend_users", new GenerateFunction( generateApiUserGetRecommendUsers ) );
				tmp.Add( "api/v2/user/register_device_token", new GenerateFunction( generateApiUserRegisterDeviceToken ) );
				tmp.Add( "api/v2/user/remove_follower", new GenerateFunction( generateApiUserRemoveFollower ) );
				tmp.Add( "api/v2/user/reset_parental_password", new GenerateFunction( generateApiUserResetParentalPassword ) );
				tmp.Add( "api/v2/user/send_opinion", new GenerateFunction( generateApiUserSendOpinion ) );
				tmp.Add( "api/v2/user/send_private_message", new GenerateFunction( generateApiUserSendPrivateMessage ) );
				tmp.Add( "api/v2/user/set_any_older", new GenerateFunction( generateApiUserSetAnyOlder ) );
				tmp.Add( "api/v2/user/set_birthday", new GenerateFunction( generateApiUserSetBirthday ) );
				tmp.Add( "api/v2/user/set_comment", new GenerateFunction( generateApiUserSetComment ) );
				tmp.Add( "api/v2/user/set_control_type", new GenerateFunction( generateApiUserSetControlType ) );
				tmp.Add( "api/v2/user/set_event_announce_older", new GenerateFunction( generateApiUserSetEventAnnounceOlder ) );
				tmp.Add( "api/v2/user/set_frontier_tutorial_step", new GenerateFunction( generateApiUserSetFrontierTutorialStep ) );
				tmp.Add( "api/v2/user/set_name", new GenerateFunction( generateApiUserSetName ) );
				tmp.Add( "api/v2/user/set_older", new GenerateFunction( generateApiUserSetOlder ) );
				tmp.Add( "api/v2/user/set_parental_password", new GenerateFunction( generateApiUserSetParentalPassword ) );
				tmp.Add( "api/v2/user/set_platform_connect_flag", new GenerateFunction( generateApiUserSetPlatformConnectFlag ) );
				tmp.Add( "api/v2/user/set_push_notify", new GenerateFunction( generateApiUserSetPushNotify ) );
				tmp.Add( "api/v2/user/set_stopper", new GenerateFunction( generateApiUserSetStopper ) );
				tmp.Add( "api/v2/user/set_title", new GenerateFunction( generateApiUserSetTitle ) );
				tmp.Add( "api/v2/user/set_tutorial_flag", new GenerateFunction( generateApiUserSetTutorialFlag ) );
				tmp.Add( "api/v2/user/set_tutorial_step", new GenerateFunction( generateApiUserSetTutorialStep ) );
				tmp.Add( "api/v2/user/unfollow", new GenerateFunction( generateApiUserUnfollow ) );
				tmp.Add( "api/v2/webstorage/get_items", new GenerateFunction( generateApiWebstorageGetItems ) );
				tmp.Add( "api/v2/webstorage/set_items", new GenerateFunction( generateApiWebstorageSetItems ) );
				// From here keys start with apidebug instead of api, and their classes sit in
				// WebApi.Decoder.Apidebug rather than WebApi.Decoder.Api. The prefix is part of
				// the key, so a path with the api prefix does not reach these entries.
				tmp.Add( "apidebug/v2/account/login_by_name", new GenerateFunction( generateApidebugAccountLoginByName ) );
				tmp.Add( "apidebug/v2/achievement/force_complete", new GenerateFunction( generateApidebugAchievementForceComplete ) );
				tmp.Add( "apidebug/v2/eventcode/resolve", new GenerateFunction( generateApidebugEventcodeResolve ) );
				// "addcontainer" has no underscore, so under the naming pattern it becomes a
				// single capitalised word, Addcontainer, rather than AddContainer.
				tmp.Add( "apidebug/v2/eventlogin/addcontainer", new GenerateFunction( generateApidebugEventloginAddcontainer ) );
				tmp.Add( "apidebug/v2/eventlogin/addcontent", new GenerateFunction( generateApidebugEventloginAddcontent ) );
				tmp.Add( "apidebug/v2/frontier/switch_map", new GenerateFunction( generateApidebugFrontierSwitchMap ) );
				tmp.Add( "apidebug/v2/inbox/add", new GenerateFunction( generateApidebugInboxAdd ) );
				// force_complete appears under both achievement and offerboard in the apidebug
				// group, each mapped to its own ForceComplete class.
				tmp.Add( "apidebug/v2/offerboard/force_complete", new GenerateFunction( generateApidebugOfferboardForceComplete ) );
				// This apidebug server entry sits beside the api server keys (maintenance_status,
				// ping, status) but builds Apidebug.Server.Error, in the Apidebug namespace.
				tmp.Add( "apidebug/v2/server/error", new GenerateFunction( generateApidebugServerError ) );
				tmp.Add( "apidebug/v2/unit/modify_parameter", new GenerateFunction( generateApidebugUnitModifyParameter ) );
				tmp.Add( "apidebug/v2/user/add_from_catalog", new GenerateFunction( generateApidebugUserAddFromCatalog ) );
				tmp.Add( "apidebug/v2/user/delete_from_catalog", new GenerateFunction( generateApidebugUserDeleteFromCatalog ) );
				tmp.Add( "apidebug/v2/user/modify_all_tutorial", new GenerateFunction( generateApidebugUserModifyAllTutorial ) );
				tmp.Add( "apidebug/v2/user/mutual_follow", new GenerateFunction( generateApidebugUserMutualFollow ) );
				tmp.Add( "apidebug/v2/user/open_quest", new GenerateFunction( generateApidebugUserOpenQuest ) );
				// The single reception-prefixed route maps into WebApi.Decoder.Reception, a
				// namespace outside both Api and Apidebug.
				tmp.Add( "reception/v2/access/go_through", new GenerateFunction( generateReceptionAccessGoThrough ) );
				// The finished table is stored in one assignment. The runtime runs a static
				// constructor once, before the first instance is created or any static member is
				// used, so getGenerateFunction, remove and process only ever read the completed
				// table.
				decoderTypeTable_g = tmp;
			}

			// api/v2/account/agree_tos Api.Account.AgreeTos ジェネレーター
			static private object	generateApiAccountAgreeTos	( object i ) {
				// The factory hands its argument straight to the decoder's constructor without
				// checking or converting it, so whatever process received, including null, is what
				// the constructor sees. How that value is read is left to each decoder class.
				return new WebApi.Decoder.Api.Account.AgreeTos( i );
			}

			// api/v2/account/create Api.Account.Create ジェネレーター
			static private object	generateApiAccountCreate	( object i ) {
				// Like every factory here it is private and static, so it can only be reached
				// through the table: process with the key "api/v2/account/create" is the way in
				// from outside.
				return new WebApi.Decoder.Api.Account.Create( i );
			}

			// api/v2/account/create_migration_number Api.Account.CreateMigrationNumber ジェネレーター
			static private object	generateApiAccountCreateMigrationNumber	( object i ) {
				return new WebApi.Decoder.Api.Account.CreateMigrationNumber( i );
			}

			// api/v2/account/get_torvatra_games_id Api.Account.GetTorvatraGamesId ジェネレーター
			static private object	generateApiAccountGetTorvatraGamesId	( object i ) {
				return new WebApi.Decoder.Api.Account.GetTorvatraGamesId( i );
			}

			// api/v2/account/get_torvatra_property Api.Account.GetTorvatraProperty ジェネレーター
			static private object	generateApiAccountGetTorvatraProperty	( object i ) {
				return new WebApi.Decoder.Api.Account.GetTorvatraProperty( i );
			}

			// api/v2/account/get_torvatra_property_by_viewer_id Api.Account.GetTorvatraPropertyByViewerId ジェネレーター
			static private object	generateApiAccountGetTorvatraPropertyByViewerId	( object i ) {
				return new WebApi.Decoder.Api.Account.GetTorvatraPropertyByViewerId( i );
			}

			// api/v2/account/get_migration_number Api.Account.GetMigrationNumber ジェネレーター
			static private object	generateApiAccountGetMigrationNumber	( object i ) {
				return new WebApi.Decoder.Api.Account.GetMigrationNumber( i );
			}

			// api/v2/account/login Api.Account.Login ジェネレーター
			static private object	generateApiAccountLogin	( object i ) {
				// Fully qualified from WebApi.Decoder, which keeps it distinct from
				// Api.Relay.Login further down even though both classes are named Login.
				return new WebApi.Decoder.Api.Account.Login( i );
			}

			// api/v2/account/login_by_torvatra_games_id Api.Account.LoginByTorvatraGamesId ジェネレーター
			static private object	generateApiAccountLoginByTorvatraGamesId	( object i ) {
				return new WebApi.Decoder.Api.Account.LoginByTorvatraGamesId( i );
			}

			// api/v2/account/login_by_torvatra_viewer_id Api.Account.LoginByTorvatraViewerId ジェネレーター
			static private object	generateApiAccountLoginByTorvatraViewerId	( object i ) {
				return new WebApi.Decoder.Api.Account.LoginByTorvatraViewerId( i );
			}

			// api/v2/account/migrate Api.Account.Migrate ジェネレーター
			static private object	generateApiAccountMigrate	( object i ) {
				return new WebApi.Decoder.Api.Account.Migrate( i );
			}

			// api/v2/account/migrate_with_torvatra_games_id Api.Account.MigrateWithTorvatraGamesId ジェネレーター
			static private object	generateApiAccountMigrateWithTorvatraGamesId	( object i ) {
				return new WebApi.Decoder.Api.Account.MigrateWithTorvatraGamesId( i );
			}

			// api/v2/account/migrate_with_viewer_id Api.Account.MigrateWithViewerId ジェネレーター
			static private object	generateApiAccountMigrateWithViewerId	( object i ) {
				return new WebApi.Decoder.Api.Account.MigrateWithViewerId( i );
			}

			// api/v2/achievement/end_missions Api.Achievement.EndMissions ジェネレーター
			static private object	generateApiAchievementEndMissions	( object i ) {
				// One of three EndMissions classes built here, alongside those under Dailymission
				// and Offerboard; the namespace in the full name picks the class.
				return new WebApi.Decoder.Api.Achievement.EndMissions( i );
			}

			// api/v2/achievement/get_missions Api.Achievement.GetMissions ジェネレーター
			static private object	generateApiAchievementGetMissions	( object i ) {
				// One of three GetMissions classes, alongside the Dailymission and Offerboard
				// ones; each is reached only through its own key.
				return new WebApi.Decoder.Api.Achievement.GetMissions( i );
			}

			// api/v2/analyze/force_ready Api.Analyze.ForceReady ジェネレーター
			static private object	generateApiAnalyzeForceReady	( object i ) {
				return new WebApi.Decoder.Api.Analyze.ForceReady( i );
			}

			// api/v2/analyze/get_orders Api.Analyze.GetOrders ジェネレーター
			static private object	generateApiAnalyzeGetOrders	( object i ) {
				return new WebApi.Decoder.Api.Analyze.GetOrders( i );
			}

			// api/v2/analyze/request_order Api.Analyze.RequestOrder ジェネレーター
			static private object	generateApiAnalyzeRequestOrder	( object i ) {
				return new WebApi.Decoder.Api.Analyze.RequestOrder( i );
			}

			// api/v2/analyze/sell_all Api.Analyze.SellAll ジェネレーター
			static private object	generateApiAnalyzeSellAll	( object i ) {
				return new WebApi.Decoder.Api.Analyze.SellAll( i );
			}

			// api/v2/arbeit/abort_project Api.Arbeit.AbortProject ジェネレーター
			static private object	generateApiArbeitAbortProject	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.AbortProject( i );
			}

			// api/v2/arbeit/abort_task Api.Arbeit.AbortTask ジェネレーター
			static private object	generateApiArbeitAbortTask	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.AbortTask( i );
			}

			// api/v2/arbeit/end_project Api.Arbeit.EndProject ジェネレーター
			static private object	generateApiArbeitEndProject	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.EndProject( i );
			}

			// api/v2/arbeit/end_task Api.Arbeit.EndTask ジェネレーター
			static private object	generateApiArbeitEndTask	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.EndTask( i );
			}

			// api/v2/arbeit/inspect_project Api.Arbeit.InspectProject ジェネレーター
			static private object	generateApiArbeitInspectProject	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.InspectProject( i );
			}

			// api/v2/arbeit/start_project Api.Arbeit.StartProject ジェネレーター
			static private object	generateApiArbeitStartProject	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.StartProject( i );
			}

			// api/v2/arbeit/start_task Api.Arbeit.StartTask ジェネレーター
			static private object	generateApiArbeitStartTask	( object i ) {
				return new WebApi.Decoder.Api.Arbeit.StartTask( i );
			}

			// api/v2/armament/enhance Api.Armament.Enhance ジェネレーター
			static private object	generateApiArmamentEnhance	( object i ) {
				return new WebApi.Decoder.Api.Armament.Enhance( i );
			}

			// api/v2/armament/extend_capacity Api.Armament.ExtendCapacity ジェネレーター
			static private object	generateApiArmamentExtendCapacity	( object i ) {
				// Same class name as Api.Memoca.ExtendCapacity; the Armament namespace in the full
				// name decides which type is created.
				return new WebApi.Decoder.Api.Armament.ExtendCapacity( i );
			}

			// api/v2/armament/inheritance Api.Armament.Inheritance ジェネレーター
			static private object	generateApiArmamentInheritance	( object i ) {
				return new WebApi.Decoder.Api.Armament.Inheritance( i );
			}

			// api/v2/armament/remodel Api.Armament.Remodel ジェネレーター
			static private object	generateApiArmamentRemodel	( object i ) {
				return new WebApi.Decoder.Api.Armament.Remodel( i );
			}

			// api/v2/armament/sell Api.Armament.Sell ジェネレーター
			static private object	generateApiArmamentSell	( object i ) {
				return new WebApi.Decoder.Api.Armament.Sell( i );
			}

			// api/v2/armament/set_favorite Api.Armament.SetFavorite ジェネレーター
			static private object	generateApiArmamentSetFavorite	( object i ) {
				return new WebApi.Decoder.Api.Armament.SetFavorite( i );
			}

			// api/v2/armament/set_memoca_slot Api.Armament.SetMemocaSlot ジェネレーター
			static private object	generateApiArmamentSetMemocaSlot	( object i ) {
				return new WebApi.Decoder.Api.Armament.SetMemocaSlot( i );
			}

			// api/v2/beta/can_purchase Api.Beta.CanPurchase ジェネレーター
			static private object	generateApiBetaCanPurchase	( object i ) {
				// Builds Api.Beta.CanPurchase; "api/v2/payment/can_purchase" reaches the separate
				// Api.Payment.CanPurchase instead.
				return new WebApi.Decoder.Api.Beta.CanPurchase( i );
			}

			// api/v2/beta/inappbilling_request Api.Beta.InappbillingRequest ジェネレーター
			static private object	generateApiBetaInappbillingRequest	( object i ) {
				// Builds Api.Beta.InappbillingRequest; the payment group's inappbilling_request
				// key leads to Api.Payment.InappbillingRequest.
				return new WebApi.Decoder.Api.Beta.InappbillingRequest( i );
			}

			// api/v2/buildfesta/invest_facility Api.Buildfesta.InvestFacility ジェネレーター
			static private object	generateApiBuildfestaInvestFacility	( object i ) {
				return new WebApi.Decoder.Api.Buildfesta.InvestFacility( i );
			}

			// api/v2/buildfesta/invest_product Api.Buildfesta.InvestProduct ジェネレーター
			static private object	generateApiBuildfestaInvestProduct	( object i ) {
				return new WebApi.Decoder.Api.Buildfesta.InvestProduct( i );
			}

			// api/v2/dailymission/end_missions Api.Dailymission.EndMissions ジェネレーター
			static private object	generateApiDailymissionEndMissions	( object i ) {
				return new WebApi.Decoder.Api.Dailymission.EndMissions( i );
			}

			// api/v2/dailymission/get_missions Api.Dailymission.GetMissions ジェネレーター
			static private object	generateApiDailymissionGetMissions	( object i ) {
				return new WebApi.Decoder.Api.Dailymission.GetMissions( i );
			}

			// api/v2/eventlogin/get_progress Api.Eventlogin.GetProgress ジェネレーター
			static private object	generateApiEventloginGetProgress	( object i ) {
				return new WebApi.Decoder.Api.Eventlogin.GetProgress( i );
			}

			// api/v2/festa/get_chapters Api.Festa.GetChapters ジェネレーター
			static private object	generateApiFestaGetChapters	( object i ) {
				return new WebApi.Decoder.Api.Festa.GetChapters( i );
			}

			// api/v2/festa/get_info Api.Festa.GetInfo ジェネレーター
			static private object	generateApiFestaGetInfo	( object i ) {
				return new WebApi.Decoder.Api.Festa.GetInfo( i );
			}

			// api/v2/festa/get_scenarios Api.Festa.GetScenarios ジェネレーター
			static private object	generateApiFestaGetScenarios	( object i ) {
				return new WebApi.Decoder.Api.Festa.GetScenarios( i );
			}

			// api/v2/festa/read_scenario Api.Festa.ReadScenario ジェネレーター
			static private object	generateApiFestaReadScenario	( object i ) {
				return new WebApi.Decoder.Api.Festa.ReadScenario( i );
			}

			// api/v2/festa/receive_rewards Api.Festa.ReceiveRewards ジェネレーター
			static private object	generateApiFestaReceiveRewards	( object i ) {
				return new WebApi.Decoder.Api.Festa.ReceiveRewards( i );
			}

			// api/v2/frontier/achieve_map Api.Frontier.AchieveMap ジェネレーター
			static private object	generateApiFrontierAchieveMap	( object i ) {
				return new WebApi.Decoder.Api.Frontier.AchieveMap( i );
			}

			// api/v2/frontier/close_march Api.Frontier.CloseMarch ジェネレーター
			static private object	generateApiFrontierCloseMarch	( object i ) {
				return new WebApi.Decoder.Api.Frontier.CloseMarch( i );
			}

			// api/v2/frontier/continue_stage Api.Frontier.ContinueStage ジェネレーター
			static private object	generateApiFrontierContinueStage	( object i ) {
				return new WebApi.Decoder.Api.Frontier.ContinueStage( i );
			}

			// api/v2/frontier/end_stage Api.Frontier.EndStage ジェネレーター
			static private object	generateApiFrontierEndStage	( object i ) {
				// One of four EndStage classes constructed in this file, with Multiquest,
				// Singlequest and Tutorial each having their own.
				return new WebApi.Decoder.Api.Frontier.EndStage( i );
			}

			// api/v2/frontier/get_accum_bonus Api.Frontier.GetAccumBonus ジェネレーター
			static private object	generateApiFrontierGetAccumBonus	( object i ) {
				return new WebApi.Decoder.Api.Frontier.GetAccumBonus( i );
			}

			// api/v2/frontier/get_stage_info Api.Frontier.GetStageInfo ジェネレーター
			static private object	generateApiFrontierGetStageInfo	( object i ) {
				return new WebApi.Decoder.Api.Frontier.GetStageInfo( i );
			}

			// api/v2/frontier/get_supporters Api.Frontier.GetSupporters ジェネレーター
			static private object	generateApiFrontierGetSupporters	( object i ) {
				return new WebApi.Decoder.Api.Frontier.GetSupporters( i );
			}

			// api/v2/frontier/give_up Api.Frontier.GiveUp ジェネレーター
			static private object	generateApiFrontierGiveUp	( object i ) {
				return new WebApi.Decoder.Api.Frontier.GiveUp( i );
			}

			// api/v2/frontier/modify_stock_order Api.Frontier.ModifyStockOrder ジェネレーター
			static private object	generateApiFrontierModifyStockOrder	( object i ) {
				return new WebApi.Decoder.Api.Frontier.ModifyStockOrder( i );
			}

			// api/v2/frontier/occupy_hex Api.Frontier.OccupyHex ジェネレーター
			static private object	generateApiFrontierOccupyHex	( object i ) {
				return new WebApi.Decoder.Api.Frontier.OccupyHex( i );
			}

			// api/v2/frontier/release_hex Api.Frontier.ReleaseHex ジェネレーター
			static private object	generateApiFrontierReleaseHex	( object i ) {
				return new WebApi.Decoder.Api.Frontier.ReleaseHex( i );
			}

			// api/v2/frontier/reset_march Api.Frontier.ResetMarch ジェネレーター
			static private object	generateApiFrontierResetMarch	( object i ) {
				return new WebApi.Decoder.Api.Frontier.ResetMarch( i );
			}

			// api/v2/frontier/resolve_accum_bonus Api.Frontier.ResolveAccumBonus ジェネレーター
			static private object	generateApiFrontierResolveAccumBonus	( object i ) {
				return new WebApi.Decoder.Api.Frontier.ResolveAccumBonus( i );
			}

			// api/v2/frontier/retry_stage Api.Frontier.RetryStage ジェネレーター
			static private object	generateApiFrontierRetryStage	( object i ) {
				return new WebApi.Decoder.Api.Frontier.RetryStage( i );
			}

			// api/v2/frontier/setup_march Api.Frontier.SetupMarch ジェネレーター
			static private object	generateApiFrontierSetupMarch	( object i ) {
				return new WebApi.Decoder.Api.Frontier.SetupMarch( i );
			}

			// api/v2/frontier/start_stage Api.Frontier.StartStage ジェネレーター
			static private object	generateApiFrontierStartStage	( object i ) {
				// One of four StartStage classes, alongside those under Multiquest, Singlequest
				// and Tutorial.
				return new WebApi.Decoder.Api.Frontier.StartStage( i );
			}

			// api/v2/frontier/subcontract_hex Api.Frontier.SubcontractHex ジェネレーター
			static private object	generateApiFrontierSubcontractHex	( object i ) {
				return new WebApi.Decoder.Api.Frontier.SubcontractHex( i );
			}

			// api/v2/frontier/top Api.Frontier.Top ジェネレーター
			static private object	generateApiFrontierTop	( object i ) {
				return new WebApi.Decoder.Api.Frontier.Top( i );
			}

			// api/v2/gacha/exchange Api.Gacha.Exchange ジェネレーター
			static private object	generateApiGachaExchange	( object i ) {
				return new WebApi.Decoder.Api.Gacha.Exchange( i );
			}

			// api/v2/gacha/get_list Api.Gacha.GetList ジェネレーター
			static private object	generateApiGachaGetList	( object i ) {
				// Api.Gacha.GetList; Api.Gacha3.GetList and Api.Scenario.GetList are different
				// types with the same simple name.
				return new WebApi.Decoder.Api.Gacha.GetList( i );
			}

			// api/v2/gacha/lot Api.Gacha.Lot ジェネレーター
			static private object	generateApiGachaLot	( object i ) {
				// Api.Gacha.Lot, reached only by "api/v2/gacha/lot"; the gacha3 key builds
				// Api.Gacha3.Lot.
				return new WebApi.Decoder.Api.Gacha.Lot( i );
			}

			// api/v2/gacha3/fix_retry_lot Api.Gacha3.FixRetryLot ジェネレーター
			static private object	generateApiGacha3FixRetryLot	( object i ) {
				return new WebApi.Decoder.Api.Gacha3.FixRetryLot( i );
			}

			// api/v2/gacha3/get_list Api.Gacha3.GetList ジェネレーター
			static private object	generateApiGacha3GetList	( object i ) {
				// Api.Gacha3.GetList, distinct from the Gacha and Scenario GetList classes.
				return new WebApi.Decoder.Api.Gacha3.GetList( i );
			}

			// api/v2/gacha3/lot Api.Gacha3.Lot ジェネレーター
			static private object	generateApiGacha3Lot	( object i ) {
				return new WebApi.Decoder.Api.Gacha3.Lot( i );
			}

			// api/v2/home/bingo Api.Home.Bingo ジェネレーター
			static private object	generateApiHomeBingo	( object i ) {
				return new WebApi.Decoder.Api.Home.Bingo( i );
			}

			// api/v2/home/top Api.Home.Top ジェネレーター
			static private object	generateApiHomeTop	( object i ) {
				return new WebApi.Decoder.Api.Home.Top( i );
			}

			// api/v2/inbox/get_receivables Api.Inbox.GetReceivables ジェネレーター
			static private object	generateApiInboxGetReceivables	( object i ) {
				return new WebApi.Decoder.Api.Inbox.GetReceivables( i );
			}

			// api/v2/inbox/receive Api.Inbox.Receive ジェネレーター
			static private object	generateApiInboxReceive	( object i ) {
				return new WebApi.Decoder.Api.Inbox.Receive( i );
			}

			// api/v2/item/exchange Api.Item.Exchange ジェネレーター
			static private object	generateApiItemExchange	( object i ) {
				return new WebApi.Decoder.Api.Item.Exchange( i );
			}

			// api/v2/item/gacha_point_exchange Api.Item.GachaPointExchange ジェネレーター
			static private object	generateApiItemGachaPointExchange	( object i ) {
				return new WebApi.Decoder.Api.Item.GachaPointExchange( i );
			}

			// api/v2/item/get_exchange_list Api.Item.GetExchangeList ジェネレーター
			static private object	generateApiItemGetExchangeList	( object i ) {
				return new WebApi.Decoder.Api.Item.GetExchangeList( i );
			}

			// api/v2/item/set_older_exchange_list Api.Item.SetOlderExchangeList ジェネレーター
			static private object	generateApiItemSetOlderExchangeList	( object i ) {
				return new WebApi.Decoder.Api.Item.SetOlderExchangeList( i );
			}

			// api/v2/item/use Api.Item.Use ジェネレーター
			static private object	generateApiItemUse	( object i ) {
				return new WebApi.Decoder.Api.Item.Use( i );
			}

			// api/v2/matching/accept_invitation Api.Matching.AcceptInvitation ジェネレーター
			static private object	generateApiMatchingAcceptInvitation	( object i ) {
				return new WebApi.Decoder.Api.Matching.AcceptInvitation( i );
			}

			// api/v2/matching/accept_lobby Api.Matching.AcceptLobby ジェネレーター
			static private object	generateApiMatchingAcceptLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.AcceptLobby( i );
			}

			// api/v2/matching/chapter_recommended_join_lobby Api.Matching.ChapterRecommendedJoinLobby ジェネレーター
			static private object	generateApiMatchingChapterRecommendedJoinLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.ChapterRecommendedJoinLobby( i );
			}

			// api/v2/matching/create_lobby Api.Matching.CreateLobby ジェネレーター
			static private object	generateApiMatchingCreateLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.CreateLobby( i );
			}

			// api/v2/matching/describe_lobby Api.Matching.DescribeLobby ジェネレーター
			static private object	generateApiMatchingDescribeLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.DescribeLobby( i );
			}

			// api/v2/matching/inquiry_rejoinable_lobby Api.Matching.InquiryRejoinableLobby ジェネレーター
			static private object	generateApiMatchingInquiryRejoinableLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.InquiryRejoinableLobby( i );
			}

			// api/v2/matching/invite Api.Matching.Invite ジェネレーター
			static private object	generateApiMatchingInvite	( object i ) {
				return new WebApi.Decoder.Api.Matching.Invite( i );
			}

			// api/v2/matching/join_lobby Api.Matching.JoinLobby ジェネレーター
			static private object	generateApiMatchingJoinLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.JoinLobby( i );
			}

			// api/v2/matching/kick_member Api.Matching.KickMember ジェネレーター
			static private object	generateApiMatchingKickMember	( object i ) {
				return new WebApi.Decoder.Api.Matching.KickMember( i );
			}

			// api/v2/matching/list_invitation Api.Matching.ListInvitation ジェネレーター
			static private object	generateApiMatchingListInvitation	( object i ) {
				return new WebApi.Decoder.Api.Matching.ListInvitation( i );
			}

			// api/v2/matching/list_invitee Api.Matching.ListInvitee ジェネレーター
			static private object	generateApiMatchingListInvitee	( object i ) {
				return new WebApi.Decoder.Api.Matching.ListInvitee( i );
			}

			// api/v2/matching/list_lobby Api.Matching.ListLobby ジェネレーター
			static private object	generateApiMatchingListLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.ListLobby( i );
			}

			// api/v2/matching/list_mutual_follow_lobby Api.Matching.ListMutualFollowLobby ジェネレーター
			static private object	generateApiMatchingListMutualFollowLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.ListMutualFollowLobby( i );
			}

			// api/v2/matching/modify_lobby_condition Api.Matching.ModifyLobbyCondition ジェネレーター
			static private object	generateApiMatchingModifyLobbyCondition	( object i ) {
				return new WebApi.Decoder.Api.Matching.ModifyLobbyCondition( i );
			}

			// api/v2/matching/random_join_lobby Api.Matching.RandomJoinLobby ジェネレーター
			static private object	generateApiMatchingRandomJoinLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.RandomJoinLobby( i );
			}

			// api/v2/matching/recommended_join_lobby Api.Matching.RecommendedJoinLobby ジェネレーター
			static private object	generateApiMatchingRecommendedJoinLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.RecommendedJoinLobby( i );
			}

			// api/v2/matching/refuse_lobby Api.Matching.RefuseLobby ジェネレーター
			static private object	generateApiMatchingRefuseLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.RefuseLobby( i );
			}

			// api/v2/matching/rejoin_lobby Api.Matching.RejoinLobby ジェネレーター
			static private object	generateApiMatchingRejoinLobby	( object i ) {
				return new WebApi.Decoder.Api.Matching.RejoinLobby( i );
			}

			// api/v2/memoca/extend_capacity Api.Memoca.ExtendCapacity ジェネレーター
			static private object	generateApiMemocaExtendCapacity	( object i ) {
				// Same simple name as Api.Armament.ExtendCapacity but a separate type, reached
				// only through the memoca key.
				return new WebApi.Decoder.Api.Memoca.ExtendCapacity( i );
			}

			// api/v2/multiquest/end_stage Api.Multiquest.EndStage ジェネレーター
			static private object	generateApiMultiquestEndStage	( object i ) {
				return new WebApi.Decoder.Api.Multiquest.EndStage( i );
			}

			// api/v2/multiquest/prepare_end_stage Api.Multiquest.PrepareEndStage ジェネレーター
			static private object	generateApiMultiquestPrepareEndStage	( object i ) {
				return new WebApi.Decoder.Api.Multiquest.PrepareEndStage( i );
			}

			// api/v2/multiquest/prepare_start_stage Api.Multiquest.PrepareStartStage ジェネレーター
			static private object	generateApiMultiquestPrepareStartStage	( object i ) {
				return new WebApi.Decoder.Api.Multiquest.PrepareStartStage( i );
			}

			// api/v2/multiquest/start_stage Api.Multiquest.StartStage ジェネレーター
			static private object	generateApiMultiquestStartStage	( object i ) {
				return new WebApi.Decoder.Api.Multiquest.StartStage( i );
			}

			// api/v2/offerboard/end_missions Api.Offerboard.EndMissions ジェネレーター
			static private object	generateApiOfferboardEndMissions	( object i ) {
				return new WebApi.Decoder.Api.Offerboard.EndMissions( i );
			}

			// api/v2/offerboard/get_missions Api.Offerboard.GetMissions ジェネレーター
			static private object	generateApiOfferboardGetMissions	( object i ) {
				return new WebApi.Decoder.Api.Offerboard.GetMissions( i );
			}

			// api/v2/offerboard/receive_missions Api.Offerboard.ReceiveMissions ジェネレーター
			static private object	generateApiOfferboardReceiveMissions	( object i ) {
				return new WebApi.Decoder.Api.Offerboard.ReceiveMissions( i );
			}

			// api/v2/party/modify Api.Party.Modify ジェネレーター
			static private object	generateApiPartyModify	( object i ) {
				return new WebApi.Decoder.Api.Party.Modify( i );
			}

			// api/v2/payment/apppurchase_deposit Api.Payment.ApppurchaseDeposit ジェネレーター
			static private object	generateApiPaymentApppurchaseDeposit	( object i ) {
				return new WebApi.Decoder.Api.Payment.ApppurchaseDeposit( i );
			}

			// api/v2/payment/can_purchase Api.Payment.CanPurchase ジェネレーター
			static private object	generateApiPaymentCanPurchase	( object i ) {
				return new WebApi.Decoder.Api.Payment.CanPurchase( i );
			}

			// api/v2/payment/confirm_delete_transaction Api.Payment.ConfirmDeleteTransaction ジェネレーター
			static private object	generateApiPaymentConfirmDeleteTransaction	( object i ) {
				return new WebApi.Decoder.Api.Payment.ConfirmDeleteTransaction( i );
			}

			// api/v2/payment/get_torvatra_client_payment_result Api.Payment.GetTorvatraClientPaymentResult ジェネレーター
			static private object	generateApiPaymentGetTorvatraClientPaymentResult	( object i ) {
				return new WebApi.Decoder.Api.Payment.GetTorvatraClientPaymentResult( i );
			}

			// api/v2/payment/inappbilling_deposit Api.Payment.InappbillingDeposit ジェネレーター
			static private object	generateApiPaymentInappbillingDeposit	( object i ) {
				return new WebApi.Decoder.Api.Payment.InappbillingDeposit( i );
			}

			// api/v2/payment/inappbilling_request Api.Payment.InappbillingRequest ジェネレーター
			static private object	generateApiPaymentInappbillingRequest	( object i ) {
				// Api.Payment.InappbillingRequest, distinct from Api.Beta.InappbillingRequest that
				// the beta key builds.
				return new WebApi.Decoder.Api.Payment.InappbillingRequest( i );
			}

			// api/v2/payment/recibo_deposit Api.Payment.ReciboDeposit ジェネレーター
			static private object	generateApiPaymentReciboDeposit	( object i ) {
				return new WebApi.Decoder.Api.Payment.ReciboDeposit( i );
			}

			// api/v2/payment/recibo_request Api.Payment.ReciboRequest ジェネレーター
			static private object	generateApiPaymentReciboRequest	( object i ) {
				return new WebApi.Decoder.Api.Payment.ReciboRequest( i );
			}

			// api/v2/payment/recover_torvatra_client_payment Api.Payment.RecoverTorvatraClientPayment ジェネレーター
			static private object	generateApiPaymentRecoverTorvatraClientPayment	( object i ) {
				return new WebApi.Decoder.Api.Payment.RecoverTorvatraClientPayment( i );
			}

			// api/v2/payment/register_deleted_transaction Api.Payment.RegisterDeletedTransaction ジェネレーター
			static private object	generateApiPaymentRegisterDeletedTransaction	( object i ) {
				return new WebApi.Decoder.Api.Payment.RegisterDeletedTransaction( i );
			}

			// api/v2/quest/get_chapters Api.Quest.GetChapters ジェネレーター
			static private object	generateApiQuestGetChapters	( object i ) {
				return new WebApi.Decoder.Api.Quest.GetChapters( i );
			}

			// api/v2/quest/get_parts Api.Quest.GetParts ジェネレーター
			static private object	generateApiQuestGetParts	( object i ) {
				return new WebApi.Decoder.Api.Quest.GetParts( i );
			}

			// api/v2/quest/get_sections Api.Quest.GetSections ジェネレーター
			static private object	generateApiQuestGetSections	( object i ) {
				return new WebApi.Decoder.Api.Quest.GetSections( i );
			}

			// api/v2/questquiz/end_quiz Api.Questquiz.EndQuiz ジェネレーター
			static private object	generateApiQuestquizEndQuiz	( object i ) {
				return new WebApi.Decoder.Api.Questquiz.EndQuiz( i );
			}

			// api/v2/questquiz/start_quiz Api.Questquiz.StartQuiz ジェネレーター
			static private object	generateApiQuestquizStartQuiz	( object i ) {
				return new WebApi.Decoder.Api.Questquiz.StartQuiz( i );
			}

			// api/v2/relay/login Api.Relay.Login ジェネレーター
			static private object	generateApiRelayLogin	( object i ) {
				// Api.Relay.Login, reached only by "api/v2/relay/login"; the account login key
				// builds Api.Account.Login.
				return new WebApi.Decoder.Api.Relay.Login( i );
			}

			// api/v2/scenario/end_scenario Api.Scenario.EndScenario ジェネレーター
			static private object	generateApiScenarioEndScenario	( object i ) {
				return new WebApi.Decoder.Api.Scenario.EndScenario( i );
			}

			// api/v2/scenario/get_list Api.Scenario.GetList ジェネレーター
			static private object	generateApiScenarioGetList	( object i ) {
				// Api.Scenario.GetList, the third GetList type alongside the Gacha and Gacha3
				// ones.
				return new WebApi.Decoder.Api.Scenario.GetList( i );
			}

			// api/v2/scenario/get_scenarios Api.Scenario.GetScenarios ジェネレーター
			static private object	generateApiScenarioGetScenarios	( object i ) {
				return new WebApi.Decoder.Api.Scenario.GetScenarios( i );
			}

			// api/v2/scenario/start_scenario Api.Scenario.StartScenario ジェネレーター
			static private object	generateApiScenarioStartScenario	( object i ) {
				// Api.Scenario.StartScenario; the singlequest start_scenario key builds the
				// separate Api.Singlequest.StartScenario.
				return new WebApi.Decoder.Api.Scenario.StartScenario( i );
			}

			// api/v2/server/maintenance_status Api.Server.MaintenanceStatus ジェネレーター
			static private object	generateApiServerMaintenanceStatus	( object i ) {
				return new WebApi.Decoder.Api.Server.MaintenanceStatus( i );
			}

			// api/v2/server/ping Api.Server.Ping ジェネレーター
			static private object	generateApiServerPing	( object i ) {
				// Matches the worked example for process: process("api/v2/server/ping", x) reaches
				// this factory and returns a new Api.Server.Ping built from x.
				return new WebApi.Decoder.Api.Server.Ping( i );
			}

			// api/v2/server/status Api.Server.Status ジェネレーター
			static private object	generateApiServerStatus	( object i ) {
				return new WebApi.Decoder.Api.Server.Status( i );
			}

			// api/v2/singlequest/continue_stage Api.Singlequest.ContinueStage ジェネレーター
			static private object	generateApiSinglequestContinueStage	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.ContinueStage( i );
			}

			// api/v2/singlequest/end_scenario Api.Singlequest.EndScenario ジェネレーター
			static private object	generateApiSinglequestEndScenario	( object i ) {
				// Api.Singlequest.EndScenario, distinct from Api.Scenario.EndScenario built for
				// the scenario group's end_scenario key.
				return new WebApi.Decoder.Api.Singlequest.EndScenario( i );
			}

			// api/v2/singlequest/end_stage Api.Singlequest.EndStage ジェネレーター
			static private object	generateApiSinglequestEndStage	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.EndStage( i );
			}

			// api/v2/singlequest/get_stage_info Api.Singlequest.GetStageInfo ジェネレーター
			static private object	generateApiSinglequestGetStageInfo	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.GetStageInfo( i );
			}

			// api/v2/singlequest/get_supporters Api.Singlequest.GetSupporters ジェネレーター
			static private object	generateApiSinglequestGetSupporters	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.GetSupporters( i );
			}

			// api/v2/singlequest/retry_stage Api.Singlequest.RetryStage ジェネレーター
			static private object	generateApiSinglequestRetryStage	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.RetryStage( i );
			}

			// api/v2/singlequest/start_scenario Api.Singlequest.StartScenario ジェネレーター
			static private object	generateApiSinglequestStartScenario	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.StartScenario( i );
			}

			// api/v2/singlequest/start_stage Api.Singlequest.StartStage ジェネレーター
			static private object	generateApiSinglequestStartStage	( object i ) {
				return new WebApi.Decoder.Api.Singlequest.StartStage( i );
			}

			// api/v2/tutorial/end_stage Api.Tutorial.EndStage ジェネレーター
			static private object	generateApiTutorialEndStage	( object i ) {
				return new WebApi.Decoder.Api.Tutorial.EndStage( i );
			}

			// api/v2/tutorial/gacha_lot Api.Tutorial.GachaLot ジェネレーター
			static private object	generateApiTutorialGachaLot	( object i ) {
				// Constructed in the Tutorial namespace, so it is a different type from
				// Api.Gacha.Lot and Api.Gacha3.Lot.
				return new WebApi.Decoder.Api.Tutorial.GachaLot( i );
			}

			// api/v2/tutorial/start_stage Api.Tutorial.StartStage ジェネレーター
			static private object	generateApiTutorialStartStage	( object i ) {
				return new WebApi.Decoder.Api.Tutorial.StartStage( i );
			}

			// api/v2/unit/enhance Api.Unit.Enhance ジェネレーター
			static private object	generateApiUnitEnhance	( object i ) {
				return new WebApi.Decoder.Api.Unit.Enhance( i );
			}

			// api/v2/unit/modify Api.Unit.Modify ジェネレーター
			static private object	generateApiUnitModify	( object i ) {
				return new WebApi.Decoder.Api.Unit.Modify( i );
			}

			// api/v2/unit/present Api.Unit.Present ジェネレーター
			static private object	generateApiUnitPresent	( object i ) {
				return new WebApi.Decoder.Api.Unit.Present( i );
			}

			// api/v2/user/check_parental_password Api.User.CheckParentalPassword ジェネレーター
			static private object	generateApiUserCheckParentalPassword	( object i ) {
				return new WebApi.Decoder.Api.User.CheckParentalPassword( i );
			}

			// api/v2/user/delete_device_token Api.User.DeleteDeviceToken ジェネレーター
			static private object	generateApiUserDeleteDeviceToken	( object i ) {
				return new WebApi.Decoder.Api.User.DeleteDeviceToken( i );
			}

			// api/v2/user/find_by_name Api.User.FindByName ジェネレーター
			static private object	generateApiUserFindByName	( object i ) {
				return new WebApi.Decoder.Api.User.FindByName( i );
			}

			// api/v2/user/follow Api.User.Follow ジェネレーター
			static private object	generateApiUserFollow	( object i ) {
				return new WebApi.Decoder.Api.User.Follow( i );
			}

			// api/v2/user/get_follow Api.User.GetFollow ジェネレーター
			static private object	generateApiUserGetFollow	( object i ) {
				return new WebApi.Decoder.Api.User.GetFollow( i );
			}

			// api/v2/user/get_follower Api.User.GetFollower ジェネレーター
			static private object	generateApiUserGetFollower	( object i ) {
				return new WebApi.Decoder.Api.User.GetFollower( i );
			}

			// api/v2/user/get_other_user Api.User.GetOtherUser ジェネレーター
			static private object	generateApiUserGetOtherUser	( object i ) {
				return new WebApi.Decoder.Api.User.GetOtherUser( i );
			}

			// api/v2/user/get_private_message Api.User.GetPrivateMessage ジェネレーター
			static private object	generateApiUserGetPrivateMessage	( object i ) {
				return new WebApi.Decoder.Api.User.GetPrivateMessage( i );
			}

			// api/v2/user/get_property Api.User.GetProperty ジェネレーター
			static private object	generateApiUserGetProperty	( object i ) {
				return new WebApi.Decoder.Api.User.GetProperty( i );
			}

			// api/v2/user/get_recommend_users Api.User.GetRecommendUsers ジェネレーター
			static private object	generateApiUserGetRecommendUsers	( object i ) {
				return new WebApi.Decoder.Api.User.GetRecommendUsers( i );
			}

			// api/v2/user/register_device_token Api.User.RegisterDeviceToken ジェネレーター
			static private object	generateApiUserRegisterDeviceToken	( object i ) {
				return new WebApi.Decoder.Api.User.RegisterDeviceToken( i );
			}

			// api/v2/user/remove_follower Api.User.RemoveFollower ジェネレーター
			static private object	generateApiUserRemoveFollower	( object i ) {
				return new WebApi.Decoder.Api.User.RemoveFollower( i );
			}

			// api/v2/user/reset_parental_password Api.User.ResetParentalPassword ジェネレーター
			static private object	generateApiUserResetParentalPassword	( object i ) {
				return new WebApi.Decoder.Api.User.ResetParentalPassword( i );
			}

			// api/v2/user/send_opinion Api.User.SendOpinion ジェネレーター
			static private object	generateApiUserSendOpinion	( object i ) {
				return new WebApi.Decoder.Api.User.SendOpinion( i );
			}

			// api/v2/user/send_private_message Api.User.SendPrivateMessage ジェネレーター
			static private object	generateApiUserSendPrivateMessage	( object i ) {
				return new WebApi.Decoder.Api.User.SendPrivateMessage( i );
			}

			// api/v2/user/set_any_older Api.User.SetAnyOlder ジェネレーター
			static private object	generateApiUserSetAnyOlder	( object i ) {
				return new WebApi.Decoder.Api.User.SetAnyOlder( i );
			}

			// api/v2/user/set_birthday Api.User.SetBirthday ジェネレーター
			static private object	generateApiUserSetBirthday	( object i ) {
				return new WebApi.Decoder.Api.User.SetBirthday( i );
			}

			// api/v2/user/set_comment Api.User.SetComment ジェネレーター
			static private object	generateApiUserSetComment	( object i ) {
				return new WebApi.Decoder.Api.User.SetComment( i );
			}

			// api/v2/user/set_control_type Api.User.SetControlType ジェネレーター
			static private object	generateApiUserSetControlType	( object i ) {
				return new WebApi.Decoder.Api.User.SetControlType( i );
			}

			// api/v2/user/set_event_announce_older Api.User.SetEventAnnounceOlder ジェネレーター
			static private object	generateApiUserSetEventAnnounceOlder	( object i ) {
				return new WebApi.Decoder.Api.User.SetEventAnnounceOlder( i );
			}

			// api/v2/user/set_frontier_tutorial_step Api.User.SetFrontierTutorialStep ジェネレーター
			static private object	generateApiUserSetFrontierTutorialStep	( object i ) {
				return new WebApi.Decoder.Api.User.SetFrontierTutorialStep( i );
			}

			// api/v2/user/set_name Api.User.SetName ジェネレーター
			static private object	generateApiUserSetName	( object i ) {
				return new WebApi.Decoder.Api.User.SetName( i );
			}

			// api/v2/user/set_older Api.User.SetOlder ジェネレーター
			static private object	generateApiUserSetOlder	( object i ) {
				return new WebApi.Decoder.Api.User.SetOlder( i );
			}

			// api/v2/user/set_parental_password Api.User.SetParentalPassword ジェネレーター
			static private object	generateApiUserSetParentalPassword	( object i ) {
				return new WebApi.Decoder.Api.User.SetParentalPassword( i );
			}

			// api/v2/user/set_platform_connect_flag Api.User.SetPlatformConnectFlag ジェネレーター
			static private object	generateApiUserSetPlatformConnectFlag	( object i ) {
				return new WebApi.Decoder.Api.User.SetPlatformConnectFlag( i );
			}

			// api/v2/user/set_push_notify Api.User.SetPushNotify ジェネレーター
			static private object	generateApiUserSetPushNotify	( object i ) {
				return new WebApi.Decoder.Api.User.SetPushNotify( i );
			}

			// api/v2/user/set_stopper Api.User.SetStopper ジェネレーター
			static private object	generateApiUserSetStopper	( object i ) {
				return new WebApi.Decoder.Api.User.SetStopper( i );
			}

			// api/v2/user/set_title Api.User.SetTitle ジェネレーター
			static private object	generateApiUserSetTitle	( object i ) {
				return new WebApi.Decoder.Api.User.SetTitle( i );
			}

			// api/v2/user/set_tutorial_flag Api.User.SetTutorialFlag ジェネレーター
			static private object	generateApiUserSetTutorialFlag	( object i ) {
				return new WebApi.Decoder.Api.User.SetTutorialFlag( i );
			}

			// api/v2/user/set_tutorial_step Api.User.SetTutorialStep ジェネレーター
			static private object	generateApiUserSetTutorialStep	( object i ) {
				return new WebApi.Decoder.Api.User.SetTutorialStep( i );
			}

			// api/v2/user/unfollow Api.User.Unfollow ジェネレーター
			static private object	generateApiUserUnfollow	( object i ) {
				return new WebApi.Decoder.Api.User.Unfollow( i );
			}

			// api/v2/webstorage/get_items Api.Webstorage.GetItems ジェネレーター
			static private object	generateApiWebstorageGetItems	( object i ) {
				return new WebApi.Decoder.Api.Webstorage.GetItems( i );
			}

			// api/v2/webstorage/set_items Api.Webstorage.SetItems ジェネレーター
			static private object	generateApiWebstorageSetItems	( object i ) {
				return new WebApi.Decoder.Api.Webstorage.SetItems( i );
			}

			// apidebug/v2/account/login_by_name Apidebug.Account.LoginByName ジェネレーター
			static private object	generateApidebugAccountLoginByName	( object i ) {
				// First of the factories that construct types under WebApi.Decoder.Apidebug,
				// reached only through keys with the apidebug prefix.
				return new WebApi.Decoder.Apidebug.Account.LoginByName( i );
			}

			// apidebug/v2/achievement/force_complete Apidebug.Achievement.ForceComplete ジェネレーター
			static private object	generateApidebugAchievementForceComplete	( object i ) {
				// Apidebug.Achievement.ForceComplete; the offerboard force_complete key builds
				// Apidebug.Offerboard.ForceComplete instead.
				return new WebApi.Decoder.Apidebug.Achievement.ForceComplete( i );
			}

			// apidebug/v2/eventcode/resolve Apidebug.Eventcode.Resolve ジェネレーター
			static private object	generateApidebugEventcodeResolve	( object i ) {
				return new WebApi.Decoder.Apidebug.Eventcode.Resolve( i );
			}

			// apidebug/v2/eventlogin/addcontainer Apidebug.Eventlogin.Addcontainer ジェネレーター
			static private object	generateApidebugEventloginAddcontainer	( object i ) {
				return new WebApi.Decoder.Apidebug.Eventlogin.Addcontainer( i );
			}

			// apidebug/v2/eventlogin/addcontent Apidebug.Eventlogin.Addcontent ジェネレーター
			static private object	generateApidebugEventloginAddcontent	( object i ) {
				return new WebApi.Decoder.Apidebug.Eventlogin.Addcontent( i );
			}

			// apidebug/v2/frontier/switch_map Apidebug.Frontier.SwitchMap ジェネレーター
			static private object	generateApidebugFrontierSwitchMap	( object i ) {
				return new WebApi.Decoder.Apidebug.Frontier.SwitchMap( i );
			}

			// apidebug/v2/inbox/add Apidebug.Inbox.Add ジェネレーター
			static private object	generateApidebugInboxAdd	( object i ) {
				return new WebApi.Decoder.Apidebug.Inbox.Add( i );
			}

			// apidebug/v2/offerboard/force_complete Apidebug.Offerboard.ForceComplete ジェネレーター
			static private object	generateApidebugOfferboardForceComplete	( object i ) {
				// Apidebug.Offerboard.ForceComplete, the second ForceComplete type in the Apidebug
				// namespace.
				return new WebApi.Decoder.Apidebug.Offerboard.ForceComplete( i );
			}

			// apidebug/v2/server/error Apidebug.Server.Error ジェネレーター
			static private object	generateApidebugServerError	( object i ) {
				// Apidebug.Server.Error, in a different namespace from the Api.Server classes that
				// the api server keys build.
				return new WebApi.Decoder.Apidebug.Server.Error( i );
			}

			// apidebug/v2/unit/modify_parameter Apidebug.Unit.ModifyParameter ジェネレーター
			static private object	generateApidebugUnitModifyParameter	( object i ) {
				return new WebApi.Decoder.Apidebug.Unit.ModifyParameter( i );
			}

			// apidebug/v2/user/add_from_catalog Apidebug.User.AddFromCatalog ジェネレーター
			static private object	generateApidebugUserAddFromCatalog	( object i ) {
				return new WebApi.Decoder.Apidebug.User.AddFromCatalog( i );
			}

			// apidebug/v2/user/delete_from_catalog Apidebug.User.DeleteFromCatalog ジェネレーター
			static private object	generateApidebugUserDeleteFromCatalog	( object i ) {
				return new WebApi.Decoder.Apidebug.User.DeleteFromCatalog( i );
			}

			// apidebug/v2/user/modify_all_tutorial Apidebug.User.ModifyAllTutorial ジェネレーター
			static private object	generateApidebugUserModifyAllTutorial	( object i ) {
				return new WebApi.Decoder.Apidebug.User.ModifyAllTutorial( i );
			}

			// apidebug/v2/user/mutual_follow Apidebug.User.MutualFollow ジェネレーター
			static private object	generateApidebugUserMutualFollow	( object i ) {
				return new WebApi.Decoder.Apidebug.User.MutualFollow( i );
			}

			// apidebug/v2/user/open_quest Apidebug.User.OpenQuest ジェネレーター
			static private object	generateApidebugUserOpenQuest	( object i ) {
				return new WebApi.Decoder.Apidebug.User.OpenQuest( i );
			}

			// reception/v2/access/go_through Reception.Access.GoThrough ジェネレーター
			static private object	generateReceptionAccessGoThrough	( object i ) {
				// The only factory constructing a type under WebApi.Decoder.Reception, reached by
				// the single reception-prefixed key.
				return new WebApi.Decoder.Reception.Access.GoThrough( i );
			}
		}
	}
}
