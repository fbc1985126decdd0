/*
 * Script commands for the scenario player that act on TextSystem and TVShow components, on linked
 * objects and on scene nodes. Each command turns its ScrArg handle or node id into a hash with
 * Util.convArgtoHash, then resolves it through getLinkedOtherModels, getLinkedAvatarModels or
 * findNode before calling into the Unity object or component. The text commands share the player's
 * messageSetting_: they push it into the TextSystem before adding content, and it also decides
 * whether an entry is written to logList_. The wait variants are coroutines that yield one frame
 * at a time until a click, the auto-play timer or the auto-next timer lets them finish, and they
 * hold while the log view is open. The node commands reparent objects, reorder siblings, change
 * layers and grow a RectTransform to fit its children, and they warn and return when a node is
 * missing.
 */
using System.Collections.Generic;
using UniRx;

namespace Scenario {
  /// <summary>
  /// シナリオの再生クラス
  /// </summary>
  public partial class ScenarioPlayer : ScenarioPlayerBase
  {
    #region TEXT_SYSTEM

    /// <summary>
    /// TextSystemの可視状態を設定(即反映)
    /// _textSystemVisible(ハンドル, 真偽値)
    /// </summary>
    private void setTextSystemVisible(ScrArg argHandleId, ScrArg argShow)
    {
      // The handle is hashed and looked up among the linked other-models, and the TextSystem.Base
      // component is taken from that model's Obj; the null-conditional chain gives null when the
      // handle is unknown or the model has no Obj.
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        // The error message is the running method's name, found by reflection, followed by the
        // fixed text.
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。"); 
      }

      // The change applies at once with no transition: true calls show and false calls hide.
      if (argShow.Bool)
      {
        textSys.show();
      }
      else
      {
        textSys.hide();
      }
    }

    /// <summary>
    /// TextSystemのメッセージの追加
    /// _addTextSystemMsg(ハンドル, 文章)
    /// </summary>
    private void addTextSystemMsg(ScrArg argHandleId, ScrArg argMsg)
    {
      // The handle is resolved to a TextSystem in the same way as in the other TextSystem
      // commands.
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。"); 
      }

      // The text goes through a fixed pipeline. EffectiveText.convMsg rewrites it in place,
      // Util.convMessage converts it, and Util.convVarTag then fills in variable tags from
      // messageSetting_.variable.
      string str = argMsg.Str;
      EffectiveText.convMsg(ref str);
      str = Util.convMessage(str);
      str = Util.convVarTag(str, messageSetting_.variable);

