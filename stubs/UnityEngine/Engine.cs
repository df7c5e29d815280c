// Stands in for the Unity engine's player: the scene objects, the frame loop, messages, coroutines, Instantiate,
// trigger contacts and level loading. The host (the example, the tests) registers a builder for each scene,
// sets the input and runs frames; everything the game says goes to Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs each Frame as a fixed sequence: input copied into Input, pending Start calls, trigger
	/// contacts, mouse messages from finger 0, Update, coroutines, OnGUI, end-of-frame coroutines,
	/// then deferred destroys and any requested level load. Messages are looked up by name through
	/// reflection and cached per type, so a behaviour without the method simply receives nothing.
	/// Behaviours added while a scene's builder runs are queued and awoken only after the builder
	/// returns.
	/// </summary>
	public static class Engine
	{
		public static float FrameTime = 1f / 30;
		public static Action<string> Output = Console.WriteLine;

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> toDestroy = new List<Object>();
		static List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static GameObject mouseTarget;
		static string levelToLoad;
		static bool building, endOfFrame;
		static int frame;

		public static string LoadedLevel { get; private set; }

		public static void Log(string line) { Output(line); }

		// --- the host's side ---

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray()) {
				if (!g.destroyed && (object)g.transform.parentTransform == null) DestroyNow(g);
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.Clear();
			toDestroy.Clear();
			contacts.Clear();
			mouseTarget = null;
			LoadedLevel = name;
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Log("[Error] Level '" + name + "' couldn't be loaded: no such scene");
				return;
			}
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			AwakePending();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			toAwake.Clear();
			contacts.Clear();
			fingers.Clear();
			keys.Clear();
			Input.touches.Clear();
			Input.keys.Clear();
			Input.mouseHeld = false;
			GUI.typed = null;
			mouseTarget = null;
			levelToLoad = null;
			LoadedLevel = null;
			frame = 0;
			Time.time = 0;
			PlayerPrefs.DeleteAll();
			Random.InitState(1);
		}

		public static void Press(float x, float y, int finger) { SetFinger(finger, x, y, TouchPhase.Began); }
		public static void Move(float x, float y, int finger) { SetFinger(finger, x, y, fingers.ContainsKey(finger) && fingers[finger].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved); }
		public static void Release(float x, float y, int finger) { SetFinger(finger, x, y, TouchPhase.Ended); }
		public static void Key(string name) { keys.Add(Input.ParseKey(name)); }
		public static void Type(string text) { GUI.typed = text; }

		public static void Tap(float x, float y)
		{
			Press(x, y, 0);
			Frame();
			Release(x, y, 0);
			Frame();
		}

		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", pause);
			}
		}

		static void SetFinger(int finger, float x, float y, TouchPhase phase)
		{
			fingers[finger] = new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase };
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
		}

		/// <summary>
		/// Calls neither FixedUpdate nor LateUpdate, which Unity also sends each frame, and sets
		/// deltaTime to the fixed FrameTime instead of the measured time.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			BeginInput();
			StartPending();
			TriggerContacts();
			MouseEvents();
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (Live(b) && b.started && b.enabled) Call(b, "Update");
			}
			ResumeCoroutines();
			GUI.BeginFrame();
			// OnGUI runs once per frame here, whereas Unity calls it several times per frame, for
			// layout, repaint and input events.
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (Live(b) && b.started && b.enabled) Call(b, "OnGUI");
			}
			endOfFrame = true;
			ResumeCoroutines();
			endOfFrame = false;
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			EndInput();
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		// What would be on screen: the GUITextures in depth order, the GUITexts, and what OnGUI drew in the last frame.
		public static List<string> ScreenLines()
		{
			List<string> lines = new List<string>();
			IEnumerable<GUITexture> textures = objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<GUITexture>()).Where(t => t.enabled)
				.OrderBy(t => t.transform.position.z);
			foreach (GUITexture t in textures) {
				lines.Add("GUITexture " + t.name + " " + t.GetScreenRect() + " " + (t.texture == null ? "-" : t.texture.name));
			}
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy)) {
				foreach (GUIText t in g.GetComponents<GUIText>()) {
					if (t.enabled) lines.Add("GUIText " + t.name + " \"" + t.text + "\"");
				}
			}
			foreach (string d in GUI.drawn) lines.Add("OnGUI " + d);
			return lines;
		}

		// --- objects ---

		internal static void Register(GameObject g) { objects.Add(g); }

		// Takes effect at the end of the frame, as in Unity.
		internal static void LoadLevel(string name)
		{
			Log("[LoadLevel] " + name);
			levelToLoad = name;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (building) toAwake.Add(b);
			else Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		static void AwakePending()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>(toAwake);
			toAwake.Clear();
			foreach (MonoBehaviour b in list) Awake(b);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		// Also finds inactive objects, for the host.
		public static GameObject FindAny(string name)
		{
			return objects.FirstOrDefault(g => !g.destroyed && g.name == name);
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject g in objects) {
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}

		internal static GameObject[] FindWithTag(string tag)
		{
			return objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal static Camera MainCamera()
		{
			foreach (GameObject g in objects) {
				if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
				Camera c = g.GetComponent<Camera>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}

		internal static List<SphereCollider> Colliders()
		{
			List<SphereCollider> list = new List<SphereCollider>();
			foreach (GameObject g in objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (SphereCollider c in g.GetComponents<SphereCollider>()) {
					if (c.enabled) list.Add(c);
				}
			}
			return list;
		}

		internal static void Destroy(Object o)
		{
			if ((object)o != null && !o.destroyed) toDestroy.Add(o);
		}

		/// <summary>
		/// Sends no OnDisable or OnDestroy, which Unity calls on destroyed behaviours.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null) {
				if ((object)g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
				g.transform.parentTransform = null;
				MarkDestroyed(g);
			} else if (c != null) {
				if (c is Transform) return;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else {
				o.destroyed = true;
			}
		}

		static void MarkDestroyed(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) MarkDestroyed(child.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		// --- Instantiate: a deep copy of the object and its children, references inside the copy pointed at the copies ---

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			Component originalComponent = original as Component;
			GameObject source = originalComponent != null ? originalComponent.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + "(Clone)";
			clone.transform.localPos = position ?? source.transform.position;
			clone.transform.localRot = rotation ?? source.transform.rotation;
			foreach (Object o in map.Values) {
				if (o is Component) Added((Component)o);
			}
			return originalComponent != null ? map[originalComponent] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.activeLocal = source.activeLocal;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPos = source.transform.localPos;
			g.transform.localRot = source.transform.localRot;
			g.transform.scale = source.transform.scale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = g.transform;
				g.transform.children.Add(childCopy.transform);
			}
			return g;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Material material = value as Material;
			if (material != null) return new Material(material);
			Mesh mesh = value as Mesh;
			if (mesh != null) return new Mesh(mesh);
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsArray) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				}
				return copy;
			}
			return value;
		}

		// --- messages ---

		static MethodInfo Method(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			}
			methods[key] = m;
			return m;
		}

		// Calls the method by name if the behaviour has it; a method that returns IEnumerator starts as a coroutine.
		static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			object[] parameters = m.GetParameters().Length == 0 ? new object[0] : new object[] { args.Length > 0 ? args[0] : null };
			try {
				object result = m.Invoke(b, parameters);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (ArgumentException e) {
				Report(e);
			}
			return true;
		}

		static void Report(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Log("[Exception] " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy) {
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) {
					received |= hasValue ? Call(b, name, value) : Call(b, name);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Log("[Error] SendMessage " + name + " has no receiver! (" + g.name + ")");
			}
		}

		// --- the frame's phases ---

		static void StartPending()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (b.started || !b.enabled || !Live(b)) continue;
					Awake(b);
					b.started = true;
					any = true;
					Call(b, "Start");
				}
			}
		}

		static bool HasRigidbody(Collider c)
		{
			for (Transform t = c.transform; (object)t != null; t = t.parentTransform) {
				if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
			}
			return false;
		}

		/// <summary>
		/// Sends OnTriggerEnter and OnTriggerStay but never OnTriggerExit, unlike Unity: a pair
		/// that stops overlapping is just left out of contacts at the end.
		/// </summary>
		static void TriggerContacts()
		{
			List<SphereCollider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++) {
				SphereCollider a = all[i];
				if (!HasRigidbody(a)) continue;
				for (int j = 0; j < all.Count; j++) {
					SphereCollider b = all[j];
					if (j == i || b.gameObject == a.gameObject || !(a.isTrigger || b.isTrigger)) continue;
					if (j < i && HasRigidbody(b)) continue;
					if (a.destroyed || b.destroyed || !Physics.Overlap(a, b)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create<Collider, Collider>(a, b);
					now.Add(pair);
					string message = contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) Call(m, message, a);
					if (a.destroyed) break;
					foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) Call(m, message, b);
				}
			}
			contacts = now;
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseDrag are sent, with finger 0 as the mouse; Unity also sends
		/// OnMouseUp, OnMouseUpAsButton, OnMouseEnter, OnMouseOver and OnMouseExit.
		/// </summary>
		static void MouseEvents()
		{
			Touch t;
			if (!fingers.TryGetValue(0, out t)) return;
			if (t.phase == TouchPhase.Began) {
				mouseTarget = null;
				GUITexture top = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<GUITexture>())
					.Where(x => x.enabled && x.HitTest(t.position)).OrderBy(x => x.transform.position.z).LastOrDefault();
				RaycastHit hit;
				Camera camera = Camera.main;
				if (top != null) mouseTarget = top.gameObject;
				else if (camera != null && Physics.Raycast(camera.ScreenPointToRay(t.position), out hit)) mouseTarget = hit.collider.gameObject;
				if (mouseTarget != null) Send(mouseTarget, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
			} else if (t.phase != TouchPhase.Ended && mouseTarget != null) {
				Send(mouseTarget, "OnMouseDrag", null, false, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void BeginInput()
		{
			Input.touches = fingers.Values.ToList();
			Input.keys = new HashSet<KeyCode>(keys);
			Touch t;
			bool first = fingers.TryGetValue(0, out t);
			if (first) Input.mousePosition = t.position;
			Input.mouseHeld = first && t.phase != TouchPhase.Ended;
			Vector2 gui = new Vector2(t.position.x, Screen.height - t.position.y);
			GUI.click = first && t.phase == TouchPhase.Ended ? gui : (Vector2?)null;
			GUI.held = Input.mouseHeld ? gui : (Vector2?)null;
		}

		static void EndInput()
		{
			keys.Clear();
			foreach (Touch t in fingers.Values.ToList()) {
				if (t.phase == TouchPhase.Ended) fingers.Remove(t.fingerId);
				else SetFinger(t.fingerId, t.position.x, t.position.y, TouchPhase.Stationary);
			}
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (!Live(owner)) {
				Log("[Error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) {
				if (c.owner == owner) c.done = true;
			}
		}

		static void Step(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
				more = false;
			}
			if (!more || c.done) {
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			WaitForSeconds seconds = c.wait as WaitForSeconds;
			if (seconds != null) c.resumeTime = Time.time + seconds.seconds;
			c.resumeFrame = c.wait is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (!Live(c.owner)) {
					c.done = true;
					continue;
				}
				if (frame < c.resumeFrame || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.wait is WaitForSeconds && Time.time < c.resumeTime - 1e-4f) continue;
				Coroutine inner = c.wait as Coroutine;
				if (inner != null && !inner.done) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}
