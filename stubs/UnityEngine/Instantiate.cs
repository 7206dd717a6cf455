// Stand-in for Unity's Object.Instantiate and for the scene and prefab data that are not written here
// (UnityEngine), not the engine itself. Cloner makes a deep copy of a hierarchy and its components' fields;
// Placeholders fills a new script's empty inspector fields with named blank children, as its prefab would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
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
            go.m_UERemoved.AddRange(sg.m_UERemoved);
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
        // the scripts whose fields are being filled, so that a part holding its own kind is filled once on a chain
        [ThreadStatic] static HashSet<Type> s_Filling;

        // Rule 3: a script's null public or [SerializeField] field of a GameObject, Transform or Component type gets a
        // placeholder child named after the field carrying that component, whose own fields are filled by the same
        // rule; an array gets its null elements filled (each named with its index first, as the prefabs name the parts
        // that the screens tell apart by their first digit), a null array as many elements as the script's code uses;
        // an empty List one element (the template item that the screens copy).
        internal static void FillFields(MonoBehaviour mb)
        {
            if (s_Filling == null) s_Filling = new HashSet<Type>();
            if (!s_Filling.Add(mb.GetType())) return;
            try { Fill(mb); }
            finally { s_Filling.Remove(mb.GetType()); }
        }

        static void Fill(MonoBehaviour mb)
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
                        if (a == null)
                        {
                            a = Array.CreateInstance(ft.GetElementType(), Math.Max(1, UsedLength.Of(f)));
                            f.SetValue(mb, a);
                        }
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) == null) a.SetValue(Make(mb, a.Length == 1 ? f.Name : i + f.Name, ft.GetElementType()), i);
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
            // Unity itself never creates child objects for a script's fields, so these blank
            // children exist only in this stub.
            var child = GameObject.NewPlaceholder(name, owner.transform);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return child.AddComponent(type, true);
        }
    }

    // How many elements of an array field a script's code uses, read from its methods' IL: one more than the highest
    // constant index, or the constant bound of a loop whose counter indexes it (for (i = 0; i < 4; i++) F[i]).
    internal static class UsedLength
    {
        static readonly Dictionary<short, OpCode> s_Codes = new Dictionary<short, OpCode>();
        static readonly Dictionary<FieldInfo, int> s_Known = new Dictionary<FieldInfo, int>();

        static UsedLength()
        {
            foreach (var fi in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var op = (OpCode)fi.GetValue(null);
                s_Codes[op.Value] = op;
            }
        }

        internal static int Of(FieldInfo field)
        {
            int n;
            if (s_Known.TryGetValue(field, out n)) return n;
            var types = new List<Type> { field.DeclaringType };
            types.AddRange(field.DeclaringType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic));
            foreach (var t in types)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    n = Math.Max(n, InMethod(m, field));
            return s_Known[field] = n;
        }

        struct Op { public OpCode Code; public long Int; public int Token; }

        static int InMethod(MethodInfo m, FieldInfo field)
        {
            byte[] il;
            try { var body = m.GetMethodBody(); il = body != null ? body.GetILAsByteArray() : null; }
            catch (Exception) { return 0; }
            if (il == null) return 0;
            var ops = Read(il);
            if (ops == null) return 0;
            int n = 0;
            var counters = new List<string>();
            for (int i = 0; i + 2 < ops.Count; i++)
            {
                if (ops[i].Code != OpCodes.Ldfld && ops[i].Code != OpCodes.Ldsfld) continue;
                FieldInfo f;
                try { f = m.Module.ResolveField(ops[i].Token, m.DeclaringType.GetGenericArguments(), m.GetGenericArguments()); }
                catch (Exception) { continue; }
                if (f != field) continue;
                int j = i + 1;
                string counter = Counter(m, ops, ref j);
                if (j >= ops.Count || !IsLdelem(ops[j].Code)) { if (counter == null && IsConst(ops[i + 1]) && IsLdelem(ops[i + 2].Code)) n = Math.Max(n, (int)ops[i + 1].Int + 1); continue; }
                if (counter != null) counters.Add(counter);
            }
            // the bounds that the counters are compared with
            for (int i = 0; i + 2 < ops.Count; i++)
            {
                int j = i;
                string counter = Counter(m, ops, ref j);
                if (counter == null || !counters.Contains(counter) || j + 1 >= ops.Count || !IsConst(ops[j])) continue;
                var cmp = ops[j + 1].Code;
                if (cmp == OpCodes.Blt || cmp == OpCodes.Blt_S || cmp == OpCodes.Clt || cmp == OpCodes.Blt_Un || cmp == OpCodes.Blt_Un_S)
                    n = Math.Max(n, (int)ops[j].Int);
                else if (cmp == OpCodes.Ble || cmp == OpCodes.Ble_S || cmp == OpCodes.Cgt)
                    n = Math.Max(n, (int)ops[j].Int + 1);
            }
            return n > 64 ? 0 : n;
        }

        // a loop counter loaded at ops[j]: a local ("l3") or a field of an iterator or closure ("f<token>"); j moves past it
        static string Counter(MethodInfo m, List<Op> ops, ref int j)
        {
            var c = ops[j].Code;
            if (c == OpCodes.Ldloc_0 || c == OpCodes.Ldloc_1 || c == OpCodes.Ldloc_2 || c == OpCodes.Ldloc_3)
            { j++; return "l" + (c.Value - OpCodes.Ldloc_0.Value); }
            if (c == OpCodes.Ldloc_S || c == OpCodes.Ldloc) { j++; return "l" + ops[j - 1].Int; }
            if (c == OpCodes.Ldarg_0 && j + 1 < ops.Count && ops[j + 1].Code == OpCodes.Ldfld)
            { j += 2; return "f" + ops[j - 1].Token; }
            return null;
        }

        static bool IsConst(Op op)
        {
            var c = op.Code;
            return c == OpCodes.Ldc_I4 || c == OpCodes.Ldc_I4_S || (c.Value >= OpCodes.Ldc_I4_0.Value && c.Value <= OpCodes.Ldc_I4_8.Value);
        }

        static bool IsLdelem(OpCode c)
        {
            return c == OpCodes.Ldelem_Ref || c == OpCodes.Ldelem || c == OpCodes.Ldelema;
        }

        static List<Op> Read(byte[] il)
        {
            var ops = new List<Op>();
            int at = 0;
            while (at < il.Length)
            {
                short value = il[at] == 0xFE && at + 1 < il.Length ? (short)(0xFE00 | il[++at]) : il[at];
                at++;
                OpCode code;
                if (!s_Codes.TryGetValue(value, out code)) return null;
                var op = new Op { Code = code };
                if (code.Value >= OpCodes.Ldc_I4_0.Value && code.Value <= OpCodes.Ldc_I4_8.Value) op.Int = code.Value - OpCodes.Ldc_I4_0.Value;
                switch (code.OperandType)
                {
                    case OperandType.InlineNone: break;
                    case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineVar: op.Int = il[at]; at += 1; break;
                    case OperandType.ShortInlineI: op.Int = (sbyte)il[at]; at += 1; break;
                    case OperandType.InlineVar: op.Int = BitConverter.ToUInt16(il, at); at += 2; break;
                    case OperandType.InlineI: op.Int = BitConverter.ToInt32(il, at); op.Token = (int)op.Int; at += 4; break;
                    case OperandType.InlineI8: case OperandType.InlineR: at += 8; break;
                    case OperandType.InlineSwitch: at += 4 + 4 * BitConverter.ToInt32(il, at); break;
                    default: op.Token = BitConverter.ToInt32(il, at); at += 4; break;
                }
                ops.Add(op);
            }
            return ops;
        }
    }
}
