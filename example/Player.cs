using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The engine's player as a person drives it: one command per line.
	///   press Type.Method[@object] [args]   call the public method a button is wired to
	///   click object                        click an object (IPointerClickHandler)
	///   drag x1 y1 x2 y2 [steps]            drag the mouse between two world points, a frame per step
	///   swipe x1 y1 x2 y2 [steps]           the same with a finger (a touch; the mouse follows it, as on a device:
	///                                       the games' strokes are read from the finger there, the mouse in the editor)
	///   trigger a b [stay|exit] | collide a b [stay|exit]   deliver a contact between two objects (enter by default)
	///   wait seconds | frames n             run the player
	///   print object | page | prefs         print an object and its children, the open page, the saved prefs
	///   scene name | screen w h | seed n | set Type.field value | pause | resume | editmode on|off
	///   pref key value                      save a pref (an int if the value is one, else a string)
	///   count name                          how many live objects are so named
	///   token t | message from id [title body badge]   a push message from the device
	///   quit
	/// Objects are named by name or by the end of their path ("Canvas/StartPage").
	/// </summary>
	public class Player
	{
		readonly TextWriter output;

		public Player(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>Opens a scene; false (one line printed) for a slicing scene before the slice mode is bought.</summary>
		public bool Open(string scene)
		{
			if (!Reachable(scene))
				return false;
			Host.LoadScene(scene);
			Host.Frame();
			output.WriteLine("scene " + Host.ActiveScene);
			return true;
		}

		// The slicing scenes are sold in the Start scene: a person reaches them through the bought slice chapter.
		bool Reachable(string scene)
		{
			if ((scene != "CutGameMenu" && scene != "CutGame") || GameDataManager.instance.didUnlockSliceMode())
				return true;
			Refuse(scene + " is reached through the bought slice chapter (Start scene, chapter page)");
			return false;
		}

		// What a person's hands can't do (write a purchase record, reach a stand-in): one line, nothing changed.
		void Refuse(string why)
		{
			output.WriteLine("refused: " + why);
		}

		/// <summary>Runs one command; false after quit.</summary>
		public bool Run(string line)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				return true;
			output.WriteLine("> " + line.Trim());
			try {
				return Execute(w);
			} catch (Exception e) {
				output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
				return true;
			}
		}

		bool Execute(string[] w)
		{
			switch (w[0]) {
			case "press":
				if (w[1].Split('@')[0] == "UnlockSlicePanelController.Unlock") {
					Refuse(w[1] + " is the slice purchase's success handler: only the store calls it");
					break;
				}
				Press(w[1], w.Skip(2).ToArray());
				Host.Frame();
				break;
			case "click":
				GameObject clicked = Find(w[1]);
				if (clicked.GetComponent<PolygonCut.ChooseLevelHandler>() != null && !Reachable("CutGame"))
					break;
				Host.Click(clicked);
				Host.Frame();
				break;
			case "drag":
			case "swipe":
				Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? int.Parse(w[5]) : 5, w[0] == "swipe");
				break;
			case "trigger":
			case "collide":
				string phase = w.Length > 3 ? char.ToUpper(w[3][0]) + w[3].Substring(1) : "Enter";
				typeof(Host).GetMethod((w[0] == "trigger" ? "Trigger" : "Collision") + phase).Invoke(null, new object[] { Find(w[1]), Find(w[2]) });
				Host.Frame();
				break;
			case "wait":
				Host.RunSeconds(F(w[1]));
				break;
			case "frames":
				Host.RunFrames(int.Parse(w[1]));
				break;
			case "print":
				Print(Find(w[1]), "");
				break;
			case "page":
				foreach (GameObject canvas in Host.AllObjects().Where(g => g.name == "Canvas" && g.transform.parent == null))
					foreach (Transform page in Children(canvas.transform).Where(t => t.gameObject.activeSelf))
						output.WriteLine("page " + page.name);
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> kv in Host.Prefs())
					output.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
				break;
			case "scene":
				if (!Reachable(w[1]))
					break;
				UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
				Host.Frame();
				output.WriteLine("scene " + Host.ActiveScene);
				break;
			case "screen":
				Host.SetScreen(int.Parse(w[1]), int.Parse(w[2]));
				break;
			case "seed":
				UnityEngine.Random.InitState(int.Parse(w[1]));
				break;
			case "set":
				Set(w[1], w[2]);
				break;
			case "count":
				output.WriteLine(w[1] + " x" + Host.AllObjects().Count(g => g.name == w[1]));
				break;
			case "pref":
				if (w[1] == "AdsValid" || w[1] == "SliceModeUnlocked" || w[1].StartsWith("IAP_")) {
					Refuse(w[1] + " is a purchase record: only the store writes it");
					break;
				}
				if (int.TryParse(w[2], out int n)) PlayerPrefs.SetInt(w[1], n); else PlayerPrefs.SetString(w[1], w[2]);
				break;
			case "pause":
				Host.Pause(true);
				Host.Frame();
				break;
			case "resume":
				Host.Pause(false);
				Host.Frame();
				break;
			case "editmode":
				Host.EditMode = w[1] == "on";
				Host.Frame();
				break;
			case "token":
				Firebase.Messaging.FirebaseMessaging.RaiseTokenReceived(w[1]);
				break;
			case "message":
				Firebase.Messaging.FirebaseMessage message = new Firebase.Messaging.FirebaseMessage { From = w[1], MessageId = w[2] };
				if (w.Length > 5)
					message.Notification = new Firebase.Messaging.FirebaseNotification { Title = w[3], Body = w[4], Badge = w[5] };
				Firebase.Messaging.FirebaseMessaging.RaiseMessageReceived(message);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command " + w[0]);
				break;
			}
			return true;
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		GameObject Find(string name)
		{
			GameObject g = Host.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Host.Find(name);
			if (g == null)
				throw new ArgumentException("no object " + name);
			return g;
		}

		/// <summary>A live component whose type is named so, on the named object if one is given; active ones first.</summary>
		Component FindComponent(string typeName, string objectName)
		{
			IEnumerable<GameObject> objects = objectName != null ? new[] { Find(objectName) } : Host.AllObjects().OrderBy(g => g.activeInHierarchy ? 0 : 1);
			foreach (GameObject g in objects)
				foreach (Component c in g.GetComponents<Component>())
					if (c.GetType().FullName == typeName || c.GetType().Name == typeName)
						return c;
			throw new ArgumentException("no " + typeName);
		}

		void Press(string target, string[] args)
		{
			string[] at = target.Split('@');
			int dot = at[0].LastIndexOf('.');
			Component c = FindComponent(at[0].Substring(0, dot), at.Length > 1 ? at[1] : null);
			string name = at[0].Substring(dot + 1);
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.First(mi => mi.Name == name && mi.GetParameters().Length == args.Length);
			object[] values = m.GetParameters().Select((p, i) => To(args[i], p.ParameterType)).ToArray();
			m.Invoke(c, values);
		}

		void Set(string target, string value)
		{
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot);
			Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.FullName == typeName || t.Name == typeName);
			if (type.Assembly == typeof(Host).Assembly || type == typeof(AdsManager) && target.EndsWith(".userTurnOffAds")) {
				Refuse(target + (type == typeof(AdsManager) ? " is set by a purchase" : " is a stand-in's own field"));
				return;
			}
			FieldInfo f = type.GetField(target.Substring(dot + 1), BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public);
			object owner = f.IsStatic ? null : FindComponent(typeName, null);
			f.SetValue(owner, To(value, f.FieldType));
		}

		static object To(string value, Type type)
		{
			return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		void Drag(Vector2 from, Vector2 to, int steps, bool finger)
		{
			Host.MouseDown(Host.WorldToScreen(from));
			if (finger) Host.Touch(0, Host.WorldToScreen(from), TouchPhase.Began);
			Host.Frame();
			for (int i = 1; i <= steps; i++) {
				Host.MouseMove(Host.WorldToScreen(Vector2.Lerp(from, to, i * 1f / steps)));
				if (finger) Host.Touch(0, Host.WorldToScreen(Vector2.Lerp(from, to, i * 1f / steps)), TouchPhase.Moved);
				Host.Frame();
			}
			Host.MouseUp(Host.WorldToScreen(to));
			if (finger) Host.Touch(0, Host.WorldToScreen(to), TouchPhase.Ended);
			Host.Frame();
			// A lifted finger is still reported (Ended) in its last frame; the next frame has none.
			if (finger) Host.Frame();
		}

		static IEnumerable<Transform> Children(Transform t)
		{
			for (int i = 0; i < t.childCount; i++)
				yield return t.GetChild(i);
		}

		void Print(GameObject g, string indent)
		{
			List<string> parts = new List<string> { indent + g.name, g.activeSelf ? "active" : "inactive" };
			foreach (Component c in g.GetComponents<Component>()) {
				if (c is Text text)
					parts.Add("text=\"" + text.text + "\" color=" + text.color);
				else if (c is Image image)
					parts.Add("image=" + (image.sprite != null ? image.sprite.name : "none") + " color=" + image.color + (image.fillAmount < 1 ? " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture) : ""));
				else if (c is SpriteRenderer sr)
					parts.Add("sprite=" + (sr.sprite != null ? sr.sprite.name : "none") + " color=" + sr.color + (sr.enabled ? "" : " hidden"));
				else if (c is Slider slider)
					parts.Add("slider=" + slider.value.ToString(CultureInfo.InvariantCulture));
				else if (c is Button button && !button.interactable)
					parts.Add("locked");
				else if (c is AudioSource audio && audio.lastPlayed != null)
					parts.Add("audio=" + audio.lastPlayed);
				else if (c is Animator animator && animator.playedState != null)
					parts.Add("anim=" + animator.playedState);
				else if (c is Rigidbody2D body)
					parts.Add("body=" + body.bodyType + " mass=" + body.mass.ToString("0.###", CultureInfo.InvariantCulture) + " at " + (Vector2)g.transform.position + (body.velocity != Vector2.zero ? " v=" + body.velocity : ""));
				else if (c is Collider2D collider && collider.isTrigger)
					parts.Add("trigger");
				else if (c is EdgeCollider2D edges)
					parts.Add("edges=" + string.Join(" ", edges.points));
				else if (c is Joint2D joint)
					parts.Add("joint to " + (joint.connectedBody != null ? joint.connectedBody.name : "none"));
				else if (c is Camera camera)
					parts.Add("camera size=" + camera.orthographicSize.ToString(CultureInfo.InvariantCulture) + " background=" + camera.backgroundColor);
			}
			output.WriteLine(string.Join(" ", parts));
			foreach (Transform child in Children(g.transform))
				Print(child.gameObject, indent + "  ");
		}
	}
}
