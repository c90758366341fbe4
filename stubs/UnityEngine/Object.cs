// Stand-in for Unity's object model (not Unity): Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour with the lifecycle the game's scripts rely on. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static implicit operator bool(Object iObject) => !(iObject is null) && !iObject.mDestroyed;
        public static bool operator ==(Object iA, Object iB) => (!iA && !iB) || ((object)iA == iB && iA);
        public static bool operator !=(Object iA, Object iB) => !(iA == iB);
        public override bool Equals(object iOther) => iOther is Object lOther && this == lOther;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject iOriginal) => Engine.Clone(iOriginal, null, default);
        public static GameObject Instantiate(GameObject iOriginal, Vector3 iPosition, Quaternion iRotation)
            => Engine.Clone(iOriginal, iPosition, iRotation);
        public static void Destroy(Object iObject) => Engine.sDoomed.Add(iObject);
        public static T FindObjectOfType<T>() where T : Object
            => Engine.sObjects.Where(Engine.Live).SelectMany(g => g.mComponents).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mPrefab;

        public GameObject(string iName = "GameObject")
        {
            name = iName;
            transform = new Transform { gameObject = this };
            Engine.sObjects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool iValue)
        {
            mActive = iValue;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Looks only at added components, and the Transform made in the constructor is not among
        /// them. So GetComponent&lt;Transform&gt;() and GetComponentsInChildren&lt;Transform&gt;()
        /// give nothing here, unlike Unity, where they return the object's transform.
        /// </summary>
        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type iType)
        {
            foreach (RequireComponent lRequired in iType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!mComponents.Any(lRequired.type.IsInstanceOfType)) AddComponent(lRequired.type);
            }
            var lComponent = (Component)Activator.CreateInstance(iType, true);
            lComponent.gameObject = this;
            mComponents.Add(lComponent);
            lComponent.Refresh(Engine.Live(this));
            return lComponent;
        }

        /// <summary>Calls the method on every behaviour of this object that has it.</summary>
        public void SendMessage(string iMethod)
        {
            foreach (var lBehaviour in mComponents.OfType<MonoBehaviour>().ToArray()) Engine.Send(lBehaviour, iMethod);
        }

        /// <summary>
        /// Compares the whole name only. Unity's GameObject.Find also takes a slash-separated path
        /// through parents to a child, which finds nothing here.
        /// </summary>
        public static GameObject Find(string iName) => Engine.sObjects.FirstOrDefault(g => g.name == iName && Engine.Live(g));
    }

    public class Component : Object
    {
        internal bool mAwoken, mStarted, mEnabledCalled;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool iIncludeInactive = false)
        {
            var lResult = new List<T>();
            Collect(transform, lResult, iIncludeInactive);
            return lResult.ToArray();
        }

        private static void Collect<T>(Transform iTransform, List<T> iResult, bool iIncludeInactive)
        {
            if (!iIncludeInactive && !iTransform.gameObject.activeInHierarchy) return;
            iResult.AddRange(iTransform.gameObject.mComponents.OfType<T>());
            foreach (var lChild in iTransform.mChildren) Collect(lChild, iResult, iIncludeInactive);
        }

        /// <summary>Wakes the component the first time its object is live.</summary>
        internal virtual void Refresh(bool iLive)
        {
            if (iLive && !mAwoken)
            {
                mAwoken = true;
                Engine.Send(this, "Awake");
            }
        }
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => mParent; set => SetParent(value); }

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + mParent.rotation * Scale(mParent.Lossy, localPosition, false);
            set => localPosition = mParent == null ? value : Scale(mParent.Lossy, Quaternion.Inverse(mParent.rotation) * (value - mParent.position), true);
        }

        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        private Vector3 Lossy => mParent == null ? localScale : Scale(mParent.Lossy, localScale, false);

        private static Vector3 Scale(Vector3 iScale, Vector3 iValue, bool iDivide) => iDivide
            ? new Vector3(iValue.x / iScale.x, iValue.y / iScale.y, iValue.z / iScale.z)
            : new Vector3(iValue.x * iScale.x, iValue.y * iScale.y, iValue.z * iScale.z);

        public void SetParent(Transform iParent) => SetParent(iParent, true);

        public void SetParent(Transform iParent, bool iWorldPositionStays)
        {
            var lPosition = position;
            var lRotation = rotation;
            mParent?.mChildren.Remove(this);
            mParent = iParent;
            iParent?.mChildren.Add(this);
            if (iWorldPositionStays)
            {
                position = lPosition;
                rotation = lRotation;
            }
            Engine.Refresh(gameObject);
        }

        public void Rotate(Vector3 iEulers) => localRotation = localRotation * Quaternion.Euler(iEulers);

        public void Rotate(Vector3 iAxis, float iAngle, Space iSpace)
        {
            if (iSpace == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(iAngle, iAxis);
            else rotation = Quaternion.AngleAxis(iAngle, iAxis) * rotation;
        }

        /// <summary>
        /// Searches direct children by exact name only, whereas Unity's Transform.Find also follows
        /// slash-separated paths down to deeper children.
        /// </summary>
        public Transform Find(string iName) => mChildren.FirstOrDefault(t => t.gameObject.name == iName);
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                mEnabled = value;
                Refresh(Engine.Live(gameObject));
            }
        }

        /// <summary>Calls OnEnable or OnDisable when the behaviour starts or stops being live and enabled.</summary>
        internal override void Refresh(bool iLive)
        {
            base.Refresh(iLive);
            bool lWant = iLive && mEnabled && mAwoken;
            if (lWant != mEnabledCalled)
            {
                mEnabledCalled = lWant;
                Engine.Send(this, lWant ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator iRoutine) => Engine.StartCoroutine(this, iRoutine, null);

        public Coroutine StartCoroutine(string iMethod, object iArgument = null)
        {
            var lMethod = Engine.Method(GetType(), iMethod);
            var lArguments = lMethod.GetParameters().Length > 0 ? new[] { iArgument } : null;
            return Engine.StartCoroutine(this, (IEnumerator)lMethod.Invoke(this, lArguments), iMethod);
        }

        public void StopCoroutine(string iMethod) => Engine.StopCoroutines(this, iMethod);

        public static void print(object iMessage) => Debug.Log(iMessage);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mName;
        internal object mWait;
        internal int mFrame, mStep;
        internal double mUntil;
        internal bool mDone;
    }

    public sealed class WaitForSeconds
    {
        internal float mSeconds;
        public WaitForSeconds(float iSeconds) { mSeconds = iSeconds; }
    }

    public sealed class WaitForFixedUpdate { }

    public sealed class WaitForEndOfFrame { }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type iType) { type = iType; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
