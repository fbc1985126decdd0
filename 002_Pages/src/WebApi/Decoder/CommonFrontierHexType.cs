/*
 * Wraps one decoded map describing a frontier hex and exposes its keys as typed properties, read
 * again from the map held by BakedBase on each access. Optional keys give null when absent, and
 * the nested time_release map is wrapped in TimeReleaseType.
 */
using System.Collections.Generic;

namespace WebApi.Decoder
{
	public sealed class CommonFrontierHexType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonFrontierHexType(object yaml) : base(yaml) { }
		public IList<string> EffectiveBuffs => !AsMapAny.ContainsKey("effective_buffs") ? null : asMapArrayString("effective_buffs");
		public long HexId => asMapInteger("hex_id");
		public long? LockStatus => AsMapAny.ContainsKey("lock_status") ? asMapInteger("lock_status") : (long?) null;
		public long Status => asMapInteger("status");
		public long? TerminationStatus => AsMapAny.ContainsKey("termination_status") ? asMapInteger("termination_status") : (long?) null;
		/// <summary>
		/// A new TimeReleaseType is built around the raw value each time this is read, so two reads
		/// return different instances.
		/// </summary>
		public TimeReleaseType TimeRelease => !AsMapAny.ContainsKey("time_release") ? null : new TimeReleaseType(AsMapAny["time_release"]);
		public sealed class TimeReleaseType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public TimeReleaseType(object yaml) : base(yaml) { }
			public long ReleaseAt => asMapInteger("release_at");
			public long Status => asMapInteger("status");
		}

	}

}
