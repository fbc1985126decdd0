/*
 * Wraps a bare array of achievement missions; Value turns each element into a
 * CommonAchievementMissionType.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder
{
    public sealed class CommonAchievementMissionsType : JsonSchemaBakedClassGenerator.BakedBase
	{
        public CommonAchievementMissionsType(Object yaml) : base(yaml) {}

        /// <summary>
        /// Null elements stay in place, and the list is rebuilt on every read.
        /// </summary>
        public System.Collections.Generic.IList<WebApi.Decoder.CommonAchievementMissionType> Value { get { return AsArrayAny.Select(i => (i != null) ? new WebApi.Decoder.CommonAchievementMissionType(i) : null).ToList(); } }
    }
}
