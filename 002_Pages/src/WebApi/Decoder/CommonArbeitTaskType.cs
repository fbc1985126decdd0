/*
 * Reads one task record from a decoded map. It holds an identifier, a list of assigned unit
 * identifiers, three required integers, and two optional integers that become null when their keys
 * are missing.
 */
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonArbeitTaskType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonArbeitTaskType(object yaml) : base(yaml)
        {
        }

        public string ArbeitTaskId
        {
            get
            {
                return asMapString("arbeit_task_id");
            }
        }
        public IList<string> AssignedUnitIds
        {
            get
            {
                // The list is returned directly from the base accessor; this class adds no copy or
                // null handling of its own.
                return asMapArrayString("assigned_unit_ids");
            }
        }
        public long ResultCode
        {
            get
            {
                return asMapInteger("result_code");
            }
        }
        public long Score
        {
            get
            {
                return asMapInteger("score");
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
                // Only key presence is tested, so a key present in the map is always passed to
                // asMapInteger, whatever value it holds.
                return AsMapAny.ContainsKey("task_ready_at") ? (long?)asMapInteger("task_ready_at") : null;
            }
        }
        public long? TaskWorkId
        {
            get
            {
                return AsMapAny.ContainsKey("task_work_id") ? (long?)asMapInteger("task_work_id") : null;
            }
        }
    }
}
