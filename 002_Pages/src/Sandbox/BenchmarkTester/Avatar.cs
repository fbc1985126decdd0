/*
 * Loads one user character as an avatar model together with its voice data, builds the model once
 * both are ready, then exposes motion, lip sync and visibility control. Loading is a UniRx
 * pipeline subscribed in the constructor. A disposable holder owns the Body until loading
 * finishes, so disposing midway also releases a half-loaded model; ownership passes to body_ only
 * at build. Dispose tears down lip sync, the loading subscription, the body and every loaded voice
 * asset. The finalizer calls Dispose if it was never called.
 */
using UnityEngine;







namespace Sandbox.BenchmarkTester
{
	using UnityObject = UnityEngine.Object;

    namespace Movie
    {
        using System;
using Container;
using Linerplate;
using Diagnostics;
using Common;
using Common.Avatar;

/// エバタワーで表示するアバターオブジェクトです。
public sealed class Avatar : IDisposable
{
    /// 本体
    Body body_;

    bool isDisposed_;

    /// ローディングハンドル
    IDisposable ldHndl_;

    /// リップシンクハンドル
    UniRx.SerialDisposable lipSync_ = new UniRx.SerialDisposable();

    /// コンストラクタ
    public Avatar(UserData.Chara chara, Action onComplete, string[] motList)
    {
        // Subscribed immediately, so loading starts in the constructor; the inner observable never
        // completes, so ldHndl_ stays live until Dispose.
        ldHndl_ = 
        UniRx.Observable.Create<UniRx.Unit>(obs=>{
            // ロード処理

            // 本体読込開始
            var bodyHdl = new UniRx.MultipleAssignmentDisposable();
            // Zip waits for both the model and the voice load. bodyHdl owns the body until body_
            // takes it, so disposing the composite after success leaves the body alive.
            return new UniRx.CompositeDisposable(
                createModelCore(chara, motList)
                .Do(r=>bodyHdl.Disposable = r)
                .Zip(
                    // ボイス読み込み
                    VoicePl.loadVoiceAsset(chara.ExActressId, Sound.AliceVoicePlayer.AssetType.Strengthen),
                    (avt, _)=>avt
                     )
                .Subscribe(r=>{
                    // 本体取得
                    body_ = r;
                    body_.build();
                    // Runs after body_ is set, so only this actress's Strengthen cue sheet
                    // survives.
                    cleanupVoice();

                    bodyHdl.Disposable = null;
                    obs.OnNext(UniRx.Unit.Default);
                }),
                bodyHdl
            );
        })
        .Subscribe(_=>
        {
            if (onComplete!=null) {
                onComplete();
            }
        }) // ロード完了
        ;
    }

    /// ロード済みであるかを返す
    public bool IsLoaded {
        get { return body_!=null; }
    }

    /// トランスフォーム
    public UnityEngine.Transform Transform {
        // Valid only once IsLoaded is true; before that body_ is null.
        get { return body_.builder.AvatarProvider.transform; }
    }

    #region アクセス
    /// モーションスタート
    public void setMotion(string motion, float fadeLen, float beginT=0.0f, float speed = 1f) {
        body_.playMot(motion, fadeLen, beginT, speed);
    }

    public void playLipSync(string msg)
    {
        // Every step is null-checked, so a call before loading finishes or after Dispose only
        // stops any current lip sync.
        var go = body_==null?null:body_.builder==null?null:((UnityEngine.Component)body_.builder.AvatarProvider)?.gameObject;
        lipSync_.Disposable = null;
        if (go != null){
            // AddTo also ends the playback if the avatar's GameObject is destroyed; assigning
            // lipSync_ again disposes the previous playback.
            lipSync_.Disposable = body_.builder.AvatarProvider.playLipSync(msg).Subscribe().AddTo(go);
        }
    }

    /// 表示非表示設定
    public void setVisible(bool vis)
    {
        body_.setVisible(vis);
    }
    #endregion アクセス



    /// 解放
    public void Dispose()
    {
        // A second call only warns and returns, so Dispose runs its teardown once.
        if (isDisposed_) {
            Error.warn("");
            return;
        }
        isDisposed_ = true;

        lipSync_.Disposable = null;
        if (ldHndl_ != null){
            // Disposing this while a load is in flight also disposes the unbuilt body held by the
            // pipeline.
            ldHndl_.Dispose();
        }
        ldHndl_ = null;

        if (body_ != null){
            body_.Dispose();
        }
        body_ = null;

        VoicePl.removeVoiceAssetAll();
    }

    /// 更新
    public void update()
    {
    }


    /// 声の管理
    Sound.AliceVoicePlayer VoicePl
    {
        get{return Sound.AliceVoicePlayer.Instance;}
    }


