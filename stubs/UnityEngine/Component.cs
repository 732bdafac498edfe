// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. MonoBehaviour messages
// (Awake, Start, Update, LateUpdate, OnTriggerEnter2D) and Invoke are called by name, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject attachedTo;

        public GameObject gameObject { get { return attachedTo; } }
        public Transform transform { get { return attachedTo.transform; } }
        public override string name { get { return attachedTo.name; } set { attachedTo.name = value; } }
        public string tag { get { return attachedTo.tag; } set { attachedTo.tag = value; } }

        public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }

        internal virtual void OnBecameActive() { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool enabledValue = true;
        /// <summary>
        /// Setting this only stores the flag, while Unity also sends OnEnable or OnDisable to the
        /// script.
        /// </summary>
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time)
        {
            Scene.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scene.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { Scene.invokes.RemoveAll(i => ReferenceEquals(i.target, this)); }

        public void CancelInvoke(string methodName) { Scene.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName); }

    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { this.order = order; }
        public int order { get; private set; }
    }
}
