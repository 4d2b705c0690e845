using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// Builds one screen in code, as its scene would hold it: the screen's components, then a generic
    /// filler for every serialized reference left empty (an object named after the field, carrying
    /// the field's component), then what the screen joins by hand. The root stays inactive while it
    /// is built, so Awake runs once everything is joined.
    /// </summary>
    public class Screen
    {
        public readonly GameObject Root;
        static readonly Assembly Game = typeof(MingoMain).Assembly;

        public Screen(string name)
        {
            Root = new GameObject(name);
            Root.SetActive(false);
        }

        /// <summary>A component on an object of its own, named after its type.</summary>
        public T Add<T>(Transform parent = null) where T : Component => Add<T>(typeof(T).Name, parent);
        public T Add<T>(string name, Transform parent = null) where T : Component =>
            (T)Create(typeof(T), name, parent ?? Root.transform);

        public GameObject Object(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent ?? Root.transform);
            return go;
        }

        /// <summary>A prefab: kept under an inactive holder, so only its copies run.</summary>
        public GameObject Prefab<T>(string name) where T : Component
        {
            Transform holder = Root.transform.Find("Prefabs") ?? Object("Prefabs").transform;
            holder.gameObject.SetActive(false);
            return Add<T>(name, holder).gameObject;
        }

        /// <summary>Makes an object of a serialized field's type, shaped as Unity's default one is.</summary>
        public UnityEngine.Object Create(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject)) return Object(name, parent);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Object(name, parent).transform;
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            if (type == typeof(TMP_Text)) type = typeof(TextMeshProUGUI);
            GameObject go = Object(name, parent);
            if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent<Image>();
            Component c = go.AddComponent(type);
            // The scenes' dropdowns open on a placeholder option 0, which the code skips.
            if (c is TMP_Dropdown tmp) { tmp.captionText = Add<TextMeshProUGUI>("Label", go.transform); tmp.AddOptions(new List<string> { "Select" }); }
            if (c is Dropdown dd) { dd.captionText = Add<Text>("Label", go.transform); dd.AddOptions(new List<string> { "Select" }); }
            if (c is Slider) Add<TextMeshProUGUI>("Readout", go.transform);
            return c;
        }

        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)));
        }

        public static void Set(object owner, string field, object value) =>
            SerializedFields(owner.GetType()).First(f => f.Name == field).SetValue(owner, value);

        public static object Get(object owner, string field)
        {
            // "FIELD/CHILD/...": a part inside a field's object that no field names (a game panel's
            // dropdown), as its control, or the object when it has none.
            int slash = field.IndexOf('/');
            if (slash < 0) return SerializedFields(owner.GetType()).First(f => f.Name == field).GetValue(owner);
            object of = Get(owner, field.Substring(0, slash));
            Transform part = ((of as Component)?.transform ?? (of as GameObject)?.transform)?.Find(field.Substring(slash + 1))
                ?? throw new ArgumentException("no " + field);
            return (object)part.GetComponent<Selectable>() ?? part.gameObject;
        }

        /// <summary>Fills every empty serialized reference of the screen's scripts.</summary>
        public void Fill()
        {
            var done = new HashSet<Component>();
            List<MonoBehaviour> todo;
            while ((todo = Scripts().Where(c => !done.Contains(c)).ToList()).Count > 0)
                foreach (MonoBehaviour script in todo)
                {
                    done.Add(script);
                    foreach (FieldInfo f in SerializedFields(script.GetType()))
                        Fill(script, f);
                }
        }

        IEnumerable<MonoBehaviour> Scripts() =>
            Root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == Game);

        void Fill(MonoBehaviour script, FieldInfo f)
        {
            Type t = f.FieldType;
            object value = f.GetValue(script);
            if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType()))
            {
                if (value == null) f.SetValue(script, Array.CreateInstance(t.GetElementType(), 0));
                return;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null) f.SetValue(script, Activator.CreateInstance(t));
                return;
            }
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || (value is UnityEngine.Object o && o)) return;
            if (t.Assembly == Game)
            {
                // Another script is joined only where the screen holds one.
                f.SetValue(script, Root.GetComponentsInChildren(t, true).FirstOrDefault());
                return;
            }
            f.SetValue(script, Create(t, f.Name, script.transform));
        }

        /// <summary>Counts of objects of a field that the code indexes, made as Create makes one.</summary>
        public T[] Many<T>(string name, int count, Transform parent = null) where T : UnityEngine.Object
        {
            Transform holder = Object(name, parent).transform;
            return Enumerable.Range(0, count).Select(i => (T)Create(typeof(T), i.ToString(), holder)).ToArray();
        }
    }

    static class ComponentSearch
    {
        public static Component[] GetComponentsInChildren(this GameObject go, Type type, bool includeInactive) =>
            go.GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
    }
}
