// A plain stand-in for Unity's engine: objects, components, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    public static implicit operator bool(Object aObject) {
      return !IsGone(aObject);
    }

    public static bool operator ==(Object aLeft, Object aRight) {
      if (IsGone(aLeft) || IsGone(aRight)) return IsGone(aLeft) && IsGone(aRight);
      return ReferenceEquals(aLeft, aRight);
    }

    public static bool operator !=(Object aLeft, Object aRight) {
      return !(aLeft == aRight);
    }

    public override bool Equals(object aOther) { return base.Equals(aOther); }
    public override int GetHashCode() { return base.GetHashCode(); }

    private static bool IsGone(Object aObject) {
      return aObject is null || aObject.Owner().destroyed;
    }

    internal GameObject Owner() {
      return this as GameObject ?? ((Component)this).gameObject;
    }

    public static Object Instantiate(Object aOriginal, Vector3 aPos, Quaternion aRotation) {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject copy = Copy(aOriginal.Owner(), null, copies);
      // Only public instance fields are copied, unlike Unity, which copies serialized fields,
      // including private ones marked SerializeField.
      foreach (KeyValuePair<Object, Object> pair in copies.Where(pair => pair.Key is Component)) {
        foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
          object value = field.GetValue(pair.Key);
          if (value is Object original && copies.ContainsKey(original)) value = copies[original];
          field.SetValue(pair.Value, value);
        }
      }
      copy.name += "(Clone)";
      // The clone's root is always made active here, unlike Unity, where a clone keeps the active
      // state of its original.
      copy.active = true;
      copy.transform.position = aPos;
      copy.transform.rotation = aRotation;
      return copies[aOriginal];
    }

    private static GameObject Copy(GameObject aOriginal, Transform aParent, Dictionary<Object, Object> aCopies) {
      GameObject copy = new GameObject(aOriginal.name);
      copy.active = aOriginal.active;
      copy.transform.parent = aParent;
      aCopies[aOriginal] = copy;
      aCopies[aOriginal.transform] = copy.transform;
      foreach (Component component in aOriginal.components.Where(component => !(component is Transform))) {
        aCopies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
      }
      foreach (Transform child in aOriginal.transform.children) {
        Copy(child.gameObject, copy.transform, aCopies);
      }
      return copy;
    }

    public static void Destroy(Object aObject) {
      Destroy(aObject, 0);
    }

    public static void Destroy(Object aObject, float aDelay) {
      // Destroying a component here marks its whole GameObject, unlike Unity, which removes only
      // that component; when two deadlines are set, the earlier one is kept.
      GameObject target = aObject.Owner();
      target.destroyAt = Math.Min(target.destroyAt, Time.time + aDelay);
    }
  }

  public class GameObject : Object {
    public static readonly List<GameObject> live = new List<GameObject>();

    public string name;
    internal bool active = true;
    internal bool destroyed;
    internal float destroyAt = float.MaxValue;
    internal List<Component> components = new List<Component>();

    public GameObject(string aName) {
      name = aName;
      transform = (Transform)Add(new Transform());
      live.Add(this);
    }

    public Transform transform { get; }

    internal Component Add(Component aComponent) {
      aComponent.gameObject = this;
      components.Add(aComponent);
      return aComponent;
    }

    public T AddComponent<T>() where T : Component, new() {
      return (T)Add(new T());
    }

    public void SetActive(bool aActive) {
      active = aActive;
    }

    public bool activeInHierarchy {
      get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
    }

    public Component GetComponent(Type aType) {
      return components.FirstOrDefault(component => aType.IsInstanceOfType(component));
    }

    public T GetComponent<T>() where T : Component {
      return (T)GetComponent(typeof(T));
    }

    public Component GetComponentInChildren(Type aType) {
      // Inactive children are searched too, unlike Unity, whose GetComponentInChildren(Type) skips
      // inactive GameObjects.
      return GetComponent(aType) ?? transform.children.Select(child => child.gameObject.GetComponentInChildren(aType)).FirstOrDefault(found => found is not null);
    }

    internal void Remove() {
      destroyed = true;
      live.Remove(this);
      transform.parent?.children.Remove(transform);
      foreach (Transform child in transform.children.ToList()) {
        child.gameObject.Remove();
      }
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }

    public Component GetComponent(Type aType) {
      return gameObject.GetComponent(aType);
    }

    public Component GetComponentInChildren(Type aType) {
      return gameObject.GetComponentInChildren(aType);
    }

    public void SendMessage(string aName) {
      Send(aName);
    }

    public void SendMessage(string aName, object aArg) {
      Send(aName, new object[] { aArg });
    }

    private void Send(string aName, params object[] aArgs) {
      foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
        behaviour.Call(aName, aArgs);
      }
    }
  }

  public class Transform : Component {
    public Vector3 localPosition;
    public Quaternion rotation;
    public Vector3 localScale = new Vector3(1, 1, 1);

    internal List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Vector3 position {
      // Only the parent's position is added here; its rotation and scale are ignored, unlike
      // Unity, which applies both to the local position.
      get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
    }

    public Vector3 eulerAngles {
      get { return rotation.eulerAngles; }
      set { rotation.eulerAngles = value; }
    }

    public Transform parent {
      get { return parentTransform; }
      set {
        Vector3 world = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        parentTransform?.children.Add(this);
        position = world;
      }
    }
  }

  public class MonoBehaviour : Component {
    private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    internal bool started;
    private List<Coroutine> coroutines = new List<Coroutine>();

    internal void Call(string aName, params object[] aArgs) {
      if (!methods.TryGetValue((GetType(), aName), out MethodInfo method)) {
        method = GetType().GetMethod(aName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        methods[(GetType(), aName)] = method;
      }
      if (method != null && method.GetParameters().Length == aArgs.Length && method.Invoke(this, aArgs) is IEnumerator routine) {
        StartCoroutine(routine);
      }
    }

    public Coroutine StartCoroutine(IEnumerator aRoutine) {
      Coroutine coroutine = new Coroutine(aRoutine);
      if (coroutine.Step()) coroutines.Add(coroutine);
      return coroutine;
    }

    internal void RunCoroutines() {
      foreach (Coroutine coroutine in coroutines.ToList()) {
        if (coroutine.steppedAt < Time.time && coroutine.resumeAt <= Time.time && !coroutine.Step()) {
          coroutines.Remove(coroutine);
        }
      }
    }
  }

  public class Coroutine {
    private IEnumerator routine;
    internal float resumeAt;
    internal float steppedAt;

    internal Coroutine(IEnumerator aRoutine) {
      routine = aRoutine;
    }

    internal bool Step() {
      steppedAt = Time.time;
      if (!routine.MoveNext()) return false;
      resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
      return true;
    }
  }

  public class WaitForSeconds {
    internal float seconds;

    public WaitForSeconds(float aSeconds) {
      seconds = aSeconds;
    }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute {
    /// <summary>
    /// The type passed in is ignored, so nothing extra is added, unlike Unity, which adds the
    /// required component.
    /// </summary>
    public RequireComponent(Type aType) {
    }
  }
}