    // 本体の基礎ロード
    UniRx.IObservable<Body> createModelCore(UserData.Chara chara, string[] motList)
    {
        // Each subscription creates a fresh Body and holds it in bodyDisp, so unsubscribing before
        // the load finishes disposes it.
        return UniRx.Observable.Create<Body>(obs=>{
            // 管理用オブジェクト
            var ret = new Body(chara.ExActressId);
            // 途中でキャンセルされた場合の為に預かっておく
            var bodyDisp = new UniRx.MultipleAssignmentDisposable();
            bodyDisp.Disposable = ret;

            // Zipping with a 0.5 second timer delays the result until the load has finished and at
            // least half a second has passed since subscription.
            return new UniRx.CompositeDisposable(
                ret.builder
                .loadOnly(chara, AvatarSetting.create(AliceAvatar.ModelMode.NoAlpha_Home), motList, true)
                .Select(a=>{ret.builderContainer=a; return a;})
                .Zip(UniRx.Observable.Timer(TimeSpan.FromSeconds(0.5)),
                    (a, _)=>a
                    )
                .Subscribe(_=>{ // 読込完了
                    bodyDisp.Disposable = null; // キャンセルされるわけではない。
                    obs.OnNext(ret); // モデル
                    obs.OnCompleted();
                }),
            bodyDisp);
        });
    }

    // 声の管理を解放しておく
    void cleanupVoice()
    {
        if(body_==null) {
            VoicePl.removeVoiceAssetAll();
            return;
        }
        // Keeps the Strengthen cue sheet for this actress and removes every other loaded one.
        var cur = VoicePl.getCueSheet(body_.actressId, Sound.AliceVoicePlayer.AssetType.Strengthen);
        foreach(var l in VoicePl.getLoadedList()) {
            if(cur == l) {
                continue;
            }
            VoicePl.removeVoiceAssetCueSheet(l);
        }
    }



    /// デストラクタ
    ~Avatar()
    {
        if (!isDisposed_) {
            Error.warn("not Disposed");
            Dispose();
        }
    }



    /// ユーザが生成するALVH本体
    class Body : IDisposable
    {
        public readonly UInt32                      actressId;

        /// ビルダー。<br />
        /// ビルド直後にnullにしましょう。
        public Common.Avatar.AvatarBuilder                    builder;
        /// ビルド後保持する必要がないように、ビルダーコンテナもビルド直後にnullにします。
        public AvatarBuilder.AvatarBuildContainer  builderContainer;

        /// 生成
        public Body(UInt32 actressId)
        {
            this.actressId = actressId;
            builder = new AvatarBuilder();
        }

        #region アクセス

        /// 表示・非表示を設定
        public void setVisible(bool vis)
        {
            builder.setVisible(vis, true, true);
        }


        /// ビルド
        public void build()
        {
            // With no container, it warns and returns; clearing the container after building makes
            // a second build call a no-op.
            if (builderContainer == null) {
                Error.warn("");
                return;
            }

            // ビルドする
            builderContainer.build();
            builderContainer = null;


            var aap = builder.AvatarProvider;
            // The model is parked at (1000,1000,1000) and hidden at the end of build;
            // AvatarHandler.attach later moves it to the handler's local origin.
            aap.transform.localPosition = new UnityEngine.Vector3(1000,1000,1000);
            aap.transform.localRotation = UnityEngine.Quaternion.identity;
            aap.setOutLineWidth(1.2f);
            aap.setLineColor(new UnityEngine.Color(54.0f/255.0f, 36.0f/255.0f, 28.0f/255.0f, 255.0f/255.0f));
            aap.setAvatarAlpha(1.0f);

            builder.setVisible(false, true, true);
        }

        /// モーション再生開始
        public void playMot(string name, float fadeLength, float beginT, float speed)
        {
            builder.AvatarProvider.Avatar.Anim.speed = speed;
            // Fades of 0.001 or less play at once: a fade of 0 uses playAnimation, then
            // updateAnimation and resetSplingManagerImmediate run immediately. Speed is set first
            // in both cases.
            if (0.001f < fadeLength){
                builder.AvatarProvider.playAnimationCrossFade(name, fadeLength, null, beginT);
            }else{
                builder.AvatarProvider.playAnimation(name, null, beginT);
                builder.AvatarProvider.updateAnimation();
                builder.AvatarProvider.resetSplingManagerImmediate();
            }
        }

        #endregion アクセス


        /// 解放
        public void Dispose()
        {
            // Only the builder is disposed; the container reference is just dropped.
            if (builder != null) {
                builder.Dispose();
                builder = null;
            }
            builderContainer = null;
        }
    }
}
    }
}