      // The current message settings are pushed into the TextSystem before addMsg, so the new
      // message picks up the settings active at this point in the script.
      textSys.setMessageSetting(messageSetting_);
      // The speaker comes from msgSetting.tellerId. The string handed to addMsg gets
      // Util.convMessage once more, while the logged copy below keeps the text as it was after
      // convVarTag.
      textSys.addMsg(messageSetting_.msgSetting.tellerId, Util.convMessage(str));
      if (messageSetting_.isRecordLog)
      {
        // The log entry takes a copy of the current window setting with its teller type forced to
        // HandleName, so changing it here leaves messageSetting_ alone.
        MessageWindow.Setting setting = new MessageWindow.Setting(messageSetting_.msgSetting);
        setting.tellerType = MessageWindow.Setting.TellerType.HandleName;
        // A literal backslash-at suffix is appended to the logged text, and the entry is added
        // only when isRecordLog is set.
        logList_.Add(new LogData(str + @"\@", setting, true));
      }
    }

    /// <summary>
    /// TextSystemのメッセージの追加(メッセージ終了待ち)
    /// _addTextSystemMsgWithWait(ハンドル, 文章)
    /// </summary>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemMsgWithWait(ScrArg argHandleId, ScrArg argMsg)
    {
      // This overload has no wait flag, so the base coroutine runs with waitAnim false and does
      // not wait for the reveal animation.
      return addTextSystemMsgWithWaitBase(Util.convArgtoHash(argHandleId), argMsg.Str);
    }

    /// <summary>
    /// TextSystemのメッセージの追加(メッセージ終了待ち)
    /// _addTextSystemMsgWithWait(ハンドル, 文章, アニメーション終了の待機)
    /// </summary>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemMsgWithWait(ScrArg argHandleId, ScrArg argMsg, ScrArg argWaitAnim)
    {
      // This overload passes the script's flag on, so the wait can also hold until the
      // TextSystem's visible animation ends.
      return addTextSystemMsgWithWaitBase(Util.convArgtoHash(argHandleId), argMsg.Str, argWaitAnim.Bool);
    }

    /// <summary>
    /// TextSystemのメッセージの追加(メッセージ終了待ち) 引数定義ベース
    /// </summary>
    /// <param name="handleId">TextSystemのハンドルのハッシュ値</param>
    /// <param name="str">対象会話の文字列</param>
    /// <param name="waitAnim">アニメーション時に終了するか</param>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemMsgWithWaitBase(uint handleId, string str, bool waitAnim = false)
    {
      // This step repeats the non-waiting add (lookup, conversion, setting push, addMsg and the
      // optional log entry), then waits for the message to be advanced.
      TextSystem.Base textSys = getLinkedOtherModels(handleId)?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。"); 
      }

      EffectiveText.convMsg(ref str);
      str = Util.convMessage(str);
      str = Util.convVarTag(str, messageSetting_.variable);

      textSys.setMessageSetting(messageSetting_);
      textSys.addMsg(messageSetting_.msgSetting.tellerId, Util.convMessage(str));
      if (messageSetting_.isRecordLog)
      {
        MessageWindow.Setting setting = new MessageWindow.Setting(messageSetting_.msgSetting);
        setting.tellerType = MessageWindow.Setting.TellerType.HandleName;
        logList_.Add(new LogData(str + @"\@", setting, true));
      }

      // 進捗を見るタイマー
      float autoPlaySec = getAutoFeedInterval(Util.getWordLength(str)); //オートプレイ(文字数換算)
      // The next icon is shown only if the settings ask for it. The flag is read once, so later
      // setting changes do not affect a wait already in progress.
      bool showNextIcon = messageSetting_.showNextIcon;
      // Auto-next is on when autoNextSec is zero or more; a negative value such as -1 turns it
      // off.
      bool isAutoNext = (0.0f <= messageSetting_.autoNextSec);
      // This enumerator times the auto-next icon and calls moveAutoIcon as it runs. It is stepped
      // only while auto-next is on and the log is closed, and when it runs out the wait ends.
      var autoNextIcon = waitSec(messageSetting_.autoNextSec, moveAutoIcon);
      // The auto-play timer's length comes from the word length of the converted text, and
      // isAutoPlayNext checks it in the loop condition.
      var auto = waitSec(autoPlaySec);
      
      // メッセージ送りまち
      while ((waitAnim && textSys.isVisAnim() && !isClick()) || // アニメーションが存在するなら
             (!isClick() && !isAutoPlayNext(auto, isAutoNext)) || // クリック
             (null != log_ && log_.IsVisibled)) // ログの表示中
      {
        // The loop keeps going while waitAnim is set, the TextSystem is animating and there is no
        // click, or while there is no click and auto-play is not ready, or while the log is open.
        // A click therefore ends the wait unless the log is open. While the log is open, the
        // progress display and the auto-next timer are not advanced.
        if (null == log_ || !log_.IsVisibled)
        {
          // The progress display is refreshed every frame with the next-icon and auto-next flags
          // captured before the loop.
          textSys.showProgress(showNextIcon, isAutoNext);

          if (isAutoNext)
          {
            // When the auto-next timer has no more steps, the loop breaks even without a click or
            // auto-play.
            if (!autoNextIcon.MoveNext())
            {
              break;
            }
          }
        }
        // Yielding null hands control back for one frame before the condition is checked again.
        yield return null; // 待機
      }
      
      // After the wait, in whichever way it ended, any running visible animation is finished and
      // the progress indicator is reset.
      textSys.endVisAnim();
      textSys.resetProgress();
    }


    /// <summary>
    /// TextSystemのスタンプの追加
    /// _addTextSystemStamp(TextSystemハンドル, スタンプID, y幅, x幅)
    /// </summary>
    private void addTextSystemStamp(ScrArg argHandleId, ScrArg argStampId, ScrArg argSizeW, ScrArg argSizeH)
    {
      // The handle is resolved to a TextSystem in the same way as in the other TextSystem
      // commands.
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。"); 
      }

      textSys.setMessageSetting(messageSetting_);
      // The first size argument becomes Vector2.x and the second becomes Vector2.y. Stamps are
      // added without any text conversion and without a log entry.
      textSys.addStamp(messageSetting_.msgSetting.tellerId, argStampId.Str, new UnityEngine.Vector2(argSizeW.F, argSizeH.F));
    }

    /// <summary>
    /// TextSystemにスタンプ付きのメッセージの追加(メッセージ終了待ち)
    /// _addTextSystemMsgWithWait(ハンドル, スタンプ, 再生スタンプ幅, 再生スタンプ高さ)
    /// </summary>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemStampWithWait(ScrArg argHandleId, ScrArg argStampId, ScrArg argSizeW, ScrArg argSizeH)
    {
      // This overload leaves out the wait flag, so waitAnim defaults to false.
      return addTextSystemStampWithWaitBase(Util.convArgtoHash(argHandleId), argStampId.Str, argSizeW.F, argSizeH.F);
    }

    /// <summary>
    /// TextSystemのスタンプの追加(メッセージ終了待ち)
    /// _addTextSystemStampWithWait(ハンドル, スタンプ, 再生スタンプ幅, 再生スタンプ高さ, アニメーション終了の待機)
    /// </summary>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemStampWithWait(ScrArg argHandleId, ScrArg argStampId, ScrArg argSizeW, ScrArg argSizeH, ScrArg argWaitAnim)
    {
      // This overload passes the script's wait-animation flag on to the base coroutine.
      return addTextSystemStampWithWaitBase(Util.convArgtoHash(argHandleId), argStampId.Str, argSizeW.F, argSizeH.F, argWaitAnim.Bool);
    }

    /// <summary>
    /// TextSystemにスタンプ付きのメッセージの追加(メッセージ終了待ち) 引数定義ベース
    /// </summary>
    /// <param name="handleId">TextSystemのハンドルのハッシュ値</param>
    /// <param name="stampId">スタンプID</param>
    /// <param name="sizeW">x幅</param>
    /// <param name="sizeH">y高さ</param>
    /// <param name="waitAnim">アニメーション時に終了するか</param>
    /// <returns>IEnumerator コルーチン用</returns>
    private System.Collections.IEnumerator addTextSystemStampWithWaitBase(uint handleId, string stampId, float sizeW, float sizeH, bool waitAnim = false)
    {
      // The stamp is added with the current message settings and the speaker, and the code then
      // waits exactly as the message wait does.
      TextSystem.Base textSys = getLinkedOtherModels(handleId)?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。"); 
      }

      textSys.setMessageSetting(messageSetting_);
      textSys.addStamp(messageSetting_.msgSetting.tellerId, stampId, new UnityEngine.Vector2(sizeW, sizeH));

      // 進捗を見るタイマー
      float autoPlaySec = AUTO_PLAY_MIN_SEC;
      bool showNextIcon = messageSetting_.showNextIcon;
      bool isAutoNext = (0.0f <= messageSetting_.autoNextSec);
      var autoNextIcon = waitSec(messageSetting_.autoNextSec, moveAutoIcon);
      // A stamp has no word count, so the auto-play timer uses the fixed AUTO_PLAY_MIN_SEC in
      // place of a length taken from text.
      var auto = waitSec(autoPlaySec);

      // メッセージ送りまち
      while ((waitAnim && textSys.isVisAnim() && !isClick()) || // アニメーションが存在するなら
             (!isClick() && !isAutoPlayNext(auto, isAutoNext)) || // クリック
             (null != log_ && log_.IsVisibled)) // ログの表示中
      {
        // The wait loop is the same as in the message wait: the log being open holds it, a click
        // releases it, and when the auto-next timer runs out it breaks.
        if (null == log_ || !log_.IsVisibled)
        {
          textSys.showProgress(showNextIcon, isAutoNext);

          if (isAutoNext)
          {
            if (!autoNextIcon.MoveNext())
            {
              break;
            }
          }
        }
        // The coroutine yields once per frame until the wait condition clears.
        yield return null; // 待機
      }

      // The stamp's visible animation is ended and the progress display is reset once the wait is
      // over.
      textSys.endVisAnim();
      textSys.resetProgress();
    }

    /// <summary>
    /// TextSystemのメッセージをクリア
    /// _clearTextSystemMsg(テキストシステムのハンドル)
    /// </summary>
    private void clearTextSystemMsg(ScrArg argHandleId)
    {
      // The handle is resolved to a TextSystem in the same way as in the other TextSystem
      // commands.
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }
      // Every message in the resolved TextSystem is cleared.
      textSys.clear();
    }

    /// <summary>
    /// TextSystemの指定インデックスのメッセージを削除
    /// </summary>
    private void removeTextSystemMsg(ScrArg argHandleId, ScrArg argIdx)
    {
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }
      // The index is read as a 32-bit integer and passed straight to remove without a range check
      // here.
      textSys.remove(argIdx.I32);
    }

    /// <summary>
    /// TextSystemのメッセージを最後のメッセージを削除
    /// </summary>
    private void removeLastTextSystemMsg(ScrArg argHandleId)
    {
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }
      // The last message is dropped through the TextSystem's own removeLast.
      textSys.removeLast();
    }

    /// <summary>
    /// TextSystemのメッセージを表示中かどうか取得
    /// _isPlayingTextSystemMsg(テキストシステムのハンドル)
    /// </summary>
    /// <returns>true表示中/false非表示中</returns>
    private ScrArg isPlayingTextSystemMsg(ScrArg argHandleId)
    {
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }
        
      // "Playing" here means the TextSystem's visible animation is running, as reported by
      // isVisAnim, and not that the message is still on screen.
      return ScrArg.ret(textSys.isVisAnim());
    }

    /// <summary>
    /// TextSystemのメッセージメッセージを送り入力の有効状態を設定
    /// _setTextSystemInputEnabled(テキストシステムのハンドル,有効状態)
    /// </summary> 
    public void setTextSystemInputEnabled(ScrArg argHandleId, ScrArg argEnabled)
    {
      // The hash is kept in a local because it is needed twice, once for the lookup and once as
      // the key for inputChecker_.
      uint handleId = Util.convArgtoHash(argHandleId);
      TextSystem.Base txtSystem = getLinkedOtherModels(handleId)?.Obj?.GetComponent<TextSystem.Base>();
      if (null == txtSystem)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }
      // The enabled state is applied to the TextSystem first.
      txtSystem.setInputEnabled(argEnabled.Bool);
      // The TextSystem's InsideChecker is registered with inputChecker_ under the handle hash on
      // every call, whether input is being enabled or disabled.
      inputChecker_.add(handleId, txtSystem.InsideChecker);
    }

    /// <summary>
    /// テキスト全体のエフェクト再生
    /// </summary>
    /// <param name="argHandleId">対象ハンドルID</param>
    /// <param name="argFlag">即再生フラグ</param>
    private void playTextSystemBodyEffect(ScrArg argHandleId, ScrArg argFlag)
    {
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }

      // The flag is passed unchanged to playBodyEffect. The script documents it as the
      // play-immediately flag for the effect on the whole text.
      textSys.playBodyEffect(argFlag.Bool);
    }

    /// <summary>
    /// テキスト要素のエフェクト再生
    /// </summary>
    /// <param name="argHandleId">対象ハンドルID</param>
    /// <param name="argFlag">即再生フラグ</param>
    private void playTextSystemElemEffect(ScrArg argHandleId, ScrArg argFlag)
    {
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }

      // The flag is passed unchanged to playElemEffect, which applies to the separate text
      // elements and not to the whole body.
      textSys.playElemEffect(argFlag.Bool);
    }

    /// <summary>
    /// TextSystemの背景テクスチャの設定
    /// </summary>
    private void setTextSystemBGTexture(ScrArg argHandleId, ScrArg argTexId)
    {
      // The handle hash is the key for texLoadHandle_, so there is one load slot per TextSystem
      // handle.
      uint handle = Util.convArgtoHash(argHandleId);
      TextSystem.Base textSys = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<TextSystem.Base>();
      if (null == textSys)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TextSystemを取得できません。");
      }

      // 背景テクスチャ読み込みハンドル生成
      if (!texLoadHandle_.ContainsKey(handle))
      {
        // The SerialDisposable for this handle is created the first time a background is set on it
        // and is reused afterwards.
        texLoadHandle_.Add(handle, new UniRx.SerialDisposable());
      }

      // 読み込みハンドルを生成+dispose下あとに破棄するハンドルを登録
      var dispoise = new UniRx.SingleAssignmentDisposable();
      // Assigning a new Disposable to a UniRx SerialDisposable disposes the one it held, so
      // starting a new background load for the same handle cancels any load still running.
      texLoadHandle_[handle].Disposable = dispoise;

      // ハンドルを生成し、基本処理を開始
      dispoise.Disposable = new UniRx.CompositeDisposable(
        // UIイメージの設定
        textSys.setBGTexture(Util.convArgtoHash(argTexId)).Subscribe(
          ( _ ) => { }, //成功
          ( error ) =>
          { // 失敗
            // A failure in the setBGTexture stream stops with the error's message added to the
            // fixed text.
            Diagnostics.Error.stop("イメージの読み込みに失敗\n" + error.Message);
          },
          () => {
            // On completion the SingleAssignmentDisposable is disposed. That disposes the
            // composite, which ends the subscription and runs clearTexLoadHandle for this handle
            // and this disposable.
            dispoise.Dispose();
          }),
        // Creationハンドルの中身を削除するように登録
        dispoise,
        UniRx.Disposable.Create(() => {
          // テクスチャ読み込みハンドル破棄
          clearTexLoadHandle(handle, dispoise);
        }));
    }
    #endregion // TEXT_SYSTEM

    #region TV_SHOW
    /// <summary>
    /// 設定された場所にTVShowを非同期で生成する
    /// </summary>
    /// <param name="argHandleId">ハンドル名(ハンドルを指定するとオブジェクト名も兼ねる)</param>
    /// <param name="argPrefabName">元となるプレハブ名</param>
    /// <param name="argNodeId">ノードを設定</param>
    private void createTVShowAcync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId)
    {
      // Creation is handed to createObjectAsync with the TVShow object type and null in its fourth
      // argument. The handle hash is the key under which getLinkedOtherModels later finds the
      // object.
      createObjectAsync(Util.convArgtoHash(argHandleId), argPrefabName.Str, Util.convArgtoHash(argNodeId), null, Character.AnyObject.ObjType.TVShow);
    }

    /// <summary>
    /// テロップの設定
    /// _setTVShowMessage(TVシステムのハンドル, ラインの位置（前面から）, メッセージ)
    /// </summary>
    private void setTVShowMessage(ScrArg argHandleId, ScrArg argIdx, ScrArg argMsg)
    {
      // The handle is hashed and the TVShow component is taken from the linked other-model's Obj,
      // so avatars can never match here.
      uint handleId = Util.convArgtoHash(argHandleId);
      TVShow tvShow = getLinkedOtherModels(handleId)?.Obj?.GetComponent<TVShow>();
      if (null == tvShow)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TVShowを取得できません。");
      }

      // The line index is counted from the front, as the command's documentation says, and the
      // message is passed as raw text with none of the conversion used for TextSystem messages.
      tvShow.setTelop(argIdx.I32, argMsg.Str);
    }

    /// <summary>
    /// TVShowの可視状態を設定(即反映)
    /// </summary>
    private void setTVShowVisible(ScrArg argHandleId, ScrArg argEnabled)
    {
      uint handleId = Util.convArgtoHash(argHandleId);
      TVShow tvShow = getLinkedOtherModels(handleId)?.Obj?.GetComponent<TVShow>();
      if (null == tvShow)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " TVShowを取得できません。");
      }

      // Visibility changes at once through show or hide, in the same way as setTextSystemVisible.
      if (argEnabled.Bool)
      {
        tvShow.show();
      }
      else
      {
        tvShow.hide();
      }
    }
    #endregion // TV_SHOW

    #region ピース操作
    /// <summary>
    /// 指定した名前のオブジェクトが存在するか
    /// </summary>
    /// <param name="argHandleId">対象の名前</param>
    /// <returns>0：存在しない 1：存在する</returns>
    private ScrArg isExistObject(ScrArg argHandleId)
    {
      // Other-models are checked first and then avatars, and the result is the integer 1 or 0, not
      // a bool.
      var handle = Util.convArgtoHash(argHandleId);
      if (null != getLinkedOtherModels(handle))
      {
        return ScrArg.ret(1);
      }
      else if (null != getLinkedAvatarModels(handle))
      {
        return ScrArg.ret(1);
      }
      else
      {
        return ScrArg.ret(0);
      }
    }

    /// <summary>
    /// 指定したノードIDのオブジェクトが存在するか
    /// </summary>
    /// <param name="argNodeId">対象のノードID</param>
    /// <returns>0：存在しない 1：存在する</returns>
    private ScrArg isExistNode(ScrArg argNodeId)
    {
      // A node counts as existing when findNode returns a GameObject for the hashed id.
      UnityEngine.GameObject node = findNode(Util.convArgtoHash(argNodeId));
      return ScrArg.ret((null != node ? 1 : 0)); //ここはあえてbool型で返さない
    }

    /// <summary>
    /// 指定したハンドルのオブジェクトのアクティブ状態の取得
    /// </summary>
    /// <param name="argHandleId">ハンドルId</param>
    /// <returns>true/false</returns>
    private ScrArg getObjectActive(ScrArg argHandleId)
    {
      // Other-models are checked first and avatars are the fallback, each reporting its IsActive
      // property.
      var handle = Util.convArgtoHash(argHandleId);
      var model = getLinkedOtherModels(handle);
      if (null != model)
      {
        return ScrArg.ret(model.IsActive);
      }
      else
      {
        var avatar = getLinkedAvatarModels(handle);
        if (null != avatar)
        {
          return ScrArg.ret(avatar.IsActive);
        }
      }

      // When neither lookup matches, the integer 0 is returned and no warning is given.
      return ScrArg.ret(0);
    }

    /// <summary>
    /// 指定したハンドルのオブジェクトのアクティブ状態の設定
    /// </summary>
    /// <param name="argHandleId">ハンドルId</param>
    /// <param name="argActive">true/false</param>
    private void setObjectActive(ScrArg argHandleId, ScrArg argActive)
    {
      var handle = Util.convArgtoHash(argHandleId);
      var active = argActive.Bool;
      var model = getLinkedOtherModels(handle);
      if (null != model)
      {
        // Only other-models are switched, through SetActive on their Obj. An unknown handle is
        // ignored without any message.
        model.Obj.SetActive(active);
      }
      else
      {
        var avatar = getLinkedAvatarModels(handle);
        if (null != avatar)
        {
          // An avatar is left unchanged, and only a warning is given.
          Diagnostics.Error.warn("AvatarのSetActive操作は対象外");
        }
      }
    }

    /// <summary>
    /// 指定したノードのアクティブ状態の取得
    /// </summary>
    /// <param name="argNodeId">ノードId</param>
    /// <returns>true/false</returns>
    private ScrArg getNodeActive(ScrArg argNodeId)
    {
      var node = findNode(Util.convArgtoHash(argNodeId));
      if (null != node)
      {
        // activeSelf reflects only this node's own flag, so a node under an inactive parent can
        // still read as active.
        return ScrArg.ret(node.gameObject.activeSelf);
      }
      // The warning quotes the node id as its original string, not the hash, so the script author
      // can find it.
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
      // A missing node reads as the integer 0, the same value an inactive node would give through
      // the other branch.
      return ScrArg.ret(0);
    }

    /// <summary>
    /// 指定したノードのアクティブ状態の設定
    /// </summary>  
    /// <param name="argNodeId">ノードId</param>
    /// <param name="argActive">true/false</param>
    private void setNodeActive(ScrArg argNodeId, ScrArg argActive)
    {
      var node = findNode(Util.convArgtoHash(argNodeId));
      if (null != node)
      {
        node.gameObject.SetActive(argActive.Bool);
        return;
      }
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
    }

    /// <summary>
    /// 指定したハンドルのオブジェクトの兄弟インデックスの取得
    /// </summary>
    /// <param name="argHandleId">ハンドルId</param>
    /// <returns>兄弟インデックス</returns>
    private ScrArg getObjectSibling(ScrArg argHandleId)
    {
      var handle = Util.convArgtoHash(argHandleId);
      var model = getLinkedOtherModels(handle);
      // Only other-models that have an Obj are handled here; avatars and unknown handles both go
      // to the warning.
      if (null != model?.Obj)
      {
        // The index is the object's position among the children of its parent Transform.
        return ScrArg.ret(model.Obj.transform.GetSiblingIndex());
      }

      // When no other-model with an Obj is found, the result is 0 along with the warning.
      Diagnostics.Error.warn("AnyObject以外のGetSiblingIndex操作は対象外");
      return ScrArg.ret(0);
    }

    /// <summary>
    /// 指定したハンドルのオブジェクトの兄弟インデックスの設定
    /// </summary>
    /// <param name="argHandleId">ハンドルId</param>
    /// <param name="argIndex">兄弟インデックス</param>
    private void setObjectSibling(ScrArg argHandleId, ScrArg argIndex)
    {
      var handle = Util.convArgtoHash(argHandleId);
      var index = argIndex.I32;
      var model = getLinkedOtherModels(handle);
      if (null != model?.Obj)
      {
        // Unity's SetSiblingIndex reorders the object among its siblings; the index is not
        // range-checked here.
        model.Obj.transform.SetSiblingIndex(index);
        return;
      }
    
      Diagnostics.Error.warn("AnyObject以外のGetSiblingIndex操作は対象外");
    }

    /// <summary>
    /// 指定したノードの兄弟インデックスの取得
    /// </summary>
    /// <param name="argNodeId">ノードId</param>
    /// <returns>兄弟インデックス</returns>
    private ScrArg getNodeSibling(ScrArg argNodeId)
    {
      var nodeId = Util.convArgtoHash(argNodeId);
      var node = findNode(nodeId);
      if (null != node)
      {
        // The node's own position among its siblings is returned when findNode finds it.
        return ScrArg.ret(node.transform.GetSiblingIndex());
      }
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
      // A missing node gives 0, which can't be told apart from a first child without the warning.
      return ScrArg.ret(0);
    }

    /// <summary>
    /// 指定したノードの兄弟インデックスの設定
    /// </summary>  
    /// <param name="argNodeId">ノードId</param>
    /// <param name="argIndex">兄弟インデックス</param>
    private void setNodeSibling(ScrArg argNodeId, ScrArg argIndex)
    {
      var nodeId = Util.convArgtoHash(argNodeId);
      var index = argIndex.I32;
      var node = findNode(nodeId);
      if (null != node)
      {
        // The node is reordered directly, with the index passed to Unity unchanged.
        node.transform.SetSiblingIndex(index);
        return;
      }
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
    }

    /// <summary>
    /// 指定したノードのレイヤーの取得
    /// </summary>
    /// <param name="argNodeId">ノードId</param>
    /// <returns>レイヤー</returns>
    private ScrArg getNodeLayer(ScrArg argNodeId)
    {
      var nodeId = Util.convArgtoHash(argNodeId);
      var node = findNode(nodeId);
      if (null != node)
      {
        // The node's numeric layer is returned, not its layer name.
        return ScrArg.ret(node.layer);
      }
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
      return ScrArg.ret(0);
    }

    /// <summary>
    /// 指定したノードのレイヤーの設定
    /// </summary>  
    /// <param name="argNodeId">ノードId</param>
    /// <param name="argLayer">レイヤー名またはレイヤー番号</param>
    private void setNodeLayer(ScrArg argNodeId, ScrArg argLayer)
    {
      var nodeId = Util.convArgtoHash(argNodeId);
      int layer = 0;
      // A string argument is treated as a layer name and any other type as a layer number. Unity's
      // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
      if (argLayer.ArgType == ScrArg.Type.TypeStr)
      {
        layer = UnityEngine.LayerMask.NameToLayer(argLayer.Str);
      }
      else
      {
        layer = argLayer.I32;
      }
      var node = findNode(nodeId);
      if (null != node)
      {
        // global:: reaches the top-level Util class rather than the Util that this file's other
        // calls resolve to, and ChangeLayer is given the node and the layer.
        global::Util.ChangeLayer(node, layer);
        return;
      }
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたノードID\"" + argNodeId.Str + "\"が見つかりません。:");
    }

    /// <summary>
    /// 指定したノードのサイズを子要素が収まるように調整
    /// </summary>  
    /// <param name="argNodeId">ノードId</param>
    private void nodeSizeAdjust(ScrArg argNodeId)
    {
      // The node is grown to fit its children. It starts from its current sizeDelta and can only
      // get larger, never smaller.
      var nodeId = Util.convArgtoHash(argNodeId);
      UnityEngine.GameObject node = findNode(nodeId);

      UnityEngine.RectTransform myTrans = node?.GetComponent<UnityEngine.RectTransform>();
      // When the node is missing or has no RectTransform, the method returns and nothing changes.
      if (null == myTrans) return;

      UnityEngine.Vector2 size = myTrans.sizeDelta;
      for (int idx = 0; idx < node.transform.childCount; ++idx)
      {
        // Each direct child starts a recursive walk, so every descendant with a RectTransform can
        // widen the size.
        nodeSizeAdjustSearch(node.transform.GetChild(idx)?.GetComponent<UnityEngine.RectTransform>(), ref size);
      }

      // The accumulated size is written back once after all descendants have been visited.
      myTrans.sizeDelta = size;
    }

    /// <summary>
    /// Pushes size out to cover target. The far edge on each axis is the scale times
    /// (anchoredPosition plus rect size), and the size grows only by a positive difference. For
    /// example, with size (100,50), anchoredPosition (80,10), rect 40x20 and scale 1, xDiff is
    /// 120-100=20 so x becomes 120, and yDiff is 30-50 so y stays 50. Every descendant's local
    /// values are compared against the same accumulated size.
    /// </summary>
    private void nodeSizeAdjustSearch(UnityEngine.RectTransform target, ref UnityEngine.Vector2 size)
    {
      // A child with no RectTransform is skipped, and so is the whole subtree below it.
      if (null == target) return;

      float xDiff = (target.localScale.x * (target.anchoredPosition.x + target.rect.width)) - size.x;
      float yDiff = (target.localScale.y * (target.anchoredPosition.y + target.rect.height)) - size.y;
      
      if (0 < xDiff) size.x += xDiff;
      if (0 < yDiff) size.y += yDiff;
      
      for (int idx = 0; idx < target.childCount; ++idx)
      {
        nodeSizeAdjustSearch(target.GetChild(idx)?.GetComponent<UnityEngine.RectTransform>(), ref size);
      }
    }

    /// <summary>
    /// モデルのノードを変更する
    /// _nodeChange(オブジェクト名, ノードID)
    /// </summary>  
    private void nodeChange(ScrArg argHandleId, ScrArg argNodeId)
    {
      // The script overload only hashes its two arguments and hands them to the hash-based
      // overload.
      nodeChange(Util.convArgtoHash(argHandleId), Util.convArgtoHash(argNodeId));
    }
        
    /// <summary>
    /// The protected overload takes the hashes directly. It reparents an avatar or other-model
    /// under a node and moves it onto that node's layer.
    /// </summary>
    protected void nodeChange(uint handleId, uint nodeId)
    {
      UnityEngine.GameObject node = findNode(nodeId);
      if (null == node)
      {
        Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                               " 指定されたノードIDが見つかりません。");
        return;
      }

      // 中央や左右で分かれていた場合
      PageCommon.ScenarioNode targetNode = node.GetComponent<PageCommon.ScenarioNode>();
      // When the node has a ScenarioNode component, the object goes under its Leaf and not under
      // the node itself.
      node = (null != targetNode ? targetNode.Leaf.gameObject : node);

      // Avatars are checked before other-models, so if a handle matched both, the avatar would be
      // the one moved.
      Character.Avatar avatar = getLinkedAvatarModels(handleId);
      if (null != avatar)
      {
        // The avatar's AvatarProvider transform is what gets reparented. Passing false to
        // SetParent keeps the local position, rotation and scale, so the object takes up the same
        // local placement under the new parent.
        avatar.AvatarBuilder.AvatarProvider.transform.SetParent(node.transform, false);
        global::Util.ChangeLayer(avatar.AvatarBuilder.AvatarProvider.gameObject, node.layer);
        return;
      }

      Character.AnyObject obj = getLinkedOtherModels(handleId);
      if (null != obj)
      {
        obj.Obj.transform.SetParent(node.transform, false);
        // The moved object is set to the target node's layer so that it matches the cameras that
        // render that node.
        global::Util.ChangeLayer(obj.Obj, node.layer);
        return;
      }

      // The warning comes only when no avatar or other-model matches the handle, and a missing
      // node has already returned earlier.
      Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                             " 指定されたハンドルが見つかりません。:");
    }


    /// <summary>
    /// モデルのノードを全て変更する
    /// _nodeChangeAll(現在のノードID, 次のノードID)
    /// </summary>  
    private void nodeChangeAll(ScrArg argCurrentNodeId, ScrArg argNextNodeId)
    {
      nodeChangeAll(Util.convArgtoHash(argCurrentNodeId), Util.convArgtoHash(argNextNodeId));
    }

    /// <summary>
    /// Every direct child of one node is moved under another node, with both nodes redirected to
    /// their ScenarioNode Leaf when they have one.
    /// </summary>
    protected void nodeChangeAll(uint currentNodeId, uint nextNodeId)
    {
      // The stage is checked first, before either node is looked up.
      if (null == theater_.stage)
      {
        Diagnostics.Error.stop(System.Reflection.MethodInfo.GetCurrentMethod().Name + " ステージが存在しません");
      }

      UnityEngine.GameObject current = findNode(currentNodeId);
      if (null == current)
      {
        Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                               " 指定されたノードIDが見つかりません。");
        return;
      }

      // 中央や左右で分かれていた場合
      PageCommon.ScenarioNode targetCurrentNode = current.GetComponent<PageCommon.ScenarioNode>();
      current = (null != targetCurrentNode ? targetCurrentNode.Leaf.gameObject : current);

      UnityEngine.GameObject next = findNode(nextNodeId);
      if (null == next)
      {
        Diagnostics.Error.warn(System.Reflection.MethodInfo.GetCurrentMethod().Name + 
                               " 指定されたノードIDが見つかりません。");
        return;
      }

      // 中央や左右で分かれていた場合
      PageCommon.ScenarioNode targetNextNode = next.GetComponent<PageCommon.ScenarioNode>();
      next = (null != targetNextNode ? targetNextNode.Leaf.gameObject : next);

      // The children are copied into a list first, because reparenting them while indexing
      // GetChild would shift the indices and skip every other child.
      List<UnityEngine.Transform> childeList = new List<UnityEngine.Transform>();
      for (int idx = 0; idx < current.transform.childCount; ++idx)
      {
        childeList.Add(current.transform.GetChild(idx));
      }
      for (int idx = 0; idx < childeList.Count; ++idx)
      {
        // Each child keeps its local transform values and is moved onto the destination node's
        // layer.
        childeList[idx].SetParent(next.transform, false);
        global::Util.ChangeLayer(childeList[idx].gameObject, next.layer);
      }
    }

    /// <summary>
    /// ノードの属性を設定する
    /// </summary>  
    private void setNodeAttribute(ScrArg argNodeId, ScrArg argAttribute, ScrArg argEnabled)
    {
      // The three-argument form always passes false for the try-add option.
      setNodeAttributeBase(Util.convArgtoHash(argNodeId), argAttribute.Str, argEnabled.Bool, false);
    }

    private void setNodeAttribute(ScrArg argNodeId, ScrArg argAttribute, ScrArg argEnabled, ScrArg argTryAdd)
    {
      // The four-argument form passes the script's try-add flag through to setNodeAttributeBase.
      setNodeAttributeBase(Util.convArgtoHash(argNodeId), argAttribute.Str, argEnabled.Bool, argTryAdd.Bool);
    }
    #endregion // ピース操作
  }
}
