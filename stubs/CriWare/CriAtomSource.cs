// Stand-in for CRIWARE's CriAtomSource (sound source component): keeps what is set on it and plays cues of its
// cue sheet through its CriAtomExPlayer; no sound is made.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
    public enum Status
    {
        Stop,
        Prep,
        Playing,
        PlayEnd,
        Error,
    }

    public string cueSheet = string.Empty;
    public string cueName = string.Empty;
    public float volume = 1.0f;
    public float pitch;
    public bool loop;
    public bool use3dPositioning = true;
    public bool androidUseLowLatencyVoicePool;

    public CriAtomExPlayer player { get; } = new CriAtomExPlayer();
    public string PlayingCue { get; private set; }

    bool paused_;

    public Status status { get { return (Status)player.GetStatus(); } }

    /// <summary>Milliseconds since playback started.</summary>
    public long time
    {
        get
        {
            var s = player.GetStatus();
            return s == CriAtomExPlayer.Status.Playing || s == CriAtomExPlayer.Status.PlayEnd ? (long)((Time.time - player.StartTime) * 1000) : 0;
        }
    }

    public void Play() { Play(cueName); }

    public void Play(string cueName)
    {
        PlayingCue = cueName;
        paused_ = false;
        player.Start(CriAtom.GetAcb(cueSheet) != null, loop);
    }

    public void Play(int cueId) { Play(cueId.ToString()); }

    public void Stop() { player.Stop(); }

    public void Pause(bool sw) { paused_ = sw; }

    public bool IsPaused() { return paused_; }

    /// <summary>Called each frame by the callers; the status already follows Time.frameCount.</summary>
    public void lateUpdate() { }
}
