/*
 * Wraps each server call in one static method that forwards to CallerBase.callerCore and returns a
 * UniRx observable typed to that call's decoder. The arguments go through unchanged: a lambda
 * naming the member that matches the method, an optional parameter dictionary, an optional typed
 * callback and the isUseMsgPack flag. The method name and the decoder type follow one mapping:
 * api_frontier_give_up pairs with Decoder.Api.Frontier.GiveUp, and apidebug_user_open_quest pairs
 * with Decoder.Apidebug.User.OpenQuest. Caller is sealed and declares no fields, so any shared
 * state lives in CallerBase, and nothing here enforces an order of calls. Calling
 * Caller.api_server_ping() with no arguments forwards null, null and false.
 */
namespace WebApi
{
	// ReSharper disable InconsistentNaming

	/// <summary>コール生成クラス</summary>
	public sealed class Caller : CallerBase
	{
		/// <summary>利用規約に同意する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.AgreeTos> api_account_agree_tos(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.AgreeTos> res = null,
			bool isUseMsgPack = false)
		{
			// The lambda is only passed along, not run here, and callerCore decides when to use
			// the selected member. The decoder type in the signature fixes both the observable's
			// element type and the callback's argument type.
			return CallerBase.callerCore(s => s.api_account_agree_tos, param, res, isUseMsgPack);
		}

