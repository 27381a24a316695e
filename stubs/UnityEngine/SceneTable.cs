// Stand-in for Unity's scene loading: the host registers what each scene holds, by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneTable
    {
        // Scene name -> code that creates the scene's root objects and components.
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        // Component type -> the component types that the scene data always places beside it.
        public static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>();

        // How many levels of missing serialized references get new objects.
        public static int FillDepth = 6;

        internal static readonly List<GameObject> s_Building = new List<GameObject>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static string s_LoadedLevelName = "";

        class Pending
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Operation;
        }

        public static void Register(string sceneName, Action builder) { Builders[sceneName] = builder; }

        // Raised with the scene's name when a scene has been built, before its objects wake up.
        public static event Action<string> Loaded;

        public static string LoadedLevelName { get { return s_LoadedLevelName; } }

        // Loads a scene now (the host's first scene); the game's loads take effect at the end of the frame.
        public static void Load(string sceneName) { Load(sceneName, false); }

        internal static AsyncOperation Request(string sceneName, bool additive)
        {
            Pending p = new Pending { Name = sceneName, Additive = additive, Operation = new AsyncOperation() };
            s_Pending.Add(p);
            return p.Operation;
        }

        internal static void RunPendingLoads()
        {
            // Loads asked for while these load wait for the next frame's end.
            Pending[] due = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Pending p in due)
            {
                Load(p.Name, p.Additive);
                p.Operation.m_IsDone = true;
            }
        }

        internal static void Clear()
        {
            s_Pending.Clear();
            s_Building.Clear();
            s_LoadedLevelName = "";
        }

        static void Load(string sceneName, bool additive)
        {
            Action builder;
            if (sceneName == null || !Builders.TryGetValue(sceneName, out builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in PlayerLoop.SceneObjects())
                    if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad && !go.m_Destroyed) PlayerLoop.DestroyNow(go);
                s_LoadedLevelName = sceneName;
                Time.s_LevelLoadTime = Time.s_Time;
            }
            int first = s_Building.Count;
            PlayerLoop.s_Suspended++;
            PlayerLoop.s_SceneBuild++;
            try
            {
                builder();
                for (int i = first; i < s_Building.Count; i++)
                    foreach (Component c in s_Building[i].m_Components.ToArray())
                        FillReferences(c, s_Building[i].m_FillDepth);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                PlayerLoop.s_SceneBuild--;
                PlayerLoop.s_Suspended--;
            }
            if (PlayerLoop.s_SceneBuild > 0) return;
            if (Loaded != null) Loaded(sceneName);
            GameObject[] created = s_Building.ToArray();
            s_Building.Clear();
            foreach (GameObject go in created)
                foreach (Component c in go.m_Components.ToArray())
                    PlayerLoop.Sync(c);
        }

        // Fills the missing references of a prefab built by the host.
        internal static void FillAsset(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root.transform, tree);
            foreach (GameObject go in tree)
                foreach (Component c in go.m_Components.ToArray())
                    FillReferences(c, 0);
        }

        static object NewSerialized(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (depth > 7 || type.IsAbstract || type.IsInterface || type.IsValueType || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly)
                return null;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) return null;
            object obj = ctor.Invoke(null);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.GetValue(obj) == null) f.SetValue(obj, NewSerialized(f.FieldType, depth + 1));
                }
            return obj;
        }

        static Component FindPlaced(Type type, Component self)
        {
            Component found = null;
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.m_FillDepth != 0) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c == self || !type.IsInstanceOfType(c)) continue;
                    if (found != null) return null;
                    found = c;
                }
            }
            return found;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children) Collect(c, list);
        }

        // Stands in for the scene data: a null serialized reference to one of the game's components points to the
        // one such component that the host placed in the scene, if there is exactly one; any other null reference
        // to a GameObject or a component gets a new child object carrying that type. As after Unity's
        // deserialization, serialized strings, arrays, lists and [Serializable] objects are never null.
        internal static void FillReferences(Component c, int depth)
        {
            if (c is Transform) return;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
                    {
                        if (f.GetValue(c) == null) f.SetValue(c, NewSerialized(ft, 0));
                        continue;
                    }
                    Object current = f.GetValue(c) as Object;
                    if (current != null || depth >= FillDepth) continue;
                    // Unity never points an unassigned serialized reference at some other object
                    // in the scene; this stub does, but only on objects that are not assets, only
                    // for component types outside the assembly that defines Object, and only when
                    // FindPlaced finds exactly one match on a host-placed object.
                    Component placed = c.m_GameObject.m_IsAsset || ft == typeof(GameObject) || ft.Assembly == typeof(Object).Assembly ? null : FindPlaced(ft, c);
                    if (placed != null)
                    {
                        f.SetValue(c, placed);
                        continue;
                    }
                    if (ft.IsAbstract || ft.ContainsGenericParameters) continue;
                    // Where Unity would leave the field null, this stub creates a child object
                    // named after the field, one fill level deeper than its owner and at its
                    // owner's origin, then adds the field's type and each companion type
                    // registered under that type or a base of it.
                    GameObject child = new GameObject(f.Name);
                    child.m_FillDepth = depth + 1;
                    child.transform.parent = c.transform;
                    child.transform.localPosition = Vector3.zero;
                    child.transform.localRotation = Quaternion.identity;
                    child.transform.localScale = Vector3.one;
                    object value;
                    if (ft == typeof(GameObject)) value = child;
                    else if (ft == typeof(Transform)) value = child.transform;
                    else value = child.AddComponent(ft);
                    foreach (KeyValuePair<Type, Type[]> companion in Companions)
                        if (companion.Key.IsAssignableFrom(ft))
                            foreach (Type type in companion.Value) child.AddComponent(type);
                    f.SetValue(c, value);
                    if (child.m_IsAsset)
                        foreach (Component added in child.m_Components.ToArray())
                            FillReferences(added, depth + 1);
                }
            }
        }
    }
}
