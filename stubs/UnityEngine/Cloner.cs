// Stand-in for Unity's Object.Instantiate: copies an object, its children and components the way serialization would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (go == null) go = comp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject clone;
            PlayerLoop.s_Suspended++;
            try
            {
                clone = CloneTree(go, null, map, created);
                clone.name = go.name + "(Clone)";
                Transform src = go.transform, dst = clone.transform;
                dst.m_LocalPosition = position ?? src.position;
                dst.m_LocalRotation = rotation ?? src.rotation;
                dst.m_LocalScale = src.m_LocalScale;
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally
            {
                PlayerLoop.s_Suspended--;
            }
            if (PlayerLoop.s_Suspended == 0)
                foreach (GameObject g in created)
                    foreach (Component c in g.m_Components.ToArray())
                        PlayerLoop.Sync(c);
            return comp == null ? clone : (Object)map[comp];
        }

        static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject clone = new GameObject(go.name);
            created.Add(clone);
            map[go] = clone;
            map[go.transform] = clone.transform;
            clone.m_ActiveSelf = go.m_ActiveSelf;
            clone.tag = go.tag;
            clone.layer = go.layer;
            Transform t = clone.transform;
            t.m_LocalPosition = go.transform.m_LocalPosition;
            t.m_LocalRotation = go.transform.m_LocalRotation;
            t.m_LocalScale = go.transform.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in go.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                PlayerLoop.Register(copy);
                map[c] = copy;
            }
            foreach (Transform child in go.transform.m_Children)
                CloneTree(child.m_GameObject, t, map, created);
            return clone;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            Assembly engine = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && (f.IsInitOnly || !IsSerialized(f))) continue;
                    if (engineType && f.IsInitOnly) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, engineType, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, bool engineType, int depth)
        {
            // A null field stays null in the copy, whereas Unity fills a null field of a plain
            // serializable class with a new instance.
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || value is string) return value;
            if (vt.IsArray)
            {
                Array a = (Array)value;
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), et, map, engineType, depth + 1), i);
                return copy;
            }
            // Lists and arrays are copied item by item at any nesting, whereas Unity does not
            // serialize a container nested directly in another, so such a field is not carried
            // over there.
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object item in list) copy.Add(CopyValue(item, et, map, engineType, depth + 1));
                return copy;
            }
            if (engineType) return value;
            // Plain classes marked [Serializable] are copied field by field; other references are not serialized.
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || depth > 7 || typeof(Delegate).IsAssignableFrom(vt)) return null;
            object obj;
            ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            obj = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(vt);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerialized(f))
                        f.SetValue(obj, CopyValue(f.GetValue(value), f.FieldType, map, false, depth + 1));
            return obj;
        }
    }
}
