// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local and world
// position, rotation and scale, since the engine is not here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentValue ? parentValue.TransformPoint(lp) : lp;
            set => lp = parentValue ? parentValue.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => parentValue ? parentValue.rotation * lr : lr;
            set => lr = parentValue ? Quaternion.Inverse(parentValue.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentValue ? Vector3.Scale(parentValue.lossyScale, ls) : ls;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = lp + lr * Vector3.Scale(ls, p);
            return parentValue ? parentValue.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = Quaternion.Inverse(lr) * ((parentValue ? parentValue.InverseTransformPoint(w) : w) - lp);
            return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => parentValue; set => SetParent(value); }
        public Transform root => parentValue ? parentValue.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, s = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeActive(gameObject, () =>
            {
                parentValue?.children.Remove(this);
                parentValue = p;
                p?.children.Add(this);
            });
            if (p && p.gameObject.prefab) foreach (var t in GetComponentsInChildren<Transform>(true)) t.gameObject.prefab = true;
            if (!worldPositionStays) return;
            rotation = wr;
            position = wp;
            Vector3 ps = p ? p.lossyScale : Vector3.one;
            ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
        }

        /// <summary>A child by name or path ("a/b"); a leading "/" starts from the scene's root objects.</summary>
        public Transform Find(string path)
        {
            IEnumerable<Transform> level = children;
            if (path.StartsWith("/"))
            {
                level = Engine.objects.Where(o => !o.prefab && !o.destroyed && !o.transform.parentValue).Select(o => o.transform);
                path = path.Substring(1);
            }
            Transform found = null;
            foreach (var part in path.Split('/'))
            {
                found = level.FirstOrDefault(t => t.name == part && !t.destroyed);
                if (!found) return null;
                level = found.children;
            }
            return found;
        }
        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This reads and writes the local position because this stub has no anchors, unlike Unity,
        /// which measures the anchored position from the anchors to the pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
