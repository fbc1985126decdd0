/*
 * Plays battle BGM and lets a different track replace it for a while, then fades back to the track
 * that was playing before. Some public calls play through Sound.Player directly, and others
 * enqueue Command objects. Update drives a small state machine whose idle state, stateNone, takes
 * one command at a time and moves to stateChangeBgm or stateChangeStop. Those states call
 * Sound.Player and return to idle from its completion callback. The direct calls and the queued
 * ones share the flags isChanged_ and isStoped_ and the return target lastMusicId_, and stopBGM
 * resets the queue and the machine at any point.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UniRx;

//
// 切り替え再生後に元の BGM へ戻す用
//
public class BattleSoundPlayer : MonoBehaviour {
    /// <summary>
    /// One queued request. While it is nowCommand_, the active state reads musicId and callback
    /// from it. For changePlayFix, sec is the playing time before the automatic fade-back. For
    /// changeStop it is the first time value given to changeBGMFade. For changePlay it is -1 and is
    /// not read.
    /// </summary>
    public class Command {
        public CommandType comm;
        public string musicId;
        public System.Action<bool> callback;
        public float sec;
    }

    public enum CommandType {
        play,
        stop,
        changePlayFix,
        changePlay,
        changeStop,
    }
    private class MyFSM : StateMachineBase.FSMBase { }

    const int signalInit     = -3;
    const int signalUpdate   = -2;
    const int signalFinalize = -1;

    Queue<Command> commandList_   = new Queue<Command>();
    /// <summary>
    /// The command being carried out. Nothing else is dequeued until the completion callback moves
    /// the machine back to stateNone, so this cannot be replaced while a switch or stop is in
    /// flight and the callbacks can still read it.
    /// </summary>
    Command       nowCommand_    = null;

    /// <summary>
    /// The track to fade back to when a switched track is stopped. playBGM and the first switch of
    /// a run set it, and LastMusicId exposes it.
    /// </summary>
    string        lastMusicId_   = string.Empty;
    MyFSM         state_         = null;

    bool          isEnableChangeFadeMusic_ = false;
    /// <summary>
    /// True from the first switch until a fade-back succeeds or stopBGM runs. While it is set,
    /// playBGM only records its track instead of playing it.
    /// </summary>
    bool          isChanged_               = false;
    bool          isStoped_                = false; 


	public static BattleSoundPlayer Instance { get; private set; }
 
    //
    // インスタンスを登録して初期化する
    //
    public void Awake() {
        Instance = this;

        setup();

        state_ = new MyFSM();
        state_.transition(stateNone);
    }

    //
    // BattleSoundPlayerオブジェクト破壊時にインスタンスを NULL に戻す関数
    //
    public void OnDestroy() {
        Instance = null;
    }

    /// <summary>
    /// Advances the state machine every frame. Of the state functions, only stateNone acts on the
    /// update signal, so queued commands are picked up here.
    /// </summary>
    public void Update() {
        state_.update();
    }

    //
    // 初期化
    //
    public void setup( bool isFade = false ) {
        // Clearing isChanged_ while a switched track plays means later changeStopBgm calls enqueue
        // nothing.
        isEnableChangeFadeMusic_ = isFade;

        isChanged_               = false;
        isStoped_                = false;
        lastMusicId_             = string.Empty;
    }

    //
    // 指定した BGM リストを読み込む
    //
    public IEnumerator loadBGM( List<string> bgmList ) {

        // Loading is an observable. On devices whose memory tier is Middle or below, SelectMany
        // chains RegularGarbageCollector.unloadResources after each value the load emits, and the
        // coroutine yields until the combined sequence finishes.
        var ret = Sound.Player.loadBGM( bgmList );
        if( AppInfo.SystemMemorySizeType <= AppInfo.MemorySizeType.Middle ){
            ret = ret.SelectMany( _ => RegularGarbageCollector.unloadResources() );
        }

        yield return ret.StartAsCoroutine();
    }

    //
    // 指定したMusicIdの Bgm を再生
    //
    public void playBGM( string musicId, bool isFade, System.Action<bool> callback = null ) {
        //再生中のBGMと同じならリクエストを戻る
        var beforeId = Sound.Player.getPlayingMusicId();
        if( beforeId == musicId) {
            if( callback != null) {
                callback( false );
            }
            return;
        }

        // While a switched track plays, the request only changes the fade-back target. Example: A
        // plays, a switch brings in B, then playBGM(C) stores C, so a later stop fades from B to C
        // rather than back to A.
        if( isChanged_ ) {
            //BGM 切り替え中の場合
            lastMusicId_ = musicId;    

            if( callback != null) {
                callback( false );
            }
            return;
        }
        else {
            //通常再生
            lastMusicId_ = beforeId;
            if( isFade ) {
                // Direct playback passes false as the last argument of changeBGMFade and playBGM,
                // while the switch paths pass true.
                Sound.Player.changeBGMFade( musicId, 1.0f, 1.0f, callback, false );
            }
            else {
                Sound.Player.playBGM( musicId, callback, false );
            }
        }
    }

    //
    // 指定したMusicIdの Bgm を再生
    //
    public void playBGM(string musicId, System.Action<bool> callback = null) {
        playBGM(musicId, isEnableChangeFadeMusic_, callback);
    }

    //
    // BGMの 再生を停止
    //
    public void stopBGM( float sec )
    {
        // Stops playback instead of fading back to lastMusicId_. The switch flag, the queue and
        // the state machine are all reset, so queued commands are dropped without their callbacks.
        Sound.Player.stopBGM( sec );

        isChanged_ = false;

        commandList_.Clear();
        state_.transition(stateNone);
    }

    //
    // 指定したMusicIdの Bgm を 指定した秒数再生
    //
    private IEnumerator changePlayBGMFixTimeRoutine( string musicId, System.Action<bool> callback, float sec)
    {

        if( isEnableChangeFadeMusic_ ) {
            Sound.Player.changeBGMFade( musicId, 1.0f, 1.0f, callback, true );
        }
        else {
            Sound.Player.playBGM( musicId, callback, true );
        }

        while( Sound.Player.getPlayingBGMTime() < sec) {
            yield return null;
        }

        changeStopBgm();
    }

    //
    // 指定したMusicIdの Bgm を 指定した秒数再生
    //
    public void changePlayBGMFixTime(string musicId, System.Action<bool> callback = null, float sec = 30.0f)
    {
        // changePlayFix is handled like changePlay by stateNone; once the switch succeeds,
        // stateChangeBgm queues a fade-back after sec.
        var command = new BattleSoundPlayer.Command() {
            comm     = BattleSoundPlayer.CommandType.changePlayFix,
            musicId  = musicId,
            callback = callback,
            sec      = sec,
        };

        commandList_.Enqueue( command );
    }

    //
    // 指定したMusicIdの Bgm へ切り替え再生
    //
    public void changePlayBGM( string musicId, System.Action<bool> callback = null )
    {
        var command = new BattleSoundPlayer.Command() {
            comm     = BattleSoundPlayer.CommandType.changePlay,
            musicId  = musicId,
            callback = callback,
			sec	     = -1f,
        };

        commandList_.Enqueue( command );
    }

    //
    // 切り替え再生終了後 Bgm の再生を止める
    //
    public void changeStopBgm( float stopSec = 1.0f )
    {
        // The check reads isChanged_ at enqueue time. A stop requested before a queued switch has
        // started is therefore dropped, and stateChangeStop checks again when the command runs.
        if( !isChanged_ ){
            //切り替え再生リクエストがないのでリターン
            return;
        }

        var command = new BattleSoundPlayer.Command() {
            comm     = BattleSoundPlayer.CommandType.changeStop,
            musicId  = string.Empty,
            callback = null,
            sec      = stopSec,
        };

        commandList_.Enqueue( command );
    }

    //
    // MusicIdを指定してBGM を再生
    //
    private void changePlayBGMFixTimeMain( string musicId, System.Action<bool> callback = null, float sec = 30.0f )
    {
        var beforeId = Sound.Player.getPlayingMusicId();
        if( !isChanged_ ) {
            lastMusicId_= beforeId;
        }
        isChanged_ = true;

        if( isEnableChangeFadeMusic_ ) {
            Sound.Player.changeBGMFade( musicId, 1.0f, 1.0f, callback, true );
        }
        else {
            Sound.Player.playBGM( musicId, callback, true );
        }
    }

    //
    // MusicIdを指定して
    // BGM を再生
    //
    private void changePlayBGMMain( string musicId, System.Action<bool> callback = null  )
    {
        var beforeId = Sound.Player.getPlayingMusicId();
        // Only the first switch of a run records the return target, so stacked switches still
        // return to the original track. Example: A plays, the switch to B stores A, the switch to
        // C keeps A, and the stop fades C back to A.
        if( !isChanged_ ) {
            lastMusicId_= beforeId;
        }
        isChanged_ = true;

        if( isEnableChangeFadeMusic_ ) {
            Sound.Player.changeBGMFade( musicId, 1.0f, 1.0f, callback, true );
        }
        else {
            Sound.Player.playBGM( musicId, callback, true );
        }
    }

    //
    // 切り替え再生を停止し元の BGM に戻す
    //
    private void changeStopBGMMain( System.Action<bool> callback = null, float stopSec = 1.0f )
    {
        if( !isChanged_ ) {
            //切り替え再生リクエストがないのでリターン
            if( callback != null ) {
                callback( false );
            }
            return;
        }

        //多重コールになった場合
        if( isStoped_ ){
            //停止処理中なのでリターン
            return;
        }

        isStoped_ = true;
        Sound.Player.changeBGMFade( lastMusicId_, stopSec, 1.0f,
                (bool status )=>
                {
                    // Only a successful fade-back ends the switch. After a failure isChanged_
                    // stays true, so a later stop can try again.
                    if( status ) {
                        //成功のみ
                        isChanged_ = false;
                    }

                    isStoped_ = false;
                    if( callback != null ) {
                        //コールバック呼び出し
                        callback( status );
                    }
                }, false
        );

        return;
    }

    private IEnumerator changeStopAfterRoutine( float sec )
    {
        // Polls once per frame until the playing time of the current BGM reaches sec. For example,
        // with sec 30 the stop is requested on the first frame the time reads 30 or more.
        while( Sound.Player.getPlayingBGMTime() < sec ) {
            yield return null;
        }

        changeStopBgm();
    }

    public string LastMusicId {
        get {
            return lastMusicId_;
        }
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    // FSM 本体
    //-------------------------------------------------------
    //-------------------------------------------------------
    // 何もしない
    int stateNone(int signal) {
        switch(signal) {
        case signalInit:
        {
            break;
        }
        case signalUpdate:
        {
            if( commandList_.Count != 0 ) {
                nowCommand_ = commandList_.Dequeue();

                // Null commands and commands of other types are consumed here with no effect, and
                // the machine stays idle.
                if( nowCommand_ != null ){
                    switch( nowCommand_.comm ) {
                    case CommandType.changePlayFix:
                    case CommandType.changePlay:
                    {
                        state_.transition(stateChangeBgm);
                        break;
                    }
                    case CommandType.changeStop:
                    {
                        state_.transition(stateChangeStop);
                        break;
                    }
                    }
                }

                break;
            }

            break;
        }
        case signalFinalize:
        {
            break;
        }
        }

        return 0;
    }

    //
    // BGM 切り替え再生
    int stateChangeBgm(int signal) {
        switch(signal) {
        case signalInit:
        {
            changePlayBGMMain( nowCommand_.musicId,
                        (bool status)=>
                        {
                            // The automatic fade-back is scheduled only for a successful
                            // changePlayFix. The caller's callback runs next, and the return to
                            // stateNone comes last, so nowCommand_ stays the current command
                            // throughout.
                            if( status && nowCommand_.comm == CommandType.changePlayFix ) {
                                StartCoroutine( changeStopAfterRoutine( nowCommand_.sec ) );
                            }
                            if( nowCommand_.callback != null ) {
                                //コールバック呼び出し
                                nowCommand_.callback( status );
                            }
                            state_.transition(stateNone);
                        } );
            break;
        }
        case signalUpdate:
        {
            break;
        }
        case signalFinalize:
        {
            break;
        }
        }

        return 0;
    }

    //
    // BGM 切り替え停止
    int stateChangeStop(int signal) {
        switch(signal) {
        case signalInit:
        {
            // If changeStopBGMMain returns early because a stop is already
            // running, this callback is never called and the state machine stays here until
            // stopBGM forces it idle.
            changeStopBGMMain( 
                        (bool status)=>
                        {
                            if( nowCommand_.callback != null ) {
                                //コールバック呼び出し
                                nowCommand_.callback( status );
                            }
                            state_.transition(stateNone);
                        }, 
                        nowCommand_.sec
            );

            break;
        }
        case signalUpdate:
        {
            break;
        }
        case signalFinalize:
        {
            break;
        }
        }

        return 0;
    }
}
