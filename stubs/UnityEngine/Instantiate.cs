// Stand-in for Unity's Object.Instantiate and for the scene and prefab data that are not written here
// (UnityEngine), not the engine itself. Cloner makes a deep copy of a hierarchy and its components' fields;
// Placeholders fills a new script's empty inspector fields with named blank children, as its prefab would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Transform TransformOf(Object o)
        {
            var go = o as GameObject;
            if (go != null) return go.transform;
            var c = o as Component;
            return c != null ? c.transform : null;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = srcGo.transform;
            var root = CopyTree(src, null, map);
            root.m_UEName = srcGo.name + "(Clone)";
            root.transform.localPosition = src.position;
            root.transform.localRotation = src.rotation;
            root.transform.localScale = src.localScale;
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;

            foreach (var kv in map)
            {
                var sc = kv.Key as Component;
                if (sc == null || sc is Transform) continue;
                CopyFields(sc, (Component)kv.Value, map);
            }

            if (srcGo.m_UEActiveSelf)
            {
                root.m_UEActiveSelf = true;
                root.ActiveChanged(true);
            }
            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map)
        {
            var sg = src.gameObject;
            var go = new GameObject(sg.name, false);
            go.m_UEActiveSelf = parent == null ? false : sg.m_UEActiveSelf;
            go.m_UEPlaceholder = sg.m_UEPlaceholder;
            go.tag = sg.tag;
            go.layer = sg.layer;
            go.isStatic = sg.isStatic;
            go.hideFlags = sg.hideFlags;
            map[sg] = go;
            map[src] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.localPosition;
            go.transform.localRotation = src.localRotation;
            go.transform.localScale = src.localScale;
            foreach (var c in sg.m_UEComponents)
            {
                if (c is Transform || c.m_UEDestroyed) continue;
                map[c] = go.AttachComponent(c.GetType());
            }
            foreach (var ch in src.m_UEChildren.ToArray()) CopyTree(ch, go.transform, map);
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            for (var t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(original);
                    if (v is Array) v = ((Array)v).Clone();
                    f.SetValue(copy, v);
                }
            var idField = typeof(Object).GetField("m_UEId", BindingFlags.Instance | BindingFlags.NonPublic);
            idField.SetValue(copy, new Object().GetInstanceID());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).m_UEEnabled = b.m_UEEnabled;
            bool script = src is MonoBehaviour;
            for (var t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (script && !Serialized(f)) continue;
                    object v;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, script, 0, out v)) f.SetValue(dst, v);
                }
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // false: leave the field as the new object's constructor set it (Unity does not copy that kind of value)
        static bool CopyValue(object v, Type type, Dictionary<object, object> map, bool script, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            var uo = v as Object;
            if (uo != null)
            {
                object m;
                if (map.TryGetValue(uo, out m)) result = m;
                return true;
            }
            var vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
            var arr = v as Array;
            if (arr != null)
            {
                var et = vt.GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e;
                    if (CopyValue(arr.GetValue(i), et, map, script, depth + 1, out e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)v)
                {
                    object e;
                    nl.Add(CopyValue(item, et, map, script, depth + 1, out e) ? e : null);
                }
                result = nl;
                return true;
            }
            if (!script) return true;
            if (depth > 7 || !vt.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(vt)) return false;
            if (vt.Assembly == typeof(object).Assembly || (vt.Namespace ?? "").StartsWith("System")) return false;
            object copy;
            try { copy = Activator.CreateInstance(vt, true); }
            catch (Exception) { copy = RuntimeHelpers.GetUninitializedObject(vt); }
            for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object fv;
                    if (CopyValue(f.GetValue(v), f.FieldType, map, script, depth + 1, out fv)) f.SetValue(copy, fv);
                }
            result = copy;
            return true;
        }
    }

    internal static class Placeholders
    {
        // Rule 3: a script's null public or [SerializeField] field of a GameObject, Transform or Component type gets a
        // placeholder child named after the field carrying that component; an empty array or List of such a type gets
        // one such element (the template item that the screens copy). One level deep.
        internal static void FillFields(MonoBehaviour mb)
        {
            for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.Serialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    var ft = f.FieldType;
                    if (Fillable(ft))
                    {
                        if (f.GetValue(mb) != null) continue;
                        var v = Make(mb, f.Name, ft);
                        if (v != null) f.SetValue(mb, v);
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && Fillable(ft.GetElementType()))
                    {
                        var a = f.GetValue(mb) as Array;
                        if (a != null && a.Length > 0) continue;
                        var v = Make(mb, f.Name, ft.GetElementType());
                        if (v == null) continue;
                        var na = Array.CreateInstance(ft.GetElementType(), 1);
                        na.SetValue(v, 0);
                        f.SetValue(mb, na);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Fillable(ft.GetGenericArguments()[0]))
                    {
                        var l = f.GetValue(mb) as IList;
                        if (l != null && l.Count > 0) continue;
                        var v = Make(mb, f.Name, ft.GetGenericArguments()[0]);
                        if (v == null) continue;
                        if (l == null) { l = (IList)Activator.CreateInstance(ft); f.SetValue(mb, l); }
                        l.Add(v);
                    }
                }
        }

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static object Make(MonoBehaviour owner, string name, Type type)
        {
            if (type != typeof(GameObject) && type != typeof(Transform) && Messages.Concrete(type) == null) return null;
            var child = GameObject.NewPlaceholder(name, owner.transform);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return child.AddComponent(type, false);
        }
    }
}
