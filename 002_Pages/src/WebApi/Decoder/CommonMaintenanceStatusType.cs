/*
 * Reads one maintenance window for a target: its start, its planned end and an optional message.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// メンテナンス対象ごとの期間とメッセージ
    /// </summary>
    public sealed class CommonMaintenanceStatusType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMaintenanceStatusType(object yaml) : base(yaml) { }
        /// <summary>
        /// CommonConstantsMaintenanceStatusTarget
        /// </summary>
        public long Target { get { return asMapInteger("target"); } }
        public long StartAt { get { return asMapInteger("start_at"); } }
        /// <summary>
        /// 0 は終了予定なし
        /// </summary>
        public long EndPlanAt { get { return asMapInteger("end_plan_at"); } }
        /// <summary>
        /// An absent message gives null.
        /// </summary>
        public string Message { get { return AsMapAny.ContainsKey("message") ? asMapString("message") : null; } }
    }
}
