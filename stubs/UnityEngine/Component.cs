// Stand-in of Unity's Component, Behaviour and MonoBehaviour: messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        /// <summary>A shallow copy of the fields that starts fresh.</summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool live;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                enabledFlag = value;
                Engine.Refresh(gameObject);
            }
        }

        internal bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy && !destroyed;

        internal override Component Copy()
        {
            var copy = (Behaviour)base.Copy();
            copy.live = false;
            return copy;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal double resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        class Invocation
        {
            internal string name;
            internal double at;
            internal float rate = -1;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();
        List<Invocation> invocations = new List<Invocation>();

        /// <summary>
        /// The cloned fields still point at the same objects as the original's, including objects
        /// inside the copied tree, whereas Unity's Instantiate redirects such references to the new
        /// copies.
        /// </summary>
        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            copy.coroutines = new List<Coroutine>();
            copy.invocations = new List<Invocation>();
            return copy;
        }

        MethodInfo Method(string name)
        {
            if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                methods[(GetType(), name)] = method;
            }
            return method;
        }

        /// <summary>Calls a message method by name, if the script has it; an int argument widens to float.</summary>
        internal object Call(string name, object argument = null)
        {
            MethodInfo method = Method(name);
            if (method == null)
            {
                return null;
            }
            object[] arguments = method.GetParameters().Select(p =>
                p.ParameterType.IsInstanceOfType(argument) ? argument : Convert.ChangeType(argument, p.ParameterType)).ToArray();
            // DoNotWrapExceptions lets an exception from the script leave Call unwrapped and end
            // the whole engine frame, whereas Unity logs it and goes on with the other scripts.
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null) => Begin((IEnumerator)Call(methodName, value), methodName);

        Coroutine Begin(IEnumerator routine, string name)
        {
            var coroutine = new Coroutine { routine = routine, name = name };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
            }
            else if (!coroutine.done)
            {
                // A plain yield (no WaitForSeconds) gets a resume time of now, so a routine
                // started in Start or Update is stepped again by this frame's RunDue; Unity
                // resumes it on the next frame.
                coroutine.resumeAt = Engine.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(string methodName)
        {
            coroutines.Where(c => c.name == methodName).ToList().ForEach(c => c.done = true);
        }

        public void StopAllCoroutines() => coroutines.ForEach(c => c.done = true);

        public void Invoke(string methodName, float time) =>
            invocations.Add(new Invocation { name = methodName, at = Engine.time + time });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Invocation { name = methodName, at = Engine.time + time, rate = repeatRate });

        public void CancelInvoke() => invocations.Clear();

        public void CancelInvoke(string methodName) => invocations.RemoveAll(i => i.name == methodName);

        public bool IsInvoking(string methodName) => invocations.Any(i => i.name == methodName);

        /// <summary>Resumes the coroutines and runs the invokes that are due, each at most once a frame.</summary>
        internal void RunDue()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.resumeAt <= Engine.time + 1e-9)
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (invocation.at > Engine.time + 1e-9 || !invocations.Contains(invocation))
                {
                    continue;
                }
                if (invocation.rate < 0)
                {
                    invocations.Remove(invocation);
                }
                else
                {
                    invocation.at = Math.Max(invocation.at + invocation.rate, Engine.time + 1e-6);
                }
                Call(invocation.name);
            }
        }
    }
}
