// Stand-in of Unity's Object and GameObject: naming, the destroyed-is-null rule, copies, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>The copy keeps the original's local pose under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, null, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Copy(original, parent, (position, rotation));

        static GameObject Root(Object original) => original as GameObject ?? ((Component)original).gameObject;

        static T Copy<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            GameObject from = Root(original);
            GameObject copy = CopyTree(from, parent);
            copy.name = from.name + "(Clone)";
            if (pose != null)
            {
                copy.transform.position = pose.Value.position;
                copy.transform.rotation = pose.Value.rotation;
            }
            Engine.Refresh(copy);
            return original is GameObject ? copy as T : copy.components[from.components.IndexOf((Component)(object)original)] as T;
        }

        static GameObject CopyTree(GameObject from, Transform parent)
        {
            var copy = new GameObject(from.name) { activeFlag = from.activeFlag, tag = from.tag };
            copy.transform.Link(parent);
            copy.transform.localPosition = from.transform.localPosition;
            copy.transform.localRotation = from.transform.localRotation;
            copy.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components.Skip(1))
            {
                copy.Attach(c.Copy());
            }
            foreach (Transform child in from.transform.children.ToArray())
            {
                CopyTree(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>Only whole objects are destroyed here, as src/ does.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject)obj, t);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                Add((Component)Activator.CreateInstance(type));
            }
        }

        /// <summary>An object out of the scene is a prefab: found by no lookup, run by no frame.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene)
            {
                Engine.scene.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        internal bool activeInHierarchy => activeFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            activeFlag = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component component)
        {
            Attach(component);
            Engine.Refresh(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        /// <summary>Host: calls the method on every script of the object that has it, enabled or not.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Objects with no script that has the method are passed over silently, whereas Unity's
            // SendMessage by default logs an error when nothing receives it.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Call(methodName, value);
            }
        }
    }
}
