// Stand-in for CRIWARE's CriAtomExPlayer: the playback status of one source, moving over frames from Prep (the frame
// of the call) to Playing (the next) to PlayEnd (the one after, unless looping); Error when the cue sheet is not loaded.
using UnityEngine;

public class CriAtomExPlayer
{
    public enum Status
    {
        Stop,
        Prep,
        Playing,
        PlayEnd,
        Error,
    }

    public string Category { get; private set; }
    public float EnvelopeReleaseTime { get; private set; }

    Status state_ = Status.Stop;
    int startFrame_;
    bool loop_;
    internal float StartTime;

    public void SetCategory(string category) { Category = category; }

    public void SetEnvelopeReleaseTime(float time) { EnvelopeReleaseTime = time; }

    internal void Start(bool loaded, bool loop)
    {
        state_ = loaded ? Status.Prep : Status.Error;
        startFrame_ = Time.frameCount;
        loop_ = loop;
        StartTime = Time.time + Time.deltaTime;
    }

    internal void Stop() { state_ = Status.Stop; }

    public Status GetStatus()
    {
        if (state_ == Status.Prep || state_ == Status.Playing)
        {
            int frames = Time.frameCount - startFrame_;
            state_ = frames == 0 ? Status.Prep : (frames == 1 || loop_) ? Status.Playing : Status.PlayEnd;
        }
        return state_;
    }
}
