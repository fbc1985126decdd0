/*
 * Implements the scenario script's node commands: reading and writing transform values, and
 * tweening a node's position, scale, rotation, look-at direction or shake along a Bezier curve.
 * The curve's control points are the node's current value followed by the points returned by
 * getLinkedVariationList for the node's hash. Each tween is queued as an NTFunc on the NTOperator
 * kept per node hash in nodeNTFuncList_. That operator is created on first use and reused by later
 * actions on the same node. The ease function is looked up in nTweenerList_ by the CRC32 of its
 * name. The WithWait variants are coroutines that yield once per frame until the tween reports it
 * has finished, and the skip methods mark queued functions so they jump to their end state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PageCommon;
using PMath;
using UniRx;
using UnityEngine;
using UnityEngine.UI;




namespace Scenario
{
    //=============================================================================
    /*!
     *  ランタイム時のシナリオメイン
     */
    //=============================================================================
    public	partial class ScenarioPlayer : ScenarioPlayerBase
    {
        #region Lue関数

        #region node系

        /// <summary>
        /// Returns one component of a node's transform value, with wantId choosing the property and
        /// wantVec choosing the axis. When the node has a ScenarioNode, the value is read from its
        /// Position, Scale or Rotate object rather than from the node itself. An unknown wantId
        /// only logs a warning and leaves resultVec at zero, so any axis then reads 0.
        /// </summary>
        private ScrArg getNodeTransform(ScrArg nodeId, ScrArg wantId, ScrArg wantVec)
        {
            Vector3 resultVec = Vector3.zero;
            
            string _wantId = wantId.Str;
            string _wantVec = wantVec.Str;
            uint nodeHash = Util.convArgtoHash(nodeId);
            
            var n = findNode(nodeHash);
            if( null == n )
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。:" + nodeId.Str );

            var nsn = n.GetComponent<ScenarioNode>();
            if( "position" == _wantId )
                resultVec = (!(null==nsn)? nsn.Position: n).transform.position;
            else if( "localPosition" == _wantId )
                resultVec = (!(null==nsn)? nsn.Position: n).transform.localPosition;
            else if( "localScale" == _wantId )
                resultVec = (!(null==nsn)? nsn.Scale: n).transform.localScale;
            else if( "localRotation" == _wantId )
                resultVec = (!(null==nsn)? nsn.Rotate: n).transform.localRotation.eulerAngles;
            else
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたwantIdが見つかりません。:" + wantId.Str );

            // Axis letters match in either case; any other wantVec logs a warning and the method
            // returns 0.
            switch( _wantVec )
            {
            case "x":
            case "X":
                return ScrArg.ret( resultVec.x );
            case "y":
            case "Y":
                return ScrArg.ret( resultVec.y );
            case "z":
            case "Z":
                return ScrArg.ret( resultVec.z );
            }

			Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたwantVecが見つかりません。:" + wantVec.Str );
            return ScrArg.ret(0);
        }

        private void setNodeTransform(ScrArg argNodeId, ScrArg argWantId)
        {
            string _wantId = argWantId.Str;
            uint nodeHash = Util.convArgtoHash(argNodeId);
            
            var n = findNode(nodeHash);
            if( null == n )
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。:" + argNodeId.Str );

            var nsn = n.GetComponent<ScenarioNode>();

            // Applies the last linked variation point as the new value. If the list is null the ?.
            // yields null and ?? gives Vector3.zero; an empty list gives Vector3.zero through
            // LastOrDefault.
            var pos = getLinkedVariationList(nodeHash)?.LastOrDefault() ?? Vector3.zero;
            if( "position" == _wantId )
                (!(null==nsn)? nsn.Position: n).transform.position = pos;
            else if( "localPosition" == _wantId )
                (!(null==nsn)? nsn.Position: n).transform.localPosition = pos;
            else if( "localScale" == _wantId )
                (!(null==nsn)? nsn.Scale: n).transform.localScale = pos;
            else if( "localRotation" == _wantId )
                (!(null==nsn)? nsn.Rotate: n).transform.localRotation = Quaternion.Euler( pos );
            
            //=====================================================================
            //  UI用に拡張
            //
            else if( "anchoredPosition" == _wantId )
            {
                // The "as" cast gives null for a plain Transform, so the UI keys change nothing on
                // non-UI nodes and no warning is logged.
                var rectTransform = (!(null==nsn)? nsn.Position: n).transform as RectTransform;
                if( rectTransform != null )
                    rectTransform.anchoredPosition = pos;
            }
            else if( "anchorMin" == _wantId )
            {
                var rectTransform = (!(null==nsn)? nsn.Position: n).transform as RectTransform;
                if( rectTransform != null )
                    rectTransform.anchorMin = new Vector2( pos.x, pos.y );
            }
            else if( "anchorMax" == _wantId )
            {
                var rectTransform = (!(null==nsn)? nsn.Position: n).transform as RectTransform;
                if( rectTransform != null )
                    rectTransform.anchorMax = new Vector2( pos.x, pos.y );
            }
            else if( "pivot" == _wantId )
            {
                var rectTransform = (!(null==nsn)? nsn.Position: n).transform as RectTransform;
                if( rectTransform != null )
                    rectTransform.pivot = new Vector2( pos.x, pos.y );
            }

            else
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたwantIdが見つかりません。:" + argWantId.Str );
        }

        #region 位置移動
        /// <summary>
        /// Script entry point that starts the move without waiting for it.
        /// </summary>
        private void playNodeTransform(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            playNodeTransform(Util.convArgtoHash(nodeId), easeType.Str, sec.F);
        }
        private IEnumerator playNodeTransformWithWait(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            bool loop = true;
            // The callback clears loop when the tween finishes. With sec <= 0 the callback runs
            // synchronously inside the call, so the while loop below never yields.
            playNodeTransform(Util.convArgtoHash(nodeId), easeType.Str, sec.F, ()=> { loop = false; });
            while(loop) yield return null;
        }
        private void playNodeTransform(uint hash, string easeType, float sec, System.Action onFinish = null)
        {
            var n = findNode(hash);
            if( null == n )
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。" );
            
            var node = n.GetComponent<ScenarioNode>();
            var target = (null != node)? node.Position: n;
            // The current local position is the first control point, so the curve starts where the
            // node is now and passes toward each linked variation point in order.
            var list = new List<Vector3>{ target.transform.localPosition };
            list.AddRange(getLinkedVariationList(hash));
            var width = list.ToArray();
            
            NTOperator nto = null;
            // Operators are cached per node hash, so later actions on the same node are added to
            // the same operator instead of a new one.
            if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                nodeNTFuncList_.Add( hash, nto = new NTOperator(n) );
            
            playNodeActionBase(nto, easeType, sec, hash, node?.GetComponent<NodeAttribute>(), (b,v)=>
            {
                // v is the eased 0..1 parameter from playNodeActionBase, mapped along the curve
                // through all control points.
                nto.setPos( BezierCurve.evaluate( width,v ) );
                
                if( b )
                {
                    if( onFinish != null )
                        onFinish();
                }
            });
        }
        #endregion

        #region スケール変更
        /// <summary>
        /// Scale counterpart of playNodeTransform, with the same argument conversion.
        /// </summary>
        private void playNodeScale(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            playNodeScale(Util.convArgtoHash(nodeId), easeType.Str, sec.F);
        }
        
        private IEnumerator playNodeScaleWithWait(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            bool loop = true;
            playNodeScale(Util.convArgtoHash(nodeId), easeType.Str, sec.F, ()=> { loop = false; });
            while(loop) yield return null;
        }
        private void playNodeScale(uint hash, string easeType, float sec, System.Action onFinish = null)
        {
            var n = findNode(hash);
            if( null == n )
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。" );
            
            var node = n.GetComponent<ScenarioNode>();
            var target = (null != node)? node.Scale: n;
            // Control points start at the current localScale and continue through the linked
            // points as absolute scales.
            var list = new List<Vector3>{ target.transform.localScale };
            list.AddRange(getLinkedVariationList(hash));
            var width = list.ToArray();
            
            NTOperator nto = null;
            if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                nodeNTFuncList_.Add( hash, nto = new NTOperator(n) );
            
            // The NodeAttribute is read from the node object n itself, not from its ScenarioNode
            // component.
            playNodeActionBase(nto, easeType, sec, hash, n?.GetComponent<NodeAttribute>(), (b,v)=>
            {
                nto.setScale( BezierCurve.evaluate( width,v ) );
                
                if( b )
                {
                    if( onFinish != null )
                        onFinish();
                }
            });
        }
        #endregion

        #region 回転
        /// <summary>
        /// Rotation counterpart of playNodeTransform, with the same argument conversion.
        /// </summary>
        private void playNodeRotate(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            playNodeRotate(Util.convArgtoHash(nodeId), easeType.Str, sec.F);
        }
        
        private IEnumerator playNodeRotateWithWait(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            bool loop = true;
            playNodeRotate(Util.convArgtoHash(nodeId), easeType.Str, sec.F, ()=> { loop = false; });
            while(loop) yield return null;
        }
        private void playNodeRotate(uint hash, string easeType, float sec, System.Action onFinish = null)
        {
            var n = findNode(hash);
            if( null == n )
				Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。" );
            
            var node = n.GetComponent<ScenarioNode>();
            var target = (null != node)? node.Rotate: n;
            
            var firstRot = target.transform.localRotation.eulerAngles;
            var vars = getLinkedVariationList(hash);
            var list = new List<Vector3>{ target.transform.localRotation.eulerAngles };
            // Unlike position and scale, linked points are offsets added to the starting Euler
            // angles. For example, a start of (0,90,0) and a variation of (0,45,0) gives a control
            // point of (0,135,0).
            for( int i = 0; i < vars.Count; ++i )
                list.Add( firstRot + vars[i] );
            var width = list.ToArray();
            
            NTOperator nto = null;
            if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                nodeNTFuncList_.Add( hash, nto = new NTOperator(n) );
            
            playNodeActionBase(nto, easeType, sec, hash, n?.GetComponent<NodeAttribute>(), (b,v)=>
            {
                nto.setRot( BezierCurve.evaluate( width,v ) );
                
                if( b )
                {
                    if( onFinish != null )
                        onFinish();
                }
            });
        }
        #endregion

        #region 注視
        /// <summary>
        /// Turns the node toward each linked point in sequence.
        /// </summary>
        private void playNodeLookAt(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            playNodeLookAt(Util.convArgtoHash(nodeId), easeType.Str, sec.F);
        }

        private IEnumerator playNodeLookAtWithWait(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            bool loop = true;
            playNodeLookAt(Util.convArgtoHash(nodeId), easeType.Str, sec.F, ()=> { loop = false; });
            while(loop) yield return null;
        }
        
        private void playNodeLookAt(uint hash, string easeType, float sec, System.Action onFinish = null)
        {
            var n = findNode(hash);
            // This method calls Error.stop where the other actions call warn.
            if( null == n )
				Diagnostics.Error.stop( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。" );

            var node = n.GetComponent<ScenarioNode>();
            var rotateTarget = (null != node)? node.Rotate: n;
            var positionTarget = (null != node)? node.Position.transform: n.transform;
            var vars = getLinkedVariationList(hash);

            // Each starting angle goes through normalizeDegree, the same function applied to the
            // computed targets, so the curve blends angles in one convention.
            var firstRot = new Vector3(
                                PMath.Statics.normalizeDegree( rotateTarget.transform.localRotation.eulerAngles.x),
                                PMath.Statics.normalizeDegree( rotateTarget.transform.localRotation.eulerAngles.y),
                                PMath.Statics.normalizeDegree( rotateTarget.transform.localRotation.eulerAngles.z));
            var list = new List<Vector3>{ firstRot };
            // 注意：三角関数のラジアンは-PI,PIの範囲。
            // これを度で返すので角度補正が必要
            for( int i = 0; i < vars.Count; ++i )
            {
                // The direction runs from the variation point to the node's world position. Pitch
                // is atan2 of the height over the horizontal length, and yaw is atan2(v.x, -v.z).
                // For example, a node at the origin and a point at (0,0,10) give v=(0,0,-10), so
                // yaw = atan2(0,10) = 0 and pitch = 0.
                var v = ( positionTarget.position - vars[i] );
                var rot = new Vector3(
                                Mathf.Atan2( v.y, Mathf.Sqrt(v.x*v.x + v.z*v.z) ),
                                Mathf.Atan2( v.x, -v.z ),
                                0)
                                * Mathf.Rad2Deg
                                + positionTarget.localRotation.eulerAngles;
                rot = new Vector3(
                        PMath.Statics.normalizeDegree( rot.x ),
                        PMath.Statics.normalizeDegree( rot.y ),
                        PMath.Statics.normalizeDegree( rot.z ));

                list.Add(rot);
            }
            var width = list.ToArray();
            
            NTOperator nto = null;
            if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                nodeNTFuncList_.Add( hash, nto = new NTOperator(n) );
            
            playNodeActionBase(nto, easeType, sec, hash, n?.GetComponent<NodeAttribute>(), (b,v)=>
            {
                nto.setRot( BezierCurve.evaluate( width,v ) );
                
                if( b )
                {
                    if( onFinish != null )
                        onFinish();
                }
            });
        }
        #endregion

        #region 基本
        
        /// <summary>
        /// Queues a 0..1 eased progress function on a node operator and reports each frame's value
        /// to action as (finished, eased t).
        /// </summary>
        private void playNodeActionBase(
            NTOperator ntOperator,
            string easeType, float sec, uint id,
            NodeAttribute na,
            System.Action<bool,float> action
        )
        {
            // A zero or negative duration applies the end value immediately. Here action(true, 1)
            // runs before the operator's update(true), and no function is queued.
            if( sec <= 0.0f )
            {
                action(true, 1.0f);
                ntOperator.update(true);
                return;
            }

            NTweener.TweenerFunc func;
            // Ease functions are keyed by the CRC32 of the name string; an unknown name only logs
            // a warning.
            if( !nTweenerList_.TryGetValue( CRC32.compute( easeType ), out func ) )
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定したeaseTypeは対応していません。 :" + easeType );
            
            var attr = NTFunc.Attribute.None;
            // A NoSkip node attribute marks the function, so skipNodeActionAll leaves it running.
            if( null != na && na.type == NodeAttribute.Type.NoSkip )
                attr |= NTFunc.Attribute.NoSkip;

            // The timer starts at one step, and each call adds another before t is computed, so
            // the first call already sees two steps. For example, with a step of 0.1 and sec=1,
            // the first t is 0.2.
            var timer = Timer.Statics.fixedDeltaT(2f, false);
            ntOperator.addFunc( new NTFunc( id, attr,
                (status)=>
                {
                    timer += Timer.Statics.fixedDeltaT(2f, false);
                    var t = Mathf.Clamp01( (0 < sec)? (timer/sec): 1.0f );
                    bool finish = (1.0f <= t);
                    
                    // Skip pins the progress at 1, so the value jumps to the end, while a stop
                    // forces finish on this call.
                    if( NTFunc.isSkip(status) ) t = 1.0f;
                    if( NTFunc.isStop(status) ) finish = true;
    
                    if( action != null )
                        action(finish, func( 0.0f, 1.0f, t ) );
                    
                    return finish;
                }));
        }
        
        /// <summary>
        /// Scalar variant that eases directly from src to des. It appends to ntFuncList_ instead of
        /// to a per-node operator, so only skipNodeAction and skipNodeActionAll reach it by id.
        /// </summary>
        private void playNodeActionBase(
            float src, float des,
            string easeType, float sec, uint id,
            NodeAttribute na,
            System.Action<bool,float> action
        )
        {
            if( sec <= 0.0f )
            {
                // With no duration the destination value is delivered at once as a finished
                // result.
                action(true, des);
                return;
            }

            NTweener.TweenerFunc func;
            if( !nTweenerList_.TryGetValue( CRC32.compute( easeType ), out func ) )
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定したeaseTypeは対応していません。 :" + easeType );
            
            var attr = NTFunc.Attribute.None;
            if( null != na && na.type == NodeAttribute.Type.NoSkip )
                attr |= NTFunc.Attribute.NoSkip;

            var timer = Timer.Statics.fixedDeltaT(2f, false);
            ntFuncList_.Add( new NTFunc( id, attr,
                (status)=>
                {
                    timer += Timer.Statics.fixedDeltaT(2f, false);
                    var t = Mathf.Clamp01( (0 < sec)? (timer/sec): 1.0f );
                    bool finish = (1.0f <= t);
                    
                    if( NTFunc.isSkip(status) ) t = 1.0f;
                    if( NTFunc.isStop(status) ) finish = true;
    
                    if( action != null )
                        action(finish, func( src, des, t ) );

                    return finish;
                }));
        }
        #endregion

        #region 振動
        /// <summary>
        /// Shake with explicit ping-pong and loop flags; isOneShot is false here.
        /// </summary>
        private void playNodeShake(ScrArg nodeId, ScrArg easeType, ScrArg sec, ScrArg isPingPong, ScrArg isLoop)
        {
            var hash = Util.convArgtoHash(nodeId);
            var target = findNode(hash);
            if( null != target )
            {
                // Zero is the first control point, so the shake amplitude curve starts from no
                // offset and the rest position is zero.
                var list = new List<Vector3>{ Vector3.zero };
                list.AddRange(getLinkedVariationList(hash));
                var width = list.ToArray();
                
                NTOperator nto = null;
                if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                    nodeNTFuncList_.Add( hash, nto = new NTOperator(target) );
                
                // Each frame's random offset is handed to the operator through setShake.
                playNodeShakeBase(nto, width, easeType.Str, sec.F, isPingPong.Bool, isLoop.Bool, false, hash,
                            target?.GetComponent<NodeAttribute>(),
                            (b,v)=> nto.setShake(v)
                );
            }
            else
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。:" + nodeId.Str );
        }
        
        /// <summary>
        /// One-shot shake: no ping-pong, no loop, and the isOneShot path in playNodeShakeBase.
        /// </summary>
        private void playNodeShake(ScrArg nodeId, ScrArg easeType, ScrArg sec)
        {
            var hash = Util.convArgtoHash(nodeId);
            var target = findNode(hash);
            if( null != target )
            {
                var list = new List<Vector3>{ Vector3.zero };
                list.AddRange(getLinkedVariationList(hash));
                var width = list.ToArray();
                
                NTOperator nto = null;
                if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                    nodeNTFuncList_.Add( hash, nto = new NTOperator(target) );
                
                playNodeShakeBase(nto, width, easeType.Str, sec.F, false, false, true, hash,
                                target?.GetComponent<NodeAttribute>(),
                                (b,v)=> nto.setShake(v)
                );
            }
            else
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。:" + nodeId.Str );
        }
        
        private IEnumerator playNodeShakeWithWait(ScrArg nodeId, ScrArg easeType, ScrArg sec, ScrArg isPingPong)
        {
            var hash = Util.convArgtoHash(nodeId);
            var targetNode = findNode(hash);
            if( null != targetNode )
            {
                bool loop = true;
                var list = new List<Vector3>{ Vector3.zero };
                list.AddRange(getLinkedVariationList(hash));
                var width = list.ToArray();
                
                NTOperator nto = null;
                if( !nodeNTFuncList_.TryGetValue( hash, out nto ) )
                    nodeNTFuncList_.Add( hash, nto = new NTOperator(targetNode) );
                
                playNodeShakeBase(nto, width, easeType.Str, sec.F, isPingPong.Bool, false, false, hash,
                                targetNode?.GetComponent<NodeAttribute>(),
                                (b,v)=>
                                {
                                    // The flag is driven from the finish value that the shake
                                    // function reports on each call.
                                    loop = !b;
                                    nto.setShake(v);
                                }
                            );

                NTweener.TweenerFunc func;
                // playNodeShakeBase queues nothing when the ease name is unknown, so without this
                // check the coroutine would wait forever for a callback that never comes.
                if( !nTweenerList_.TryGetValue( CRC32.compute( easeType.Str ), out func ) )
                    loop = false;
                while(loop) yield return null;
            }
            else
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定されたノードIDが見つかりません。:" + nodeId.Str );
        }
        
        /// <summary>
        /// Core shake driver. Progress t follows the chosen mode, and each frame a random per-axis
        /// offset is produced whose bound is the eased amplitude taken from the width curve.
        /// </summary>
        private void playNodeShakeBase(
            NTOperator nto, Vector3[] width,
            string easeType, float sec, bool isPingPong, bool isLoop, bool isOneShot,
            uint nodeId,
            NodeAttribute na,
            System.Action<bool, Vector3> action
        )
        {
            //parameter-set
            NTweener.TweenerFunc func;
            var attr = NTFunc.Attribute.None;
            if( null != na && na.type == NodeAttribute.Type.NoSkip )
                attr |= NTFunc.Attribute.NoSkip;

            // In ping-pong mode each direction gets half the duration, so a full forward-and-back
            // cycle takes sec.
            sec = (!isPingPong)? sec: (sec/2);
            bool forward = true;
            if( nTweenerList_.TryGetValue( CRC32.compute( easeType ), out func ) )
            {
                //初回振動再生用
                float timer = 0.0f;
                // Fraction of the one-shot path actually covered. It stays 1 until a stop shrinks
                // it to the progress reached, so the return trip takes proportionally less time.
                var maxTime = 1.0f; //ストップ時に終端への移動に要する時間
                bool finish = false;
            
                nto.addFunc(new NTFunc( nodeId, attr,
                    (status)=>
                    {
                        timer += Timer.Statics.fixedDeltaT(2f, false);
                        var t = 0.0f;
                        
                        // Skip marks the function finished, so the action below receives the rest
                        // value.
                        if( NTFunc.isSkip(status) )
                        {
                            t = 0.0f;
                            finish = true;
                        }
                        
                        if( isOneShot )
                        {
                            //１周性の挙動
                            //ストップは終端への移動拡張処理が必要
                            t = Mathf.Clamp01( (0 < sec)? (timer/(sec*maxTime)): 1.0f );
                            // While moving forward, t rises and holds at 1 without finishing. Only
                            // a stop followed by the return to 0, or a skip, ends a one-shot
                            // shake.
                            t = Mathf.Clamp01( (!forward)? (1.0f-t): t );
                            t *= maxTime;
                            // The first stop during the forward phase resets the timer and records
                            // the reached t. For example, stopping at t=0.4 with sec=2 makes the
                            // return run from 0.4 to 0 over 0.8 seconds.
                            if( NTFunc.isStop(status) )
                            {
                                if( forward )
                                {
                                    timer = 0.0f;
                                    maxTime = t;
                                }
                                forward = false;
                            }
                            
                            if( !forward && t <= 0.0f )
                                finish = true;
                        }
                        else
                        {
                            //ループ挙動
                            //終端に到達する時刻を判定し、forwardのフェーズでループかpingpong判定、backwardはpingpong判定
                            //終端に到達しており、ストップをかけられた時も原点にもどるための挙動を実装
                            float dest = (!forward)? 0.0f: 1.0f;
                            // Loop mode: dest is the end for the current direction. The backward
                            // phase reverses t, so it travels from 1 to 0.
                            t = Mathf.Clamp01( (0 < sec)? (timer/sec): dest );
                            t = Mathf.Clamp01((!forward)? (1-t): t);
                            bool isEnd = (!forward)? (t <= dest): (dest <= t);
                            // At the end of a phase a non-looping shake finishes. Without
                            // ping-pong that happens on the first end; with ping-pong it happens
                            // only when the backward phase ends. Ping-pong flips the direction,
                            // and the timer restarts either way. For example, with ping-pong, no
                            // loop and sec=2, the direction turns at 1s and the shake finishes at
                            // 2s.
                            if( isEnd )
                            {
                                if( !isLoop )
                                    finish = ( (!isPingPong) || !forward );

                                if( isPingPong )
                                    forward = !forward;

                                timer = 0.0f;
                            }
                            // In loop mode a stop ends the shake immediately, without the one-shot
                            // return.
                            if( NTFunc.isStop(status) )
                                finish = true;
                        }

                        if( action != null )
                        {
                            // The first control point is both the ease start and the value
                            // delivered on finish, so a finished shake rests there.
                            var target = width.FirstOrDefault();
                            //振動中も多項式の更新が必要
                            var _pos = BezierCurve.evaluate( width,t );
                            // The ease runs per axis from the first control point toward the curve
                            // point at t, giving the current amplitude bound for that axis.
                            var _x = func(target.x,_pos.x,t);
                            var _y = func(target.y,_pos.y,t);
                            var _z = func(target.z,_pos.z,t);
                            // While running, each axis gets a fresh random offset within plus or
                            // minus its bound; on finish the rest value is sent instead.
                            action(finish,
                                        (!finish)?
                                        new Vector3( UnityEngine.Random.Range(-_x,_x), UnityEngine.Random.Range(-_y,_y), UnityEngine.Random.Range(-_z,_z) ):
                                        target );
                        }
                        
                        return finish;
                    }
                ));
            }
            else
                Diagnostics.Error.warn( System.Reflection.MethodInfo.GetCurrentMethod().Name + " 指定したeaseTypeは対応していません。 :" + easeType );
        }
        #endregion
        #region skip
        /// <summary>
        /// Skips every action for one node, in both ntFuncList_ and that node's operator, without
        /// checking the NoSkip attribute.
        /// </summary>
        private void skipNodeAction(ScrArg nodeId)
        {
            uint hash = Util.convArgtoHash(nodeId);
            var funcs = ntFuncList_.FindAll(f => f.id == hash);
            for( int i = 0; i < funcs.Count; ++i )
                funcs[i].status = NTFunc.Status.Skip;
            
            foreach( var nto in nodeNTFuncList_ )
                if( nto.Key == hash )
                    nto.Value.setStatus(NTFunc.Status.Skip);
        }
        
        /// <summary>
        /// Skips everything except NoSkip work. An operator is left untouched when any of its
        /// functions has NoSkip, so its other functions keep running too.
        /// </summary>
        private void skipNodeActionAll()
        {
            for( int i = 0; i < ntFuncList_.Count; ++i )
                if( !ntFuncList_[i].isAttribute(NTFunc.Attribute.NoSkip) )
                    ntFuncList_[i].status = NTFunc.Status.Skip;
            
            foreach( var nto in nodeNTFuncList_ )
                if( !nto.Value.anyAttribute(NTFunc.Attribute.NoSkip) )
                    nto.Value.setStatus(NTFunc.Status.Skip);
        }
        #endregion    
        #endregion

        #endregion
    }
}
