// Stand-in for Unity's Transform (no real engine here): local values, world values through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        private Transform FParent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyLocal(Transform pSource)
        {
            localPosition = pSource.localPosition;
            localRotation = pSource.localRotation;
            localScale = pSource.localScale;
        }

        /// Setting the parent to the transform itself leaves the hierarchy as it is.
        public Transform parent
        {
            get { return FParent; }
            set
            {
                if (value == this || value == FParent) return;
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParentRaw(value);
                position = pos;
                rotation = rot;
            }
        }

        internal void SetParentRaw(Transform pParent)
        {
            if (FParent != null) FParent.Children.Remove(this);
            FParent = pParent;
            if (pParent != null) pParent.Children.Add(this);
        }

        public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

        /// A child by name or path ("a/b"), active or not.
        public Transform Find(string pName)
        {
            Transform t = this;
            foreach (string part in pName.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string pName) { return Find(pName); }

        public Vector3 lossyScale
        {
            get { return FParent == null ? localScale : Vector3.Scale(FParent.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return FParent == null ? localRotation : FParent.rotation * localRotation; }
            set { localRotation = FParent == null ? value : Quaternion.Inverse(FParent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return FParent == null ? localPosition : FParent.TransformPoint(localPosition); }
            set { localPosition = FParent == null ? value : FParent.InverseTransformPoint(value); }
        }


        public Vector3 TransformPoint(Vector3 pPoint) { return position + rotation * Vector3.Scale(lossyScale, pPoint); }
        public Vector3 InverseTransformPoint(Vector3 pPoint)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (pPoint - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }


        protected internal override void CopyFrom(Component pSource) { }
    }
}
