// Stand-in for Unity's prefab assets: reads "<Name>.prefab.json" (found by Resources.Load) into a template object tree.
// Format, one node per object (the root takes the file's name):
//   { "name": "Root", "active": true, "tag": "Untagged", "layer": 0,
//     "components": { "<Type>": { "<field>": value, ... }, ... },
//     "children": [ node, ... ] }
// <Type> is the C# type name (full name for namespaced types; UnityEngine types may drop "UnityEngine.").
// Keys name public or [SerializeField] fields, else public settable properties (Transform's "localPosition",
// Behaviour's "enabled", Camera's "depth"). Values: numbers, strings, bools, enums by name, arrays and lists,
// [Serializable] objects as JSON objects; Vector2/3, Quaternion, Color, Color32 and Rect as arrays ([x, y, z]; a
// colour's alpha defaults to 1) or objects ({"x": 1}). A GameObject or component value is a path inside this prefab
// ("" the root, "a/b" a child path) or "@<Name>" for the root of another prefab; any other Unity object "@<Name>" is
// that resource, or a blank object of the field's type so named.
// After the values, every [Serializable] object in a component's fields (recursively; created when absent) that has a
// "public GameObject gameObject" field is bound to the object at the path of its field names from the component's
// object: form.btn.playGame takes "form/btn/playGame"; an array field takes every child of that name, in order.
// Components marked AutoConnectingIgnoreAttribute are left out of the binding.
// Example: { "name": "Dialog", "components": { "AlertPopup": {} }, "children": [ { "name": "form", "children": [
//   { "name": "ui", "children": [ { "name": "title", "components": { "tk2dTextMesh": { "text": "Hi" } } } ] } ] } ] }
// A loaded prefab is a template: no message reaches it. Instantiate makes the live copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Prefab
    {
        internal static int s_building;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            var fills = new List<KeyValuePair<Component, JObject>>();
            GameObject root;
            s_building++;
            try
            {
                root = Build(JObject.Parse(File.ReadAllText(file)), null, fills);
                foreach (var fill in fills)
                    Fill(fill.Key, fill.Value, root, file);
                foreach (var fill in fills)
                    BindComponent(fill.Key);
            }
            finally
            {
                s_building--;
            }
            return root;
        }

        // Makes a finished copy part of the running world: Awake and OnEnable where it is active.
        internal static void GoLive(GameObject root)
        {
            foreach (GameObject go in root.Tree(true))
            {
                go.m_template = false;
                Host.objects.Add(go);
            }
            if (root.activeInHierarchy)
                Host.ActivityChanged(root, true);
        }

        static GameObject Build(JObject node, Transform parent, List<KeyValuePair<Component, JObject>> fills)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject");
            go.m_activeSelf = (bool?)node["active"] ?? true;
            go.tag = (string)node["tag"] ?? go.tag;
            go.layer = (int?)node["layer"] ?? 0;
            if (parent != null)
                go.transform.SetParent(parent, false);
            var components = node["components"] as JObject;
            if (components != null)
                foreach (JProperty p in components.Properties())
                {
                    Type type = FindType(p.Name);
                    if (type == null)
                    {
                        Debug.LogError("Prefab: no component type " + p.Name);
                        continue;
                    }
                    Component c = go.GetComponent(type) is Transform ? go.transform : go.m_components.FirstOrDefault(x => x.GetType() == type && !fills.Any(f => f.Key == x)) ?? go.AddComponent(type);
                    fills.Add(new KeyValuePair<Component, JObject>(c, p.Value as JObject ?? new JObject()));
                }
            var children = node["children"] as JArray;
            if (children != null)
                foreach (JObject child in children)
                    Build(child, go.transform, fills);
            return go;
        }

        // A type in any loaded assembly; the program's folder's assemblies are loaded first if none holds it.
        internal static Type FindType(string name)
        {
            Type type;
            if (!s_types.TryGetValue(name, out type))
            {
                for (int pass = 0; pass < 2 && type == null; pass++)
                {
                    if (pass == 1)
                        foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                            try
                            {
                                AppDomain.CurrentDomain.Load(AssemblyName.GetAssemblyName(dll));
                            }
                            catch (Exception)
                            {
                            }
                    type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null);
                }
                s_types[name] = type;
            }
            return type;
        }

        static void Fill(object target, JObject values, GameObject root, string file)
        {
            Type type = target.GetType();
            foreach (JProperty p in values.Properties())
            {
                FieldInfo f = Clone.Fields(type).FirstOrDefault(x => x.Name == p.Name);
                PropertyInfo prop = f != null ? null : type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null)
                    f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target), root, file));
                else if (prop != null && prop.CanWrite)
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, null, root, file));
                else
                    Debug.LogWarning("Prefab " + Path.GetFileName(file) + ": " + type.Name + " has no field " + p.Name);
            }
        }

        static object Convert(JToken token, Type type, object current, GameObject root, string file)
        {
            if (token.Type == JTokenType.Null)
                return null;
            if (typeof(Object).IsAssignableFrom(type))
                return Reference((string)token, type, root);
            if (type.IsEnum && token.Type == JTokenType.String)
                return Enum.Parse(type, (string)token, true);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = ((JArray)token).Select(t => Convert(t, element, null, root, file)).ToArray();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                return list;
            }
            if (type.Namespace == "UnityEngine" && type.IsValueType && token.Type == JTokenType.Array)
                return Struct(type, token);
            if (token.Type == JTokenType.Object && !type.IsPrimitive && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object target = current ?? Clone.Create(type);
                Fill(target, (JObject)token, root, file);
                return target;
            }
            return token.ToObject(type);
        }

        static object Struct(Type type, JToken token)
        {
            float[] v = token.Select(t => (float)t).ToArray();
            Func<int, float, float> at = (i, d) => i < v.Length ? v[i] : d;
            if (type == typeof(Vector2))
                return new Vector2(at(0, 0f), at(1, 0f));
            if (type == typeof(Vector3))
                return new Vector3(at(0, 0f), at(1, 0f), at(2, 0f));
            if (type == typeof(Quaternion))
                return new Quaternion(at(0, 0f), at(1, 0f), at(2, 0f), at(3, 1f));
            if (type == typeof(Rect))
                return new Rect(at(0, 0f), at(1, 0f), at(2, 0f), at(3, 0f));
            if (type == typeof(Color32))
                return new Color32((byte)at(0, 0f), (byte)at(1, 0f), (byte)at(2, 0f), (byte)at(3, 255f));
            return new Color(at(0, 0f), at(1, 0f), at(2, 0f), at(3, 1f));
        }

        static Object Reference(string path, Type type, GameObject root)
        {
            GameObject go;
            if (path.StartsWith("@"))
            {
                Object asset = Resources.Load(path.Substring(1));
                go = asset as GameObject;
                if (go == null)
                {
                    if (asset != null && type.IsInstanceOfType(asset))
                        return asset;
                    if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                    {
                        Debug.LogError("Prefab: no prefab " + path);
                        return null;
                    }
                    var blank = (Object)Clone.Create(type);
                    blank.m_name = path.Substring(1);
                    return blank;
                }
            }
            else
            {
                Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
                if (t == null)
                {
                    Debug.LogError("Prefab " + root.name + ": no object at " + path);
                    return null;
                }
                go = t.gameObject;
            }
            return type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
        }

        static void BindComponent(Component c)
        {
            if (c.GetType().GetCustomAttributes(true).Any(a => a.GetType().Name == "AutoConnectingIgnoreAttribute"))
                return;
            BindFields(c, c.transform, 0);
        }

        static void BindFields(object target, Transform at, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo f in Clone.Fields(target.GetType()))
            {
                Type type = f.FieldType;
                string segment = f.Name;
                if (type.IsArray && Bindable(type.GetElementType()))
                {
                    var current = (Array)f.GetValue(target);
                    if (current != null && current.Length > 0 || at == null)
                        continue;
                    Transform parent = segment.Contains("/") ? at.Find(segment.Substring(0, segment.LastIndexOf('/'))) : at;
                    string name = segment.Substring(segment.LastIndexOf('/') + 1);
                    var children = parent == null ? new Transform[0] : parent.m_children.Where(t => t.name == name).ToArray();
                    Array items = Array.CreateInstance(type.GetElementType(), children.Length);
                    for (int i = 0; i < children.Length; i++)
                        items.SetValue(BindObject(null, type.GetElementType(), children[i], depth), i);
                    f.SetValue(target, items);
                }
                else if (!type.IsValueType && !type.IsArray && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !type.IsGenericType
                    && type.IsDefined(typeof(SerializableAttribute), false))
                    f.SetValue(target, BindObject(f.GetValue(target), type, at == null ? null : at.Find(segment), depth));
            }
        }

        static object BindObject(object value, Type type, Transform at, int depth)
        {
            value = value ?? Clone.Create(type);
            FieldInfo goField = type.GetField("gameObject", BindingFlags.Instance | BindingFlags.Public);
            if (goField != null && goField.FieldType == typeof(GameObject) && at != null && (GameObject)goField.GetValue(value) == null)
                goField.SetValue(value, at.gameObject);
            BindFields(value, at, depth + 1);
            return value;
        }

        static bool Bindable(Type type)
        {
            FieldInfo goField = type.GetField("gameObject", BindingFlags.Instance | BindingFlags.Public);
            return goField != null && goField.FieldType == typeof(GameObject);
        }
    }
}
