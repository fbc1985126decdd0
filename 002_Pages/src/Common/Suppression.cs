/*
 * Holds the server's maintenance list and answers, for each feature, whether an entry whose start
 * time has passed applies to it. update replaces the whole list each time.
 */
using System.Collections.Generic;
using System.Linq;
using WebApi.Decoder;

namespace Common
{
	/// <summary>
	/// 機能ごとのメンテナンス抑止。サーバーのメンテナンス状態（update）を持ち、
	/// 開始時刻を過ぎた抑止がある機能を使えなくする。
	/// </summary>
	public sealed class Suppression
	{
		/// <summary>抑止の対象（サーバーの target の値）</summary>
		public enum Mode
		{
			/// <summary>
			/// Values start at 1 so they compare directly with a status's Target.
			/// </summary>
			Quest = 1,
			Multi,
			Event,
			Festa,
			Frontier,
			Party,
			CharaList,
			SenarioList,
			Gacha,
			Laboratory,
			Analyze,
		}

		/// <summary>ステージを遊べるか（全体の抑止スイッチ）</summary>
		public static bool isEnablePlayStage_g = true;

		public static Suppression Instance { get { return ServiceLocator<Suppression>.Instance; } }

		private List<CommonMaintenanceStatusType> statuses_ = new List<CommonMaintenanceStatusType>();

		public void update(WebApi.Decoder.Api.Server.MaintenanceStatus.ResultType result)
		{
			// A null result gives an empty list and null entries are dropped, so later lookups
			// need no null checks.
			statuses_ = (result == null || result.Statuses == null) ? new List<CommonMaintenanceStatusType>() : result.Statuses.Where(s => s != null).ToList();
		}

		/// <summary>mode が抑止中でなければ true</summary>
		public bool isEnable(Mode mode)
		{
			return getParam(mode) == null;
		}

		/// <summary>mode に今かかっている抑止（無ければ null）</summary>
		public CommonMaintenanceStatusType getParam(Mode mode)
		{
			var now = Timer.ServerClock.CurrentUTS;
			// Only the start time is compared with server time; an entry stays in force until
			// update replaces the list.
			return statuses_.FirstOrDefault(s => s.Target == (long)mode && s.StartAt <= now);
		}
	}
}
