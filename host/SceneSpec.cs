using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PRIREREN.Host
{
    /// <summary>A scene of the table: its name and the GameObjects it holds.</summary>
    public sealed class SceneSpec
    {
        public readonly string Name;
        public readonly ObjectSpec[] Objects;

        public SceneSpec(string name, params ObjectSpec[] objects)
        {
            Name = name;
            Objects = objects;
        }
    }

    /// <summary>A GameObject: name, tag, place, components (by class name) and children.</summary>
    public sealed class ObjectSpec
    {
        public readonly string Name;
        public readonly ComponentSpec[] Components;
        public string Tag = "Untagged";
        public Vector3 Position = Vector3.zero;
        public Vector3 Scale = Vector3.one;
        /// <summary>Euler angles in degrees (a camera looking down the y axis: 90, 0, 0).</summary>
        public Vector3 Rotation = Vector3.zero;
        public ObjectSpec[] Children = new ObjectSpec[0];

        public ObjectSpec(string name, params ComponentSpec[] components)
        {
            Name = name;
            Components = components;
        }

        public ObjectSpec Tagged(string tag) { Tag = tag; return this; }
        public ObjectSpec At(float x, float y, float z) { Position = new Vector3(x, y, z); return this; }
        public ObjectSpec Scaled(float x, float y, float z) { Scale = new Vector3(x, y, z); return this; }
        public ObjectSpec Rotated(float x, float y, float z) { Rotation = new Vector3(x, y, z); return this; }
        public ObjectSpec With(params ObjectSpec[] children) { Children = children; return this; }
    }

    /// <summary>A component by class name (a game class, else a UnityEngine one) and the inspector values of its fields.</summary>
    public sealed class ComponentSpec
    {
        public readonly string Type;
        public readonly KeyValuePair<string, object>[] Fields;

        public ComponentSpec(string type, params (string Field, object Value)[] fields)
        {
            Type = type;
            Fields = fields.Select(f => new KeyValuePair<string, object>(f.Field, f.Value)).ToArray();
        }
    }

    /// <summary>Field values beyond plain numbers, strings, booleans and enum names.</summary>
    public static class Value
    {
        /// <summary>An array of n blank placeholders (or default values) of the field's element type.</summary>
        public sealed class Length { public int N; }

        /// <summary>The scene object of that name, or its component of the field's type (or of the class named).</summary>
        public sealed class Ref { public string Object; public string Component; }

        /// <summary>A prefab: a GameObject kept out of the scene, cloned by Instantiate.</summary>
        public sealed class Prefab { public ObjectSpec Spec; }

        /// <summary>An array of prefabs, one per index.</summary>
        public sealed class Prefabs { public int N; public Func<int, ObjectSpec> Spec; }

        /// <summary>A blank placeholder of the field's type, or of Type when given (for UnityEngine components' fields, which are not filled by themselves).</summary>
        public sealed class Placeholder { public Type Type; }
    }

    /// <summary>
    /// Builds a scene of the table. Classes are looked up by name at run time, so a class not in the build is reported
    /// ("scene X: class Y not in the build") and left out. After the table's values, every null serialized field of the
    /// game's components gets what the Unity inspector would hold: a blank placeholder for art (Texture, GUISkin, Font,
    /// AudioClip, Material, Shader), "" for strings, a GUIStyle, and arrays of DefaultArrayLength (GameObject entries stay
    /// null: prefabs and scene objects come from the table).
    /// </summary>
    public sealed class SceneBuilder
    {
        public const int DefaultArrayLength = 20;

        private static readonly Assembly _game = LoadGameAssembly();
        private static readonly Assembly _engine = typeof(GameObject).Assembly;

        private readonly List<string> _notes;
        private string _scene;
        private readonly Dictionary<string, GameObject> _built = new Dictionary<string, GameObject>();

        public SceneBuilder(List<string> notes) { _notes = notes; }

        private static Assembly LoadGameAssembly()
        {
            try { return Assembly.Load("PRIREREN"); }
            catch (Exception) { return null; }
        }

        /// <summary>The component class of that name: the game's first, then UnityEngine's; null when not in the build.</summary>
        public static Type ResolveType(string name)
        {
            if (_game != null)
            {
                Type t = _game.GetTypes().FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            Type u = _engine.GetType("UnityEngine." + name);
            if (u != null && typeof(Component).IsAssignableFrom(u)) return u;
            // Behaviours of other loaded assemblies (a test's own), last.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == _game || a == _engine || a.IsDynamic) continue;
                Type t;
                try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x)); }
                catch (ReflectionTypeLoadException) { continue; }
                if (t != null) return t;
            }
            return null;
        }

        public void Build(SceneSpec scene)
        {
            _scene = scene.Name;
            List<KeyValuePair<Component, ComponentSpec>> made = new List<KeyValuePair<Component, ComponentSpec>>();
            foreach (ObjectSpec o in scene.Objects) Create(o, null, false, made);
            Configure(made);
        }

        private GameObject Create(ObjectSpec spec, Transform parent, bool prefab, List<KeyValuePair<Component, ComponentSpec>> made)
        {
            GameObject go = prefab && parent == null ? Engine.CreatePrefab(spec.Name) : new GameObject(spec.Name);
            go.tag = spec.Tag;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = spec.Position;
            go.transform.localScale = spec.Scale;
            if (spec.Rotation != Vector3.zero) go.transform.eulerAngles = spec.Rotation;
            if (!prefab && !_built.ContainsKey(spec.Name)) _built[spec.Name] = go;
            foreach (ComponentSpec c in spec.Components)
            {
                Type t = ResolveType(c.Type);
                if (t == null)
                {
                    Note("class " + c.Type + " not in the build");
                    continue;
                }
                made.Add(new KeyValuePair<Component, ComponentSpec>(go.AddComponent(t), c));
            }
            foreach (ObjectSpec child in spec.Children) Create(child, go.transform, prefab, made);
            return go;
        }

        private void Configure(List<KeyValuePair<Component, ComponentSpec>> made)
        {
            foreach (var m in made)
            {
                HashSet<string> set = new HashSet<string>();
                foreach (var f in m.Value.Fields)
                {
                    if (Assign(m.Key, f.Key, f.Value)) set.Add(f.Key);
                    else Note(m.Value.Type + "." + f.Key + ": no such field");
                }
                Fill(m.Key, set);
            }
        }

        private void Note(string text)
        {
            string note = "scene " + _scene + ": " + text;
            if (!_notes.Contains(note)) _notes.Add(note);
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (m != null) return m;
            }
            return null;
        }

        private bool Assign(Component c, string name, object value)
        {
            MemberInfo m = FindMember(c.GetType(), name);
            if (m == null) return false;
            Type type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
            object v = Convert(value, type, c.GetType().Name + "." + name);
            if (m is FieldInfo) ((FieldInfo)m).SetValue(c, v);
            else ((PropertyInfo)m).SetValue(c, v);
            return true;
        }

        private object Convert(object value, Type type, string name)
        {
            if (value == null) return null;
            if (value is Value.Length)
            {
                Type elem = type.IsArray ? type.GetElementType() : typeof(object);
                return MakeArray(elem, ((Value.Length)value).N, name);
            }
            if (value is Func<object>) return ((Func<object>)value)();
            if (value is Value.Placeholder) return Placeholder(((Value.Placeholder)value).Type ?? type, name);
            if (value is Value.Ref)
            {
                Value.Ref r = (Value.Ref)value;
                GameObject go;
                if (!_built.TryGetValue(r.Object, out go))
                    go = Engine.GameObjects.FirstOrDefault(o => o.name == r.Object);
                if (go == null)
                {
                    Note(name + ": no object " + r.Object);
                    return null;
                }
                if (type == typeof(GameObject)) return go;
                Type ct = r.Component != null ? ResolveType(r.Component) : type;
                return ct != null ? go.GetComponent(ct) : null;
            }
            if (value is Value.Prefab) return PrefabValue(((Value.Prefab)value).Spec, type);
            if (value is Value.Prefabs)
            {
                Value.Prefabs p = (Value.Prefabs)value;
                Type elem = type.GetElementType();
                Array a = Array.CreateInstance(elem, p.N);
                for (int i = 0; i < p.N; i++) a.SetValue(PrefabValue(p.Spec(i), elem), i);
                return a;
            }
            if (type.IsArray && value is Array)
            {
                Array src = (Array)value;
                Array a = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) a.SetValue(Convert(src.GetValue(i), type.GetElementType(), name + "[" + i + "]"), i);
                return a;
            }
            if (type.IsEnum && value is string) return Enum.Parse(type, (string)value);
            if (type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private object PrefabValue(ObjectSpec spec, Type type)
        {
            List<KeyValuePair<Component, ComponentSpec>> made = new List<KeyValuePair<Component, ComponentSpec>>();
            GameObject go = Create(spec, null, true, made);
            Configure(made);
            if (type == typeof(GameObject)) return go;
            return go.GetComponent(type);
        }

        /// <summary>Gives the game component's null serialized fields what the inspector would hold.</summary>
        private void Fill(Component c, HashSet<string> set)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != _engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (set.Contains(f.Name) || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.GetValue(c) != null) continue;
                    string name = t.Name + "." + f.Name;
                    object v = f.FieldType.IsArray ? MakeArray(f.FieldType.GetElementType(), DefaultArrayLength, name) : Placeholder(f.FieldType, name);
                    if (v != null) f.SetValue(c, v);
                }
            }
        }

        private static Array MakeArray(Type elem, int n, string name)
        {
            Array a = Array.CreateInstance(elem, n);
            if (!elem.IsValueType)
                for (int i = 0; i < n; i++) a.SetValue(Placeholder(elem, name + "[" + i + "]"), i);
            return a;
        }

        /// <summary>A blank stand-in for a serialized field of that type, or null for types the inspector leaves empty.</summary>
        private static object Placeholder(Type type, string name)
        {
            if (type == typeof(string)) return "";
            if (type == typeof(GUIStyle)) return new GUIStyle { name = name };
            if (typeof(Object).IsAssignableFrom(type)) return Engine.Placeholder(type, name);
            return null;
        }
    }
}
