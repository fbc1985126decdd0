/*
 * Runs delegates at set times of a legacy Animation clip on a GameObject. The static helpers find
 * or add one AnimationCallback on that object and forward to its private methods. Those methods
 * add an AnimationEvent to the clip, naming onCallback or onOneShotCallback and carrying a handle
 * from a shared counter. When the event fires, Unity calls that method by name with the handle,
 * and the method looks up the stored delegate. One-shot entries are dropped after their first run;
 * repeating entries stay until remove.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Anim {
public class AnimationCallback : MonoBehaviour {

  /// <summary>
  /// obj must also carry the Animation that the instance method reads. Returns -1 for a null
  /// callback, otherwise the new handle.
  /// </summary>
  public static int add( GameObject obj, string clipName, float callbackTime, System.Action callback ) {
    var ac = obj.GetComponent< AnimationCallback >();
    if( null == ac ) ac = obj.AddComponent< AnimationCallback >();
    return ac.add( clipName, callbackTime, callback );
  }

  /// <summary>
  /// An empty clip name makes the instance method use the Animation's default clip.
  /// </summary>
  public static int add( GameObject obj, float callbackTime, System.Action callback ) {
    return add( obj, string.Empty, callbackTime, callback );
  }

  public static int addOneShot( GameObject obj, string clipName, float callbackTime, System.Action callback ) {
    var ac = obj.GetComponent< AnimationCallback >();
    if( null == ac ) ac = obj.AddComponent< AnimationCallback >();
    return ac.addOneShot( clipName, callbackTime, callback );
  }

  public static int addOneShot( GameObject obj, float callbackTime, System.Action callback ) {
    return addOneShot( obj, string.Empty, callbackTime, callback );
  }

  /// <summary>
  /// Removes only from the repeating table. The AnimationEvent stays on the clip, so onCallback
  /// then finds no key and does nothing.
  /// </summary>
  public static void remove( GameObject obj, int handle ) {
    var ac = obj.GetComponent< AnimationCallback >();
    if( null == ac ) return ;
    ac.remove( handle );
  }



  /// <summary>
  /// Shared by both tables, so a handle is unique across repeating and one-shot registrations of
  /// this component.
  /// </summary>
  private int counter_;
  /// <summary>
  /// These strings must match the receiver method names below, because AnimationEvent looks its
  /// target up by name.
  /// </summary>
  private	const string	callbackFunctionName_g      = "onCallback";
  private	const string	oneShotCallbackFunctionName_g      = "onOneShotCallback";
  private Dictionary< int, System.Action >  callbacks_ 			= new Dictionary< int, System.Action >();
  private Dictionary< int, System.Action >  oneShotCallback_ 			= new Dictionary< int, System.Action >();

  /// <summary>
  /// A negative time places the event at the clip's end: -1 on a 2.5 s clip gives 2.5. With
  /// counter_ at 3, the event carries 3, the delegate is stored under 3, counter_ becomes 4 and 3
  /// is returned.
  /// </summary>
  private int add( string clipName, float time, System.Action callback ) {
    if( null == callback ) return -1;
    var anim = this.GetComponent< Animation >();
    var clip = anim.clip;
    if( 0 < clipName.Length ) clip = anim.GetClip( clipName );
    if( time < 0f ) time = clip.length;
    var evt = new AnimationEvent();
    evt.time = time;
    evt.functionName = callbackFunctionName_g;
    evt.intParameter = counter_;
    clip.AddEvent( evt );
    callbacks_.Add( counter_, callback );
    ++counter_;
    return counter_ - 1;
  }

  private int addOneShot( string clipName, float time, System.Action callback ) {
    if( null == callback ) return -1;
    var anim = this.GetComponent< Animation >();
    var clip = anim.clip;
    if( 0 < clipName.Length ) clip = anim.GetClip( clipName );
    if( time < 0f ) time = clip.length;
    var evt = new AnimationEvent();
    evt.time = time;
    evt.functionName = oneShotCallbackFunctionName_g;
    evt.intParameter = counter_;
    clip.AddEvent( evt );
    oneShotCallback_.Add( counter_, callback );
    ++counter_;
    // Returns the handle just stored, matching the key in oneShotCallback_.
    return counter_ - 1;
  }

  private void remove( int handle ) {
    if( ! callbacks_.ContainsKey( handle ) ) return ;
    callbacks_.Remove( handle );
  }

	/// <summary>
	/// Unknown keys are ignored. A found entry is kept, so it runs each time the event fires.
	/// </summary>
	void onCallback( int key ) 
	{
		if( callbacks_.ContainsKey( key ) ) callbacks_[ key ]();
	}

  /// <summary>
  /// Later firings of the same event, on a replay or loop, find no key once the entry is removed.
  /// If the delegate throws, Remove is skipped and the entry stays.
  /// </summary>
  void onOneShotCallback( int key ) 
  {
    if( oneShotCallback_.ContainsKey( key ) ) {
      oneShotCallback_[ key ]();
      oneShotCallback_.Remove( key );
    }
  }
}
}
