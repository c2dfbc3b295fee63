// Stand-in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity keeps the world position, rotation and scale on re-parenting.
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;

                SetParentInternal(value);

                localPosition = value == null ? worldPosition : value.InverseTransformPoint(worldPosition);
                localRotation = value == null ? worldRotation : Quaternion.Inverse(value.rotation) * worldRotation;
                localScale = value == null ? worldScale : Vector3.Scale(worldScale, Inverse(value.lossyScale));

                if (wasActive != gameObject.activeInHierarchy)
                {
                    PlayerLoop.ActivationChanged(gameObject, gameObject.activeInHierarchy);
                }
            }
        }

        internal void SetParentInternal(Transform value)
        {
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
            }

            parentTransform = value;

            if (!ReferenceEquals(value, null))
            {
                value.children.Add(this);
            }
        }

        public Transform root
        {
            get { return ReferenceEquals(parentTransform, null) ? this : parentTransform.root; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, while
            // Unity throws a UnityException that says the transform child is out of bounds.
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            // This walks a copy of the list, so a child that is moved or destroyed during the loop
            // is still visited, while Unity's enumerator reads the live children by index.
            return new List<Transform>(children).GetEnumerator();
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);

            return ReferenceEquals(parentTransform, null) ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(parentTransform, null) ? point : parentTransform.InverseTransformPoint(point);

            return Vector3.Scale(Quaternion.Inverse(localRotation) * (p - localPosition), Inverse(localScale));
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(xAngle, yAngle, zAngle, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);

            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        private static Vector3 Inverse(Vector3 v)
        {
            return new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);
        }
    }
}
