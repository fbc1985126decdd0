/*
 * Registers the scenario commands that ScenarioPlayer exposes on the FunctionBinder passed by
 * reference. The user-variable, data-transfer and CRC sub-binders add their commands first, then
 * each command string here is mapped to a member method through a FunctionBinder proxy delegate.
 * Commands wrapped in Proxy00 go through bind, those whose proxy type ends in E go through
 * bindSAE, and the rest go through bindSA. Several names, such as msgAddAvatarAnim, playCameraZoom
 * or createImageAsync, are bound more than once with different proxy types, each pointing at an
 * overload of the same method. Because bind is protected virtual, a subclass can override it.
 */
namespace Scenario {
    /// <summary>
    /// Scenario解析クラス
    /// </summary>
    public partial class ScenarioPlayer : ScenarioPlayerBase {
        //==================================================
        // 命令のバインド
        //==================================================
        /// <summary>
        /// コマンドのバインド
        /// </summary>
        protected virtual void bind(ref FunctionUtil.FunctionBinder binder) {
            //==================================================
            // ユーザー変数
            //==================================================
            //変数操作
            udBinder_.bind(ref binder);

            //==================================================
            // データ通信
            //==================================================
            //サーバ通信
            dtBinder_.bind(ref binder);

            //CRC値関連
            crcBinder_.bind(ref binder);

            //==================================================
            // その他
            //==================================================

            //ローディングエフェクト表示の設定
            binder.bindSA("setLoadEffectEnabled", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setLoadEffectEnabled));

            //チップスの表示か否か
            binder.bindSAE("setTipsEnabled", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.setTipsEnabled));

