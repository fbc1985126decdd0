// Stand-in for Unity's UnityEngine.QualitySettings: quality switches, kept.
namespace UnityEngine
{
    public sealed partial class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        public static int asyncUploadBufferSize { get; set; } = 4;
        public static int asyncUploadTimeSlice { get; set; } = 2;
        public static int vSyncCount { get; set; } = 1;
        static int s_Level;
        /// <summary>
        /// Only the index is kept; Unity also applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index) { s_Level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
    }
}
