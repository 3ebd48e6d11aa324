// Stand-in for the Unity engine's player loop (Unity engine): keeps the live objects, sends the
// lifecycle messages by name, runs coroutines, scene loads, Destroy and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static int building;
        static long tick;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            pendingLoads.Clear();
            building = 0;
            tick = 0;
            Time.frame = 0;
            SceneManager.active = new Scene("");
        }

        // ---- messages

        static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the most-derived method of that name; false when there is none.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            object result;
            return Call(c, name, arg, out result);
        }

        internal static bool Call(Component c, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            try
            {
                result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        static void CallAll(string name)
        {
            foreach (GameObject go in Live())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.destroyed && go.activeInHierarchy && c.started && c.IsEnabled && !c.destroyed) Call(c, name);
                }
            }
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (GameObject go in Live())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (go.activeInHierarchy && !c.destroyed) Call(c, name, arg);
                }
            }
        }

        /// <summary>Runs Awake, OnEnable and OnDisable as the object's active and enabled state asks.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed || go.isAsset) return;
            Visit(go.transform);
        }

        static void Visit(Transform t)
        {
            GameObject go = t.gameObject;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || go.destroyed) continue;
                if (go.activeInHierarchy)
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Call(c, "Awake");
                    }
                    if (c.IsEnabled && !c.enabledCalled && go.activeInHierarchy && !c.destroyed)
                    {
                        c.enabledCalled = true;
                        Call(c, "OnEnable");
                    }
                    else if (!c.IsEnabled && c.enabledCalled)
                    {
                        c.enabledCalled = false;
                        Call(c, "OnDisable");
                    }
                }
                else
                {
                    if (c.enabledCalled)
                    {
                        c.enabledCalled = false;
                        Call(c, "OnDisable");
                    }
                    if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
                }
            }
            foreach (Transform child in t.children.ToArray()) Visit(child);
        }

        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (GameObject go in Live().Where(g => g.transform.parentField == null)) Refresh(go);
            }
        }

        static void RunStarts()
        {
            foreach (GameObject go in Live())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.started || !c.enabledCalled || c.destroyed || !go.activeInHierarchy) continue;
                    c.started = true;
                    object result;
                    Call(c, "Start", null, out result);
                    var routine = result as IEnumerator;
                    if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (co.done) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            co.waitingOn = y;
            co.yieldFrame = Time.frame;
            co.yieldTick = tick;
            if (y is WaitForSeconds) co.resumeAt = Time.exact + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator && !(y is CustomYieldInstruction)) co.waitingOn = StartCoroutine(co.owner, (IEnumerator)y);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine waiter in coroutines.Where(w => w.waitingOn == co).ToList()) Step(waiter);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (c == co || (routine != null && c.routine == routine))).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            tick++;
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && ready(co)) Step(co);
            }
        }

        static bool ReadyInUpdate(Coroutine co)
        {
            object y = co.waitingOn;
            if (co.yieldFrame >= Time.frame) return false;
            if (y is WaitForFixedUpdate || y is WaitForEndOfFrame || y is Coroutine) return false;
            if (y is WaitForSeconds) return Time.exact >= co.resumeAt - 1e-6;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            return true;
        }

        // ---- destroy

        internal static void ScheduleDestroy(Object obj, double at)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, at));
        }

        static void ApplyDestroys()
        {
            foreach (var d in destroys.Where(d => d.Value <= Time.exact + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (go != null)
            {
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (comp != null)
            {
                DestroyComponent(comp);
                comp.owner.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---- scenes

        static void ProcessLoads()
        {
            foreach (AsyncOperation op in pendingLoads.ToList())
            {
                if (op.framesLeft > 0)
                {
                    op.framesLeft--;
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                pendingLoads.Remove(op);
                foreach (GameObject go in Live().Where(g => g.transform.parentField == null && !g.keptScene)) DestroyNow(go);
                SceneManager.active = new Scene(op.sceneName);
                Build(scenes[op.sceneName]);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // ---- the frame

        internal static void Frame()
        {
            ProcessLoads();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, followed by one Physics2D.Simulate
            // step. Unity runs FixedUpdate and the physics step on a fixed timestep, so in Unity
            // they may run zero, one or several times in a single frame.
            CallAll("FixedUpdate");
            Physics2D.Simulate();
            long fixedTick = tick + 1;
            Resume(co => co.waitingOn is WaitForFixedUpdate && co.yieldTick < fixedTick);
            Input.Dispatch();
            RunStarts();
            CallAll("Update");
            Resume(ReadyInUpdate);
            Host.RaiseAfterUpdate();
            CallAll("LateUpdate");
            long endTick = tick + 1;
            Resume(co => co.waitingOn is WaitForEndOfFrame && co.yieldTick < endTick);
            ApplyDestroys();
            Input.EndFrame();
            Time.frame++;
        }

        // ---- Instantiate

        internal static Object Clone(Object original, Transform parent, (Vector3, Quaternion)? place)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = (Object)CopyPlain(original, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root;
            building++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, true);
                }
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (place.HasValue)
                {
                    root.transform.position = place.Value.Item1;
                    root.transform.rotation = place.Value.Item2;
                }
            }
            finally
            {
                building--;
            }
            // Inside Host.Build, building is above zero, so the clone's Awake and OnEnable wait
            // until the outermost Build returns. Unity runs Awake on an active clone during the
            // Instantiate call itself, so code that reads state set in Awake right after
            // Instantiate can see different values here.
            if (building == 0) Refresh(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.activeSelfField = source.activeSelfField;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentField = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };

        /// <summary>Stand-in types copy every field; the game's scripts what Unity serialises.</summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map, bool component)
        {
            if (source is Behaviour) ((Behaviour)target).enabledField = ((Behaviour)source).enabledField;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != null && !coreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsLiteral || f.IsInitOnly && component || f.IsNotSerialized) continue;
                    if (t == typeof(Transform) && (f.Name == "parentField" || f.Name == "children")) continue;
                    if (t == typeof(Behaviour)) continue;
                    if (component && !stub && !Serialised(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, stub));
                }
            }
        }

        /// <summary>
        /// As Unity's serialiser does for a new script: a null serialised string, array, List or
        /// [Serializable] class field starts empty rather than null.
        /// </summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (depth > 7 || target is IEnumerable) return;
            for (Type t = target.GetType(); t != null && !coreTypes.Contains(t) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized || !Serialised(f)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        if (ft == typeof(string)) value = "";
                        else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                        else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(ft);
                        else continue;
                    }
                    else if (!ft.IsValueType || ft.IsPrimitive || ft.IsEnum || ft.Assembly == typeof(Object).Assembly)
                    {
                        continue;
                    }
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static bool Serialised(FieldInfo f)
        {
            if (!f.IsPublic && !f.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeField")) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable;
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool stub)
        {
            if (value == null || value is string || value is Delegate) return value;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array)
            {
                var a = (Array)value;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[value] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, stub), i);
                return copy;
            }
            if (value is IDictionary)
            {
                var d = (IDictionary)Activator.CreateInstance(t);
                map[value] = d;
                foreach (DictionaryEntry e in (IDictionary)value) d[CopyValue(e.Key, map, stub)] = CopyValue(e.Value, map, stub);
                return d;
            }
            if (value is IList && t.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(t);
                map[value] = l;
                foreach (object e in (IList)value) l.Add(CopyValue(e, map, stub));
                return l;
            }
            string assembly = t.Assembly.GetName().Name;
            bool own = !(assembly.StartsWith("System") || assembly.StartsWith("Microsoft") || assembly == "LitJson");
            if (!own || !(t.IsSerializable || t.IsValueType || stub)) return value;
            return CopyPlain(value, map);
        }

        static object CopyPlain(object value, Dictionary<object, object> map)
        {
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            if (!value.GetType().IsValueType) map[value] = copy;
            CopyFields(value, copy, map, false);
            return copy;
        }
    }
}
