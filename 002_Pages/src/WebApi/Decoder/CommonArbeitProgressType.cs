/*
 * Reads a progress record from a decoded map, mixing required integers and strings, three optional
 * integers and two arrays. The optional integers return null when their key is absent. The string
 * array is returned as the base class gives it, while the tasks array is rebuilt into
 * CommonArbeitTaskType wrappers on every read.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonArbeitProgressType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonArbeitProgressType(object yaml) : base(yaml)
        {
        }

        public string ArbeitProjectId
        {
            get
            {
                return asMapString("arbeit_project_id");
            }
        }
        public long? InterimInspectionStatusCode
        {
            get
            {
                // Both inspection codes use the same presence test, so a missing code is null
                // rather than a default number.
                return AsMapAny.ContainsKey("interim_inspection_status_code") ? (long?)asMapInteger("interim_inspection_status_code") : null;
            }
        }
        public long? LastInspectionStatusCode
        {
            get
            {
                return AsMapAny.ContainsKey("last_inspection_status_code") ? (long?)asMapInteger("last_inspection_status_code") : null;
            }
        }
        public IList<string> PooledUnitIds
        {
            get
            {
                // No Linq projection is used here: the list comes straight from the base-class
                // string array accessor.
                return asMapArrayString("pooled_unit_ids");
            }
        }
        public long StatusCode
        {
            get
            {
                return asMapInteger("status_code");
            }
        }
        public long? TaskReadyAt
        {
            get
            {
                return AsMapAny.ContainsKey("task_ready_at") ? (long?)asMapInteger("task_ready_at") : null;
            }
        }
        public IList<CommonArbeitTaskType> Tasks
        {
            get
            {
                // Each task element is wrapped separately and null entries remain null, which
                // keeps indexes aligned with the source array.
                return asMapArrayAny("tasks").Select(i => i == null ? null : new CommonArbeitTaskType(i)).ToList();
            }
        }
    }
}
