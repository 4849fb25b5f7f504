// Host-facing API of the Unity engine stand-in (not Unity's): scenes, frames, input, contacts, assets and settings for the host and tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static bool EditMode { get; set; }
        public static bool PointerOverUI { get; set; }
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PersistentDataPath
        {
            get { return persistentDataPath; }
            set { persistentDataPath = value; PlayerPrefs.Drop(); }
        }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> Screenshots { get; } = new List<string>();
        public static string ActiveScene { get { return Engine.activeScene; } }

        public static void Reset()
        {
            EditMode = false;
            foreach (GameObject g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null) Engine.DestroyNow(g);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.destroyQueue.Clear();
            Engine.nextFrame.Clear();
            Engine.builders.Clear();
            Engine.resources.Clear();
            Resources.placeholders.Clear();
            Engine.pendingScene = null;
            Engine.activeScene = "";
            Engine.scaledTime = Engine.unscaledTime = Engine.levelLoadTime = Engine.fixedAcc = 0;
            Engine.deltaTime = Engine.unscaledDeltaTime = 0;
            Engine.frameCount = 0;
            Engine.timeScale = 1;
            Engine.fixedDeltaTime = 0.02f;
            Input.Clear();
            EventSystem.Clear();
            OpenedUrls.Clear();
            Screenshots.Clear();
            PointerOverUI = false;
            SetScreen(1080, 1920);
        }

        // ---- scenes and frames ----
        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
            Engine.LoadNow(name);
        }
        public static void Build(Action build) { Engine.Defer(build); }
        public static void Frame(float dt = 1f / 60f) { Engine.Frame(dt); }
        public static void RunFrames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Engine.Frame(dt); }
        public static void RunSeconds(float seconds, float dt = 1f / 60f)
        {
            double end = Engine.unscaledTime + seconds - 1e-6;
            while (Engine.unscaledTime < end) Engine.Frame(dt);
        }

        // ---- assets ----
        sealed class Scope : IDisposable { public void Dispose() { Engine.assetDepth--; } }
        public static IDisposable AssetScope() { Engine.assetDepth++; return new Scope(); }
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject g && !g.isAsset) Engine.MarkAsset(g);
            Engine.resources[path] = asset;
        }

        // ---- input ----
        public static void MouseDown(Vector2 screenPos) { Input.mouse = screenPos; Input.qDown = Input.qHeld = true; }
        public static void MouseMove(Vector2 screenPos) { Input.mouse = screenPos; }
        public static void MouseUp(Vector2 screenPos) { Input.mouse = screenPos; Input.qUp = true; Input.qHeld = false; }
        public static void Touch(int fingerId, Vector2 screenPos, TouchPhase phase)
        {
            Input.queued.RemoveAll(t => t.fingerId == fingerId);
            Input.queued.Add(new Touch { fingerId = fingerId, position = screenPos, phase = phase });
        }
        public static Vector2 WorldToScreen(Vector2 world) { return Camera.main.WorldToScreenPoint(world); }

        // Selects go and sends OnPointerClick to its click handlers, or to those of its nearest ancestor that has some.
        public static void Click(GameObject go)
        {
            EventSystem es = EventSystem.current;
            es.SetSelectedGameObject(go);
            if (!go.activeInHierarchy) return;
            for (Transform t = go.transform; t != null; t = t.parentT)
            {
                IPointerClickHandler[] hs = t.go.GetComponents<IPointerClickHandler>();
                if (hs.Length == 0) continue;
                PointerEventData data = new PointerEventData(es) { pointerPress = t.go, position = go.transform.position };
                foreach (IPointerClickHandler h in hs)
                {
                    if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                    try { h.OnPointerClick(data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return;
            }
        }

        // ---- contacts ----
        static Collider2D ColliderOf(GameObject g) { return g.GetComponent<Collider2D>() ?? g.GetComponentInChildren<Collider2D>(true); }
        static void Trigger(GameObject a, GameObject b, string msg)
        {
            Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
            Engine.SendAll(a, msg, cb);
            Engine.SendAll(b, msg, ca);
        }
        static void Collide(GameObject a, GameObject b, string msg)
        {
            Collision2D ab = new Collision2D(b), ba = new Collision2D(a);
            Engine.SendAll(a, msg, ab);
            Engine.SendAll(b, msg, ba);
        }
        public static void TriggerEnter(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerEnter2D"); }
        public static void TriggerStay(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerStay2D"); }
        public static void TriggerExit(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerExit2D"); }
        public static void CollisionEnter(GameObject a, GameObject b) { Collide(a, b, "OnCollisionEnter2D"); }
        public static void CollisionStay(GameObject a, GameObject b) { Collide(a, b, "OnCollisionStay2D"); }
        public static void CollisionExit(GameObject a, GameObject b) { Collide(a, b, "OnCollisionExit2D"); }

        // ---- application ----
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && !mb.go.isAsset) Engine.Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && !mb.go.isAsset) Engine.Send(mb, "OnApplicationPause", paused);
        }
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        // The saved prefs, sorted by key, for printing.
        public static SortedDictionary<string, object> Prefs() { return new SortedDictionary<string, object>(PlayerPrefs.All, StringComparer.Ordinal); }

        // ---- lookups ----
        public static List<GameObject> AllObjects(bool includeInactive = true)
        {
            return Engine.objects.FindAll(g => !g.destroyed && !g.isAsset && (includeInactive || g.activeInHierarchy));
        }
        public static GameObject Find(string nameOrPath)
        {
            foreach (GameObject g in AllObjects())
                if (g.objName == nameOrPath || ("/" + PathOf(g)).EndsWith("/" + nameOrPath)) return g;
            return null;
        }
        public static string PathOf(GameObject g)
        {
            string p = g.objName;
            for (Transform t = g.transform.parentT; t != null; t = t.parentT) p = t.go.objName + "/" + p;
            return p;
        }
    }
}
