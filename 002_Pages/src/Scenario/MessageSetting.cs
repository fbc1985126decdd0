/*
 * Holds the per-message playback state a scenario builds up before a line is shown: logging and
 * auto-advance flags, window appearance, voice and lip sync, and time-stamped lists of animation,
 * emotion, icon noise, cheek and face events, plus text variables and extra messages keyed by id.
 * A new instance takes its defaults from reset rather than from the field initializers. The copy
 * constructor gives a snapshot whose event lists hold new objects. Every timed event derives from
 * StrmBase, whose sort method orders events by start second.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenario
{
  public class MessageSetting {
    public const float DEFAULT_AUTO_NEXT_SEC = -1f;
    /// <summary>
    /// Both constructors overwrite these initializers: the default one calls reset, which sets
    /// isRecordLog, showNextIcon and isClick2Next to true, and the copy constructor takes them from
    /// the source.
    /// </summary>
    public bool isRecordLog = false;
    public bool showNextIcon = false;
    public float autoNextSec = -1f;

    public bool isClick2Next = false;

    public uint msgAssignId = 0;

    public MessageWindow.Setting msgSetting = new MessageWindow.Setting();

    public bool isFullVoice = false;

    public Voice voice = new Voice();
    public LipSync lipSync = new LipSync();

    public List<Animation> animationList = new List<Animation>();
    public List<Emotion> emotionList = new List<Emotion>();
    public List<IconNoize> iconNoize = new List<IconNoize>();
    public List<AvatarCheek> avatarCheek = new List<AvatarCheek>();
    public List<AvatarFace> avatarFace = new List<AvatarFace>();

    /// <summary>
    /// Name-to-value text variables, which MiniGame.Base.getMsg substitutes into messages through
    /// Util.convVarTag. The copy constructor copies each value into a new dictionary with
    /// string.Copy.
    /// </summary>
    public Dictionary<string, string> variable = new Dictionary<string, string>();

    //--------------------------------------------
    // 追加メッセージ情報
    public Dictionary<uint, Additional> addMsgList = new Dictionary<uint, Additional>();

    public MessageSetting() { reset(); }
    /// <summary>
    /// Deep-copies voice, lip sync, animations, emotions, cheeks and variables; msgSetting is a
    /// struct so assignment copies it, though its AutoPosition reference is shared. iconNoize and
    /// avatarFace are copied too, and addMsgList is always empty in the copy.
    /// </summary>
    public MessageSetting( MessageSetting copy )
    {
      this.isRecordLog  = copy.isRecordLog;
      this.showNextIcon = copy.showNextIcon;
      this.autoNextSec  = copy.autoNextSec;
      this.isClick2Next = copy.isClick2Next;
      this.msgAssignId  = copy.msgAssignId;
      this.msgSetting   = copy.msgSetting;
      this.isFullVoice  = copy.isFullVoice;

      this.voice   = new Voice( copy.voice );
      this.lipSync = new LipSync( copy.lipSync );

      this.animationList = new List<Animation>();
      for( int i=0; i<copy.animationList.Count; ++i )
      {
        this.animationList.Add( new Animation(copy.animationList[i]) );
      }

      this.emotionList = new List<Emotion>();
      for( int i=0; i<copy.emotionList.Count; ++i )
      {
        this.emotionList.Add( new Emotion(copy.emotionList[i]) );
      }

      // This constructor does not call reset, so these three lists are still the empty ones from
      // the field initializers, and appending leaves exactly the copied entries.
      for( int i=0; i<copy.avatarCheek.Count; ++i )
        this.avatarCheek.Add( new AvatarCheek(copy.avatarCheek[i]) );
      // IconNoize has no copy constructor, so each copy is rebuilt from its Enabled and StartSec.
      for( int i=0; i<copy.iconNoize.Count; ++i )
        this.iconNoize.Add( new IconNoize(copy.iconNoize[i].Enabled, copy.iconNoize[i].StartSec) );
      for( int i=0; i<copy.avatarFace.Count; ++i )
        this.avatarFace.Add( new AvatarFace(copy.avatarFace[i]) );
    
      foreach( var e in copy.variable )
        this.variable.Add( e.Key, string.Copy(e.Value) );
    
      this.addMsgList = new Dictionary<uint, Additional>();
    }

    public virtual void reset()
    {
      isRecordLog = true;
      showNextIcon = true;
      autoNextSec = DEFAULT_AUTO_NEXT_SEC;
      
      isClick2Next = true;

      msgAssignId = 0;

      // msgSetting is a struct field, so calling reset on it changes this instance's value in
      // place; visibility, speed and teller return to defaults and any AutoPosition is dropped.
      msgSetting.reset();

      voice.reset();

      isFullVoice = false;
      // Passing true also restores Speed to the 0.2 default, whereas a plain reset() keeps a speed
      // set by setSpeed.
      lipSync.reset(true);

      animationList.Clear();
      emotionList.Clear();
      iconNoize.Clear();
      avatarCheek.Clear();
      avatarFace.Clear();

      variable.Clear();

     this.addMsgList.Clear();
    }

    /// <summary>
    /// Base for time-stamped events; StartSec is fixed at construction and is the only value sort
    /// compares.
    /// </summary>
    public abstract class StrmBase
    {
      public float StartSec { get; private set; }

      public StrmBase( float startSec ) { this.StartSec = startSec; }

      /// <summary>
      /// Comparison for List.Sort giving ascending StartSec: for 0.5 and 1.2 it returns -1, so the
      /// 0.5 event comes first. Equal times return 0, and since List.Sort is not stable, events
      /// sharing a start second may end up in any order.
      /// </summary>
      public static int sort( StrmBase l, StrmBase r )
      {
        if( l.StartSec > r.StartSec ) return 1;
        if( l.StartSec < r.StartSec ) return -1;
        return 0;
      }
    }

    public class Voice {
      public bool Enabled { get; private set; }

      public uint ActressId { get; private set; }
      public string VoiceId { get; private set; }

      public Voice() {}
      public Voice( Voice copy )
      {
        this.Enabled = copy.Enabled;
        this.ActressId = copy.ActressId;
        this.VoiceId = copy.VoiceId;
      }

      /// <summary>
      /// Enables the voice and records the actress id and voice id; reset turns it off and clears
      /// them to 0 and an empty string.
      /// </summary>
      public void setup(uint actressid, System.String voiceId)
      {
        this.Enabled = true;
        
        this.ActressId = actressid;
        this.VoiceId = voiceId;
      }

      public void reset()
      {
        this.Enabled = false;
        
        this.ActressId = 0;
        this.VoiceId   = string.Empty;
      }
    }

    public class LipSync {
      private const float DEF_SPEED = 0.2f;

      public bool  Enabled { get; private set; }

      public uint  Handle { get; private set; }

      public float Speed { get; private set; }

      public LipSync() {}
      /// <summary>
      /// Speed is copied too, so a copy keeps a speed set by setSpeed.
      /// </summary>
      public LipSync( LipSync copy )
      {
        this.Enabled = copy.Enabled;

        this.Handle = copy.Handle;
        this.Speed  = copy.Speed;
      }

      /// <summary>
      /// Both setup overloads only enable lip sync and store the handle; Speed is left as it was.
      /// </summary>
      public void setup(uint handle, string type, int sec)
      {
        this.Enabled = true;
        
        this.Handle = handle;
      }

      public void setup(uint handle)
      {
        this.Enabled = true;
        
        this.Handle = handle;
      }

      public void setSpeed( float speed )
      {
        this.Speed = speed;
      }

      /// <summary>
      /// Disables lip sync and clears the handle; Speed goes back to 0.2 only when resetSpeed is
      /// true. An instance from the parameterless constructor has Speed 0 until reset(true) or
      /// setSpeed runs.
      /// </summary>
      public void reset(bool resetSpeed = false)
      {
        this.Enabled = false;

        this.Handle = 0;

        if( resetSpeed )
          this.Speed = DEF_SPEED;
      }
    }

    public class Animation : StrmBase
    {
      public uint  Handle { get; private set; }
      public uint  State  { get; private set; }
      public float TransDuration { get; private set; }
      public float NormalizedTime{ get; private set; }

      public Animation( Animation copy ) : base( copy.StartSec )
      {
        this.Handle = copy.Handle;
        this.State  = copy.State;

        this.TransDuration  = copy.TransDuration;
        this.NormalizedTime = copy.NormalizedTime;
      }

      /// <summary>
      /// NormalizedTime is negative infinity when the caller leaves it out.
      /// </summary>
      public Animation(uint handle, uint state, float sec, float transDuration, float normalizedTime = float.NegativeInfinity) : base(sec)
      {
        Handle = handle;
        State = state;
        TransDuration = transDuration;
        NormalizedTime = normalizedTime;
      }
    }

    public class Emotion : StrmBase
    {
      public uint  Handle { get; private set; }
      public uint  Emote { get; private set; }

      public Emotion(Emotion copy) : base(copy.StartSec)
      {
        this.Handle = copy.Handle;
        this.Emote = copy.Emote;
      }

      public Emotion(uint handle, uint emo, float sec) : base(sec)
      {
        Handle = handle;
        Emote = emo;
      }
    }

    public class IconNoize : StrmBase
    {
      public bool Enabled { get; private set; }

      public IconNoize(bool enabled, float sec) : base(sec)
      {
        Enabled = enabled;
      }
    }


    public class AvatarCheek : StrmBase
    {
      public uint  Handle { get; private set; }
      public float Rate { get; private set; }

      public AvatarCheek(uint handle, float rate, float startSec) : base(startSec)
      {
        Handle = handle;
        Rate = rate;
      }

      public AvatarCheek(AvatarCheek copy) : base(copy.StartSec)
      {
        Handle = copy.Handle;
        Rate = copy.Rate;
      }
    }

    public class AvatarFace : StrmBase
    {
      public uint   Handle { get; private set; }
      public string FaceId { get; private set; }
      public float  TransDuration { get; private set; }

      public float StartNormalizeT { get; private set; }

      public AvatarFace(uint handle, string faceId, float transDuration, float startNormalizeT, float startSec) : base(startSec)
      {
        Handle = handle;
        FaceId = faceId;
        TransDuration = transDuration;
        StartNormalizeT = startNormalizeT;
      }

      public AvatarFace(AvatarFace copy) : base(copy.StartSec)
      {
        Handle = copy.Handle;
        FaceId = copy.FaceId;
        TransDuration = copy.TransDuration;
        StartNormalizeT = copy.StartNormalizeT;
      }
    }

    /// <summary>
    /// An extra message paired with its own settings, stored in addMsgList. setup keeps the given
    /// MessageSetting by reference, so later changes to that object show through Setting.
    /// </summary>
    public class Additional {

      public Additional() {}
      public string Msg { get; set;  }

      public MessageSetting Setting { get; set; }

      public void setup( string msg, MessageSetting ms )
      {
        this.Msg = msg;
        this.Setting = ms;
      }
    }
  }
}
