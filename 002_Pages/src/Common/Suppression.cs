using System.Collections.Generic;
using System.Linq;
using WebApi.Decoder;

namespace Common
{
	/// <summary>
	/// 機能制限. Holds the maintenance statuses the server last sent; a mode listed there is not
	/// enabled until a later status list drops it.
	/// </summary>
	public sealed class Suppression
	{
		/// <summary>Functions that a maintenance can close; the value is the status target.</summary>
		public enum Mode
		{
			Quest = 1,
			Multi,
			Event,
			Frontier,
			Festa,
			Party,
			CharaList,
			SenarioList,
			Gacha,
			Laboratory,
			Analyze,
		}

		/// <summary>Whether stages may be played at all.</summary>
		public static bool isEnablePlayStage_g = true;

		public static Suppression Instance { get { return ServiceLocator<Suppression>.Instance; } }

		private List<CommonMaintenanceStatusType> statuses_ = new List<CommonMaintenanceStatusType>();

		public void update(WebApi.Decoder.Api.Server.MaintenanceStatus.ResultType result)
		{
			statuses_ = result.Statuses == null ? new List<CommonMaintenanceStatusType>() : result.Statuses.Where(i => i != null).ToList();
		}

		public bool isEnable(Mode mode)
		{
			return getParam(mode) == null;
		}

		/// <summary>The maintenance that closes the mode, or null.</summary>
		public CommonMaintenanceStatusType getParam(Mode mode)
		{
			return statuses_.FirstOrDefault(i => i.Target == (long)mode);
		}
	}
}
