// Stand-in for CRIWARE's CriMana (Sofdec movie library): a movie player whose status moves over frames from Prep to
// Ready after Prepare, and from Playing to PlayEnd after Start (unless looping); Error when the file is missing.
// No picture is decoded.
using System.IO;
using UnityEngine;

public static class CriMana
{
    public class MovieInfo
    {
        public uint dispWidth;
        public uint dispHeight;
    }

    public class Player
    {
        public enum Status
        {
            Stop,
            Dechead,
            WaitPrep,
            Prep,
            Ready,
            Playing,
            PlayEnd,
            Error,
            StopProcessing,
        }

        string path_;
        bool loop_;
        bool paused_;
        Status state_ = Status.Stop;
        int stateFrame_;

        public MovieInfo movieInfo { get; private set; }

        public bool SetFile(CriFsBinder binder, string moviePath)
        {
            path_ = moviePath;
            return moviePath != null && File.Exists(moviePath);
        }

        public void Loop(bool sw) { loop_ = sw; }

        public void Prepare() { set(Status.Prep); }

        public void Start() { set(Status.Playing); }

        public void Stop()
        {
            state_ = Status.Stop;
            movieInfo = null;
        }

        public void Pause(bool sw) { paused_ = sw; }

        public bool IsPaused() { return paused_; }

        void set(Status s)
        {
            state_ = path_ != null && File.Exists(path_) ? s : Status.Error;
            stateFrame_ = Time.frameCount;
        }

        public Status status
        {
            get
            {
                int frames = Time.frameCount - stateFrame_;
                if (state_ == Status.Prep && frames > 0)
                {
                    state_ = Status.Ready;
                    movieInfo = new MovieInfo();
                }
                else if (state_ == Status.Playing && frames > 1 && !loop_ && !paused_)
                {
                    state_ = Status.PlayEnd;
                }
                return state_;
            }
        }
    }
}
