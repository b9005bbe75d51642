// Plain stand-in for the Unity engine (UnityEngine), written from this project's calls: objects,
// components, the transform hierarchy and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Copies the object's hierarchy with its components and their public and [SerializeField]
        /// fields; references into the copied hierarchy point at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            bool building = Engine.building;
            Engine.building = true;
            GameObject copy = Copy(source, null, copies);
            foreach (var pair in copies)
                if (pair.Key is Component)
                    for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), copies));
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.transform.localScale = source.transform.lossyScale;
            Engine.building = building;
            Engine.Awaken(copy);
            return copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            foreach (Component c in source.components.Skip(1))
                copies[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o)
                return copies.TryGetValue(o, out Object copy) ? copy : o;
            if (!(value is IList list))
                return value;
            IList result = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (result.IsFixedSize)
                    result[i] = Remap(list[i], copies);
                else
                    result.Add(Remap(list[i], copies));
            }
            return result;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        public static void DestroyImmediate(Object o) => Engine.Remove(o);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        /// <summary>Waking an object runs Awake on what had none yet; hiding it stops its coroutines.</summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            if (value)
                Engine.Awaken(this);
            else
                Engine.coroutines.ForEach(c => c.done |= !c.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>())
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (!Engine.building && activeInHierarchy)
                Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Hierarchy().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Hierarchy()));

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            object[] args = value == null ? new object[0] : new[] { value };
            int received = components.ToList().Count(c => Engine.Call(c, methodName, args, out _));
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject go in Hierarchy().ToList())
                go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;
        [SerializeField] internal bool isEnabled = true;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.BroadcastMessage(methodName, options);
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 localPositionValue;
        [SerializeField] Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] Vector3 localScaleValue = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        /// <summary>A box at the object, sized by its scale and the given size.</summary>
        internal Bounds Box(Vector3 size) => new Bounds(position, Vector3.Scale(lossyScale, size));

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class Behaviour : Component
    {
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasEnabled = isEnabled;
                isEnabled = value;
                if (value && !wasEnabled && gameObject.activeInHierarchy)
                    Engine.Call(this, "OnEnable", new object[0], out _);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            Engine.Call(this, methodName, value == null ? new object[0] : new[] { value }, out object routine);
            return Engine.StartCoroutine(this, (IEnumerator)routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => c.done |= c.owner == this && c.name == methodName);

        public void StopAllCoroutines() => Engine.coroutines.ForEach(c => c.done |= c.owner == this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, name = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
