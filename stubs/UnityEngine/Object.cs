// Stand-in for UnityEngine's object model: Object, Component, Behaviour, MonoBehaviour and the
// attributes scripts carry. A plain player runs them (EngineHost); the engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Destroyed objects compare equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aMissing = ReferenceEquals(a, null) || a.destroyed;
            bool bMissing = ReferenceEquals(b, null) || b.destroyed;
            return aMissing || bMissing ? aMissing && bMissing : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            EngineHost.QueueDestroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Serialization.Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serialization.Instantiate(original, transform =>
            {
                transform.position = position;
                transform.rotation = rotation;
            });
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (gameObject != null)
            {
                // This stub marks the root of the target's hierarchy even when the target sits on
                // a child object; Unity warns when the target is not on a root object.
                gameObject.transform.root.gameObject.keptOnLoad = true;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(false); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            EngineHost.SendMessageUpwards(owner, methodName, EngineHost.NoArgument, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            EngineHost.SendMessageUpwards(owner, methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (awoken && owner.activeInHierarchy && !destroyed)
                {
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
                    if (value)
                    {
                        EngineHost.ScheduleStart(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !destroyed && owner.activeInHierarchy; }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            this.owner = owner;
            this.methodName = methodName;
            routines.Push(routine);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs after the given time of scaled game time.
        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, null, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, EngineHost.NoArgument);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object routine = EngineHost.Call(this, methodName, value, true);
            if (!(routine is IEnumerator))
            {
                Debug.LogError("No coroutine started: " + GetType().Name + " has no method " + methodName + " that returns an IEnumerator");
                return null;
            }
            return EngineHost.StartCoroutine(this, methodName, (IEnumerator)routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists here; Unity's attribute also takes two or three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    public class NotConvertedAttribute : Attribute
    {
    }

    public class NotRenamedAttribute : Attribute
    {
    }
}
