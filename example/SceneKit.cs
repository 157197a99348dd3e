// Helpers for the scene builders: placeholder UI objects and the fields an editor would set.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class SceneKit
    {
        /// <summary>
        /// Instance fields of any access; the loops add DeclaredOnly so each class in the hierarchy
        /// is searched by itself.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A plain GameObject, parented only when parent is non-null; SetParent with false keeps
        /// the local transform at its defaults.
        /// </summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        public static T Ui<T>(string name, Transform parent) where T : Component
        {
            // A RectTransform from the start, so the object can sit under a canvas; a null parent
            // leaves it at the scene root.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>Sets a serialised field the way the editor's inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            // Walks from the runtime type up through its base types, because DeclaredOnly returns
            // a base class's private fields only when that base type itself is searched; the most
            // derived match wins.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        public static Button Click(Transform parent, string name, UnityAction action)
        {
            var button = Ui<Button>(name, parent);
            button.onClick.AddListener(action);
            return button;
        }

        /// <summary>
        /// The length is truncated to whole samples: 0.2 s gives 8820 samples at 44100 Hz.
        /// </summary>
        public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

        public static CallbackTrigger Call(MonoBehaviour target, string method) =>
            new CallbackTrigger { targetBehavior = target, callbackMethod = method };

        /// <summary>
        /// Matched on the exact field type, so a field typed as a subclass or base class of these
        /// gets no placeholder.
        /// </summary>
        static readonly HashSet<Type> s_Placeholders = new HashSet<Type>
        {
            typeof(Text), typeof(InputField), typeof(Toggle), typeof(Button), typeof(Image), typeof(Slider),
            typeof(TextMeshProUGUI), typeof(TMP_InputField), typeof(TMP_Dropdown), typeof(Dropdown),
        };

        /// <summary>
        /// Gives every unset public or serialised UI field (and GameObject field) of a component a
        /// blank placeholder object under <paramref name="parent"/>, named after the field.
        /// </summary>
        public static void FillUi(Component c, Transform parent)
        {
            // Stops at MonoBehaviour, so Unity's own fields are never touched.
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // A field holding a live object is kept; null and destroyed objects (false
                    // under Unity's bool test) are replaced.
                    if (f.GetValue(c) is UnityEngine.Object o && o) continue;
                    if (f.FieldType == typeof(GameObject))
                        f.SetValue(c, Ui<RectTransform>(f.Name, parent).gameObject);
                    else if (s_Placeholders.Contains(f.FieldType))
                    {
                        var go = new GameObject(f.Name, typeof(RectTransform));
                        go.transform.SetParent(parent, false);
                        // AddComponent(Type) because the component's type is known only from the
                        // field at runtime.
                        f.SetValue(c, go.AddComponent(f.FieldType));
                    }
                }
        }
    }
}
