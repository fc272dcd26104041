using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The editor's part for the screens: each screen the code opens by name is a prefab of that name carrying its real
	/// controller. Widgets and item prefabs that the editor would have set are blank placeholders: a child object named
	/// after the field with a component of the field's type (the UI's or the game's) and a renderer; a button's release action is its field's name. A field
	/// named in the item map ("ScrollList.itemTemplate") gets a detached prefab with the given components.
	/// </summary>
	public static class Screens
	{
		/// <summary>Registers a screen prefab under its name.</summary>
		public static void Register(string name, Type[] components, Dictionary<string, Type[]> items = null)
		{
			Resources.Register(name, () => Build(name, components, items));
		}

		/// <summary>An object with the components, its unset widget fields filled with placeholders.</summary>
		public static GameObject Build(string name, Type[] components, Dictionary<string, Type[]> items = null)
		{
			GameObject go = new GameObject(name, components);
			foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
			{
				Fill(c, go, string.Empty, items ?? new Dictionary<string, Type[]>(), 0);
			}
			return go;
		}

		private static void Fill(object target, GameObject owner, string path, Dictionary<string, Type[]> items, int depth)
		{
			if (depth > 3)
			{
				return;
			}
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = f.GetValue(target);
				Type[] itemComponents;
				if (items.TryGetValue(path + f.Name, out itemComponents) && f.FieldType == typeof(GameObject))
				{
					f.SetValue(target, Build(f.Name, itemComponents, items));
				}
				else if (value == null && IsWidget(f.FieldType) && !f.Name.EndsWith("Prefab"))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = owner.transform;
					if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
					{
						f.SetValue(target, f.FieldType == typeof(GameObject) ? (object)child : child.transform);
						continue;
					}
					child.AddComponent<MeshRenderer>();
					Component placeholder = child.AddComponent(f.FieldType);
					GluiStandardButtonContainer button = placeholder as GluiStandardButtonContainer;
					if (button != null)
					{
						button.onReleaseActions = new[] { f.Name };
					}
					f.SetValue(target, placeholder);
					Fill(placeholder, child, path + f.Name + ".", items, depth + 1);
				}
				else if (value == null && f.FieldType.IsArray && typeof(Component).IsAssignableFrom(f.FieldType.GetElementType()))
				{
					f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
				else if (value != null && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable))
				{
					Fill(value, owner, path + f.Name + ".", items, depth + 1);
				}
			}
			// A block (an object named ...Block or ...Object) holds the widgets named after it (TimerBlock: TimerText), so they hide with it.
			FieldInfo[] fields = target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
			foreach (FieldInfo block in fields.Where(b => b.FieldType == typeof(GameObject) && Regex.IsMatch(b.Name, ".(Block|Object)$")))
			{
				GameObject holder = block.GetValue(target) as GameObject;
				if (holder == null || holder.transform.parent != owner.transform)
				{
					continue;
				}
				string stem = Regex.Replace(block.Name, "(Game)?(Block|Object)$", string.Empty);
				foreach (Component widget in fields.Where(f => f.Name.Contains(stem)).Select(f => f.GetValue(target) as Component).Where(c => c != null && c.transform.parent == owner.transform))
				{
					widget.transform.parent = holder.transform;
				}
			}
		}

		/// <summary>What the editor links to a child: an object, an anchor, or a component of the UI or the game (not the
		/// engine's own, such as an Animation, which is art or is handed over at run time).</summary>
		private static bool IsWidget(Type type)
		{
			return type == typeof(GameObject) || type == typeof(Transform) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Namespace != "UnityEngine");
		}

		/// <summary>The open screens, top first: the loading screen while up, popups, persistent screens, the menu; then the tutorial's popup while shown.</summary>
		private static IEnumerable<GameObject> Open()
		{
			GluiStackMachine machine = UnityEngine.Object.FindObjectOfType<GluiStackMachine>();
			IEnumerable<GameObject> open = machine == null ? new GameObject[0] : machine.OpenScreens.Reverse();
			GameObject tutorial = GameObject.Find("Popup_Tutorial");
			if (tutorial != null && tutorial.GetComponentsInChildren<GluiText>().Any(t => t.Shown && !string.IsNullOrEmpty(t.Text)))
			{
				open = open.Concat(new[] { tutorial });
			}
			GameObject loading = GameObject.Find("LoadingScreen");
			return loading == null ? open : new[] { loading }.Concat(open);
		}

		/// <summary>action &lt;name&gt; [n]: taps the shown button that sends it (the n-th of them, top screen first), or
		/// sends it as a scene button would when no shown button sends it. A locked button, or one that a screen's input
		/// layer (InputManager) or its scroll area's exclusive object keeps the finger from, does nothing.</summary>
		public static void Action(string action)
		{
			string[] words = action.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int n = words.Length > 1 ? int.Parse(words[1]) : 1;
			GluiStandardButtonContainer button = Open().SelectMany(s => s.GetComponentsInChildren<GluiStandardButtonContainer>())
				.Where(b => b.Shown && b.onReleaseActions.Contains(words[0])).Skip(n - 1).FirstOrDefault();
			GluiScrollable area = button == null ? null : button.GetComponentInParent<GluiScrollable>();
			if (button == null)
			{
				GluiActionSender.SendGluiAction(words[0], null, null);
			}
			else if ((InputManager.Instance == null || InputManager.Instance.Reaches(button.gameObject)) && (area == null || area.Reaches(button.gameObject)))
			{
				button.Release();
			}
		}

		/// <summary>screen: each open screen with its shown texts and buttons.</summary>
		public static void Print(TextWriter output)
		{
			foreach (GameObject screen in Open())
			{
				output.WriteLine("screen " + screen.name);
				foreach (GluiWidget w in screen.GetComponentsInChildren<GluiWidget>().Where(w => w.Shown))
				{
					GluiText text = w as GluiText;
					GluiStandardButtonContainer button = w as GluiStandardButtonContainer;
					if (text != null && !string.IsNullOrEmpty(text.Text))
					{
						output.WriteLine("  " + text.name + ": " + text.Text);
					}
					else if (button != null && button.Usable)
					{
						output.WriteLine("  [" + string.Join(" ", button.onReleaseActions) + "]" + (button.Locked ? " locked" : string.Empty));
					}
				}
			}
		}
	}
}
