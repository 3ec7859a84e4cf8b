// Stand-in for the Unity engine (not Unity's code): the player loop and the host's API.
// The game never calls Player; the example and the tests do, in the host's place: they register
// scenes and prefabs, run frames and give input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        // Simulated seconds a frame.
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static string pendingScene;
        internal static int hold;
        internal static bool prefabMode, endOfFrame;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static int frame { get; private set; }
        public static bool quit { get; internal set; }
        public static int exceptions { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // The prefab lives outside any scene: no lifecycle, not found by Find, never destroyed.
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabMode = true;
            try { Resources.prefabs[path] = build(); }
            finally { prefabMode = false; }
        }

        // Every scene object, parents before their children.
        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
                if (go.transform._parent == null)
                    AddTree(go.transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var child in t.children)
                AddTree(child, list);
        }

        // The Resources path an asset was loaded from.
        public static string PathOf(Object asset) { return Resources.PathOf(asset); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2 && !quit; t += FrameTime)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame advances time by exactly FrameTime, where Unity measures the real time a
            // frame took.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
            // Only Start, Update and coroutines run in a frame; Unity's FixedUpdate, LateUpdate
            // and other per-frame messages are never called here.
            foreach (var mb in behaviours.ToArray())
                if (Live(mb) && mb.started)
                    Call(mb, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.frame < frame && (c.waiting == null || c.waiting is WaitForSeconds && Time.time >= c.until))
                    Step(c);
            endOfFrame = true;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.waiting is WaitForEndOfFrame && c.frame <= frame)
                    Step(c);
            endOfFrame = false;
            DestroyPending();
            if (pendingScene != null)
                LoadNow();
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            Console.WriteLine("scene " + name);
            foreach (var go in objects.ToArray())
                if (go.transform._parent == null && !go.keep)
                    DestroyNow(go);
            hold++;
            try { build(); }
            finally { hold--; }
            foreach (var mb in behaviours.ToArray())
                Wake(mb);
            DestroyPending();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (hold == 0)
                Wake(mb);
        }

        // Awake once, then OnEnable, for an active component.
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (Live(mb) && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled)
                return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        static List<MonoBehaviour> Tree(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (var o in go.GetAllInTree())
                foreach (var c in o.components)
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
            return list;
        }

        internal static List<GameObject> GetAllInTree(this GameObject go)
        {
            var list = new List<GameObject>();
            AddTree(go.transform, list);
            return list;
        }

        internal static void Activate(GameObject go)
        {
            if (hold == 0 && !go.isPrefab)
                foreach (var mb in Tree(go))
                    Wake(mb);
        }

        // OnDisable only where OnEnable ran; the subtree's coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in Tree(go))
            {
                Disable(mb);
                mb.StopAllCoroutines();
            }
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c) DestroyComponent(c);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Deactivate(go);
            foreach (var o in go.GetAllInTree())
            {
                foreach (var c in o.components.ToArray())
                    DestroyComponent(c);
                o.destroyed = true;
                objects.Remove(o);
            }
            if (go.transform._parent != null)
                go.transform._parent.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                mb.StopAllCoroutines();
                if (mb.awoken)
                    Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        // Calls a message method the way Unity does: the most derived one, public or not.
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m;
            string key = mb.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out m))
            {
                var types = Array.ConvertAll(args, a => a.GetType());
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                methods[key] = m;
            }
            if (m == null)
                return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        static void Report(Exception e)
        {
            exceptions++;
            Console.WriteLine(e.ToString());
        }

        // Runs a call from outside the scripts (input, a listener), logging what it throws.
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0)
                        c.stack.Pop();
                    if (c.stack.Count == 0)
                        Finish(c);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.done)
                    continue;
                c.waiting = y;
                c.frame = endOfFrame ? frame + 1 : frame;
                if (y is WaitForSeconds w)
                    c.until = Time.time + w.seconds;
                return;
            }
        }

        // A coroutine waiting on this one goes on at once, unless this one was stopped.
        internal static void Finish(Coroutine c, bool resume = true)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (var w in resume ? coroutines.ToArray() : new Coroutine[0])
                if (w.waiting == c && !w.done)
                    Step(w);
        }

        static bool InputOn() { return Object.FindObjectOfType<EventSystem>() != null; }

        // The first object from go up its parents with an active, enabled handler of type T.
        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            for (var t = go.transform; t != null && list.Count == 0 && go.activeInHierarchy; t = t._parent)
                foreach (var c in t.gameObject.components)
                    if (c is T h && (!(c is Behaviour b) || b.enabled))
                        list.Add(h);
            return list;
        }

        // A press: pointer-down handlers, then the button's click. False when input can't reach it.
        public static bool Tap(GameObject go)
        {
            // No raycast is made, so the press reaches this object whatever covers it, where
            // Unity's event system sends it to the topmost raycast target under the pointer; the
            // click also comes straight after pointer-down, with no pointer-up or
            // IPointerClickHandler call.
            if (!InputOn() || !go.activeInHierarchy)
                return false;
            var data = new PointerEventData { position = go.transform.position };
            Input.mousePosition = go.transform.position;
            var downs = Handlers<IPointerDownHandler>(go);
            foreach (var h in downs)
                Guard(() => h.OnPointerDown(data));
            var buttons = Handlers<Button>(go);
            bool click = buttons.Count > 0 && buttons[0].IsInteractable();
            if (click)
                Guard(buttons[0].onClick.Invoke);
            return downs.Count > 0 || click;
        }

        // Drags from the object to a screen point in steps, one frame each, then releases.
        public static bool Drag(GameObject go, Vector2 to, int steps = 10)
        {
            var drag = Handlers<IDragHandler>(go);
            if (!InputOn() || drag.Count == 0)
                return false;
            var target = ((Component)(object)drag[0]).gameObject;
            Vector2 from = go.transform.position;
            var data = new PointerEventData { position = from };
            Input.mousePosition = from;
            foreach (var h in Handlers<IBeginDragHandler>(target))
                Guard(() => h.OnBeginDrag(data));
            for (int i = 1; i <= steps; i++)
            {
                data.position = from + (to - from) * ((float)i / steps);
                Input.mousePosition = data.position;
                foreach (var h in Handlers<IDragHandler>(target))
                    Guard(() => h.OnDrag(data));
                Frame();
            }
            foreach (var h in Handlers<IEndDragHandler>(target))
                Guard(() => h.OnEndDrag(data));
            return true;
        }

        // Moves a slider to a value and lets it go.
        public static bool Slide(GameObject go, float value)
        {
            var sliders = Handlers<Slider>(go);
            if (!InputOn() || sliders.Count == 0 || !sliders[0].IsInteractable())
                return false;
            var data = new PointerEventData { position = go.transform.position };
            // The value is set directly, with no pointer-down or drag events, which a real pointer
            // on Unity's slider would send first.
            Guard(() => sliders[0].normalizedValue = value);
            foreach (var h in Handlers<IEndDragHandler>(sliders[0].gameObject))
                Guard(() => h.OnEndDrag(data));
            return true;
        }

        // The back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame.
        public static void Back() { Input.escapeFrame = frame + 1; }

        public static void LoseFocus()
        {
            foreach (var mb in behaviours.ToArray())
                if (Live(mb))
                    Call(mb, "OnApplicationFocus", false);
        }

        // A fresh start for a test: every object destroyed, no saved data.
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (go.transform._parent == null)
                    DestroyNow(go);
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            quit = false;
            exceptions = 0;
        }
    }
}
