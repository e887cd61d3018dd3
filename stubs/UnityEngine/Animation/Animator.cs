// Stand-in for Unity 5's Animator, AnimatorStateInfo and StateMachineBehaviour. There is no
// controller asset: parameters exist once set, and states are declared with the stub-only DefineState, their
// transitions (on a trigger, or at the state's end) with DefineTransition (what the asset would hold). The first state
// of a layer is its default and loops; another state plays for its length and then the layer goes back to the default,
// unless a transition leads elsewhere. Play/CrossFade take effect at the animator's next update, as in the engine.
// Root motion: the float parameter "Speed" (units/s) moves the object along its forward and "AngularSpeed" (degrees/s,
// as BurgerCustomerController computes it) turns it; a script with OnAnimatorMove gets the motion in
// deltaPosition instead.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also has AnimatePhysics (1), which this stub leaves out, so no animator here
    /// can update in step with FixedUpdate.
    /// </summary>
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    /// <summary>
    /// Unity's struct also has fullPathHash, length and loop, which this stub leaves out.
    /// </summary>
    public struct AnimatorStateInfo
    {
        internal int m_Name, m_Path, m_Tag;
        internal float m_NormalizedTime;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_Name || hash == m_Path;
        }

        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }

        public int shortNameHash { get { return m_Name; } }
        public int tagHash { get { return m_Tag; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>
        /// This is always 1 here, because states in this stub have no speed setting; Unity reports
        /// the state's own playback speed.
        /// </summary>
        public float speed { get { return 1f; } }
    }

    /// <summary>
    /// Unity's class also has OnStateIK, which this stub neither declares nor calls.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class State
        {
            public string name;
            public int hash, path, tag;
            public float length;
            public bool loop;
        }

        [Serializable]
        class Playing
        {
            public State state;
            public float time;
        }

        [Serializable]
        class Layer
        {
            public List<State> states = new List<State>();
            public Playing current, next;
            public float transition, transitionTime;
            public State request;
            public float requestTime, requestFade;
            public bool hasRequest, started;
        }

        [Serializable]
        class Transition
        {
            public int from, trigger;
            public string to;
        }

        [Serializable]
        class Parameter
        {
            public string name;
            public AnimatorControllerParameterType type;
            public float value, damping;
        }

        [Serializable]
        class ClipEvent
        {
            public int state, layer;
            public float time;
            public string function, parameter;
        }

        [Serializable]
        class Binding
        {
            public StateMachineBehaviour behaviour;
            public int state, layer, owner;
        }

        public bool applyRootMotion;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        List<Layer> m_Layers = new List<Layer>();
        Dictionary<int, Parameter> m_Parameters = new Dictionary<int, Parameter>();
        List<Binding> m_Behaviours = new List<Binding>();
        List<ClipEvent> m_Events = new List<ClipEvent>();
        List<Transition> m_Transitions = new List<Transition>();
        List<int> m_Warned = new List<int>();
        Vector3 m_DeltaPosition;
        Quaternion m_DeltaRotation = Quaternion.identity;
        Vector3 m_RootPosition;
        Quaternion m_RootRotation = Quaternion.identity;
        float m_LastDelta;

        static readonly uint[] crcTable = BuildCrcTable();

        static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        #region Stub-only setup
        public void DefineState(string name, float length = 1f, string tag = null, int layer = 0, bool loop = false)
        {
            Layer l = GetLayer(layer);
            l.states.RemoveAll(s => s.name == name);
            l.states.Add(new State
            {
                name = name,
                hash = StringToHash(name),
                path = StringToHash(GetLayerName(layer) + "." + name),
                tag = StringToHash(tag ?? ""),
                length = length > 0f ? length : 1f,
                loop = loop || l.states.Count == 0
            });
        }

        public void DefineTransition(string from, string to, string trigger = null)
        {
            m_Transitions.Add(new Transition { from = StringToHash(from), to = to, trigger = trigger == null ? 0 : StringToHash(trigger) });
        }

        public void AddBehaviour(StateMachineBehaviour behaviour, string state = null, int layer = 0)
        {
            GetLayer(layer);
            m_Behaviours.Add(new Binding { behaviour = behaviour, state = state == null ? 0 : StringToHash(state), layer = layer, owner = GetInstanceID() });
        }

        /// <summary>An animation event of the state's clip: SendMessage(function, parameter) each time the state passes normalizedTime.</summary>
        public void AddEvent(string state, float normalizedTime, string function, string parameter = null, int layer = 0)
        {
            m_Events.Add(new ClipEvent { state = StringToHash(state), layer = layer, time = normalizedTime, function = function, parameter = parameter });
        }

        void FireEvents(Playing p, int layer, float from)
        {
            foreach (ClipEvent e in m_Events.ToArray())
                if (e.layer == layer && e.state == p.state.hash && Math.Floor(p.time / p.state.length - e.time) > Math.Floor(from / p.state.length - e.time))
                {
                    // A message with no receiver is silently dropped here. Unity logs an error for
                    // an animation event that has no receiver.
                    if (e.parameter == null) SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
                    else SendMessage(e.function, e.parameter, SendMessageOptions.DontRequireReceiver);
                }
        }
        #endregion

        Layer GetLayer(int index)
        {
            while (m_Layers.Count <= index)
                m_Layers.Add(new Layer());
            return m_Layers[index];
        }

        #region Parameters
        Parameter Param(int hash, string name, AnimatorControllerParameterType type)
        {
            Parameter p;
            if (!m_Parameters.TryGetValue(hash, out p))
            {
                p = new Parameter { name = name, type = type };
                m_Parameters[hash] = p;
            }
            return p;
        }

        float Value(int hash)
        {
            Parameter p;
            return m_Parameters.TryGetValue(hash, out p) ? p.value : 0f;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value, name); }
        public void SetFloat(int id, float value) { SetFloat(id, value, null); }
        /// <summary>
        /// Setting a name the controller lacks makes Unity log a warning and change nothing. Here
        /// it creates the parameter instead, and reading an unknown parameter gives 0 with no
        /// warning.
        /// </summary>
        void SetFloat(int id, float value, string name) { Param(id, name, AnimatorControllerParameterType.Float).value = value; }

        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value, dampTime, deltaTime, null); }

        void SetFloat(int id, float value, float dampTime, float deltaTime, string name)
        {
            Parameter p = Param(id, name, AnimatorControllerParameterType.Float);
            p.value = dampTime > 0f ? Mathf.SmoothDamp(p.value, value, ref p.damping, dampTime, Mathf.Infinity, deltaTime) : value;
        }

        public float GetFloat(string name) { return Value(StringToHash(name)); }
        public float GetFloat(int id) { return Value(id); }

        public void SetInteger(string name, int value) { Param(StringToHash(name), name, AnimatorControllerParameterType.Int).value = value; }
        public void SetInteger(int id, int value) { Param(id, null, AnimatorControllerParameterType.Int).value = value; }
        public int GetInteger(string name) { return (int)Value(StringToHash(name)); }

        public void SetBool(string name, bool value) { Param(StringToHash(name), name, AnimatorControllerParameterType.Bool).value = value ? 1f : 0f; }
        public bool GetBool(string name) { return Value(StringToHash(name)) != 0f; }

        public void SetTrigger(string name) { Param(StringToHash(name), name, AnimatorControllerParameterType.Trigger).value = 1f; }
        #endregion

        #region Layers and states
        /// <summary>
        /// Layer names are fixed in this stub; Unity returns the names given in the controller.
        /// </summary>
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }

        static AnimatorStateInfo Info(Playing p)
        {
            if (p == null)
                return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                m_Name = p.state.hash,
                m_Path = p.state.path,
                m_Tag = p.state.tag,
                m_NormalizedTime = p.time / p.state.length
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layerIndex < m_Layers.Count ? Info(m_Layers[layerIndex].current) : new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex) { return layerIndex < m_Layers.Count && m_Layers[layerIndex].next != null; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Request(StringToHash(stateName), layer, normalizedTime, 0f, false); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Request(stateNameHash, layer, normalizedTime, 0f, false); }

        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { CrossFade(StringToHash(stateName), transitionDuration, layer, normalizedTime); }

        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Layer l = Find(stateNameHash, layer);
            float seconds = l != null && l.current != null ? transitionDuration * l.current.state.length : transitionDuration;
            Request(stateNameHash, layer, normalizedTime, Math.Max(seconds, 1e-4f), false);
        }

        Layer Find(int hash, int layer)
        {
            for (int i = 0; i < m_Layers.Count; i++)
                if ((layer < 0 || layer == i) && m_Layers[i].states.Exists(s => s.hash == hash || s.path == hash))
                    return m_Layers[i];
            return null;
        }

        void Request(int hash, int layer, float time, float fade, bool fixedTime)
        {
            Layer l = Find(hash, layer);
            if (l == null)
            {
                if (!m_Warned.Contains(hash))
                {
                    m_Warned.Add(hash);
                    Debug.LogWarning("Animator.GotoState: State could not be found");
                }
                return;
            }
            State s = l.states.Find(x => x.hash == hash || x.path == hash);
            if (float.IsNegativeInfinity(time) && l.current != null && l.current.state == s && l.next == null)
                return;
            float start = float.IsNegativeInfinity(time) ? 0f : time;
            l.request = s;
            l.requestTime = fixedTime ? start : start * s.length;
            l.requestFade = fade;
            l.hasRequest = true;
        }

        public void Rebind()
        {
            foreach (Layer l in m_Layers)
            {
                l.current = l.next = null;
                l.hasRequest = l.started = false;
            }
            foreach (Parameter p in m_Parameters.Values)
                if (p.type == AnimatorControllerParameterType.Trigger)
                    p.value = 0f;
        }

        void OwnBehaviours()
        {
            foreach (Binding b in m_Behaviours)
                if (b.owner != GetInstanceID() && b.behaviour != null)
                {
                    b.behaviour = Instantiate(b.behaviour);
                    b.owner = GetInstanceID();
                }
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            OwnBehaviours();
            var list = new List<T>();
            foreach (Binding b in m_Behaviours)
                if (b.behaviour is T)
                    list.Add((T)b.behaviour);
            return list.ToArray();
        }
        #endregion

        #region Root motion
        public Vector3 deltaPosition { get { return m_DeltaPosition; } }
        public Quaternion rootRotation { get { return m_RootRotation; } set { m_RootRotation = value; } }
        public Vector3 velocity { get { return m_LastDelta > 0f ? m_DeltaPosition / m_LastDelta : Vector3.zero; } }

        bool ScriptHandlesMove()
        {
            foreach (Component c in GetComponents<Component>())
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    if (t.GetMethod("OnAnimatorMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                        return true;
            return false;
        }
        #endregion

        #region Update
        void Awake()
        {
            OwnBehaviours();
        }

        void OnDisable()
        {
            foreach (Layer l in m_Layers)
            {
                l.current = l.next = null;
                l.started = l.hasRequest = false;
            }
        }

        void Notify(Playing p, int layer, string callback)
        {
            AnimatorStateInfo info = Info(p);
            foreach (Binding b in m_Behaviours.ToArray())
            {
                if (b.layer != layer || (b.state != 0 && b.state != p.state.hash) || b.behaviour == null)
                    continue;
                switch (callback)
                {
                    case "Enter":
                        // Here OnStateMachineEnter and OnStateMachineExit come with every state's
                        // enter and exit and receive the state's path hash. Unity calls them only
                        // when entering or leaving a state machine.
                        b.behaviour.OnStateMachineEnter(this, p.state.path);
                        b.behaviour.OnStateEnter(this, info, layer);
                        break;
                    case "Update": b.behaviour.OnStateUpdate(this, info, layer); break;
                    case "Move": b.behaviour.OnStateMove(this, info, layer); break;
                    case "Exit":
                        b.behaviour.OnStateExit(this, info, layer);
                        b.behaviour.OnStateMachineExit(this, p.state.path);
                        break;
                }
            }
        }

        void Switch(Layer l, int index, State state, float time)
        {
            if (l.next != null)
                Notify(l.next, index, "Exit");
            l.next = null;
            if (l.current != null)
                Notify(l.current, index, "Exit");
            l.current = new Playing { state = state, time = time };
            Notify(l.current, index, "Enter");
        }

        bool FollowTransition(Layer l, int index)
        {
            foreach (Transition t in m_Transitions)
            {
                Parameter p;
                State target = l.states.Find(s => s.name == t.to);
                if (t.from != l.current.state.hash || target == null) continue;
                if (t.trigger == 0 ? l.current.time < l.current.state.length : !m_Parameters.TryGetValue(t.trigger, out p) || p.value == 0f) continue;
                if (t.trigger != 0) m_Parameters[t.trigger].value = 0f;
                Switch(l, index, target, 0f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This runs as an ordinary Update, in no fixed order with other scripts' Update, and it
        /// applies root motion at once. Unity evaluates the Animator after every script's Update in
        /// the frame.
        /// </summary>
        void Update()
        {
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            for (int i = 0; i < m_Layers.Count; i++)
            {
                Layer l = m_Layers[i];
                if (l.states.Count == 0)
                    continue;
                if (!l.started)
                {
                    l.started = true;
                    if (l.current == null)
                        Switch(l, i, l.states[0], 0f);
                }
                if (l.hasRequest)
                {
                    l.hasRequest = false;
                    if (l.requestFade <= 0f || l.current == null)
                        Switch(l, i, l.request, l.requestTime);
                    else
                    {
                        if (l.next != null)
                            Notify(l.next, i, "Exit");
                        l.next = new Playing { state = l.request, time = l.requestTime };
                        l.transition = 0f;
                        l.transitionTime = l.requestFade;
                        Notify(l.next, i, "Enter");
                    }
                }
                else if (l.next == null && FollowTransition(l, i)) { }
                else if (l.next == null && !l.current.state.loop && l.current.time >= l.current.state.length)
                    Switch(l, i, l.states[0], 0f);

                l.current.time += dt;
                FireEvents(l.current, i, l.current.time - dt);
                if (l.next != null)
                {
                    l.next.time += dt;
                    l.transition += dt;
                    if (l.transition >= l.transitionTime)
                    {
                        Notify(l.current, i, "Exit");
                        l.current = l.next;
                        l.next = null;
                    }
                }
                Notify(l.current, i, "Update");
                if (l.next != null)
                    Notify(l.next, i, "Update");
            }
            Move(dt);
        }

        void Move(float dt)
        {
            m_LastDelta = dt;
            float forward = GetFloat("Speed"), turn = GetFloat("AngularSpeed");
            m_DeltaPosition = transform.forward * forward * dt;
            m_DeltaRotation = Quaternion.AngleAxis(turn * dt, Vector3.up);
            m_RootPosition = transform.position + m_DeltaPosition;
            m_RootRotation = m_DeltaRotation * transform.rotation;
            for (int i = 0; i < m_Layers.Count; i++)
                if (m_Layers[i].current != null)
                    Notify(m_Layers[i].current, i, "Move");
            if (ScriptHandlesMove())
                gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
            else if (applyRootMotion)
            {
                transform.position = m_RootPosition;
                transform.rotation = m_RootRotation;
            }
        }
        #endregion
    }
}
