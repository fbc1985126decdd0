/*
 * Receives animation events by method name. event_callback runs the delegate registered under a
 * handle and removes it afterwards when it was registered as once. event_playSe passes its string
 * id to Sound.Player.playSE.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Anim {
public class AnimationGameEvent : MonoBehaviour {

  private struct CallbackInfo {
    public System.Action callback;
    public bool isOnce;
  }

  private Dictionary< int, CallbackInfo > callbacks_   = new Dictionary< int, CallbackInfo >();

  void event_callback( int handle ) 
  {
    CallbackInfo info;
    if( callbacks_.TryGetValue( handle, out info ) ) {
      info.callback();
      if( info.isOnce ) remove( handle );
    }
  }

  void event_playSe( string seId ) 
  {
    Sound.Player.playSE( seId );
  }

  public bool isRegisted( int handle )  {
    return callbacks_.ContainsKey( handle );
  }

  /// <summary>
  /// Returns false without change when callback is null or the handle is taken, so the first
  /// registration for a handle wins.
  /// </summary>
  public bool regist( int handle, System.Action callback, bool isOnce ) {
    if( null == callback ) return false;
    if( isRegisted( handle ) ) return false;
    var info    = new CallbackInfo();
    info.callback   = callback;
    info.isOnce     = isOnce;
    callbacks_.Add( handle, info );
    return  true;
  }

  public void remove( int handle ) {
    callbacks_.Remove( handle );
  }
}
}