            //開始ラベル名の取得
            binder.bindSA("getStartLabel", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getStartLabel));

            //==================================================
            // テキスト制御
            //==================================================
            //メッセージのクリア処理条件
            binder.bindSA("msgSetMessageAssign", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetMessageAssign));

            //メッセージのクリア処理条件(追加)
            binder.bindSA("msgAddMessageAssign", new FunctionUtil.FunctionBinder.Proxy02.FType(this.msgAddMessageAssign));

            //文字送り速度の設定
            binder.bindSA("msgSetMessageSpeed", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetMessageSpeed));

            //Strayモードの設定
            binder.bindSA("msgSetStray", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetStray));

            //文字サイズの設定
            binder.bindSA("msgSetFontSize", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetFontSize));

            //文字送りオートの設定
            binder.bindSA("msgAutoStream", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgAutoStream));

            //文字送り完了アイコンの表示設定
            binder.bindSA("msgSetNextIconEnabled", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetNextIconEnabled));

            //入力処理中アイコン・クリック可能アイコンの設定
            binder.bindSA("msgSetClickActive", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetClickActive));

            //メッセージ文字列の追加
            binder.bindSA("msgAddVariable", new FunctionUtil.FunctionBinder.Proxy02.FType(this.msgAddVariable));

            //メッセージ文字列をリセット
            binder.bind("msgResetVariable", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetVariable));

            //ボイス参照キーの追加
            binder.bindSA("msgSetVoice", new FunctionUtil.FunctionBinder.Proxy02.FType(this.msgSetVoice));

            //ボイス全文再生の設定
            binder.bindSA("msgFullVoice", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgFullVoice));

            //ボイス参照キーのリセット
            binder.bind("msgResetVoice", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetVoice));

            //リップシンク動作の設定
            binder.bindSA("msgSetLipSync", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetLipSync));

            //リップシンク動作のリセット
            binder.bind("msgResetLipSync", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetLipSync));

            //リップ速度の設定
            binder.bindSA("msgSetLipSpeed", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetLipSpeed));

            //アバターアニメーションの追加(チャンネル指定、ループ回数指定、スケール指定)
            binder.bindSA("msgAddAvatarAnim", new FunctionUtil.FunctionBinder.Proxy03.FType(this.msgAddAvatarAnim));

            //アバターアニメーションの追加(チャンネル指定、ループ回数指定)
            binder.bindSA("msgAddAvatarAnim", new FunctionUtil.FunctionBinder.Proxy04.FType(this.msgAddAvatarAnim));

            //アバターアニメーションの追加(チャンネル指定、ブレンド指定、ループ回数指定、スケール指定)
            binder.bindSA("msgAddAvatarAnimCrossFade", new FunctionUtil.FunctionBinder.Proxy04.FType(this.msgAddAvatarAnimCrossFade));

            //アバターアニメーションの追加(チャンネル指定、ブレンド指定、ループ回数指定)
            binder.bindSA("msgAddAvatarAnimCrossFade", new FunctionUtil.FunctionBinder.Proxy05.FType(this.msgAddAvatarAnimCrossFade));

            //アバターアニメーションのリセット
            binder.bind("msgResetAvatarAnim", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetAvatarAnim));

            //アバターエモーションの追加
            binder.bindSA("msgAddAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy03.FType(this.msgAddAvatarEmotion));

            //アバターエモーションのリセット
            binder.bind("msgResetAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetAvatarEmotion));

            //アバターチーク影の追加
            binder.bindSA("msgAddAvatarCheek", new FunctionUtil.FunctionBinder.Proxy03.FType(this.msgAddAvatarCheek));

            //アバター表情の追加(指定なし)
            binder.bindSA("msgAddAvatarFace", new FunctionUtil.FunctionBinder.Proxy03.FType(this.msgAddAvatarFace));

            //アバター表情の追加(表情ループ回数指定、口ループ回数)
            binder.bindSA("msgAddAvatarFace", new FunctionUtil.FunctionBinder.Proxy04.FType(this.msgAddAvatarFace));

            //アバター表情の追加(クロスフェード指定、表情ループ回数指定、口ループ回数)
            binder.bindSA("msgAddAvatarFaceCrossFade", new FunctionUtil.FunctionBinder.Proxy04.FType(this.msgAddAvatarFaceCrossFade));

            //アバター表情の追加(クロスフェード指定、表情ループ回数指定、口ループ回数、目ループ回数)
            binder.bindSA("msgAddAvatarFaceCrossFade", new FunctionUtil.FunctionBinder.Proxy05.FType(this.msgAddAvatarFaceCrossFade));

            //吹き出しスタイルの設定
            binder.bindSA("msgSetBalloonStyle", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetBalloonStyle));

            //語り手のスタイルの変更
            binder.bindSA("msgSetStoryteller", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetStoryteller));

            //語り手の見える設定の変更
            binder.bindSA("msgSetVisibleStoryteller", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetVisibleStoryteller));

            //吹き出し尻尾の有無設定
            binder.bindSA("msgSetBalloonTail", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetBalloonTail));

            //メッセージウィンドウの見えの設定
            binder.bindSA("msgSetVisibleMessage", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetVisibleMessage));

            //アイコンノイズ設定
            binder.bindSA("msgSetIconNoize", new FunctionUtil.FunctionBinder.Proxy02.FType(this.msgSetIconNoize));

            //ウィンドウ位置の自動調整設定
            binder.bindSA("msgSetAutoPosition", new FunctionUtil.FunctionBinder.Proxy06.FType(this.msgSetAutoPosition));

            //ログ記録設定
            binder.bindSA("msgSetRecordLog", new FunctionUtil.FunctionBinder.Proxy01.FType(this.msgSetRecordLog));

            //メッセージ制御のリセット
            binder.bind("msgResetSetting", new FunctionUtil.FunctionBinder.Proxy00.FType(this.msgResetSetting));

            //==================================================
            // 選択肢
            //==================================================
            //選択肢にタイトルの設定
            binder.bindSA("setSelectTitle", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setSelectTitle));

            //選択肢にコマンドの登録
            binder.bindSA("addSelectCommand", new FunctionUtil.FunctionBinder.Proxy01.FType(this.addSelectCommand));

            //選択肢の表示
            binder.bindSAE("showSelectCommand", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.showSelectCommand));

            //==================================================
            // 画面生成イベント
            //==================================================
            //ステージを作成
            binder.bindSAE("createStage", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.createStage));

            //レイアウター作成
            binder.bindSAE("createLayouter", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.createLayouter));

            //メッセージウィンドウの登録
            binder.bindSA("addMessageWindow", new FunctionUtil.FunctionBinder.Proxy01.FType(this.addMessageWindow));

            //メッセージウィンドウの登録
            binder.bindSA("addMessageWindow", new FunctionUtil.FunctionBinder.Proxy02.FType(this.addMessageWindow));

            //登録済みメッセージウィンドウの全てを閉じる
            binder.bind("closeMessageWindow", new FunctionUtil.FunctionBinder.Proxy00.FType(this.closeMessageWindow));

            //指定したメッセージウィンドウを閉じる
            binder.bindSA("closeTargetMessageWindow", new FunctionUtil.FunctionBinder.Proxy01.FType(this.closeTargetMessageWindow));

            //EFFビューワー用に立ち絵を残してウィンドウだけ閉じる
            binder.bind("closeStayMessageWindow", new FunctionUtil.FunctionBinder.Proxy00.FType(this.closeStayMessageWindow));

            //何もしないで待機する(指定した秒数で終了)
            binder.bindSAE("waitSecOrTap", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.waitSecOrTap));

            //タップするまで待機する
            binder.bindSAE("waitTap", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.waitTap));

            //タップによるスキップの有効無効状態の設定
            binder.bindSA("setTapSkipEnabled", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setTapSkipEnabled));

            //ログ表示モードの取得
            binder.bindSA("getLogEnabled", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getLogEnabled));

            //ログ表示モードの設定
            binder.bindSA("setLogEnabled", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setLogEnabled));

            //スキップ状態を強制的に解除する
            binder.bind("skipExit", new FunctionUtil.FunctionBinder.Proxy00.FType(this.skipExit));

            //Footer上のボタン表示非表示を設定
            binder.bindSA("setLayoutFooterVisible", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setLayoutFooterVisible));

            //Footer上のボタン表示状態を設定
            binder.bindSA("setLayoutFooterState", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setLayoutFooterState));

            //Footer上のボタン表示状態を取得
            binder.bindSA("getLayoutFooterState", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getLayoutFooterState));

            //Footer上のボタン状態(機能制限)を設定
            binder.bindSA("setLayoutFooterEnabled", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setLayoutFooterEnabled));

            //Footer上のボタンのアクティブ状態を設定
            binder.bindSA("setLayoutFooterActive", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setLayoutFooterActive));

            //==================================================
            // サブルーチン
            //==================================================
            //背景・立ち絵フェードの設定
            binder.bindSA("sFadeSetting", new FunctionUtil.FunctionBinder.Proxy02.FType(this.sFadeSetting));

            //背景・立ち絵フェードの実行
            binder.bindSAE("sFadeWithLevel", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.sFadeWithLevel));

            //背景・立ち絵フェードの実行（完了待ち無し）
            binder.bindSA("sFadeWithLevelAsync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.sFadeWithLevelAsync));

            //背景・立ち絵フェードの実行(背景白)
            binder.bindSAE("sFadeIn", new FunctionUtil.FunctionBinder.Proxy12E.FType(this.sFadeIn));

            //背景・立ち絵フェードの実行(背景白)(完了待ち無し)
            binder.bindSA("sFadeInAsync", new FunctionUtil.FunctionBinder.Proxy02.FType(this.sFadeInAsync));

            //背景・立ち絵フェードの実行(背景黒)
            binder.bindSAE("sFadeOut", new FunctionUtil.FunctionBinder.Proxy12E.FType(this.sFadeOut));

            //背景・立ち絵フェードの実行(背景黒)(完了待ち無し)
            binder.bindSA("sFadeOutAsync", new FunctionUtil.FunctionBinder.Proxy02.FType(this.sFadeOutAsync));

            //規定処理の呼び出し
            binder.bindSA("sFadePlay", new FunctionUtil.FunctionBinder.Proxy010.FType(this.sFadePlay));

            //規定処理の終了
            binder.bindSA("sFadeStop", new FunctionUtil.FunctionBinder.Proxy01.FType(this.sFadeStop));

            //==================================================
            // アバター系
            //==================================================
            //アバターＡＬ上にステートを設定する
            binder.bindSA("addAvatarAnimState", new FunctionUtil.FunctionBinder.Proxy02.FType(this.addAvatarAnimState));

            //アバターＭＥ上にアタッチメントを設定する
            binder.bindSA("addAvatarAttachment", new FunctionUtil.FunctionBinder.Proxy02.FType(this.addAvatarAttachment));

            //アバターに装備を設定する
            binder.bindSA("setAvatarEquipment", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setAvatarEquipment));

            //アバターＡＬ上にステートを設定する(ロード)
            binder.bindSA("addAnimStateLoading", new FunctionUtil.FunctionBinder.Proxy01.FType(this.addAnimStateLoading));

            //アバター立ち絵の読み込みを変更する
            binder.bindSA("setAvatarModelMode", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setAvatarModelMode));

            //アバターを作成
            binder.bindSAE("createAvatar", new FunctionUtil.FunctionBinder.Proxy14E.FType(this.createAvatar));

            //アバターを作成(非同期)
            binder.bindSA("createAvatarAsync", new FunctionUtil.FunctionBinder.Proxy04.FType(this.createAvatarAsync));

            //アバターを破棄
            binder.bindSA("destroyAvatar", new FunctionUtil.FunctionBinder.Proxy01.FType(this.destroyAvatar));

            //アバターAmbientColor設定
            binder.bindSA("setAvatarAmbientColor", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarAmbientColor));

            //アバターのに紐の物理演算を初期化する
            binder.bindSA("setupAvatarNobi", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setupAvatarNobi));

            //アバターのに紐の物理演算のパワーを設定する
            binder.bindSA("setAvatarNobiPower", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarNobiPower));

            //アバターステルスフェード開始
            binder.bindSA("beginAvatarStealthFade", new FunctionUtil.FunctionBinder.Proxy03.FType(this.beginAvatarStealthFade));

            //アバターステルスフェード停止
            binder.bindSA("stopAvatarStealthFade", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopAvatarStealthFade));


            //アバターにアニメを設定して再生する
            binder.bindSA("playAnimAvatar", new FunctionUtil.FunctionBinder.Proxy02.FType(this.playAvatarAnim));

            //アバターにアニメを設定して再生する
            binder.bindSA("playAnimAvatar", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playAvatarAnim));

            //アバターにアニメを設定して再生する
            binder.bindSA("playAnimAvatarCrossFade", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playAvatarAnimCrossFade));

            //アバターにアニメを設定して再生する
            binder.bindSA("playAnimAvatarCrossFade", new FunctionUtil.FunctionBinder.Proxy04.FType(this.playAvatarAnimCrossFade));

            //アバターAnimator上でモーションが動作中かどうかを返す
            binder.bindSA("isInMotionAvatarAnim", new FunctionUtil.FunctionBinder.Proxy11.FType(this.isInMotionAvatarAnim));

            //アバターにエモーションを設定して再生
            binder.bindSA("requestAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy01.FType(this.requestAvatarEmotion));

            //アバターにエモーションを読み込む
            binder.bindSAE("loadAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.loadAvatarEmotion));

            //アバターに非同期ロードを行う
            binder.bind("loadAvatarEmotionAsync", new FunctionUtil.FunctionBinder.Proxy00.FType(this.loadAvatarEmotionAsync));

            //アバターにエモーションを再生する
            binder.bindSA("playAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy02.FType(this.playAvatarEmotion));

            //アバターにエモーションを再生する
            binder.bindSA("playAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playAvatarEmotion));

            //アバターにエモーションを停止する
            binder.bindSA("stopAvatarEmotion", new FunctionUtil.FunctionBinder.Proxy02.FType(this.stopAvatarEmotion));

            //アバターのリップシンクを再生
            binder.bindSA("playAvatarLipSync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playAvatarLipSync));

            //アバター物理演算制御有効無効を切り替える(全物理処理 ※衣装の影響は受けない)
            binder.bindSA("setAvatarPhysics", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarPhysics));

            //アバター物理演算制御の一時停止を設定する
            binder.bindSA("setAvatarPhysicPause", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarPhysicPause));

            //アバターの描画有効無効を切り替える
            binder.bindSA("setAvatarActive", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarActive));

            //アバターの影有効無効を切り替える
            binder.bindSA("setAvatarShadowEnable", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarShadowEnable));

            //アバターのチーク表示を設定
            binder.bindSA("setAvatarCheek", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarCheek));

            //アバター表情の設定(表情と目口のループ回数指定)
            binder.bindSA("setAvatarFace", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarFace));

            //アバター表情の設定(表情ループ回数指定・口ループ回数指定)
            binder.bindSA("setAvatarFace", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setAvatarFace));


            //アバター表情の設定(クロスフェード処理付き)(表情ループ回数指定・口ループ回数指定・目ループ回数指定)
            binder.bindSA("setAvatarFaceCrossFade", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setAvatarFaceCrossFade));

            //アバター表情の設定(クロスフェード処理付き)(表情ループ回数指定・口ループ回数指定・目ループ回数指定)
            binder.bindSA("setAvatarFaceCrossFade", new FunctionUtil.FunctionBinder.Proxy04.FType(this.setAvatarFaceCrossFade));

            //エモーションによる表情を停止する
            binder.bindSA("stopAvatarFace", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopAvatarFace));

            //エモーションによる表情を停止する(クロスフェード秒数指定)
            binder.bindSA("stopAvatarFaceCrossFade", new FunctionUtil.FunctionBinder.Proxy02.FType(this.stopAvatarFaceCrossFade));



            //アバター共通属性を切り替える
            binder.bindSA("setAvatarAttribute", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setAvatarAttribute));

            //アバターWinK機能を切り替える
            binder.bindSA("setAvatarEnableWink", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarEnableWink));

            //アバターアニメの再生スピードを設定する
            binder.bindSA("setAvatarAnimSpeed", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarAnimSpeed));

            //==================================================
            // 画像/モデル/オブジェ/エフェクシブ
            //==================================================
            //キャラアイコン作成
            binder.bindSAE("createCharaIcon", new FunctionUtil.FunctionBinder.Proxy15E.FType(this.createCharaIcon));

            //キャラアイコン作成
            binder.bindSA("createCharaIconAsync", new FunctionUtil.FunctionBinder.Proxy05.FType(this.createCharaIconAsync));

            //単体画像を作成
            binder.bindSAE("createImage", new FunctionUtil.FunctionBinder.Proxy15E.FType(this.createImage));

            //単体画像を作成
            binder.bindSA("createImageAsync", new FunctionUtil.FunctionBinder.Proxy04.FType(this.createImageAsync));

            //単体画像を作成
            binder.bindSA("createImageAsync", new FunctionUtil.FunctionBinder.Proxy05.FType(this.createImageAsync));

            //単体画像を作成
            binder.bindSA("createImageAsync", new FunctionUtil.FunctionBinder.Proxy06.FType(this.createImageAsync));

            //メッセージウィンドウを作成
            binder.bindSA("createMessageWindowAsync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.createMessageWindowAsync));

            //モデル・オブジェを作成
            binder.bindSAE("createObject", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.createObject));

            //モデル・オブジェを作成
            binder.bindSA("createObjectAsync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.createObjectAsync));

            //モデル・オブジェを作成
            binder.bindSAE("createNodeObject", new FunctionUtil.FunctionBinder.Proxy14E.FType(this.createNodeObject));

            //モデル・オブジェを作成
            binder.bindSA("createNodeObjectAsync", new FunctionUtil.FunctionBinder.Proxy04.FType(this.createNodeObjectAsync));

            //emptyノードを作成
            binder.bindSA("createNodeEmpty", new FunctionUtil.FunctionBinder.Proxy02.FType(this.createNodeEmpty));

            //モデル・オブジェを破棄
            binder.bindSA("destroyObject", new FunctionUtil.FunctionBinder.Proxy01.FType(this.destroyObject));

            //エフェクシブ作成
            binder.bindSA("createEffectiveStageAsync", new FunctionUtil.FunctionBinder.Proxy04.FType(this.createEffectiveStageAsync));

            //エフェクシブロード用アニメを追加
            binder.bindSA("addAnimEffectiveStage", new FunctionUtil.FunctionBinder.Proxy03.FType(this.addAnimEffectiveStage));

            //エフェクシブロード用アニメを解放
            binder.bindSA("clearAnimEffectiveStage", new FunctionUtil.FunctionBinder.Proxy02.FType(this.clearAnimEffectiveStage));

            //エフェクシブ(舞台)ロード
            binder.bindSA("setActorEffectiveStageAsync", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setActorEffectiveStageAsync));

            //エフェクシブ(2人舞台)ロード
            binder.bindSA("setDuoActorEffectiveStageAsync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setDuoActorEffectiveStageAsync));

            //エフェクシブ舞台の再生
            binder.bindSAE("playEffectiveStage", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.playEffectiveStage));

            //エフェクシブ(特殊舞台)ロード
            binder.bindSA("createEffectiveTitleAsync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.createEffectiveTitleAsync));

            //エフェクシブ特殊舞台の再生
            binder.bindSA("playEffectiveTitle", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playEffectiveTitle));

            //ダイナミックアクセサリ作成
            binder.bind("createDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy00.FType(this.createDynamicAccessory));

            //ダイナミックアクセサリ破棄
            binder.bind("destoryDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy00.FType(this.destoryDynamicAccessory));

            //ダイナミックアクセサリリクエスト
            binder.bindSA("requestDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy01.FType(this.requestDynamicAccessory));

            //ダイナミックアクセサリロード
            binder.bind("loadDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy00.FType(this.loadDynamicAccessory));

            //ダイナミックアクセサリアタッチ
            binder.bindSA("attachDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy03.FType(this.attachDynamicAccessory));

            //ダイナミックアクセサリ剥がし
            binder.bindSA("removeDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy01.FType(this.removeDynamicAccessory));

            //ダイナミックアクセサリアニメ型ポート
            binder.bindSA("aportDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy02.FType(this.aportDynamicAccessory));

            //ダイナミックアクセサリ非同期アニメ型ポート
            binder.bindSA("asportDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy02.FType(this.asportDynamicAccessory));

            //ダイナミックアクセサリアクション
            binder.bindSA("actionDynamicAccessory", new FunctionUtil.FunctionBinder.Proxy03.FType(this.actionDynamicAccessory));

            //==================================================
            // 文字表示システム
            //==================================================
            //非同期処理の完了を待機する
            binder.bindSAE("waitAsync", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.waitAsync));

            //親指定の非同期処理の完了を待機する
            binder.bindSAE("waitParentAsync", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.waitParentAsync));

            //文字システム(チャットモード)を作成(非同期)
            binder.bindSA("createTextSystemChatAcync", new FunctionUtil.FunctionBinder.Proxy07.FType(this.createTextSystemChatAcync));

            //文字システム(ノベルモード)を作成(非同期)
            binder.bindSA("createTextSystemNovelAcync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.createTextSystemNovelAcync));

            //文字システム表示状態を設定
            binder.bindSA("setTextSystemVisible", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setTextSystemVisible));

            //文字システムへ文字列を追加
            binder.bindSA("addTextSystemMsg", new FunctionUtil.FunctionBinder.Proxy02.FType(this.addTextSystemMsg));

            //文字システムへ文字列を追加(文字送り終了を待つ)
            binder.bindSAE("addTextSystemMsgWithWait", new FunctionUtil.FunctionBinder.Proxy12E.FType(this.addTextSystemMsgWithWait));

            //文字システムへ文字列を追加(文字送り終了を待つ)
            binder.bindSAE("addTextSystemMsgWithWait", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.addTextSystemMsgWithWait));

            //文字システムへのスタンプ追加
            binder.bindSA("addTextSystemStamp", new FunctionUtil.FunctionBinder.Proxy04.FType(this.addTextSystemStamp));

            //文字システムへスタンプ追加(終了待機あり)
            binder.bindSAE("addTextSystemStampWithWait", new FunctionUtil.FunctionBinder.Proxy14E.FType(this.addTextSystemStampWithWait));

            //文字システムへスタンプ追加(スライド数、終了待機あり)
            binder.bindSAE("addTextSystemStampWithWait", new FunctionUtil.FunctionBinder.Proxy15E.FType(this.addTextSystemStampWithWait));

            //文字システム表示中の文字列をクリア
            binder.bindSA("clearTextSystemMsg", new FunctionUtil.FunctionBinder.Proxy01.FType(this.clearTextSystemMsg));

            //文字システムが文字送り処理中か
            binder.bindSA("isPlayingTextSystemMsg", new FunctionUtil.FunctionBinder.Proxy11.FType(this.isPlayingTextSystemMsg));

            //文字システム(ノベルモード)のユーザ入力動作状態を設定
            binder.bindSA("setTextSystemInputEnabled", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setTextSystemInputEnabled));

            //文字システム(全体)のエフェクト再生
            binder.bindSA("playTextSystemBodyEffect", new FunctionUtil.FunctionBinder.Proxy02.FType(this.playTextSystemBodyEffect));

            //文字システム(要素)のエフェクト再生
            binder.bindSA("playTextSystemElemEffect", new FunctionUtil.FunctionBinder.Proxy02.FType(this.playTextSystemElemEffect));

            //文字システムの背景テクスチャを設定
            binder.bindSA("setTextSystemBGTexture", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setTextSystemBGTexture));

            //TVSHOW表示
            binder.bindSA("createTVShowAcync", new FunctionUtil.FunctionBinder.Proxy03.FType(this.createTVShowAcync));

            //TVSHOWメッセージ送り
            binder.bindSA("setTVShowMessage", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setTVShowMessage));

            //TVSHOW表示非表示
            binder.bindSA("setTVShowVisible", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setTVShowVisible));

            //==================================================
            // TransformNode
            //==================================================


            //オブジェクトが登録済みか
            binder.bindSA("isExistObject", new FunctionUtil.FunctionBinder.Proxy11.FType(this.isExistObject));

            //ノードが登録済みか
            binder.bindSA("isExistNode", new FunctionUtil.FunctionBinder.Proxy11.FType(this.isExistNode));



            //アクティブ状態を取得
            binder.bindSA("getObjectActive", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getObjectActive));

            //アクティブ状態を設定
            binder.bindSA("setObjectActive", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setObjectActive));

            //アクティブ状態を取得
            binder.bindSA("getNodeActive", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getNodeActive));

            //アクティブ状態を設定
            binder.bindSA("setNodeActive", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setNodeActive));


            //表示順位を取得
            binder.bindSA("getObjectSibling", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getObjectSibling));

            //表示順位を設定
            binder.bindSA("setObjectSibling", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setObjectSibling));

            //表示順位を取得
            binder.bindSA("getNodeSibling", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getNodeSibling));

            //表示順位を設定
            binder.bindSA("setNodeSibling", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setNodeSibling));

            //レイヤーを取得
            binder.bindSA("getNodeLayer", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getNodeLayer));

            //レイヤーを設定
            binder.bindSA("setNodeLayer", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setNodeLayer));

            //標準解像度に合わせてサイズ調整
            binder.bindSA("nodeSizeAdjust", new FunctionUtil.FunctionBinder.Proxy01.FType(this.nodeSizeAdjust));

            //モデル・オブジェを変更
            binder.bindSA("nodeChange", new FunctionUtil.FunctionBinder.Proxy02.FType(this.nodeChange));

            //モデル・オブジェを一括変更
            binder.bindSA("nodeChangeAll", new FunctionUtil.FunctionBinder.Proxy02.FType(this.nodeChangeAll));

            //ModelNode・AnimatorNode属性値を設定
            binder.bindSA("setNodeAttribute", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setNodeAttribute));

            //ModelNode・AnimatorNode属性値を設定
            binder.bindSA("setNodeAttribute", new FunctionUtil.FunctionBinder.Proxy04.FType(this.setNodeAttribute));

            //常時見る設定を設定
            binder.bindSA("setAvatarLookAt", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarLookAt));

            //目の見る先
            binder.bindSA("setAvatarLookAtTarget", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setAvatarLookAtTarget));

            //目の見る先時の体の傾斜の影響度を設定
            binder.bindSA("setAvatarLookAtWeight", new FunctionUtil.FunctionBinder.Proxy03.FType(this.setAvatarLookAtWeight));

            //==================================================
            // Camera
            //==================================================
            //ステージ・カメラを初期化
            binder.bind("setupStageCamera", new FunctionUtil.FunctionBinder.Proxy00.FType(this.setupStageCamera));

            //Cameraの前面深度を設定
            binder.bindSA("setCameraDepthFront", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setCameraDepthFront));

            //エフェクトカメラの深度を設定
            binder.bindSA("setEffectCameraDepth", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setEffectCameraDepth));

            //カメラのアクティブ状態を設定
            binder.bindSA("setCameraActive", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setCameraActive));

            //カメラのアクティブ状態を切り替える
            binder.bindSA("switchCameraActive", new FunctionUtil.FunctionBinder.Proxy01.FType(this.switchCameraActive));

            //カメラズームを再生
            binder.bindSA("playCameraZoom", new FunctionUtil.FunctionBinder.Proxy04.FType(this.playCameraZoom));

            //カメラズームを再生
            binder.bindSA("playCameraZoom", new FunctionUtil.FunctionBinder.Proxy05.FType(this.playCameraZoom));

            //アバター・ファントム
            binder.bindSA("phantomAvatar", new FunctionUtil.FunctionBinder.Proxy04.FType(this.phantomAvatar));

            //アバター・フェード
            binder.bindSA("fadeAvatar", new FunctionUtil.FunctionBinder.Proxy04.FType(this.fadeAvatar));

            //アバター・フェード
            binder.bindSAE("fadeAvatarWithWait", new FunctionUtil.FunctionBinder.Proxy14E.FType(this.fadeAvatarWithWait));

            //オブジェクト・フェード
            binder.bindSA("fadeObject", new FunctionUtil.FunctionBinder.Proxy04.FType(this.fadeObject));

            //オブジェクト・フェードのルール設定
            binder.bindSA("fadeObjectRuleSetting", new FunctionUtil.FunctionBinder.Proxy03.FType(this.fadeObjectRuleSetting));

            //発火エフェクト
            binder.bindSA("playObjectEffect", new FunctionUtil.FunctionBinder.Proxy02.FType(this.playObjectEffect));

            //発火エフェクト
            binder.bindSA("playObjectEffect", new FunctionUtil.FunctionBinder.Proxy04.FType(this.playObjectEffect));

            //==================================================
            // バーチャルパッド処理
            //==================================================
            //移動量を直接設定
            binder.bindSA("setVariationVectorX", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setVariationVectorX));

            //移動量を直接設定
            binder.bindSA("setVariationVectorY", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setVariationVectorY));

            //移動量を直接設定
            binder.bindSA("setVariationVectorZ", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setVariationVectorZ));

            //移動量を直接設定
            binder.bindSA("setVariationVector", new FunctionUtil.FunctionBinder.Proxy04.FType(this.setVariationVector));

            //移動量を加算
            binder.bindSA("addVariationVector", new FunctionUtil.FunctionBinder.Proxy04.FType(this.addVariationVector));

            //移動量のターゲットをカレントノードに設定
            binder.bindSA("setVariationVectorNodeCurrent", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setVariationVectorNodeCurrent));

            //移動量のターゲットをカレントノードに設定
            binder.bindSA("setVariationVectorNodeCurrentAny", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setVariationVectorNodeCurrentAny));

            //認識しているノードから座標情報を取得
            binder.bindSA("getNodeTransform", new FunctionUtil.FunctionBinder.Proxy13.FType(this.getNodeTransform));

            //認識しているノードへ座標情報を設定
            binder.bindSA("setNodeTransform", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setNodeTransform));

            //認識しているノードへ座標を一定時間後を設定
            binder.bindSA("playNodeTransform", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playNodeTransform));

            //認識しているノードに座標位置を一定時間後を設定(終了待機つき)
            binder.bindSAE("playNodeTransformWithWait", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.playNodeTransformWithWait));

            //ノードのスケールを一定時間で変更する
            binder.bindSA("playNodeScale", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playNodeScale));

            //ノードのスケールを一定時間で変更する(終了待機つき)
            binder.bindSAE("playNodeScaleWithWait", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.playNodeScaleWithWait));

            //ノードの角度を一定時間で変更する
            binder.bindSA("playNodeRotate", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playNodeRotate));

            //ノードの角度を一定時間で変更する(終了待機つき)
            binder.bindSAE("playNodeRotateWithWait", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.playNodeRotateWithWait));

            //ノードの向く先を設定する
            binder.bindSA("playNodeLookAt", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playNodeLookAt));

            //ノードの向く先を設定する(終了待機つき)
            binder.bindSAE("playNodeLookAtWithWait", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.playNodeLookAtWithWait));

            //振動を加える
            binder.bindSA("playNodeShake", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playNodeShake));

            //振動を加える
            binder.bindSA("playNodeShake", new FunctionUtil.FunctionBinder.Proxy05.FType(this.playNodeShake));

            //振動を加える(終了待機つき)
            binder.bindSAE("playNodeShakeWithWait", new FunctionUtil.FunctionBinder.Proxy14E.FType(this.playNodeShakeWithWait));

            //ノードの動作をスキップする
            binder.bindSA("skipNodeAction", new FunctionUtil.FunctionBinder.Proxy01.FType(this.skipNodeAction));

            //ノードの動作を停止する
            binder.bindSA("stopNodeAction", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopNodeAction));
            //==================================================
            // Post Process系
            //==================================================
            //16:9補正の有効無効を切り替える
            binder.bindSA("set16x9Mode", new FunctionUtil.FunctionBinder.Proxy01.FType(this.set16x9Mode));

            //GPUPのセットアップを行う
            binder.bindSA("setupGPUP", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setupGPUP));

            // Registers the script command "activateGPUP" against the activateGPUP method through
            // bindSA. It uses the same Proxy02 delegate shape as setupGPUP directly above, so both
            // commands take the same argument form that Proxy02 defines. Unlike the lines around
            // it, this binding has no descriptive comment, so the command name and the target
            // method are the only record of what it is for.
            binder.bindSA("activateGPUP", new FunctionUtil.FunctionBinder.Proxy02.FType(this.activateGPUP));

            //ポストエフェクト設定
            binder.bindSA("setPostEffect", new FunctionUtil.FunctionBinder.Proxy01.FType(this.setPostEffect));

            //画像効果設定
            binder.bindSA("setImageEffect", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setImageEffect));

            //カメラブレ再生（ラジアルブラー）
            binder.bindSA("playCameraBlur", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playCameraBlur));

            //カメラブレ再生（ラジアルブラー）(時間指定)
            binder.bindSA("playCameraBlurTrans", new FunctionUtil.FunctionBinder.Proxy07.FType(this.playCameraBlurTrans));

            //タイム経過後のカメラブレ再生（ラジアルブラー）(時間指定)
            binder.bindSAE("playCameraBlurTransWithWait", new FunctionUtil.FunctionBinder.Proxy17E.FType(this.playCameraBlurTransWithWait));

            //カメラブレ停止（ラジアルブラー）
            binder.bind("stopCameraBlur", new FunctionUtil.FunctionBinder.Proxy00.FType(this.stopCameraBlur));

            //背景カメラブレ再生（ラジアルブラー）
            binder.bindSA("playBgCameraBlur", new FunctionUtil.FunctionBinder.Proxy03.FType(this.playBgCameraBlur));

            //背景カメラブレ再生（ラジアルブラー）(時間指定)
            binder.bindSA("playBgCameraBlurTrans", new FunctionUtil.FunctionBinder.Proxy07.FType(this.playBgCameraBlurTrans));

            //タイム経過後に背景カメラブレ再生（ラジアルブラー）
            binder.bindSAE("playBgCameraBlurTransWithWait", new FunctionUtil.FunctionBinder.Proxy17E.FType(this.playBgCameraBlurTransWithWait));

            //背景カメラブレ停止（ラジアルブラー）
            binder.bind("stopBgCameraBlur", new FunctionUtil.FunctionBinder.Proxy00.FType(this.stopBgCameraBlur));

            //ビデオノイズを設定
            binder.bindSA("setVideoNoiseVisibled", new FunctionUtil.FunctionBinder.Proxy02.FType(this.setVideoNoiseVisibled));

            //==================================================
            // ゲームシステムと紐付けるための制御
            //==================================================
            //リセットフラグ
            binder.bind("requestReset", new FunctionUtil.FunctionBinder.Proxy00.FType(this.requestReset));

            //ステートリセットフラグ
            binder.bind("requestResetAllLink", new FunctionUtil.FunctionBinder.Proxy00.FType(this.requestResetAllLink));

            //オブジェクトフォーカスを設定
            binder.bindSA("requestFocusHandle", new FunctionUtil.FunctionBinder.Proxy01.FType(this.requestFocusHandle));

            //オブジェクトフォーカスを取得
            binder.bindSA("getRequestFocusHandle", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getRequestFocusHandle));

            //アバターデータを直接リクエスト
            binder.bindSA("requestCharaData", new FunctionUtil.FunctionBinder.Proxy01.FType(this.requestCharaData));

            //アバターデータを直接リクエスト(既存属性から作成)
            binder.bind("requestCharaDataFromFocus", new FunctionUtil.FunctionBinder.Proxy00.FType(this.requestCharaDataFromFocus));

            //パーティのデータを設定
            binder.bindSA("requestCharaDataFromParty", new FunctionUtil.FunctionBinder.Proxy03.FType(this.requestCharaDataFromParty));

            //リクエストキャラクターのIDを取得
            binder.bindSA("getRequestCharaId", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getRequestCharaId));

            //リクエストキャラクターの衣装IDを取得
            binder.bindSA("getRequestCharaCostumeId", new FunctionUtil.FunctionBinder.Proxy10.FType(this.getRequestCharaCostumeId));

            //リクエストキャラクターのアクセサリーIDを取得
            binder.bindSA("getRequestCharaAccessoryId", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getRequestCharaAccessoryId));

            //アバター重複防止に登録する
            binder.bindSA("addIgnoreRandomCharaData", new FunctionUtil.FunctionBinder.Proxy01.FType(this.addIgnoreRandomCharaData));

            //アバター重複防止リストをリセット
            binder.bind("resetIgnoreRandomCharaData", new FunctionUtil.FunctionBinder.Proxy00.FType(this.resetIgnoreRandomCharaData));

            //ランダムなアバターデータをリクエスト
            binder.bindSA("requestRandomCharaData", new FunctionUtil.FunctionBinder.Proxy10.FType(this.requestRandomCharaData));

            //ハンドルの名前を取得
            binder.bindSA("getHandleName", new FunctionUtil.FunctionBinder.Proxy11.FType(this.getHandleName));

            //==================================================
            // サウンド制御
            //==================================================
            //BGM設定
            binder.bindSA("requestBGM", new FunctionUtil.FunctionBinder.Proxy01.FType(this.requestBGM));

            //BGMロード
            binder.bind("loadBGM", new FunctionUtil.FunctionBinder.Proxy00.FType(this.loadBGM));

            //BGM切断
            binder.bind("unloadBGM", new FunctionUtil.FunctionBinder.Proxy00.FType(this.unloadBGM));

            //BGM再生
            binder.bindSA("playBGM", new FunctionUtil.FunctionBinder.Proxy01.FType(this.playBGM));

            //BGM停止
            binder.bindSA("stopBGM", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopBGM));

            //SE再生
            binder.bindSA("playSE", new FunctionUtil.FunctionBinder.Proxy11.FType(this.playSE));

            //SE再生
            binder.bindSA("playSE", new FunctionUtil.FunctionBinder.Proxy12.FType(this.playSE));

            //SE停止
            binder.bindSA("stopSE", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopSE));

            //実行中のSE停止
            binder.bind("stopAllSE", new FunctionUtil.FunctionBinder.Proxy00.FType(this.stopAllSE));

            //ボイス読み込み
            binder.bindSAE("loadVoice", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.loadVoice));

            //ボイス読み込み
            binder.bindSA("loadVoiceAsync", new FunctionUtil.FunctionBinder.Proxy01.FType(this.loadVoiceAsync));

            //ボイス削除
            binder.bindSA("removeVoice", new FunctionUtil.FunctionBinder.Proxy01.FType(this.removeVoice));

            //ボイス読み込みリセット
            binder.bind("removeAllVoice", new FunctionUtil.FunctionBinder.Proxy00.FType(this.removeAllVoice));

            //ボイス再生
            binder.bindSA("playVoice", new FunctionUtil.FunctionBinder.Proxy12.FType(this.playVoice));

            //ボイス停止
            binder.bindSA("stopVoice", new FunctionUtil.FunctionBinder.Proxy01.FType(this.stopVoice));

            //実行中のボイス停止
            binder.bind("stopAllVoice", new FunctionUtil.FunctionBinder.Proxy00.FType(this.stopAllVoice));


            //==================================================
            // システム制御
            //==================================================
            //チュートリアルモードを取得
            binder.bindSA("isTutorial", new FunctionUtil.FunctionBinder.Proxy10.FType(this.isTutorial));

            //チュートリアルが完了しているかを取得
            binder.bindSA("isTutorialFinished", new FunctionUtil.FunctionBinder.Proxy11.FType(this.isTutorialFinished));

            //名前セット
            binder.bindSAE("openSetUserNameWindow", new FunctionUtil.FunctionBinder.Proxy10E.FType(this.openSetUserNameWindow));

            //動画再生
            binder.bindSAE("playMovie", new FunctionUtil.FunctionBinder.Proxy11E.FType(this.playMovie));

            //ミニゲームモード起動
            binder.bindSAE("setupMiniGame", new FunctionUtil.FunctionBinder.Proxy13E.FType(this.setupMiniGame));

            //ミニゲームモード終了
            binder.bindSA("deleteMiniGame", new FunctionUtil.FunctionBinder.Proxy01.FType(this.deleteMiniGame));

            //WebViewの表示
            binder.bindSAE("openWebView", new FunctionUtil.FunctionBinder.Proxy12E.FType(this.openWebView));
        }
    }
}
