/*
 * Handles scenario tags for node attributes, avatar gaze, stage cameras, camera zoom, avatar and
 * object fades, object effects and variation vectors. Each tag overload turns its ScrArg values
 * into a uint hash through Util.convArgtoHash and into floats, bools or ints, then hands off to a
 * typed overload. The typed overloads resolve the hash to an avatar, another object or a scene
 * node. Timed fades are added to ntFuncList_ as NTFunc closures that keep their own elapsed time
 * and return true once finished or stopped. A NoSkip NodeAttribute on the target's node gives the
 * NTFunc the NoSkip flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Avatar;
using Common.UniversalFader;
using Diagnostics;
using PageCommon;
using PMath;
using Scenario.Character;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Avatar = Scenario.Character.Avatar;

namespace Scenario
{
    using Timer = global::Timer.Statics;
    /// <summary>
    /// シナリオタグの実装ファイル
    /// </summary>
    public partial class ScenarioPlayer: ScenarioPlayerBase
    {
        /// <summary>
        /// Finds the node and uses its NodeAttribute. When the node has none, one is added only if
        /// tryAdd is true; otherwise the method returns without a change. The chosen type and the
        /// enabled flag are then passed to setType.
        /// </summary>
        private void setNodeAttributeBase(uint nodeId, string attribute, bool enabled, bool tryAdd) {
            GameObject obj = findNode(nodeId);
            if (null == obj) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 指定されたノードIDが見つかりません。");
            }

            var component = obj.GetComponent<NodeAttribute>();
            if (null == component) {
                if (tryAdd) {
                    component = obj.AddComponent<NodeAttribute>();
                } else {
                    return;
                }
            }

            // Only the exact lowercase string "noskip" maps to NoSkip, because a string switch
            // compares case-sensitively. Any other attribute name passes Type.None to setType.
            var type = NodeAttribute.Type.None;
            switch (attribute) {
                case "noskip":
                    type = NodeAttribute.Type.NoSkip;
                    break;
            }
            component.setType(type, enabled);
        }

        /// <summary>
        /// シナリオノードつき視線操作
        /// </summary>
        /// <param name="argHandleId">ノードの持ち主</param>
        /// <param name="argEnabled">視線制御を有効化無効化</param>
        private void setAvatarLookAt(ScrArg argHandleId, ScrArg argEnabled) {
            if (null != theater_.stage) {
                // The handle argument is hashed the same way avatars are registered, so the
                // script's handle name and the lookup key must match.
                uint hash = Util.convArgtoHash(argHandleId);
                Avatar target = getLinkedAvatarModels(hash);

                if (null != target) {
                    //視線操作
                    target.AvatarBuilder.AvatarProvider.setLookAt(argEnabled.Bool);
                    // The weight call runs whether gaze is being turned on or off, with 1.0f as
                    // the ratio and 0.25f as the second argument.
                    target.AvatarBuilder.AvatarProvider.setLookAtWeight(1.0f, 0.25f);
                } else {
                    Error.stop($"{MethodInfo.GetCurrentMethod().Name} 存在しないhandleIdのキャラ視線を操作しようとしました。 : {argHandleId.Str}");
                }
            } else {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
        }

        /// <summary>
        /// ノード付き、アバター視線操作
        /// </summary>
        /// <param name="argHandleId"></param>
        /// <param name="argNodeId"></param>
        private void setAvatarLookAtTarget(ScrArg argHandleId, ScrArg argNodeId) {
            if (null != theater_.stage) {
                uint hash = Util.convArgtoHash(argHandleId);
                Avatar target = getLinkedAvatarModels(hash);

                // The node argument is hashed the same way as the handle, and the avatar then
                // looks at this node object.
                var node = findNode(Util.convArgtoHash(argNodeId));
                if (null == target) {
                    Error.stop($"{MethodInfo.GetCurrentMethod().Name} 存在しないhandleIdのキャラ視線を操作しようとしました。 : {argHandleId.Str}");
                }
                if (null == node) {
                    Error.stop($"{MethodInfo.GetCurrentMethod().Name} 存在しないnodeIdを指定しようとしました。 : {argNodeId.Str}");
                }

                //視線操作
                target.AvatarBuilder.AvatarProvider.setLookAt(true, node);
                target.AvatarBuilder.AvatarProvider.setLookAtWeight(1.0f, 0.25f);
            } else {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
        }

        private void setAvatarLookAtWeight(ScrArg handle, ScrArg ratio, ScrArg transDuration) {
            // Converts the handle into its hash and the ratio and duration into floats, then calls
            // the uint overload.
            setAvatarLookAtWeight(Util.convArgtoHash(handle), ratio.F, transDuration.F);
        }

        /// <summary>
        /// スタジオの設定
        /// </summary>
        private void setupStageCamera() {
            // The hook is installed only when the layout component, its collider and the stage all
            // exist; otherwise the camera controllers keep their current fingerIsInArea.
            if (null != this.layout_.cmpt && null != this.layout_.cmpt.Collider && null != theater_.stage) {
                var cameraCtrlList = theater_.stage.CameraCtrlList;
                if (cameraCtrlList != null)
                    foreach (var child in cameraCtrlList) {
                        // The lambda reads layout_.cmpt each time it is called, so if the
                        // component or collider goes away later it returns false instead of
                        // throwing.
                        child.fingerIsInArea = () => this.layout_.cmpt?.Collider?.IsPointerInside ?? false;
                    }
            }
        }

        /// <summary>
        /// メインカメラ操作
        /// </summary>
        /// <param name="argActive">アクティブ化する</param>
        private void setCameraActive(ScrArg argActive) {
            if (null == theater_.stage) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
            // The bool overload of setCameraActive is used here, while switchCameraActive below
            // passes an int layer index to another overload of the same name.
            theater_.stage.setCameraActive(argActive.Bool);
        }

        /// <summary>
        /// メインカメラ操作
        /// </summary>
        /// <param name="argCameraIdx">アクティブ化するカメラレイヤインデックス</param>
        private void switchCameraActive(ScrArg argCameraIdx) {
            if (null == theater_.stage) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
            theater_.stage.setCameraActive(argCameraIdx.I32);
        }

        /// <summary>
        /// メインカメラ操作
        /// </summary>
        /// <param name="argCameraIdx">アクティブ化するカメラレイヤインデックス</param>
        private void setCameraDepthFront(ScrArg argCameraIdx) {
            if (null == theater_.stage) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
            // The int is a camera layer index, which setCameraDepthSort uses to bring that camera
            // to the front.
            theater_.stage.setCameraDepthSort(argCameraIdx.I32);
        }

        /// <summary>
        /// エフェクトカメラ操作
        /// </summary>
        /// <param name="argDepth">エフェクトカメラ描写順</param>
        private void setEffectCameraDepth(ScrArg argDepth) {
            if (null == theater_.stage) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} ステージが存在しません");
            }
            // When the stage has no effect camera, the depth argument is ignored without a
            // warning.
            if (null != theater_.stage.EffectCamera) {
                theater_.stage.EffectCamera.depth = argDepth.F;
            }
        }

        /// <summary>
        /// カメラズーム 補間付き
        /// </summary>
        /// <param name="argNodeId"></param>
        /// <param name="argZoom"></param>
        /// <param name="easeType"></param>
        /// <param name="argSec"></param>
        private void playCameraZoom(ScrArg argNodeId, ScrArg argZoom, ScrArg easeType, ScrArg argSec) {
            // The four-argument tag form always passes false for useEffectCam, which only affects
            // the main camera case.
            playCameraZoomBase(Util.convArgtoHash(argNodeId), argZoom.F, easeType.Str, argSec.F, false);
        }

        private void playCameraZoom(ScrArg argNodeId, ScrArg argZoom, ScrArg easeType, ScrArg argSec, ScrArg argUseEffectCam) {
            playCameraZoomBase(Util.convArgtoHash(argNodeId), argZoom.F, easeType.Str, argSec.F, argUseEffectCam.Bool);
        }

        /// <summary>
        /// カメラズーム
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="zoom"></param>
        /// <param name="easeType"></param>
        /// <param name="sec"></param>
        /// <param name="useEffectCam"></param>
        private void playCameraZoomBase(uint nodeId, float zoom, string easeType, float sec, bool useEffectCam) {
            // Works out which camera the node controls and reads its current field of view as the
            // start value. It then tweens to zoom through playNodeActionBase, with a setter that
            // writes the field of view back to that camera.
            GameObject obj = findNode(nodeId);
            if (null == obj) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 存在しないnodeIdを指定しうとしました。");
            }
            var node = obj.GetComponent<ScenarioNode>();
            if (node.Type == ScenarioNode.NodeType.None) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したノードはカメラノードではありません。");
            }

            //カメラの種類
            int camType = 0;

            //現在のズーム値を取得
            float currentZoom = 1f;
            if (null == node.CameraList?.FirstOrDefault()) {
                //子にカメラを持っていない場合、アイテムカメラ or メインカメラ or 背景カメラ
                if (node.Type == ScenarioNode.NodeType.Cam) {
                    //メインカメラ
                    camType = 1;
                }
                if (node.Type == ScenarioNode.NodeType.BgCam) {
                    //背景カメラ
                    camType = 2;
                }
            }

            switch (camType) {
                case 0:
                    // For a node that has no cameras and is neither Cam nor BgCam, the fallback is
                    // zoom itself, so the tween runs from zoom to zoom.
                    currentZoom = node.CameraList?.FirstOrDefault()?.fieldOfView ?? zoom;//カメラノード
                    break;
                case 1:
                    currentZoom = theater_.stage.Camera?.FirstOrDefault()?.fieldOfView ?? zoom;//Mainカメラ
                    break;
                case 2:
                    currentZoom = theater_.stage.BgCamera?.fieldOfView ?? zoom;//Bgカメラ
                    break;
            }

            // The node's NodeAttribute is passed along so that playNodeActionBase can respect
            // NoSkip. The callback's second argument v is the interpolated field of view for each
            // step.
            playNodeActionBase(currentZoom, zoom, easeType, sec, nodeId, node.GetComponent<NodeAttribute>(),
                (b, v) => {
                    switch (camType) {
                        case 0:
                            // Every camera under the node gets the same field of view, not only
                            // the first camera that was read for the start value.
                            foreach (var n in node.CameraList) {
                                n.fieldOfView = v;
                            }
                            break;
                        case 1:
                            // Only the main camera path forwards useEffectCam, so the flag has no
                            // effect for node or background cameras.
                            theater_.stage.setCameraFov(v, useEffectCam);
                            break;
                        case 2:
                            theater_.stage.setBgCameraFov(v);
                            break;
                    }
                });
        }

        /// <summary>
        /// キャラの透明度調整（入門用）
        /// </summary>
        /// <param name="argHandleId"></param>
        /// <param name="argStartAlpha"></param>
        /// <param name="argEndAlpha"></param>
        /// <param name="argSec"></param>
        private void phantomAvatar(ScrArg argHandleId, ScrArg argStartAlpha, ScrArg argEndAlpha, ScrArg argSec) {
            // Tag form that converts the handle to its hash and the start alpha, end alpha and
            // seconds to floats.
            phantomAvatar(Util.convArgtoHash(argHandleId), argStartAlpha.F, argEndAlpha.F, argSec.F);
        }

        protected void phantomAvatar(UInt32 handleId, float src, float des, float sec) {
            // Returns without any change when no tweener is registered under the CRC32 of
            // "easeInCirc". The fade below interpolates with Mathf.Lerp.
            if (!nTweenerList_.TryGetValue(CRC32.compute("easeInCirc"), out var func)) {
                return;
            }

            Avatar target = getLinkedAvatarModels(handleId);
            if (target == null) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したハンドルが見つかりません。");
            }

            //タグがつけられている場合noSkip属性適用
            var node = findNode(target.NodeId);
            // The NoSkip attribute is read from the node linked to the avatar, and only a NoSkip
            // type on it sets the NoSkip flag.
            NodeAttribute nodeAttribute = node?.GetComponent<NodeAttribute>();
            NTFunc.Attribute attribute = NTFunc.Attribute.None;
            if (null != nodeAttribute && NodeAttribute.Type.NoSkip == nodeAttribute.type) {
                attribute |= NTFunc.Attribute.NoSkip;
            }

            var targetModel = target.AvatarBuilder.AvatarProvider;
            // The start value is applied at once. When sec is zero or negative, the end value
            // replaces it straight away and no NTFunc is registered.
            targetModel.setPhantomRate(src);
            if (sec <= 0) {
                targetModel.setPhantomRate(des);
                return;
            }

            // t starts one step ahead, and the closure adds a step before its first use. With a
            // step of d, the first call therefore computes rate = 2d / sec.
            float t = Timer.fixedDeltaT(2);

            ntFuncList_.Add(new NTFunc(
                handleId,
                attribute,
                status => {
                    t += Timer.fixedDeltaT(2);
                    // sec is positive here, so rate is t / sec clamped to 0 to 1. Example: sec 0.5
                    // with t 0.25 gives rate 0.5.
                    float rate = Mathf.Clamp01(0 < sec ? t / sec : 1);
                    // Completion is decided before the skip check. A skip forces the final value
                    // but ends the function only if the time has already run out or a stop is also
                    // given.
                    bool ret = 1.0f <= rate;
                    if (NTFunc.isSkip(status)) {
                        rate = 1.0f;
                    }
                    // A stop ends the function at the value for the current rate, without jumping
                    // to des.
                    if (NTFunc.isStop(status)) {
                        ret = true;
                    }

                    targetModel.setPhantomRate(Mathf.Lerp(src, des, Mathf.Clamp01(rate)));
                    return ret;
                }));
        }

        /// <summary>
        /// キャラの透明度調整
        /// </summary>
        /// <param name="argHandleId"></param>
        /// <param name="argStartAlpha"></param>
        /// <param name="argEndAlpha"></param>
        /// <param name="argSec"></param>
        private void fadeAvatar(ScrArg argHandleId, ScrArg argStartAlpha, ScrArg argEndAlpha, ScrArg argSec) {
            fadeAvatar(Util.convArgtoHash(argHandleId), argStartAlpha.F, argEndAlpha.F, argSec.F);
        }

        /// <summary>
        /// Follows the same flow as phantomAvatar but writes avatar alpha through setAvatarAlpha.
        /// It adds a check that the avatar provider has not been released before touching it.
        /// </summary>
        protected void fadeAvatar(UInt32 handleId, float src, float des, float sec) {
            if (!nTweenerList_.TryGetValue(CRC32.compute("easeInCirc"), out var func)) {
                return;
            }

            Avatar target = getLinkedAvatarModels(handleId);
            if (target == null) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したハンドルが見つかりません。");
            }

            //タグがつけられている場合noSkip属性適用
            var node = findNode(target.NodeId);
            NodeAttribute nodeAttribute = node?.GetComponent<NodeAttribute>();
            NTFunc.Attribute attribute = NTFunc.Attribute.None;
            if (null != nodeAttribute && NodeAttribute.Type.NoSkip == nodeAttribute.type) {
                attribute |= NTFunc.Attribute.NoSkip;
            }

            AliceAvatarProvider targetModel = target.AvatarBuilder.AvatarProvider;
            // A released provider or one with no gameObject gives a warning and an early return,
            // before the start alpha is written.
            if (null == targetModel || null == targetModel.gameObject) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 開放済みアバターへのアクセス");
                return;
            }

            targetModel.setAvatarAlpha(src);
            if (sec <= 0) {
                targetModel.setAvatarAlpha(des);
                return;
            }

            float t = Timer.fixedDeltaT(2);

            ntFuncList_.Add(new NTFunc(
                handleId,
                attribute,
                status => {
                    // The timing follows phantomAvatar: a fixedDeltaT(2) step per call, a rate
                    // clamped to 0 to 1, and completion when the rate reaches 1 or on a stop.
                    t += Timer.fixedDeltaT(2);
                    float rate = Mathf.Clamp01(0 < sec ? t / sec : 1);
                    bool ret = 1.0f <= rate;
                    if (NTFunc.isSkip(status)) {
                        rate = 1.0f;
                    }
                    if (NTFunc.isStop(status)) {
                        ret = true;
                    }

                    targetModel.setAvatarAlpha(Mathf.Lerp(src, des, Mathf.Clamp01(rate)));
                    return ret;
                }));
        }

        /// <summary>
        /// A coroutine form of fadeAvatar that moves forward only when the caller iterates it, one
        /// step for each MoveNext. It does not register an NTFunc, so the skip and stop statuses do
        /// not reach it.
        /// </summary>
        private IEnumerator fadeAvatarWithWait(ScrArg argHandleId, ScrArg argStartAlpha, ScrArg argEndAlpha, ScrArg argSec) {
            uint handleId = Util.convArgtoHash(argHandleId);
            Avatar target = getLinkedAvatarModels(handleId);

            if (target != null) {
                float start = argStartAlpha.F;
                float end = argEndAlpha.F;
                float sec = argSec.F;
                AliceAvatarProvider targetModel = target.AvatarBuilder.AvatarProvider;
                targetModel.setAvatarAlpha(start);

                if (0 < sec) {
                    // Progress counts frames at Configs.TargetFrameRate rather than measuring
                    // elapsed time. Example: a rate of 30 with sec 2 gives cutAlpha = 1 / 60, so
                    // the fade takes 60 iterations.
                    float fps = Configs.TargetFrameRate;
                    float cutAlpha = 1.0f / fps;
                    cutAlpha /= sec;

                    float rate = 0;

                    // The do-while applies at least one step. The last step may push rate past 1,
                    // but Clamp01 keeps the alpha at end.
                    do {
                        rate += cutAlpha;

                        targetModel.setAvatarAlpha(Mathf.Lerp(start, end, Mathf.Clamp01(rate)));
                        yield return null;
                    } while (rate < 1);
                } else {
                    targetModel.setAvatarAlpha(end);
                }
            } else {
                // An unknown handle goes straight to Error.stop, and no alpha is written.
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 存在しないhandleIdのキャラフェードを操作しようとしました。 : {argHandleId.Str}");
            }
        }

        /// <summary>
        /// 一般オブジェクトの透過度調整
        /// </summary>
        /// <param name="argHandleId"></param>
        private void fadeObject(ScrArg argHandleId, ScrArg argStartAlpha, ScrArg argEndAlpha, ScrArg argSec) {
            // Tag form of fadeObject that converts the handle to its hash and the alphas and
            // seconds to floats.
            fadeObject(Util.convArgtoHash(argHandleId), argStartAlpha.F, argEndAlpha.F, argSec.F);
        }

        /// <summary>
        /// Chooses one fading mechanism on the object in order of priority: UniversalFadeCtrl, then
        /// CanvasGroup, then a Renderer whose material has the cutoffHash_ property. It then fades
        /// it the same way fadeAvatar does.
        /// </summary>
        protected void fadeObject(UInt32 handleId, float src, float des, float sec) {
            if (!nTweenerList_.TryGetValue(CRC32.compute("easeInCirc"), out var func)) {
                return;
            }

            AnyObject target = getLinkedOtherModels(handleId);
            if (target == null) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したハンドルが見つかりません。");
            }

            //タグがつけられている場合noSkip属性適用
            var node = findNode(target.NodeId);
            NodeAttribute nodeAttribute = node?.GetComponent<NodeAttribute>();
            NTFunc.Attribute attribute = NTFunc.Attribute.None;
            if (null != nodeAttribute && NodeAttribute.Type.NoSkip == nodeAttribute.type) {
                attribute |= NTFunc.Attribute.NoSkip;
            }

            UniversalFadeCtrl ufCtrl = null;
            Renderer renderer = null;
            CanvasGroup cg = null;

            ufCtrl = target.Obj.GetComponent<UniversalFadeCtrl>();
            if (null != ufCtrl) {
                // UniversalFadeCtrl works on an inverted scale, so Cutoff is set to 1 - alpha.
                // Example: src 0.25 gives a Cutoff of 0.75.
                ufCtrl.Cutoff = 1.0f - src;
            } else {
                cg = target.Obj.GetComponent<CanvasGroup>();
                if (null != cg) {
                    cg.alpha = src;
                } else {
                    renderer = target.Obj.GetComponent<Renderer>();
                    // This one check covers a missing Renderer, a missing material and a material
                    // without the cutoff property. In each of those cases renderer is cleared, so
                    // no renderer path runs.
                    if (renderer?.material?.HasProperty(cutoffHash_) != true) {
                        renderer = null;
                    }
                }
            }

            if (sec <= 0) {
                if (null != ufCtrl) {
                    ufCtrl.Cutoff = 1.0f - des;
                }
                if (null != cg) {
                    cg.alpha = des;
                }
                if (null != renderer) {
                    // Every material on the renderer gets the cutoff value, written as the alpha
                    // itself rather than inverted.
                    var mlist = renderer.materials;
                    foreach (var m in mlist) {
                        m.SetFloat(cutoffHash_, des);
                    }
                }
                return;
            }

            // The timing follows phantomAvatar: a fixedDeltaT(2) step per call, with NoSkip taken
            // from the object's node.
            float t = Timer.fixedDeltaT(2);

            ntFuncList_.Add(new NTFunc(
                handleId,
                attribute,
                status => {
                    t += Timer.fixedDeltaT(2);
                    float rate = Mathf.Clamp01(0 < sec ? t / sec : 1);
                    bool ret = 1.0f <= rate;
                    if (NTFunc.isSkip(status)) {
                        rate = 1.0f;
                    }
                    if (NTFunc.isStop(status)) {
                        ret = true;
                    }

                    // At most one of the three targets is non-null. When none was found, the
                    // NTFunc still runs to completion but changes nothing.
                    if (null != ufCtrl) {
                        ufCtrl.Cutoff = 1.0f - Mathf.Lerp(src, des, Mathf.Clamp01(rate));
                    }
                    if (null != cg) {
                        cg.alpha = Mathf.Lerp(src, des, Mathf.Clamp01(rate));
                    }
                    if (null != renderer) {
                        var mlist = renderer.materials;
                        foreach (var m in mlist) {
                            m.SetFloat(cutoffHash_, Mathf.Lerp(src, des, Mathf.Clamp01(rate)));
                        }
                    }
                    return ret;
                }));
        }

        /// <summary>
        /// 一般オブジェクトの追加設定を行う
        /// 初回文字のみ利用可能な特殊仕様になっている
        /// </summary>
        /// <param name="argHandleId">対象オブジェクトにバインドしているハンドル</param>
        /// <param name="argTexName">ルールテクスチャファイル名</param>
        /// <param name="argStep">このタグを利用しないバージョンのフェードと同じステップを指定すること</param>
        private void fadeObjectRuleSetting(ScrArg argHandleId, ScrArg argTexName, ScrArg argStep) {
            // Loads a rule texture into the object's UniversalFadeCtrl and sets its Step once the
            // load is done.
            AnyObject target = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
            if (target == null) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したハンドルが見つかりません。");
            }

            UniversalFadeCtrl ufCtrl = target.Obj.GetComponent<UniversalFadeCtrl>();
            if (null == ufCtrl) {
                Error.stop($"{MethodInfo.GetCurrentMethod().Name} 指定したハンドルはUniversalFadeではありません。");
            }

            // The slot key is the CRC32 of the texture name, not of the object. Two requests with
            // the same texture name share one SerialDisposable, and the newer one replaces the
            // older.
            uint handle = CRC32.compute(argTexName.Str);
            float step = argStep.F;

            //ハンドルの登録が無い場合追加する
            if (!texLoadHandle_.ContainsKey(handle)) {
                texLoadHandle_.Add(handle, new SerialDisposable());
            }

            // Assigning this to the SerialDisposable disposes any earlier load with the same key.
            // If setTexture completes synchronously, dispoise is already disposed when the
            // composite is assigned, so SingleAssignmentDisposable disposes the composite at once
            // and the step is still applied.
            var dispoise = new SingleAssignmentDisposable();
            texLoadHandle_[handle].Disposable = dispoise;

            // Disposing this composite, whether on completion or on replacement by a newer
            // request, runs the Create block below. The Create block clears the slot while it
            // still holds this load, and applies the step.
            dispoise.Disposable = new CompositeDisposable(
                ufCtrl.setTexture(argTexName.Str, UniversalFadeCtrl.TexType.Rule)
                    .Subscribe(
                        _ => {
                        },
                        e => Error.stop($"UniversalFadeの設定に失敗\n{e.Message}"),
                        () => { dispoise.Dispose(); })
                , dispoise
                , Disposable.Create(() => {
                    //破棄
                    clearTexLoadHandle(handle, dispoise);
                    ufCtrl.Step = step;
                })
            );
        }

        /// <summary>
        /// 指定オブジェクトのエフェクト操作
        /// </summary>
        /// <param name="argHandleId"></param>
        /// <param name="argActive"></param>
        private void playObjectEffect(ScrArg argHandleId, ScrArg argActive) {
            // This form sets only the active flag of EffectCtrl.Param and leaves anim at its
            // default.
            uint hash = Util.convArgtoHash(argHandleId);
            var param = new EffectCtrl.Param() {
                active = argActive.Bool
            };

            playObjectEffect(hash, param);
        }

        private void playObjectEffect(ScrArg argHandleId, ScrArg argAnimKey, ScrArg argAnimType, ScrArg argAnimPrm) {
            var anim = default(EffectCtrl.Param.Anim);
            // The type name is lowercased, so "Float" is treated as "float". Both "trigger" and
            // any unknown type build a key-only Anim and ignore argAnimPrm.
            switch (argAnimType.Str.ToLower()) {
                case "trigger":
                default:
                    anim = new EffectCtrl.Param.Anim(argAnimKey.Str);
                    break;
                case "bool":
                    anim = new EffectCtrl.Param.Anim(argAnimKey.Str, argAnimPrm.Bool);
                    break;
                case "int":
                    anim = new EffectCtrl.Param.Anim(argAnimKey.Str, argAnimPrm.I32);
                    break;
                case "float":
                    anim = new EffectCtrl.Param.Anim(argAnimKey.Str, argAnimPrm.F);
                    break;
            }
            uint hash = Util.convArgtoHash(argHandleId);
            var param = new EffectCtrl.Param() {
                anim = anim
            };

            playObjectEffect(hash, param);
        }

        /// <summary>
        /// 指定オブジェクトのエフェクト操作
        /// </summary>
        /// <param name="handleId">操作対象エフェクトの指定ハンドル</param>
        private void playObjectEffect(UInt32 handleId, EffectCtrl.Param param) {
            // Resolves the handle among the non-avatar objects and passes param to that object's
            // EffectCtrl.
            AnyObject target = getLinkedOtherModels(handleId);
            if (null == target?.Obj) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 存在しないhandleIdが指定されました。");
            }

            var ctrl = target.Obj?.GetComponent<EffectCtrl>();
            if (null == ctrl) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 指定したオブジェクトはEffectCtrlを持っていません。 ");
            }
            ctrl.ctrl(param);
        }

        private void setVariationVectorX(ScrArg id, ScrArg x) {
            uint handle = Util.convArgtoHash(id);
            var l = getLinkedVariationList(handle);
            // When the list is null, the previous vector is zero; a non-null list must not be
            // empty, because Last throws on an empty sequence. Only X is replaced. Example: a last
            // vector of (1,2,3) with x 5 stores (5,2,3).
            var before = l?.Last() ?? Vector3.zero;
            setLinkedVariationList(handle, new Vector3(x.F, before.y, before.z), true);
        }

        private void setVariationVectorY(ScrArg id, ScrArg y) {
            uint handle = Util.convArgtoHash(id);
            var l = getLinkedVariationList(handle);
            // Keeps X and Z of the last vector and replaces only Y.
            var before = l?.Last() ?? Vector3.zero;
            setLinkedVariationList(handle, new Vector3(before.x, y.F, before.z), true);
        }

        private void setVariationVectorZ(ScrArg id, ScrArg z) {
            uint handle = Util.convArgtoHash(id);
            var l = getLinkedVariationList(handle);
            // Keeps X and Y of the last vector and replaces only Z.
            var before = l?.Last() ?? Vector3.zero;
            setLinkedVariationList(handle, new Vector3(before.x, before.y, z.F), true);
        }

        private void setVariationVector(ScrArg id, ScrArg x, ScrArg y, ScrArg z) {
            uint handle = Util.convArgtoHash(id);
            // setVariationVector and addVariationVector differ only in the flag they pass to
            // setLinkedVariationList: true here and false for add.
            setLinkedVariationList(handle, new Vector3(x.F, y.F, z.F), true);
        }

        private void addVariationVector(ScrArg id, ScrArg x, ScrArg y, ScrArg z) {
            uint handle = Util.convArgtoHash(id);
            setLinkedVariationList(handle, new Vector3(x.F, y.F, z.F), false);
        }

        private void setVariationVectorNodeCurrent(ScrArg nodeId) {
            uint node = Util.convArgtoHash(nodeId);
            GameObject obj = findNode(node);
            if (null == obj) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 指定されたノードIDが見つかりません。:{nodeId.Str}");
            }

            // The node's hash is used as the variation key, and its local position relative to its
            // parent is stored.
            setLinkedVariationList(node, obj.transform.localPosition, true);
        }

        private void setVariationVectorNodeCurrentAny(ScrArg nodeId, ScrArg wantId) {
            Vector3 vic = Vector3.zero;
            string wid = wantId.Str;

            uint nid = Util.convArgtoHash(nodeId);
            GameObject obj = findNode(nid);
            if (null == obj) {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 指定されたノードIDが見つかりません。:{nodeId.Str}");
            }

            // wantId is matched without regard to case against position, localposition, localscale
            // and localrotation. Any other value gives a warning and stores Vector3.zero.
            wid = wid.ToLower();
            // When the object has a ScenarioNode, the value is read from its Position, Scale or
            // Rotate child; otherwise it is read from the object itself.
            ScenarioNode node = obj.GetComponent<ScenarioNode>();
            if (wid == "position") {
                vic = (null == node ? obj : node.Position).transform.position;
            } else if (wid == "localposition") {
                vic = (null == node ? obj : node.Position).transform.localPosition;
            } else if (wid == "localscale") {
                vic = (null == node ? obj : node.Scale).transform.localScale;
            } else if (wid == "localrotation") {
                // Rotation is stored as Euler angles in degrees from the local rotation
                // quaternion.
                vic = (null == node ? obj : node.Rotate).transform.localRotation.eulerAngles;
            } else {
                Error.warn($"{MethodInfo.GetCurrentMethod().Name} 指定されたwantIdが見つかりません。:{wantId.Str}");
            }
            setLinkedVariationList(nid, vic, true);
        }
    }
}