		/// <summary>アカウント作成と、アカウントに紐づくデータの生成を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.Create> api_account_create(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.Create> res = null,
			bool isUseMsgPack = false)
		{
			// param defaults to null and this method forwards it without checking. Any handling of
			// a missing dictionary happens inside callerCore, not in this wrapper.
			return CallerBase.callerCore(s => s.api_account_create, param, res, isUseMsgPack);
		}

		/// <summary>アカウント引き継ぎ番号を発行する。既に発行済みの番号がある場合は既存の番号を返却する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.CreateMigrationNumber> api_account_create_migration_number(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.CreateMigrationNumber> res = null,
			bool isUseMsgPack = false)
		{
			// This method and api_account_get_migration_number select different members and yield
			// different decoders (CreateMigrationNumber vs GetMigrationNumber). Code that handles
			// the number must match the type of the call it made.
			return CallerBase.callerCore(s => s.api_account_create_migration_number, param, res, isUseMsgPack);
		}

		/// <summary>DMMのIDを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.GetTorvatraGamesId> api_account_get_torvatra_games_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.GetTorvatraGamesId> res = null,
			bool isUseMsgPack = false)
		{
			// Along with the two property calls below, this is one of three Torvatra lookups, and
			// each has its own decoder. The selector names api_account_get_torvatra_games_id, so
			// renaming it without renaming the target member breaks compilation.
			return CallerBase.callerCore(s => s.api_account_get_torvatra_games_id, param, res, isUseMsgPack);
		}

		/// <summary>DMMのプロパティ情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.GetTorvatraProperty> api_account_get_torvatra_property(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.GetTorvatraProperty> res = null,
			bool isUseMsgPack = false)
		{
			// This method and the viewer-id variant below yield different decoder types,
			// GetTorvatraProperty and GetTorvatraPropertyByViewerId, so their results cannot be
			// handled interchangeably.
			return CallerBase.callerCore(s => s.api_account_get_torvatra_property, param, res, isUseMsgPack);
		}

		/// <summary>DMMのviewer_idからセーブデータとして利用するIDを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.GetTorvatraPropertyByViewerId> api_account_get_torvatra_property_by_viewer_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.GetTorvatraPropertyByViewerId> res = null,
			bool isUseMsgPack = false)
		{
			// The caller supplies the viewer identifier in param, under whatever key the server
			// expects. This wrapper adds no keys of its own and leaves the dictionary unchanged.
			return CallerBase.callerCore(s => s.api_account_get_torvatra_property_by_viewer_id, param, res, isUseMsgPack);
		}

		/// <summary>アカウント引き継ぎ番号を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.GetMigrationNumber> api_account_get_migration_number(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.GetMigrationNumber> res = null,
			bool isUseMsgPack = false)
		{
			// res is typed to Decoder.Api.Account.GetMigrationNumber, so a callback written for
			// the create-migration-number call will not compile here.
			return CallerBase.callerCore(s => s.api_account_get_migration_number, param, res, isUseMsgPack);
		}

		/// <summary>アカウントを再開させるコール(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.Login> api_account_login(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.Login> res = null,
			bool isUseMsgPack = false)
		{
			// This method and api_account_login_by_torvatra_games_id and
			// api_account_login_by_torvatra_viewer_id return different decoder types. A caller that
			// switches login route must also switch the type it handles.
			return CallerBase.callerCore(s => s.api_account_login, param, res, isUseMsgPack);
		}

		/// <summary>DMM版でログインを行う際に使用するコール</summary>
		public static UniRx.IObservable<Decoder.Api.Account.LoginByTorvatraGamesId> api_account_login_by_torvatra_games_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.LoginByTorvatraGamesId> res = null,
			bool isUseMsgPack = false)
		{
			// This login route yields LoginByTorvatraGamesId rather than Account.Login. It also
			// differs from Decoder.Api.Relay.Login, which is a separate type in another namespace
			// despite the shared name.
			return CallerBase.callerCore(s => s.api_account_login_by_torvatra_games_id, param, res, isUseMsgPack);
		}

		/// <summary>viewer_idを使ってログインを行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.LoginByTorvatraViewerId> api_account_login_by_torvatra_viewer_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.LoginByTorvatraViewerId> res = null,
			bool isUseMsgPack = false)
		{
			// The viewer-id login uses its own member and decoder. This method adds no default
			// parameters, so any identifier the server needs has to be put into param by the
			// caller.
			return CallerBase.callerCore(s => s.api_account_login_by_torvatra_viewer_id, param, res, isUseMsgPack);
		}

		/// <summary>Dmm経由でアカウント移行を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.Migrate> api_account_migrate(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.Migrate> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of three migrate calls, each with a distinct member and decoder:
			// Migrate, MigrateWithTorvatraGamesId and MigrateWithViewerId.
			return CallerBase.callerCore(s => s.api_account_migrate, param, res, isUseMsgPack);
		}

		/// <summary>DMMゲームのIDを使ってアカウントを引き継ぐ際に使用するコール</summary>
		public static UniRx.IObservable<Decoder.Api.Account.MigrateWithTorvatraGamesId> api_account_migrate_with_torvatra_games_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.MigrateWithTorvatraGamesId> res = null,
			bool isUseMsgPack = false)
		{
			// The games-id migration is selected by its own lambda. Its result is
			// Decoder.Api.Account.MigrateWithTorvatraGamesId, not the plain Migrate type returned
			// above.
			return CallerBase.callerCore(s => s.api_account_migrate_with_torvatra_games_id, param, res, isUseMsgPack);
		}

		/// <summary>viewer_idを使ってアカウント移行を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Account.MigrateWithViewerId> api_account_migrate_with_viewer_id(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Account.MigrateWithViewerId> res = null,
			bool isUseMsgPack = false)
		{
			// The viewer-id migration forwards the caller's flag unchanged. isUseMsgPack stays
			// false unless the caller passes true explicitly, as in every method in this class.
			return CallerBase.callerCore(s => s.api_account_migrate_with_viewer_id, param, res, isUseMsgPack);
		}

		/// <summary>ミッションの報酬を受取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Achievement.EndMissions> api_achievement_end_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Achievement.EndMissions> res = null,
			bool isUseMsgPack = false)
		{
			// Decoder.Api.Achievement.EndMissions is fully qualified because Dailymission and
			// Offerboard also declare an EndMissions type. With a using directive the short name
			// would be ambiguous.
			return CallerBase.callerCore(s => s.api_achievement_end_missions, param, res, isUseMsgPack);
		}

		/// <summary>ミッション一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Achievement.GetMissions> api_achievement_get_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Achievement.GetMissions> res = null,
			bool isUseMsgPack = false)
		{
			// GetMissions also exists under Dailymission and Offerboard. The namespace in the
			// return type decides which decoder the observable produces.
			return CallerBase.callerCore(s => s.api_achievement_get_missions, param, res, isUseMsgPack);
		}

		/// <summary>出撃依頼受注時の強制納品を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Analyze.ForceReady> api_analyze_force_ready(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Analyze.ForceReady> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of four analyze calls, and every one passes its arguments through
			// untouched. Whatever the call needs, such as an order identifier, must already be in
			// param.
			return CallerBase.callerCore(s => s.api_analyze_force_ready, param, res, isUseMsgPack);
		}

		/// <summary>分析依頼の一覧を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Analyze.GetOrders> api_analyze_get_orders(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Analyze.GetOrders> res = null,
			bool isUseMsgPack = false)
		{
			// The listing call for analyze orders yields Decoder.Api.Analyze.GetOrders. The
			// wrapper forwards a null param unchanged when none is given.
			return CallerBase.callerCore(s => s.api_analyze_get_orders, param, res, isUseMsgPack);
		}

		/// <summary>指定アイテムの分析依頼を受注する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Analyze.RequestOrder> api_analyze_request_order(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Analyze.RequestOrder> res = null,
			bool isUseMsgPack = false)
		{
			// The selected member here is api_analyze_request_order. The callback, if given, is
			// typed to RequestOrder and is handed to callerCore, not invoked by this method.
			return CallerBase.callerCore(s => s.api_analyze_request_order, param, res, isUseMsgPack);
		}

		/// <summary>武器勲章をすべて売却する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Analyze.SellAll> api_analyze_sell_all(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Analyze.SellAll> res = null,
			bool isUseMsgPack = false)
		{
			// SellAll sits in the Analyze namespace, separate from Decoder.Api.Armament.Sell. The
			// two calls use different members and different decoder types.
			return CallerBase.callerCore(s => s.api_analyze_sell_all, param, res, isUseMsgPack);
		}

		/// <summary>請負実行中のプロジェクト放棄する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.AbortProject> api_arbeit_abort_project(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.AbortProject> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of seven arbeit calls, all in Decoder.Api.Arbeit. Project-level
			// and task-level aborts are separate members and separate decoders.
			return CallerBase.callerCore(s => s.api_arbeit_abort_project, param, res, isUseMsgPack);
		}

		/// <summary>指定したプロジェクトのタスクを中断する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.AbortTask> api_arbeit_abort_task(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.AbortTask> res = null,
			bool isUseMsgPack = false)
		{
			// The task abort yields AbortTask, not AbortProject. The wrapper does not decide which
			// project or task is meant; that comes only from param.
			return CallerBase.callerCore(s => s.api_arbeit_abort_task, param, res, isUseMsgPack);
		}

		/// <summary>請負実行中のプロジェクト終了する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.EndProject> api_arbeit_end_project(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.EndProject> res = null,
			bool isUseMsgPack = false)
		{
			// EndProject and EndTask (below) are distinct decoders. This method only picks the
			// project-level member and forwards the rest.
			return CallerBase.callerCore(s => s.api_arbeit_end_project, param, res, isUseMsgPack);
		}

		/// <summary>指定したタスクを完了する。終わったタスクからプロジェクトが完了していき、宝箱を更新する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.EndTask> api_arbeit_end_task(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.EndTask> res = null,
			bool isUseMsgPack = false)
		{
			// The task-completion call yields Decoder.Api.Arbeit.EndTask. Nothing in this wrapper
			// ties it to a prior api_arbeit_start_task call, so any ordering is checked elsewhere.
			return CallerBase.callerCore(s => s.api_arbeit_end_task, param, res, isUseMsgPack);
		}

		/// <summary>宝箱の中身を開けてみる(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.InspectProject> api_arbeit_inspect_project(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.InspectProject> res = null,
			bool isUseMsgPack = false)
		{
			// The inspect call forwards the standard three arguments. Its decoder, InspectProject,
			// is unique to this method in the class.
			return CallerBase.callerCore(s => s.api_arbeit_inspect_project, param, res, isUseMsgPack);
		}

		/// <summary>請負タスクを受注する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.StartProject> api_arbeit_start_project(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.StartProject> res = null,
			bool isUseMsgPack = false)
		{
			// The project start selects api_arbeit_start_project. A following task start is a
			// separate call through api_arbeit_start_task with its own decoder.
			return CallerBase.callerCore(s => s.api_arbeit_start_project, param, res, isUseMsgPack);
		}

		/// <summary>指定したタスクを開始する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Arbeit.StartTask> api_arbeit_start_task(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Arbeit.StartTask> res = null,
			bool isUseMsgPack = false)
		{
			// StartTask completes the arbeit group. Like the others, it returns the observable
			// from callerCore directly and does no extra work around it.
			return CallerBase.callerCore(s => s.api_arbeit_start_task, param, res, isUseMsgPack);
		}

		/// <summary>武器を強化する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.Enhance> api_armament_enhance(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.Enhance> res = null,
			bool isUseMsgPack = false)
		{
			// Enhance is fully qualified as Decoder.Api.Armament.Enhance because
			// Decoder.Api.Unit.Enhance also exists, and a short name would be ambiguous.
			return CallerBase.callerCore(s => s.api_armament_enhance, param, res, isUseMsgPack);
		}

		/// <summary>武器リミットを解除する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.ExtendCapacity> api_armament_extend_capacity(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.ExtendCapacity> res = null,
			bool isUseMsgPack = false)
		{
			// Decoder.Api.Armament.ExtendCapacity and Decoder.Api.Memoca.ExtendCapacity share a
			// class name, so the full namespace in the signature keeps the two calls apart.
			return CallerBase.callerCore(s => s.api_armament_extend_capacity, param, res, isUseMsgPack);
		}

		/// <summary>武器の継承を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.Inheritance> api_armament_inheritance(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.Inheritance> res = null,
			bool isUseMsgPack = false)
		{
			// The inheritance call yields Decoder.Api.Armament.Inheritance. Which items take part
			// comes only from the caller's param.
			return CallerBase.callerCore(s => s.api_armament_inheritance, param, res, isUseMsgPack);
		}

		/// <summary>武器を進化させる(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.Remodel> api_armament_remodel(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.Remodel> res = null,
			bool isUseMsgPack = false)
		{
			// Remodel has its own member and decoder in the Armament group. The observable is
			// returned unchanged from callerCore.
			return CallerBase.callerCore(s => s.api_armament_remodel, param, res, isUseMsgPack);
		}

		/// <summary>武器を売却する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.Sell> api_armament_sell(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.Sell> res = null,
			bool isUseMsgPack = false)
		{
			// Armament.Sell is distinct from Analyze.SellAll above, with a different member and a
			// different decoder type.
			return CallerBase.callerCore(s => s.api_armament_sell, param, res, isUseMsgPack);
		}

		/// <summary>お気に入り操作を行う。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.SetFavorite> api_armament_set_favorite(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.SetFavorite> res = null,
			bool isUseMsgPack = false)
		{
			// The favorite toggle forwards its dictionary as-is. Any on/off value the call needs
			// must be placed in param by the caller.
			return CallerBase.callerCore(s => s.api_armament_set_favorite, param, res, isUseMsgPack);
		}

		/// <summary>メモカの装着操作を実行する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Armament.SetMemocaSlot> api_armament_set_memoca_slot(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Armament.SetMemocaSlot> res = null,
			bool isUseMsgPack = false)
		{
			// The memoca slot call belongs to the Armament namespace, while the memoca capacity
			// call lives under Decoder.Api.Memoca.
			return CallerBase.callerCore(s => s.api_armament_set_memoca_slot, param, res, isUseMsgPack);
		}

		/// <summary>リリースでも課金できるか返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Beta.CanPurchase> api_beta_can_purchase(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Beta.CanPurchase> res = null,
			bool isUseMsgPack = false)
		{
			// Beta.CanPurchase and Payment.CanPurchase share a class name, so the Beta namespace
			// here picks this decoder over the payment one.
			return CallerBase.callerCore(s => s.api_beta_can_purchase, param, res, isUseMsgPack);
		}

		/// <summary>課金の処理を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Beta.InappbillingRequest> api_beta_inappbilling_request(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Beta.InappbillingRequest> res = null,
			bool isUseMsgPack = false)
		{
			// Beta.InappbillingRequest is separate from Payment.InappbillingRequest further down.
			// Each wrapper selects its own member.
			return CallerBase.callerCore(s => s.api_beta_inappbilling_request, param, res, isUseMsgPack);
		}

		/// <summary>所望施設に出資を行う。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Buildfesta.InvestFacility> api_buildfesta_invest_facility(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Buildfesta.InvestFacility> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of two buildfesta calls. Investing in a facility and investing in
			// a product use separate members and decoders.
			return CallerBase.callerCore(s => s.api_buildfesta_invest_facility, param, res, isUseMsgPack);
		}

		/// <summary>指定商品への出資(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Buildfesta.InvestProduct> api_buildfesta_invest_product(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Buildfesta.InvestProduct> res = null,
			bool isUseMsgPack = false)
		{
			// The product investment yields Decoder.Api.Buildfesta.InvestProduct. Amounts and
			// targets come only from param.
			return CallerBase.callerCore(s => s.api_buildfesta_invest_product, param, res, isUseMsgPack);
		}

		/// <summary>デイリーミッションの報酬を受け取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Dailymission.EndMissions> api_dailymission_end_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Dailymission.EndMissions> res = null,
			bool isUseMsgPack = false)
		{
			// The Dailymission EndMissions decoder differs from the Achievement and Offerboard
			// ones despite the same class name.
			return CallerBase.callerCore(s => s.api_dailymission_end_missions, param, res, isUseMsgPack);
		}

		/// <summary>デイリーミッション情報を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Dailymission.GetMissions> api_dailymission_get_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Dailymission.GetMissions> res = null,
			bool isUseMsgPack = false)
		{
			// The daily GetMissions call is chosen by its namespace in the return type. A callback
			// written for Achievement.GetMissions will not compile here.
			return CallerBase.callerCore(s => s.api_dailymission_get_missions, param, res, isUseMsgPack);
		}

		/// <summary>進行状況を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Eventlogin.GetProgress> api_eventlogin_get_progress(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Eventlogin.GetProgress> res = null,
			bool isUseMsgPack = false)
		{
			// This is the only eventlogin call in the Api group. The two debug eventlogin setters
			// near the end use Decoder.Apidebug types instead.
			return CallerBase.callerCore(s => s.api_eventlogin_get_progress, param, res, isUseMsgPack);
		}

		/// <summary>施設一覧を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Festa.GetChapters> api_festa_get_chapters(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Festa.GetChapters> res = null,
			bool isUseMsgPack = false)
		{
			// Festa.GetChapters differs from Quest.GetChapters. The namespace in the signature
			// decides which decoder is produced.
			return CallerBase.callerCore(s => s.api_festa_get_chapters, param, res, isUseMsgPack);
		}

		/// <summary>お祭りの情報を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Festa.GetInfo> api_festa_get_info(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Festa.GetInfo> res = null,
			bool isUseMsgPack = false)
		{
			// The festa info call forwards the usual three arguments and returns callerCore's
			// observable without wrapping it.
			return CallerBase.callerCore(s => s.api_festa_get_info, param, res, isUseMsgPack);
		}

		/// <summary>個人ストーリー情報を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Festa.GetScenarios> api_festa_get_scenarios(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Festa.GetScenarios> res = null,
			bool isUseMsgPack = false)
		{
			// Festa.GetScenarios differs from Scenario.GetScenarios, with separate members and
			// decoders for the two groups.
			return CallerBase.callerCore(s => s.api_festa_get_scenarios, param, res, isUseMsgPack);
		}

		/// <summary>お祭りの個人ストーリーを読了する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Festa.ReadScenario> api_festa_read_scenario(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Festa.ReadScenario> res = null,
			bool isUseMsgPack = false)
		{
			// The read-scenario call yields Decoder.Api.Festa.ReadScenario. Which scenario is
			// meant must be supplied in param.
			return CallerBase.callerCore(s => s.api_festa_read_scenario, param, res, isUseMsgPack);
		}

		/// <summary>施設報酬を受け取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Festa.ReceiveRewards> api_festa_receive_rewards(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Festa.ReceiveRewards> res = null,
			bool isUseMsgPack = false)
		{
			// ReceiveRewards is the last of five festa calls. The callback, if any, is typed to
			// this decoder alone.
			return CallerBase.callerCore(s => s.api_festa_receive_rewards, param, res, isUseMsgPack);
		}

		/// <summary>フリーモードの色増やしリクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.AchieveMap> api_frontier_achieve_map(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.AchieveMap> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of eighteen frontier calls, all in Decoder.Api.Frontier. Each
			// picks a member named after the method.
			return CallerBase.callerCore(s => s.api_frontier_achieve_map, param, res, isUseMsgPack);
		}

		/// <summary>行軍計画を閉じる(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.CloseMarch> api_frontier_close_march(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.CloseMarch> res = null,
			bool isUseMsgPack = false)
		{
			// CloseMarch pairs with SetupMarch and ResetMarch below. This class does not enforce
			// the order among them; each is an independent call.
			return CallerBase.callerCore(s => s.api_frontier_close_march, param, res, isUseMsgPack);
		}

		/// <summary>第二次入れ替えをして、戦闘を続ける(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.ContinueStage> api_frontier_continue_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.ContinueStage> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.ContinueStage and Singlequest.ContinueStage share a class name and a
			// summary, so only the namespace separates them.
			return CallerBase.callerCore(s => s.api_frontier_continue_stage, param, res, isUseMsgPack);
		}

		/// <summary>戦闘を終了する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.EndStage> api_frontier_end_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.EndStage> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.EndStage is one of four EndStage types (Frontier, Multiquest, Singlequest,
			// Tutorial). The fully qualified name keeps this one unambiguous.
			return CallerBase.callerCore(s => s.api_frontier_end_stage, param, res, isUseMsgPack);
		}

		/// <summary>最高踏破YardSizeと最高スコアと固有勲章スロットの開放状態を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.GetAccumBonus> api_frontier_get_accum_bonus(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.GetAccumBonus> res = null,
			bool isUseMsgPack = false)
		{
			// GetAccumBonus pairs with ResolveAccumBonus below. Reading and collecting are
			// separate calls with separate decoders.
			return CallerBase.callerCore(s => s.api_frontier_get_accum_bonus, param, res, isUseMsgPack);
		}

		/// <summary>指定した戦場のステージ情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.GetStageInfo> api_frontier_get_stage_info(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.GetStageInfo> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.GetStageInfo differs from Singlequest.GetStageInfo, and the stage
			// identifier is expected in param.
			return CallerBase.callerCore(s => s.api_frontier_get_stage_info, param, res, isUseMsgPack);
		}

		/// <summary>サポーター一覧を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.GetSupporters> api_frontier_get_supporters(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.GetSupporters> res = null,
			bool isUseMsgPack = false)
		{
			// The frontier supporter list yields a different decoder type from
			// Singlequest.GetSupporters, so results from the two calls cannot be swapped.
			return CallerBase.callerCore(s => s.api_frontier_get_supporters, param, res, isUseMsgPack);
		}

		/// <summary>探索を諦める(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.GiveUp> api_frontier_give_up(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.GiveUp> res = null,
			bool isUseMsgPack = false)
		{
			// The give-up call forwards a null param when none is given. Any check that a run is
			// in progress happens outside this class.
			return CallerBase.callerCore(s => s.api_frontier_give_up, param, res, isUseMsgPack);
		}

		/// <summary>ストック勲章の装備情報を更新する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.ModifyStockOrder> api_frontier_modify_stock_order(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.ModifyStockOrder> res = null,
			bool isUseMsgPack = false)
		{
			// ModifyStockOrder has its own member. The payload describing the new arrangement
			// travels only through param.
			return CallerBase.callerCore(s => s.api_frontier_modify_stock_order, param, res, isUseMsgPack);
		}

		/// <summary>他国工房Hexの占領リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.OccupyHex> api_frontier_occupy_hex(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.OccupyHex> res = null,
			bool isUseMsgPack = false)
		{
			// OccupyHex and ReleaseHex below are separate members and decoders, and the hex to act
			// on comes from param.
			return CallerBase.callerCore(s => s.api_frontier_occupy_hex, param, res, isUseMsgPack);
		}

		/// <summary>Hex解放リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.ReleaseHex> api_frontier_release_hex(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.ReleaseHex> res = null,
			bool isUseMsgPack = false)
		{
			// ReleaseHex forwards the flag unchanged. Passing true makes callerCore receive true,
			// and its effect is decided there.
			return CallerBase.callerCore(s => s.api_frontier_release_hex, param, res, isUseMsgPack);
		}

		/// <summary>ステージ撃破済み勲章の再配置情報を初期化する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.ResetMarch> api_frontier_reset_march(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.ResetMarch> res = null,
			bool isUseMsgPack = false)
		{
			// ResetMarch is independent of SetupMarch and CloseMarch at this level. Each is a
			// single forwarded call with no shared state in Caller.
			return CallerBase.callerCore(s => s.api_frontier_reset_march, param, res, isUseMsgPack);
		}

		/// <summary>最高踏破YardSizeと最高スコアの報酬を回収する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.ResolveAccumBonus> api_frontier_resolve_accum_bonus(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.ResolveAccumBonus> res = null,
			bool isUseMsgPack = false)
		{
			// The collect step returns Decoder.Api.Frontier.ResolveAccumBonus. The earlier
			// GetAccumBonus result is not passed automatically; the caller must build param
			// itself.
			return CallerBase.callerCore(s => s.api_frontier_resolve_accum_bonus, param, res, isUseMsgPack);
		}

		/// <summary>R戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.RetryStage> api_frontier_retry_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.RetryStage> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.RetryStage and Singlequest.RetryStage share both summary and class name,
			// and the namespace decides which is used.
			return CallerBase.callerCore(s => s.api_frontier_retry_stage, param, res, isUseMsgPack);
		}

		/// <summary>行軍計画を設定する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.SetupMarch> api_frontier_setup_march(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.SetupMarch> res = null,
			bool isUseMsgPack = false)
		{
			// The march setup call passes its arguments through unchanged. Building the plan data
			// in param is the caller's job.
			return CallerBase.callerCore(s => s.api_frontier_setup_march, param, res, isUseMsgPack);
		}

		/// <summary>出陣して戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.StartStage> api_frontier_start_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.StartStage> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.StartStage is one of four StartStage decoders in this class, and the fully
			// qualified type keeps them apart.
			return CallerBase.callerCore(s => s.api_frontier_start_stage, param, res, isUseMsgPack);
		}

		/// <summary>特定フィールドへの出撃リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.SubcontractHex> api_frontier_subcontract_hex(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.SubcontractHex> res = null,
			bool isUseMsgPack = false)
		{
			// SubcontractHex differs from OccupyHex in both member and decoder. The wrapper does
			// no routing between them.
			return CallerBase.callerCore(s => s.api_frontier_subcontract_hex, param, res, isUseMsgPack);
		}

		/// <summary>お屋敷情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Frontier.Top> api_frontier_top(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Frontier.Top> res = null,
			bool isUseMsgPack = false)
		{
			// Frontier.Top and Home.Top share a class name. The namespace in the return type
			// selects this decoder.
			return CallerBase.callerCore(s => s.api_frontier_top, param, res, isUseMsgPack);
		}

		/// <summary>アイテムの交換を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha.Exchange> api_gacha_exchange(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha.Exchange> res = null,
			bool isUseMsgPack = false)
		{
			// Gacha.Exchange and Item.Exchange are distinct decoders with the same class name,
			// separated here by namespace.
			return CallerBase.callerCore(s => s.api_gacha_exchange, param, res, isUseMsgPack);
		}

		/// <summary>ガチャリストを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha.GetList> api_gacha_get_list(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha.GetList> res = null,
			bool isUseMsgPack = false)
		{
			// Gacha.GetList and Gacha3.GetList share a summary but select different members and
			// yield different decoders. Choose by the group the caller uses.
			return CallerBase.callerCore(s => s.api_gacha_get_list, param, res, isUseMsgPack);
		}

		/// <summary>ガチャの抽選を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha.Lot> api_gacha_lot(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha.Lot> res = null,
			bool isUseMsgPack = false)
		{
			// Gacha.Lot differs from Gacha3.Lot and from Tutorial.GachaLot. Each draw path has its
			// own wrapper and decoder.
			return CallerBase.callerCore(s => s.api_gacha_lot, param, res, isUseMsgPack);
		}

		/// <summary>運命からの招待状による抽選結果を調整した上で再抽選をする(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha3.FixRetryLot> api_gacha3_fix_retry_lot(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha3.FixRetryLot> res = null,
			bool isUseMsgPack = false)
		{
			// FixRetryLot exists only in the Gacha3 group. Its result type is
			// Decoder.Api.Gacha3.FixRetryLot.
			return CallerBase.callerCore(s => s.api_gacha3_fix_retry_lot, param, res, isUseMsgPack);
		}

		/// <summary>ガチャリストを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha3.GetList> api_gacha3_get_list(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha3.GetList> res = null,
			bool isUseMsgPack = false)
		{
			// This list call targets the Gacha3 member, so a callback typed for
			// Decoder.Api.Gacha.GetList will not compile here.
			return CallerBase.callerCore(s => s.api_gacha3_get_list, param, res, isUseMsgPack);
		}

		/// <summary>ガチャの抽選を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Gacha3.Lot> api_gacha3_lot(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Gacha3.Lot> res = null,
			bool isUseMsgPack = false)
		{
			// Gacha3.Lot is the draw for the Gacha3 group. The wrapper adds nothing to param, so
			// the gacha identifier must come from the caller.
			return CallerBase.callerCore(s => s.api_gacha3_lot, param, res, isUseMsgPack);
		}

		/// <summary>ビンゴカードの開放と、報酬の受け取りを実行する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Home.Bingo> api_home_bingo(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Home.Bingo> res = null,
			bool isUseMsgPack = false)
		{
			// Home.Bingo is the only bingo call here. The observable comes straight from
			// callerCore with no extra operators.
			return CallerBase.callerCore(s => s.api_home_bingo, param, res, isUseMsgPack);
		}

		/// <summary>庭園情報の取得(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Home.Top> api_home_top(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Home.Top> res = null,
			bool isUseMsgPack = false)
		{
			// Home.Top is separate from Frontier.Top even though the class names match, and the
			// namespace decides which decoder is used.
			return CallerBase.callerCore(s => s.api_home_top, param, res, isUseMsgPack);
		}

		/// <summary>受け取り可能な報酬一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Inbox.GetReceivables> api_inbox_get_receivables(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Inbox.GetReceivables> res = null,
			bool isUseMsgPack = false)
		{
			// GetReceivables and Receive below form the inbox group. Nothing here requires listing
			// before receiving.
			return CallerBase.callerCore(s => s.api_inbox_get_receivables, param, res, isUseMsgPack);
		}

		/// <summary>報酬受取(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Inbox.Receive> api_inbox_receive(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Inbox.Receive> res = null,
			bool isUseMsgPack = false)
		{
			// Inbox.Receive forwards param untouched. Any selection of which rewards to take is
			// whatever the caller puts there.
			return CallerBase.callerCore(s => s.api_inbox_receive, param, res, isUseMsgPack);
		}

		/// <summary>アイテムコードに設定されたアイテム交換を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Item.Exchange> api_item_exchange(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Item.Exchange> res = null,
			bool isUseMsgPack = false)
		{
			// Item.Exchange is not Gacha.Exchange, so the selector and decoder for the item group
			// are used here.
			return CallerBase.callerCore(s => s.api_item_exchange, param, res, isUseMsgPack);
		}

		/// <summary>ガチャ交換所から指定アイテムへ交換を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Item.GachaPointExchange> api_item_gacha_point_exchange(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Item.GachaPointExchange> res = null,
			bool isUseMsgPack = false)
		{
			// GachaPointExchange lives in the Item namespace even though its name mentions gacha,
			// and its decoder is Decoder.Api.Item.GachaPointExchange.
			return CallerBase.callerCore(s => s.api_item_gacha_point_exchange, param, res, isUseMsgPack);
		}

		/// <summary>交換所情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Item.GetExchangeList> api_item_get_exchange_list(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Item.GetExchangeList> res = null,
			bool isUseMsgPack = false)
		{
			// The exchange-list query returns Item.GetExchangeList, a different type from
			// Gacha.GetList and Gacha3.GetList.
			return CallerBase.callerCore(s => s.api_item_get_exchange_list, param, res, isUseMsgPack);
		}

		/// <summary>交換所対象セット(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Item.SetOlderExchangeList> api_item_set_older_exchange_list(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Item.SetOlderExchangeList> res = null,
			bool isUseMsgPack = false)
		{
			// SetOlderExchangeList has its own member. The wrapper forwards the dictionary as
			// given, null included.
			return CallerBase.callerCore(s => s.api_item_set_older_exchange_list, param, res, isUseMsgPack);
		}

		/// <summary>アイテム使用(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Item.Use> api_item_use(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Item.Use> res = null,
			bool isUseMsgPack = false)
		{
			// Item.Use is the last item call. The callback runs only if callerCore invokes it,
			// since this method never calls res itself.
			return CallerBase.callerCore(s => s.api_item_use, param, res, isUseMsgPack);
		}

		/// <summary>招待を受諾する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.AcceptInvitation> api_matching_accept_invitation(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.AcceptInvitation> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of eighteen matching calls under Decoder.Api.Matching, each
			// forwarding to callerCore in the same way.
			return CallerBase.callerCore(s => s.api_matching_accept_invitation, param, res, isUseMsgPack);
		}

		/// <summary>ロビーへの参加許可(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.AcceptLobby> api_matching_accept_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.AcceptLobby> res = null,
			bool isUseMsgPack = false)
		{
			// AcceptLobby and RefuseLobby further down are separate calls, each with its own
			// decoder. This class keeps no lobby state between them.
			return CallerBase.callerCore(s => s.api_matching_accept_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定のチャプターをクリアし、次のチャプターに推奨のロビーを検索して入る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ChapterRecommendedJoinLobby> api_matching_chapter_recommended_join_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ChapterRecommendedJoinLobby> res = null,
			bool isUseMsgPack = false)
		{
			// The chapter-recommended join uses a different member and decoder from
			// RecommendedJoinLobby and RandomJoinLobby.
			return CallerBase.callerCore(s => s.api_matching_chapter_recommended_join_lobby, param, res, isUseMsgPack);
		}

		/// <summary>ロビー作成(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.CreateLobby> api_matching_create_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.CreateLobby> res = null,
			bool isUseMsgPack = false)
		{
			// CreateLobby yields Decoder.Api.Matching.CreateLobby. Any lobby identifier in the
			// result reaches the caller through that decoder.
			return CallerBase.callerCore(s => s.api_matching_create_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定したIDのロビーを取得する。参加メンバー、マッチング条件等がわかる(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.DescribeLobby> api_matching_describe_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.DescribeLobby> res = null,
			bool isUseMsgPack = false)
		{
			// DescribeLobby needs the lobby identifier in param, since the wrapper supplies none.
			return CallerBase.callerCore(s => s.api_matching_describe_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定したロビーに再参加できるか問い合わせを行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.InquiryRejoinableLobby> api_matching_inquiry_rejoinable_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.InquiryRejoinableLobby> res = null,
			bool isUseMsgPack = false)
		{
			// The rejoin inquiry and the actual rejoin (RejoinLobby) are two calls. This class
			// does not chain them.
			return CallerBase.callerCore(s => s.api_matching_inquiry_rejoinable_lobby, param, res, isUseMsgPack);
		}

		/// <summary>ロビーに招待(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.Invite> api_matching_invite(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.Invite> res = null,
			bool isUseMsgPack = false)
		{
			// Invite pairs with ListInvitee and AcceptInvitation. Each is a separate wrapper with
			// no shared state in Caller.
			return CallerBase.callerCore(s => s.api_matching_invite, param, res, isUseMsgPack);
		}

		/// <summary>ロビー参加(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.JoinLobby> api_matching_join_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.JoinLobby> res = null,
			bool isUseMsgPack = false)
		{
			// JoinLobby is the plain join, distinct from the random, recommended and
			// chapter-recommended variants by member and decoder.
			return CallerBase.callerCore(s => s.api_matching_join_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定のIDのロビーからキックする(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.KickMember> api_matching_kick_member(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.KickMember> res = null,
			bool isUseMsgPack = false)
		{
			// KickMember forwards the dictionary unchanged. Which member to remove comes only from
			// param.
			return CallerBase.callerCore(s => s.api_matching_kick_member, param, res, isUseMsgPack);
		}

		/// <summary>招待一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ListInvitation> api_matching_list_invitation(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ListInvitation> res = null,
			bool isUseMsgPack = false)
		{
			// ListInvitation and ListInvitee yield different decoders, so code that handles one
			// cannot take the other's result.
			return CallerBase.callerCore(s => s.api_matching_list_invitation, param, res, isUseMsgPack);
		}

		/// <summary>招待したユーザー一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ListInvitee> api_matching_list_invitee(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ListInvitee> res = null,
			bool isUseMsgPack = false)
		{
			// The invitee list is selected by api_matching_list_invitee, and its callback type is
			// Decoder.Api.Matching.ListInvitee.
			return CallerBase.callerCore(s => s.api_matching_list_invitee, param, res, isUseMsgPack);
		}

		/// <summary>ロビー一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ListLobby> api_matching_list_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ListLobby> res = null,
			bool isUseMsgPack = false)
		{
			// The general lobby list differs from ListMutualFollowLobby below in both member and
			// decoder.
			return CallerBase.callerCore(s => s.api_matching_list_lobby, param, res, isUseMsgPack);
		}

		/// <summary>フォロー中のプレイヤーが参加しているロビー一覧リストを返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ListMutualFollowLobby> api_matching_list_mutual_follow_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ListMutualFollowLobby> res = null,
			bool isUseMsgPack = false)
		{
			// ListMutualFollowLobby has its own decoder type. The wrapper applies no filtering of
			// its own.
			return CallerBase.callerCore(s => s.api_matching_list_mutual_follow_lobby, param, res, isUseMsgPack);
		}

		/// <summary>ロビー条件変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.ModifyLobbyCondition> api_matching_modify_lobby_condition(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.ModifyLobbyCondition> res = null,
			bool isUseMsgPack = false)
		{
			// ModifyLobbyCondition forwards the new conditions only through param.
			return CallerBase.callerCore(s => s.api_matching_modify_lobby_condition, param, res, isUseMsgPack);
		}

		/// <summary>ロビーランダム参加(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.RandomJoinLobby> api_matching_random_join_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.RandomJoinLobby> res = null,
			bool isUseMsgPack = false)
		{
			// RandomJoinLobby needs no lobby identifier from this wrapper, which simply forwards
			// whatever param holds.
			return CallerBase.callerCore(s => s.api_matching_random_join_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定したマッチング条件に適しているロビーに入る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.RecommendedJoinLobby> api_matching_recommended_join_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.RecommendedJoinLobby> res = null,
			bool isUseMsgPack = false)
		{
			// RecommendedJoinLobby takes matching conditions via param and yields its own decoder,
			// separate from the chapter-based variant.
			return CallerBase.callerCore(s => s.api_matching_recommended_join_lobby, param, res, isUseMsgPack);
		}

		/// <summary>ロビーへの参加拒否(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.RefuseLobby> api_matching_refuse_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.RefuseLobby> res = null,
			bool isUseMsgPack = false)
		{
			// RefuseLobby is the counterpart of AcceptLobby, with separate members and decoders.
			return CallerBase.callerCore(s => s.api_matching_refuse_lobby, param, res, isUseMsgPack);
		}

		/// <summary>指定のIDのロビーに再参加する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Matching.RejoinLobby> api_matching_rejoin_lobby(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Matching.RejoinLobby> res = null,
			bool isUseMsgPack = false)
		{
			// RejoinLobby is the final matching call. The earlier inquiry's result is not passed
			// in automatically.
			return CallerBase.callerCore(s => s.api_matching_rejoin_lobby, param, res, isUseMsgPack);
		}

		/// <summary>メモカ用ストレージの拡張リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Memoca.ExtendCapacity> api_memoca_extend_capacity(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Memoca.ExtendCapacity> res = null,
			bool isUseMsgPack = false)
		{
			// Memoca.ExtendCapacity is distinct from Armament.ExtendCapacity, and the namespace in
			// the signature keeps them apart.
			return CallerBase.callerCore(s => s.api_memoca_extend_capacity, param, res, isUseMsgPack);
		}

		/// <summary>気ままに工房の戦闘を終了する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Multiquest.EndStage> api_multiquest_end_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Multiquest.EndStage> res = null,
			bool isUseMsgPack = false)
		{
			// Multiquest has prepare and main steps for both start and end. This wrapper is the
			// main end call with decoder Multiquest.EndStage.
			return CallerBase.callerCore(s => s.api_multiquest_end_stage, param, res, isUseMsgPack);
		}

		/// <summary>気ままに工房の終了前リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Multiquest.PrepareEndStage> api_multiquest_prepare_end_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Multiquest.PrepareEndStage> res = null,
			bool isUseMsgPack = false)
		{
			// PrepareEndStage is its own call. Caller does not run it automatically before
			// EndStage, so the caller must issue both.
			return CallerBase.callerCore(s => s.api_multiquest_prepare_end_stage, param, res, isUseMsgPack);
		}

		/// <summary>気ままに工房の開始前リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Multiquest.PrepareStartStage> api_multiquest_prepare_start_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Multiquest.PrepareStartStage> res = null,
			bool isUseMsgPack = false)
		{
			// PrepareStartStage yields its own decoder. Ordering against StartStage is up to the
			// caller, since nothing here links them.
			return CallerBase.callerCore(s => s.api_multiquest_prepare_start_stage, param, res, isUseMsgPack);
		}

		/// <summary>気ままに工房の戦闘を開始する。終了時にAPI終了通信を行う。途中のR戦闘は行えない。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Multiquest.StartStage> api_multiquest_start_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Multiquest.StartStage> res = null,
			bool isUseMsgPack = false)
		{
			// Multiquest.StartStage is separate from the Frontier, Singlequest and Tutorial
			// StartStage types.
			return CallerBase.callerCore(s => s.api_multiquest_start_stage, param, res, isUseMsgPack);
		}

		/// <summary>ミッションの報酬を受取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Offerboard.EndMissions> api_offerboard_end_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Offerboard.EndMissions> res = null,
			bool isUseMsgPack = false)
		{
			// Offerboard.EndMissions and ReceiveMissions share a summary but select different
			// members and decoders.
			return CallerBase.callerCore(s => s.api_offerboard_end_missions, param, res, isUseMsgPack);
		}

		/// <summary>ミッション一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Offerboard.GetMissions> api_offerboard_get_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Offerboard.GetMissions> res = null,
			bool isUseMsgPack = false)
		{
			// Offerboard.GetMissions is the third GetMissions type, with the namespace picking it.
			return CallerBase.callerCore(s => s.api_offerboard_get_missions, param, res, isUseMsgPack);
		}

		/// <summary>ミッションの報酬を受取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Offerboard.ReceiveMissions> api_offerboard_receive_missions(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Offerboard.ReceiveMissions> res = null,
			bool isUseMsgPack = false)
		{
			// ReceiveMissions is distinct from EndMissions above. Use the decoder of the call
			// actually made.
			return CallerBase.callerCore(s => s.api_offerboard_receive_missions, param, res, isUseMsgPack);
		}

		/// <summary>部隊の変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Party.Modify> api_party_modify(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Party.Modify> res = null,
			bool isUseMsgPack = false)
		{
			// Party.Modify differs from Unit.Modify, and both class names are Modify, so the
			// namespace matters.
			return CallerBase.callerCore(s => s.api_party_modify, param, res, isUseMsgPack);
		}

		/// <summary>ストアで購入したことを報告する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.ApppurchaseDeposit> api_payment_apppurchase_deposit(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.ApppurchaseDeposit> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of ten payment calls in Decoder.Api.Payment. Each forwards
			// arguments with no local handling.
			return CallerBase.callerCore(s => s.api_payment_apppurchase_deposit, param, res, isUseMsgPack);
		}

		/// <summary>課金ボタンを押してもまだサーバ上で課金申請はされていない事を一応サーバに確認しに行く(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.CanPurchase> api_payment_can_purchase(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.CanPurchase> res = null,
			bool isUseMsgPack = false)
		{
			// Payment.CanPurchase is separate from Beta.CanPurchase. This method selects the
			// payment member.
			return CallerBase.callerCore(s => s.api_payment_can_purchase, param, res, isUseMsgPack);
		}

		/// <summary>ストアでの購入（トランザクション実装）(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.ConfirmDeleteTransaction> api_payment_confirm_delete_transaction(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.ConfirmDeleteTransaction> res = null,
			bool isUseMsgPack = false)
		{
			// ConfirmDeleteTransaction pairs with RegisterDeletedTransaction below. They are two
			// separate members with no link enforced here.
			return CallerBase.callerCore(s => s.api_payment_confirm_delete_transaction, param, res, isUseMsgPack);
		}

		/// <summary>DMMの支払い状態を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.GetTorvatraClientPaymentResult> api_payment_get_torvatra_client_payment_result(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.GetTorvatraClientPaymentResult> res = null,
			bool isUseMsgPack = false)
		{
			// The client payment result query yields GetTorvatraClientPaymentResult.
			// RecoverTorvatraClientPayment below is a different call and decoder.
			return CallerBase.callerCore(s => s.api_payment_get_torvatra_client_payment_result, param, res, isUseMsgPack);
		}

		/// <summary>アプリパーチェスでの入金処理を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.InappbillingDeposit> api_payment_inappbilling_deposit(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.InappbillingDeposit> res = null,
			bool isUseMsgPack = false)
		{
			// InappbillingDeposit and InappbillingRequest below are separate steps, and this class
			// does not order them.
			return CallerBase.callerCore(s => s.api_payment_inappbilling_deposit, param, res, isUseMsgPack);
		}

		/// <summary>アプリパーチェスでの購入申請処理を行う(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.InappbillingRequest> api_payment_inappbilling_request(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.InappbillingRequest> res = null,
			bool isUseMsgPack = false)
		{
			// Payment.InappbillingRequest is not Beta.InappbillingRequest, so the selector picks
			// the payment member.
			return CallerBase.callerCore(s => s.api_payment_inappbilling_request, param, res, isUseMsgPack);
		}

		/// <summary>ストアでの購入（トランザクション実装） 入金リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.ReciboDeposit> api_payment_recibo_deposit(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.ReciboDeposit> res = null,
			bool isUseMsgPack = false)
		{
			// ReciboDeposit and ReciboRequest below are separate calls, each with its own decoder
			// type.
			return CallerBase.callerCore(s => s.api_payment_recibo_deposit, param, res, isUseMsgPack);
		}

		/// <summary>ストアでの購入（トランザクション実装） 購入リクエスト(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.ReciboRequest> api_payment_recibo_request(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.ReciboRequest> res = null,
			bool isUseMsgPack = false)
		{
			// ReciboRequest forwards param unchanged. Any purchase data must already be in it.
			return CallerBase.callerCore(s => s.api_payment_recibo_request, param, res, isUseMsgPack);
		}

		/// <summary>DMMの支払い状態を再取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.RecoverTorvatraClientPayment> api_payment_recover_torvatra_client_payment(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.RecoverTorvatraClientPayment> res = null,
			bool isUseMsgPack = false)
		{
			// RecoverTorvatraClientPayment has its own decoder, distinct from the result query
			// above.
			return CallerBase.callerCore(s => s.api_payment_recover_torvatra_client_payment, param, res, isUseMsgPack);
		}

		/// <summary>ストアでの購入（トランザクション実装）(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Payment.RegisterDeletedTransaction> api_payment_register_deleted_transaction(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Payment.RegisterDeletedTransaction> res = null,
			bool isUseMsgPack = false)
		{
			// RegisterDeletedTransaction is the last payment call and returns callerCore's
			// observable directly.
			return CallerBase.callerCore(s => s.api_payment_register_deleted_transaction, param, res, isUseMsgPack);
		}

		/// <summary>魔法学院のチャプターリストを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Quest.GetChapters> api_quest_get_chapters(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Quest.GetChapters> res = null,
			bool isUseMsgPack = false)
		{
			// Quest.GetChapters differs from Festa.GetChapters by namespace. Parts and sections
			// below are separate calls.
			return CallerBase.callerCore(s => s.api_quest_get_chapters, param, res, isUseMsgPack);
		}

		/// <summary>魔法学院のパートリストを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Quest.GetParts> api_quest_get_parts(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Quest.GetParts> res = null,
			bool isUseMsgPack = false)
		{
			// GetParts yields Decoder.Api.Quest.GetParts. Any chapter context must be given in
			// param.
			return CallerBase.callerCore(s => s.api_quest_get_parts, param, res, isUseMsgPack);
		}

		/// <summary>魔法学院のセクションリストを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Quest.GetSections> api_quest_get_sections(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Quest.GetSections> res = null,
			bool isUseMsgPack = false)
		{
			// GetSections completes the quest listing calls, and each level is fetched by its own
			// wrapper.
			return CallerBase.callerCore(s => s.api_quest_get_sections, param, res, isUseMsgPack);
		}

		/// <summary>振り返り戦闘を終了する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Questquiz.EndQuiz> api_questquiz_end_quiz(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Questquiz.EndQuiz> res = null,
			bool isUseMsgPack = false)
		{
			// EndQuiz and StartQuiz below form the questquiz pair. Caller does not check that a
			// start happened first.
			return CallerBase.callerCore(s => s.api_questquiz_end_quiz, param, res, isUseMsgPack);
		}

		/// <summary>実質的な戦闘開始(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Questquiz.StartQuiz> api_questquiz_start_quiz(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Questquiz.StartQuiz> res = null,
			bool isUseMsgPack = false)
		{
			// StartQuiz yields Decoder.Api.Questquiz.StartQuiz and forwards its flag unchanged.
			return CallerBase.callerCore(s => s.api_questquiz_start_quiz, param, res, isUseMsgPack);
		}

		/// <summary>今回の起動時点でのリレーデータを返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Relay.Login> api_relay_login(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Relay.Login> res = null,
			bool isUseMsgPack = false)
		{
			// Relay.Login is a different type from Account.Login. Handlers for the two calls are
			// not interchangeable.
			return CallerBase.callerCore(s => s.api_relay_login, param, res, isUseMsgPack);
		}

		/// <summary>シナリオを読了して再生履歴に追加する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Scenario.EndScenario> api_scenario_end_scenario(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Scenario.EndScenario> res = null,
			bool isUseMsgPack = false)
		{
			// Scenario.EndScenario differs from Singlequest.EndScenario, with separate members and
			// decoders.
			return CallerBase.callerCore(s => s.api_scenario_end_scenario, param, res, isUseMsgPack);
		}

		/// <summary>普通の一覧API(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Scenario.GetList> api_scenario_get_list(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Scenario.GetList> res = null,
			bool isUseMsgPack = false)
		{
			// Scenario.GetList is a separate type from the two gacha GetList decoders.
			return CallerBase.callerCore(s => s.api_scenario_get_list, param, res, isUseMsgPack);
		}

		/// <summary>指定したシナリオIDの情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Scenario.GetScenarios> api_scenario_get_scenarios(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Scenario.GetScenarios> res = null,
			bool isUseMsgPack = false)
		{
			// Scenario.GetScenarios differs from Festa.GetScenarios. Scenario identifiers come
			// from param.
			return CallerBase.callerCore(s => s.api_scenario_get_scenarios, param, res, isUseMsgPack);
		}

		/// <summary>シナリオ戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Scenario.StartScenario> api_scenario_start_scenario(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Scenario.StartScenario> res = null,
			bool isUseMsgPack = false)
		{
			// Scenario.StartScenario is distinct from Singlequest.StartScenario by namespace.
			return CallerBase.callerCore(s => s.api_scenario_start_scenario, param, res, isUseMsgPack);
		}

		/// <summary>メンテナンス状態の取得(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Server.MaintenanceStatus> api_server_maintenance_status(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Server.MaintenanceStatus> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of three server calls. MaintenanceStatus, Ping and Status each
			// have their own decoder.
			return CallerBase.callerCore(s => s.api_server_maintenance_status, param, res, isUseMsgPack);
		}

		/// <summary>Pingを受け取る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Server.Ping> api_server_ping(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Server.Ping> res = null,
			bool isUseMsgPack = false)
		{
			// Ping forwards the same three arguments as every other method. With no arguments it
			// passes null, null, false.
			return CallerBase.callerCore(s => s.api_server_ping, param, res, isUseMsgPack);
		}

		/// <summary>ステータス情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Server.Status> api_server_status(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Server.Status> res = null,
			bool isUseMsgPack = false)
		{
			// Server.Status differs from MaintenanceStatus above. The two are separate members and
			// separate types.
			return CallerBase.callerCore(s => s.api_server_status, param, res, isUseMsgPack);
		}

		/// <summary>第二次入れ替えをして、戦闘を続ける(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.ContinueStage> api_singlequest_continue_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.ContinueStage> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.ContinueStage shares its summary with the frontier version, and the
			// namespace selects this one.
			return CallerBase.callerCore(s => s.api_singlequest_continue_stage, param, res, isUseMsgPack);
		}

		/// <summary>シナリオ戦闘を終了し、AP消費、シナリオ終了情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.EndScenario> api_singlequest_end_scenario(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.EndScenario> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.EndScenario and EndStage below are separate end calls with different
			// decoders.
			return CallerBase.callerCore(s => s.api_singlequest_end_scenario, param, res, isUseMsgPack);
		}

		/// <summary>特殊戦闘を終了し、AP消費、シナリオ終了情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.EndStage> api_singlequest_end_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.EndStage> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.EndStage is one of four EndStage types in this class.
			return CallerBase.callerCore(s => s.api_singlequest_end_stage, param, res, isUseMsgPack);
		}

		/// <summary>ステージ情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.GetStageInfo> api_singlequest_get_stage_info(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.GetStageInfo> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.GetStageInfo differs from the frontier one, and the stage identifier is
			// expected in param.
			return CallerBase.callerCore(s => s.api_singlequest_get_stage_info, param, res, isUseMsgPack);
		}

		/// <summary>サポーター一覧を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.GetSupporters> api_singlequest_get_supporters(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.GetSupporters> res = null,
			bool isUseMsgPack = false)
		{
			// This supporter list is separate from Frontier.GetSupporters by namespace and member.
			return CallerBase.callerCore(s => s.api_singlequest_get_supporters, param, res, isUseMsgPack);
		}

		/// <summary>R戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.RetryStage> api_singlequest_retry_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.RetryStage> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.RetryStage matches the frontier method's summary but uses its own member
			// and decoder.
			return CallerBase.callerCore(s => s.api_singlequest_retry_stage, param, res, isUseMsgPack);
		}

		/// <summary>シナリオ戦闘の開始(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.StartScenario> api_singlequest_start_scenario(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.StartScenario> res = null,
			bool isUseMsgPack = false)
		{
			// StartScenario and StartStage below are separate start calls within Singlequest.
			return CallerBase.callerCore(s => s.api_singlequest_start_scenario, param, res, isUseMsgPack);
		}

		/// <summary>戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Singlequest.StartStage> api_singlequest_start_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Singlequest.StartStage> res = null,
			bool isUseMsgPack = false)
		{
			// Singlequest.StartStage yields its own decoder, distinct from the other StartStage
			// types.
			return CallerBase.callerCore(s => s.api_singlequest_start_stage, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルの戦闘データを保存する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Tutorial.EndStage> api_tutorial_end_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Tutorial.EndStage> res = null,
			bool isUseMsgPack = false)
		{
			// Tutorial.EndStage is separate from the other EndStage decoders, chosen by the
			// Tutorial namespace.
			return CallerBase.callerCore(s => s.api_tutorial_end_stage, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルのガチャ実行(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Tutorial.GachaLot> api_tutorial_gacha_lot(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Tutorial.GachaLot> res = null,
			bool isUseMsgPack = false)
		{
			// Tutorial.GachaLot is its own type, not Gacha.Lot or Gacha3.Lot.
			return CallerBase.callerCore(s => s.api_tutorial_gacha_lot, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルの戦闘を開始する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Tutorial.StartStage> api_tutorial_start_stage(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Tutorial.StartStage> res = null,
			bool isUseMsgPack = false)
		{
			// Tutorial.StartStage completes the tutorial group and returns callerCore's observable
			// unchanged.
			return CallerBase.callerCore(s => s.api_tutorial_start_stage, param, res, isUseMsgPack);
		}

		/// <summary>指定ユニットにガチャユニットのスキル書を使用し、経験を得る。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Unit.Enhance> api_unit_enhance(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Unit.Enhance> res = null,
			bool isUseMsgPack = false)
		{
			// Unit.Enhance differs from Armament.Enhance, and the fully qualified name resolves
			// the clash.
			return CallerBase.callerCore(s => s.api_unit_enhance, param, res, isUseMsgPack);
		}

		/// <summary>ユニット情報を変更する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Unit.Modify> api_unit_modify(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Unit.Modify> res = null,
			bool isUseMsgPack = false)
		{
			// Unit.Modify differs from Party.Modify. Changes to apply travel only through param.
			return CallerBase.callerCore(s => s.api_unit_modify, param, res, isUseMsgPack);
		}

		/// <summary>ユニットにプレゼントを贈る(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Unit.Present> api_unit_present(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Unit.Present> res = null,
			bool isUseMsgPack = false)
		{
			// Unit.Present has its own member and decoder. The wrapper never calls res itself.
			return CallerBase.callerCore(s => s.api_unit_present, param, res, isUseMsgPack);
		}

		/// <summary>保護者の年齢確認パスワードを検証する。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.CheckParentalPassword> api_user_check_parental_password(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.CheckParentalPassword> res = null,
			bool isUseMsgPack = false)
		{
			// This is the first of three parental-password calls: check, reset and set. Each is
			// independent here.
			return CallerBase.callerCore(s => s.api_user_check_parental_password, param, res, isUseMsgPack);
		}

		/// <summary>端末トークンの削除(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.DeleteDeviceToken> api_user_delete_device_token(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.DeleteDeviceToken> res = null,
			bool isUseMsgPack = false)
		{
			// DeleteDeviceToken pairs with RegisterDeviceToken below, and nothing here tracks
			// which one ran last.
			return CallerBase.callerCore(s => s.api_user_delete_device_token, param, res, isUseMsgPack);
		}

		/// <summary>対象ユーザの情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.FindByName> api_user_find_by_name(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.FindByName> res = null,
			bool isUseMsgPack = false)
		{
			// FindByName takes the name through param, since this wrapper adds nothing.
			return CallerBase.callerCore(s => s.api_user_find_by_name, param, res, isUseMsgPack);
		}

		/// <summary>フォロー実行(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.Follow> api_user_follow(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.Follow> res = null,
			bool isUseMsgPack = false)
		{
			// Follow and Unfollow below are separate calls, each yielding its own decoder.
			return CallerBase.callerCore(s => s.api_user_follow, param, res, isUseMsgPack);
		}

		/// <summary>フォロー一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetFollow> api_user_get_follow(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetFollow> res = null,
			bool isUseMsgPack = false)
		{
			// GetFollow and GetFollower below return different decoder types, so their callbacks
			// are not interchangeable.
			return CallerBase.callerCore(s => s.api_user_get_follow, param, res, isUseMsgPack);
		}

		/// <summary>フォロワー一覧(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetFollower> api_user_get_follower(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetFollower> res = null,
			bool isUseMsgPack = false)
		{
			// GetFollower is distinct from GetFollow above in both member and result type.
			return CallerBase.callerCore(s => s.api_user_get_follower, param, res, isUseMsgPack);
		}

		/// <summary>プレイヤー詳細情報を取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetOtherUser> api_user_get_other_user(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetOtherUser> res = null,
			bool isUseMsgPack = false)
		{
			// GetOtherUser needs the target user in param. The wrapper forwards it unchanged.
			return CallerBase.callerCore(s => s.api_user_get_other_user, param, res, isUseMsgPack);
		}

		/// <summary>プライベートメッセージ受信(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetPrivateMessage> api_user_get_private_message(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetPrivateMessage> res = null,
			bool isUseMsgPack = false)
		{
			// GetPrivateMessage and SendPrivateMessage below are separate calls with separate
			// decoders.
			return CallerBase.callerCore(s => s.api_user_get_private_message, param, res, isUseMsgPack);
		}

		/// <summary>ユーザーのプロパティ情報を返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetProperty> api_user_get_property(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetProperty> res = null,
			bool isUseMsgPack = false)
		{
			// User.GetProperty is distinct from Account.GetTorvatraProperty. Both share the word
			// property but nothing else at this level.
			return CallerBase.callerCore(s => s.api_user_get_property, param, res, isUseMsgPack);
		}

		/// <summary>おすすめユーザーを返す(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.GetRecommendUsers> api_user_get_recommend_users(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.GetRecommendUsers> res = null,
			bool isUseMsgPack = false)
		{
			// GetRecommendUsers forwards the usual arguments and returns the observable directly.
			return CallerBase.callerCore(s => s.api_user_get_recommend_users, param, res, isUseMsgPack);
		}

		/// <summary>端末トークンの登録(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.RegisterDeviceToken> api_user_register_device_token(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.RegisterDeviceToken> res = null,
			bool isUseMsgPack = false)
		{
			// RegisterDeviceToken is the counterpart of DeleteDeviceToken, and the token itself
			// must be in param.
			return CallerBase.callerCore(s => s.api_user_register_device_token, param, res, isUseMsgPack);
		}

		/// <summary>フォロワー削除(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.RemoveFollower> api_user_remove_follower(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.RemoveFollower> res = null,
			bool isUseMsgPack = false)
		{
			// RemoveFollower differs from Unfollow. One selects api_user_remove_follower, the
			// other api_user_unfollow.
			return CallerBase.callerCore(s => s.api_user_remove_follower, param, res, isUseMsgPack);
		}

		/// <summary>保護者の年齢確認パスワードをリセットする。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.ResetParentalPassword> api_user_reset_parental_password(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.ResetParentalPassword> res = null,
			bool isUseMsgPack = false)
		{
			// ResetParentalPassword is separate from SetParentalPassword and
			// CheckParentalPassword.
			return CallerBase.callerCore(s => s.api_user_reset_parental_password, param, res, isUseMsgPack);
		}

		/// <summary>開発へ送る。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SendOpinion> api_user_send_opinion(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SendOpinion> res = null,
			bool isUseMsgPack = false)
		{
			// SendOpinion carries its text only in param, since the wrapper adds no content.
			return CallerBase.callerCore(s => s.api_user_send_opinion, param, res, isUseMsgPack);
		}

		/// <summary>プライベートメッセージ送信(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SendPrivateMessage> api_user_send_private_message(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SendPrivateMessage> res = null,
			bool isUseMsgPack = false)
		{
			// SendPrivateMessage is the sending counterpart of GetPrivateMessage above.
			return CallerBase.callerCore(s => s.api_user_send_private_message, param, res, isUseMsgPack);
		}

		/// <summary>年齢確認完了(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetAnyOlder> api_user_set_any_older(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetAnyOlder> res = null,
			bool isUseMsgPack = false)
		{
			// SetAnyOlder, SetOlder and SetEventAnnounceOlder are three separate age-related
			// setters with distinct decoders.
			return CallerBase.callerCore(s => s.api_user_set_any_older, param, res, isUseMsgPack);
		}

		/// <summary>誕生日設定(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetBirthday> api_user_set_birthday(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetBirthday> res = null,
			bool isUseMsgPack = false)
		{
			// SetBirthday forwards its dictionary untouched, so any date must be in param.
			return CallerBase.callerCore(s => s.api_user_set_birthday, param, res, isUseMsgPack);
		}

		/// <summary>コメント設定(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetComment> api_user_set_comment(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetComment> res = null,
			bool isUseMsgPack = false)
		{
			// SetComment yields Decoder.Api.User.SetComment and does not alter param.
			return CallerBase.callerCore(s => s.api_user_set_comment, param, res, isUseMsgPack);
		}

		/// <summary>操作タイプの変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetControlType> api_user_set_control_type(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetControlType> res = null,
			bool isUseMsgPack = false)
		{
			// SetControlType has its own member. The chosen type must be given in param.
			return CallerBase.callerCore(s => s.api_user_set_control_type, param, res, isUseMsgPack);
		}

		/// <summary>イベント告知の年齢設定(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetEventAnnounceOlder> api_user_set_event_announce_older(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetEventAnnounceOlder> res = null,
			bool isUseMsgPack = false)
		{
			// SetEventAnnounceOlder differs from SetOlder below in member and decoder.
			return CallerBase.callerCore(s => s.api_user_set_event_announce_older, param, res, isUseMsgPack);
		}

		/// <summary>フリーモードチュートリアルのステップを明示的に設定する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetFrontierTutorialStep> api_user_set_frontier_tutorial_step(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetFrontierTutorialStep> res = null,
			bool isUseMsgPack = false)
		{
			// SetFrontierTutorialStep is separate from SetTutorialStep further down, and the two
			// steps are set by different calls.
			return CallerBase.callerCore(s => s.api_user_set_frontier_tutorial_step, param, res, isUseMsgPack);
		}

		/// <summary>プレーヤー名を変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetName> api_user_set_name(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetName> res = null,
			bool isUseMsgPack = false)
		{
			// SetName forwards the new name only via param.
			return CallerBase.callerCore(s => s.api_user_set_name, param, res, isUseMsgPack);
		}

		/// <summary>年齢設定(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetOlder> api_user_set_older(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetOlder> res = null,
			bool isUseMsgPack = false)
		{
			// SetOlder is distinct from SetAnyOlder and SetEventAnnounceOlder despite the similar
			// names.
			return CallerBase.callerCore(s => s.api_user_set_older, param, res, isUseMsgPack);
		}

		/// <summary>保護者の年齢確認パスワードをセットする。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetParentalPassword> api_user_set_parental_password(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetParentalPassword> res = null,
			bool isUseMsgPack = false)
		{
			// SetParentalPassword completes the check, reset and set trio, and each is a separate
			// call.
			return CallerBase.callerCore(s => s.api_user_set_parental_password, param, res, isUseMsgPack);
		}

		/// <summary>プラットフォーム連携フラグの設定(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetPlatformConnectFlag> api_user_set_platform_connect_flag(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetPlatformConnectFlag> res = null,
			bool isUseMsgPack = false)
		{
			// SetPlatformConnectFlag forwards the flag value through param. The bool parameter
			// here is isUseMsgPack, not that flag.
			return CallerBase.callerCore(s => s.api_user_set_platform_connect_flag, param, res, isUseMsgPack);
		}

		/// <summary>プッシュ通知設定を変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetPushNotify> api_user_set_push_notify(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetPushNotify> res = null,
			bool isUseMsgPack = false)
		{
			// SetPushNotify carries its settings in param. isUseMsgPack stays false unless passed.
			return CallerBase.callerCore(s => s.api_user_set_push_notify, param, res, isUseMsgPack);
		}

		/// <summary>ストッパーの変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetStopper> api_user_set_stopper(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetStopper> res = null,
			bool isUseMsgPack = false)
		{
			// SetStopper yields Decoder.Api.User.SetStopper with no extra handling.
			return CallerBase.callerCore(s => s.api_user_set_stopper, param, res, isUseMsgPack);
		}

		/// <summary>称号変更(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetTitle> api_user_set_title(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetTitle> res = null,
			bool isUseMsgPack = false)
		{
			// SetTitle forwards the chosen title through param unchanged.
			return CallerBase.callerCore(s => s.api_user_set_title, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルフラグの更新(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetTutorialFlag> api_user_set_tutorial_flag(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetTutorialFlag> res = null,
			bool isUseMsgPack = false)
		{
			// SetTutorialFlag and SetTutorialStep below are separate setters with separate
			// decoders.
			return CallerBase.callerCore(s => s.api_user_set_tutorial_flag, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルステップの更新(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.SetTutorialStep> api_user_set_tutorial_step(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.SetTutorialStep> res = null,
			bool isUseMsgPack = false)
		{
			// SetTutorialStep is separate from SetFrontierTutorialStep above.
			return CallerBase.callerCore(s => s.api_user_set_tutorial_step, param, res, isUseMsgPack);
		}

		/// <summary>アンフォロー(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.User.Unfollow> api_user_unfollow(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.User.Unfollow> res = null,
			bool isUseMsgPack = false)
		{
			// Unfollow is the counterpart of Follow, and the target must be in param.
			return CallerBase.callerCore(s => s.api_user_unfollow, param, res, isUseMsgPack);
		}

		/// <summary>ウェブストレージから所望のアイテムを取得する(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Webstorage.GetItems> api_webstorage_get_items(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Webstorage.GetItems> res = null,
			bool isUseMsgPack = false)
		{
			// GetItems and SetItems below form the webstorage pair. Caller does not check the
			// order between them.
			return CallerBase.callerCore(s => s.api_webstorage_get_items, param, res, isUseMsgPack);
		}

		/// <summary>ウェブストレージにセットする。(Api)</summary>
		public static UniRx.IObservable<Decoder.Api.Webstorage.SetItems> api_webstorage_set_items(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Api.Webstorage.SetItems> res = null,
			bool isUseMsgPack = false)
		{
			// SetItems is the last Api call. After it, the Apidebug group starts, using the
			// Decoder.Apidebug namespace.
			return CallerBase.callerCore(s => s.api_webstorage_set_items, param, res, isUseMsgPack);
		}

		/// <summary>指定した名前を持つユーザでログイン(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Account.LoginByName> apidebug_account_login_by_name(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Account.LoginByName> res = null,
			bool isUseMsgPack = false)
		{
			// The Apidebug methods use the same callerCore path as the Api ones. Only the selected
			// member and the decoder root differ.
			return CallerBase.callerCore(s => s.apidebug_account_login_by_name, param, res, isUseMsgPack);
		}

		/// <summary>強制達成(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Achievement.ForceComplete> apidebug_achievement_force_complete(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Achievement.ForceComplete> res = null,
			bool isUseMsgPack = false)
		{
			// Apidebug.Achievement.ForceComplete and Apidebug.Offerboard.ForceComplete share a
			// class name, and the namespace separates them.
			return CallerBase.callerCore(s => s.apidebug_achievement_force_complete, param, res, isUseMsgPack);
		}

		/// <summary>イベントコードを解決する(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Eventcode.Resolve> apidebug_eventcode_resolve(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Eventcode.Resolve> res = null,
			bool isUseMsgPack = false)
		{
			// Eventcode.Resolve appears only in the debug group here. The code must come from
			// param.
			return CallerBase.callerCore(s => s.apidebug_eventcode_resolve, param, res, isUseMsgPack);
		}

		/// <summary>イベントログイン報酬受取データ設定(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Eventlogin.Addcontainer> apidebug_eventlogin_addcontainer(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Eventlogin.Addcontainer> res = null,
			bool isUseMsgPack = false)
		{
			// Addcontainer and Addcontent below share a summary but select different members and
			// decoders.
			return CallerBase.callerCore(s => s.apidebug_eventlogin_addcontainer, param, res, isUseMsgPack);
		}

		/// <summary>イベントログイン報酬受取データ設定(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Eventlogin.Addcontent> apidebug_eventlogin_addcontent(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Eventlogin.Addcontent> res = null,
			bool isUseMsgPack = false)
		{
			// Addcontent yields Decoder.Apidebug.Eventlogin.Addcontent, not Addcontainer.
			return CallerBase.callerCore(s => s.apidebug_eventlogin_addcontent, param, res, isUseMsgPack);
		}

		/// <summary>開通マップの切り替え(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Frontier.SwitchMap> apidebug_frontier_switch_map(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Frontier.SwitchMap> res = null,
			bool isUseMsgPack = false)
		{
			// SwitchMap is the single frontier debug call, routed exactly like the Api calls.
			return CallerBase.callerCore(s => s.apidebug_frontier_switch_map, param, res, isUseMsgPack);
		}

		/// <summary>報酬受取データ設定(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Inbox.Add> apidebug_inbox_add(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Inbox.Add> res = null,
			bool isUseMsgPack = false)
		{
			// Inbox.Add in Apidebug is separate from the Api inbox calls by namespace.
			return CallerBase.callerCore(s => s.apidebug_inbox_add, param, res, isUseMsgPack);
		}

		/// <summary>強制達成(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Offerboard.ForceComplete> apidebug_offerboard_force_complete(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Offerboard.ForceComplete> res = null,
			bool isUseMsgPack = false)
		{
			// Offerboard.ForceComplete differs from Achievement.ForceComplete above only by
			// namespace and member.
			return CallerBase.callerCore(s => s.apidebug_offerboard_force_complete, param, res, isUseMsgPack);
		}

		/// <summary>サーバーエラーを発生させる(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Server.Error> apidebug_server_error(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Server.Error> res = null,
			bool isUseMsgPack = false)
		{
			// Server.Error in Apidebug yields its own decoder type, so a Server.Ping or
			// Server.Status callback will not compile here.
			return CallerBase.callerCore(s => s.apidebug_server_error, param, res, isUseMsgPack);
		}

		/// <summary>ユニットのステータスを無理やり変更します。(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.Unit.ModifyParameter> apidebug_unit_modify_parameter(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.Unit.ModifyParameter> res = null,
			bool isUseMsgPack = false)
		{
			// ModifyParameter lives under Apidebug.Unit, separate from Api.Unit.Modify.
			return CallerBase.callerCore(s => s.apidebug_unit_modify_parameter, param, res, isUseMsgPack);
		}

		/// <summary>カタログから追加で作成(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.User.AddFromCatalog> apidebug_user_add_from_catalog(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.User.AddFromCatalog> res = null,
			bool isUseMsgPack = false)
		{
			// AddFromCatalog and DeleteFromCatalog below are separate debug calls with separate
			// decoders.
			return CallerBase.callerCore(s => s.apidebug_user_add_from_catalog, param, res, isUseMsgPack);
		}

		/// <summary>カタログへ戻し、在庫を削除。(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.User.DeleteFromCatalog> apidebug_user_delete_from_catalog(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.User.DeleteFromCatalog> res = null,
			bool isUseMsgPack = false)
		{
			// DeleteFromCatalog forwards param as given and adds nothing to it.
			return CallerBase.callerCore(s => s.apidebug_user_delete_from_catalog, param, res, isUseMsgPack);
		}

		/// <summary>チュートリアルフラグを一括変更する(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.User.ModifyAllTutorial> apidebug_user_modify_all_tutorial(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.User.ModifyAllTutorial> res = null,
			bool isUseMsgPack = false)
		{
			// ModifyAllTutorial differs from the Api SetTutorialFlag and SetTutorialStep setters
			// in both member and decoder.
			return CallerBase.callerCore(s => s.apidebug_user_modify_all_tutorial, param, res, isUseMsgPack);
		}

		/// <summary>指定したユーザーと相互フォローにする(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.User.MutualFollow> apidebug_user_mutual_follow(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.User.MutualFollow> res = null,
			bool isUseMsgPack = false)
		{
			// MutualFollow yields Decoder.Apidebug.User.MutualFollow, distinct from
			// Api.User.Follow.
			return CallerBase.callerCore(s => s.apidebug_user_mutual_follow, param, res, isUseMsgPack);
		}

		/// <summary>指定クエストを解放する。(Apidebug)</summary>
		public static UniRx.IObservable<Decoder.Apidebug.User.OpenQuest> apidebug_user_open_quest(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Apidebug.User.OpenQuest> res = null,
			bool isUseMsgPack = false)
		{
			// OpenQuest is the last Apidebug call and returns callerCore's observable directly.
			return CallerBase.callerCore(s => s.apidebug_user_open_quest, param, res, isUseMsgPack);
		}

		/// <summary>認証情報を確認し返す(Reception)</summary>
		public static UniRx.IObservable<Decoder.Reception.Access.GoThrough> reception_access_go_through(
			System.Collections.Generic.Dictionary<string, object> param = null, 
			System.Action<Decoder.Reception.Access.GoThrough> res = null,
			bool isUseMsgPack = false)
		{
			// reception_access_go_through is the only method under the Reception decoder root. It
			// still forwards through the same callerCore with the same three arguments.
			return CallerBase.callerCore(s => s.reception_access_go_through, param, res, isUseMsgPack);
		}
	}
	// ReSharper restore InconsistentNaming
}
