// Stand-in for Unity's UnityEngine.Animator: keeps its controller, parameters and the state played; a state of the
// controller's state machine runs over the frames for its length (at the animator's speed) and goes on along its exit
// transition, as Unity's state machine does; any other state lasts no time, so it reads as finished. A cross-fade (the
// overloads Anim.AnimationOperator uses too) plays the state at once, as Play does. Keeps the look-at IK's weights and
// position, each layer's weight and the behaviours added to its controller; the clip of the state played (as the avatar
// reads it) is the controller's clip of that name, with its override. While a state plays, its clip's animation events
// are sent at their time, once a frame after the scripts' Update, to the scripts on the animator's object, each with the
// int (or enum) its method takes, as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State;
        float m_StateStart;
        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name ?? "") h = (h ^ c) * 16777619; return h; }
        }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public int layerCount { get { return 1; } }
        T Get<T>(int id) { object v; return m_Params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Params.Remove(id); }
        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; m_StateStart = Time.time; Evented(); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(int stateHashName, float transitionDuration) { Play(stateHashName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(int stateHashName, float transitionDuration, int layer) { Play(stateHashName, layer); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void Update(float deltaTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { var length = Run(); return new AnimatorStateInfo { m_Hash = m_State, m_Time = Time.time - m_StateStart, m_Length = length }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool HasState(int layerIndex, int stateID) { return true; }
        readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        public void PlayInFixedTime(string stateName) { Play(stateName); }
        public void PlayInFixedTime(string stateName, int layer) { Play(stateName, layer); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer); }
        public void PlayInFixedTime(int stateNameHash) { Play(stateNameHash); }
        public void PlayInFixedTime(int stateNameHash, int layer) { Play(stateNameHash, layer); }
        public void PlayInFixedTime(int stateNameHash, int layer, float fixedTime) { Play(stateNameHash, layer); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        // The controller's behaviour of that type; one is made the first time it is asked for.
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in m_Behaviours) if (b is T) return (T)b;
            var nb = ScriptableObject.CreateInstance<T>();
            m_Behaviours.Add(nb);
            return nb;
        }

        public bool GetBool(int id) { return Get<bool>(id); }

        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime) { Play(stateHashName, layer, normalizedTime); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration) { Play(stateHashName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer) { Play(stateHashName, layer); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer, float fixedTime) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer, float fixedTime) { Play(stateHashName, layer); }

        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }

        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = new List<T>();
            foreach (var b in m_Behaviours) { var t = b as T; if (t != null) found.Add(t); }
            return found.ToArray();
        }

        public float lookAtBodyWeight { get; private set; }
        public float lookAtHeadWeight { get; private set; } = 1f;

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight)
        {
            SetLookAtWeight(weight);
            lookAtBodyWeight = bodyWeight;
            lookAtHeadWeight = headWeight;
        }

        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var ctrl = runtimeAnimatorController;
            var over = ctrl as AnimatorOverrideController;
            var source = over != null ? over.runtimeAnimatorController : ctrl;
            if (source == null) return new AnimatorClipInfo[0];
            foreach (var c in source.animationClips) {
                if (c == null || StringToHash(c.name) != m_State) continue;
                var clip = (over != null ? over[c] : null) ?? c;
                return new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
            }
            return new AnimatorClipInfo[0];
        }

        // No transition is ever under way in the stand-in, so there is no next clip.
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        // The state reached by now; its length (0 for a state the controller does not hold).
        float Run()
        {
            var over = runtimeAnimatorController as AnimatorOverrideController;
            var ctrl = over != null ? over.runtimeAnimatorController : runtimeAnimatorController;
            KeyValuePair<float, int> s;
            while (ctrl != null && ctrl.m_States.TryGetValue(m_State, out s))
            {
                if (s.Value == 0 || speed <= 0f || (Time.time - m_StateStart) * speed < s.Key) return s.Key;
                m_StateStart += s.Key / speed;
                m_State = s.Value;
            }
            return 0f;
        }

        static readonly List<Animator> s_Evented = new List<Animator>();
        int m_EventState;
        float m_EventAt;

        // Play's: the state starts over; an animator whose state's clip has events is kept for the frames.
        void Evented()
        {
            m_EventState = 0;
            var clips = GetCurrentAnimatorClipInfo(0);
            if (clips.Length > 0 && clips[0].clip.events.Length > 0 && !s_Evented.Contains(this)) s_Evented.Add(this);
        }

        internal static void SendEvents()
        {
            foreach (var a in s_Evented.ToArray())
            {
                if (!IsAlive(a)) { s_Evented.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                a.Run();
                float from = a.m_EventState == a.m_State ? a.m_EventAt : -1f;
                a.m_EventState = a.m_State;
                a.m_EventAt = (Time.time - a.m_StateStart) * a.speed;
                var clips = a.GetCurrentAnimatorClipInfo(0);
                if (clips.Length == 0) continue;
                foreach (var e in clips[0].clip.events)
                {
                    if (e.time <= from || a.m_EventAt < e.time) continue;
                    foreach (var c in a.gameObject.GetComponents<MonoBehaviour>())
                    {
                        var m = Messages.Find(c.GetType(), e.functionName);
                        if (m == null) continue;
                        var ps = m.GetParameters();
                        Messages.Invoke(c, m, ps.Length > 0 && ps[0].ParameterType.IsEnum ? System.Enum.ToObject(ps[0].ParameterType, e.intParameter) : (object)e.intParameter);
                    }
                }
            }
        }
    }
}
