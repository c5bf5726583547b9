// Stand-in for UnityEngine.GameObject and UnityEngine.Transform: components, activation with the
// engine's messages, messages by name, and a transform hierarchy with real matrix maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeState = true;
        internal bool keptOnLoad;
        // A prefab template: outside every scene, it never runs.
        internal bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            AddComponentInternal(typeof(Transform));
            EngineHost.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return activeState; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeState || destroyed)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeState != value)
            {
                EngineHost.ChangeActivation(this, () => activeState = value);
            }
        }

        public static GameObject Find(string name)
        {
            // The name is matched as a whole here. Unity's GameObject.Find treats a name
            // containing '/' as a path and walks the hierarchy along it.
            return EngineHost.Objects.FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of the attribute is honoured here. Unity's RequireComponent
                // can name up to three types, and it adds each one that is missing.
                if (requirement.m_Type0 != null && GetComponent(requirement.m_Type0) == null)
                {
                    AddComponent(requirement.m_Type0);
                }
            }
            Component component = AddComponentInternal(componentType);
            EngineHost.ComponentAdded(component);
            return component;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(component => type.IsInstanceOfType(component) && !component.destroyed);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(component => !component.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        // Depth first, this object's own components included.
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return transform.SelfAndDescendants()
                .Where(child => includeInactive || child.gameObject.activeInHierarchy)
                .SelectMany(child => child.gameObject.GetComponents<T>())
                .ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, EngineHost.NoArgument, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, EngineHost.NoArgument, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("Nothing on " + name + " took the message " + methodName);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        // Keeps the world position, rotation and scale, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value == parentTransform)
                {
                    return;
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                EngineHost.ChangeActivation(gameObject, () =>
                {
                    if (parentTransform != null)
                    {
                        parentTransform.children.Remove(this);
                    }
                    parentTransform = value;
                    if (value != null)
                    {
                        value.children.Add(this);
                    }
                });
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // A name, or a path of names separated by '/', below this transform.
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localRotationValue * Vector3.Scale(localScaleValue, point) + localPositionValue;
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 scaled = Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue);
            return new Vector3(Divide(scaled.x, localScaleValue.x), Divide(scaled.y, localScaleValue.y), Divide(scaled.z, localScaleValue.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
            {
                foreach (Transform descendant in child.SelfAndDescendants())
                {
                    yield return descendant;
                }
            }
        }

        private static float Divide(float value, float by)
        {
            return Math.Abs(by) < 1e-9f ? 0f : value / by;
        }
    }
}
