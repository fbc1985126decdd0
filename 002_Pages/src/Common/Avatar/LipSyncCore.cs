namespace Common.Avatar
{
    /// <summary>
    /// Tells from voice samples which mouth shape goes with them: by their loudness (RMS), silence
    /// closes the mouth and louder voice opens it wider.
    /// </summary>
    public class LipSyncCore
    {
        public enum Vowel
        {
            None,
            U,
            I,
            E,
            O,
            A,
        }

        private static readonly float[] levels_g = { 0.01f, 0.05f, 0.1f, 0.2f, 0.35f };

        public Vowel GetVowel(float[] samples)
        {
            float sum = 0f;
            foreach (var s in samples) sum += s * s;
            float level = 0 == samples.Length ? 0f : (float)System.Math.Sqrt(sum / samples.Length);
            var vowel = Vowel.None;
            for (int i = 0; i < levels_g.Length && level > levels_g[i]; ++i) vowel = (Vowel)(i + 1);
            return vowel;
        }
    }
}
