using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The editor's part for the debug tools: the scenes that carry them, and the inspector (add a component, set a
	/// field, read a member or press a tool's button, list the records that a record-key field may name).
	/// </summary>
	public static class Tools
	{
		/// <summary>Registers the debug scenes with the engine.</summary>
		public static void Register()
		{
			Level("FXViewer", () =>
			{
				FXViewer viewer = new GameObject("FXViewer").AddComponent<FXViewer>();
				viewer.SpawnPoint = new GameObject("SpawnPoint");
				viewer.FXKey = (DataBundleRecordKey)"HitFX.BulletHit";
			});
			Level("CharacterAnimationViewer", () =>
			{
				CharacterAnimationViewer viewer = new GameObject("CharacterAnimationViewer").AddComponent<CharacterAnimationViewer>();
				viewer.CharacterSpawnPoint = new GameObject("CharacterSpawnPoint");
				viewer.Character_UID = "1.1.1";
			});
			Level("TargetDummy", () =>
			{
				GameObject dummy = new GameObject("TargetDummy");
				Animation animation = dummy.AddComponent<Animation>();
				foreach (string clip in new[] { "idle", "die", "idle_down", "recover" })
				{
					animation.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = clip.StartsWith("idle") ? WrapMode.Loop : WrapMode.Once }, clip);
				}
				dummy.AddComponent<TargetDummy>();
			});
			Level("AIUnitTest_Load", () =>
			{
				new GameObject("AIUnitTest").AddComponent<AIUnitTest_Load>().AISpawnPoint = new GameObject("AISpawnPoint");
			});
			Level("AIUnitTest_Rail", () => new GameObject("AIUnitTest", typeof(AIUnitTest_Rail)));
			Level("TestAIScript", () => new GameObject("TestAI", typeof(TestAIScript)));
			Level("SaveTexture", () =>
			{
				new GameObject("SaveTexture").AddComponent<SaveTexture>().renderTexture = new RenderTexture(64, 64, 24);
			});
		}

		/// <summary>A debug scene, as the editor opens it: without what the boot keeps across loads (its managers
		/// expect the boot scene), with the data loaded as the boot loads it.</summary>
		private static void Level(string name, Action build)
		{
			Application.RegisterLevel(name, () =>
			{
				foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				{
					UnityEngine.Object.DestroyImmediate(root.gameObject);
				}
				DataBundleRuntime.Initialize();
				build();
			});
		}

		/// <summary>add &lt;Component&gt; [object]: puts a component on the named object, or on a new object of that name
		/// (by default the component's name).</summary>
		public static void Add(string arg, TextWriter output)
		{
			string[] words = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			Type type = words.Length > 0 ? FindType(words[0]) : null;
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				output.WriteLine("no component: " + arg);
				return;
			}
			string name = words.Length > 1 ? words[1] : type.Name;
			(GameObject.Find(name) ?? new GameObject(name)).AddComponent(type);
		}

		/// <summary>set &lt;object&gt; &lt;member path&gt; &lt;value&gt;: sets a field or property of the object's
		/// components (an object or component value by its object's name).</summary>
		public static void Set(string arg, TextWriter output)
		{
			string[] words = arg.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
			object owner;
			MemberInfo member;
			if (words.Length < 3 || !Resolve(words[0], words[1], out owner, out member, output))
			{
				return;
			}
			if (member is FieldInfo)
			{
				FieldInfo field = (FieldInfo)member;
				field.SetValue(owner, Convert(words[2], field.FieldType));
			}
			else if (member is PropertyInfo)
			{
				PropertyInfo property = (PropertyInfo)member;
				property.SetValue(owner, Convert(words[2], property.PropertyType));
			}
		}

		/// <summary>get/call &lt;object&gt; &lt;member path&gt; [arguments]: prints a member of the object's
		/// components, or calls a method (a tool's button) and prints what it returns; null when a member along the path
		/// is null, and the exception's message when it throws, as the engine logs a script's exception.</summary>
		public static void Call(string arg, TextWriter output)
		{
			string[] words = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			object owner;
			MemberInfo member;
			try
			{
				if (words.Length < 2 || !Resolve(words[0], words[1], out owner, out member, output))
				{
					return;
				}
				string[] args = words.Skip(2).ToArray();
				object value = null;
				if (owner != null && member is MethodInfo)
				{
					MethodInfo method = owner.GetType().GetMethods(Flags).First(m => m.Name == member.Name && m.GetParameters().Length == args.Length);
					ParameterInfo[] parameters = method.GetParameters();
					value = method.Invoke(owner, args.Select((a, i) => Convert(a, parameters[i].ParameterType)).ToArray());
					if (method.ReturnType == typeof(void))
					{
						return;
					}
				}
				else if (owner != null)
				{
					value = Read(owner, member);
				}
				output.WriteLine(words[0] + " " + words[1] + ": " + Show(value));
			}
			catch (Exception e)
			{
				Exception thrown = e is TargetInvocationException ? e.InnerException : e;
				output.WriteLine(words[0] + " " + words[1] + ": " + thrown.GetType().Name + ": " + thrown.Message);
			}
		}

		/// <summary>tree &lt;object&gt;: the object's children as the hierarchy shows them, each with its position and
		/// the number of its own children; inactive ones marked.</summary>
		public static void Tree(string name, TextWriter output)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				output.WriteLine("no object: " + name);
				return;
			}
			foreach (Transform child in go.transform)
			{
				output.WriteLine("  " + child.name + " " + child.position + (child.childCount > 0 ? " +" + child.childCount : "") + (child.gameObject.activeSelf ? "" : " (inactive)"));
			}
		}

		/// <summary>records &lt;Schema&gt;: the records of a schema's tables as a record-key field names them.</summary>
		public static void Records(string schema, TextWriter output)
		{
			DataBundleRuntime.Initialize();
			string folder = Path.Combine(DataBundleRuntime.TablesFolder, schema);
			Type type = FindType(schema);
			if (type == null || !Directory.Exists(folder))
			{
				output.WriteLine("no schema: " + schema);
				return;
			}
			foreach (string table in Directory.GetFiles(folder, "*.tsv").Select(Path.GetFileNameWithoutExtension).OrderBy(t => t, StringComparer.Ordinal))
			{
				foreach (string key in DataBundleRuntime.Instance.GetRecordKeys(type, table, true))
				{
					output.WriteLine(key);
				}
			}
		}

		private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Finds the member that a dotted path names: the first word is a component type of the object or a member of
		/// one of its components (or of the object), each further word a member of what the one before gives.
		/// </summary>
		private static bool Resolve(string objectName, string path, out object owner, out MemberInfo member, TextWriter output)
		{
			owner = null;
			member = null;
			GameObject go = GameObject.Find(objectName);
			if (go == null)
			{
				output.WriteLine("no object: " + objectName);
				return false;
			}
			string[] names = path.Split('.');
			int start = 0;
			Component typed = go.GetComponent(names[0]);
			if (typed != null && names.Length > 1)
			{
				owner = typed;
				start = 1;
			}
			else
			{
				owner = new object[] { go }.Concat(go.GetComponents<Component>()).FirstOrDefault(o => Member(o, names[0]) != null);
			}
			for (int i = start; owner != null; i++)
			{
				member = Member(owner, names[i]);
				if (member == null || i == names.Length - 1)
				{
					break;
				}
				owner = member is MethodInfo ? ((MethodInfo)member).Invoke(owner, null) : Read(owner, member);
			}
			if (member == null)
			{
				output.WriteLine("no member: " + objectName + " " + path);
				return false;
			}
			return true;
		}

		private static MemberInfo Member(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				MemberInfo found = t.GetMember(name, Flags | BindingFlags.DeclaredOnly).FirstOrDefault();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static object Read(object owner, MemberInfo member)
		{
			return member is FieldInfo ? ((FieldInfo)member).GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
		}

		private static string Show(object value)
		{
			if (value == null || value.Equals(null))
			{
				return "null";
			}
			if (value is UnityEngine.Object)
			{
				return ((UnityEngine.Object)value).name;
			}
			if (value is IEnumerable && !(value is string))
			{
				return string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show));
			}
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>A value as the inspector takes it: numbers in invariant form, enums by name, vectors as x,y,z, record
		/// keys as Table.Record, scene objects and components by their object's name.</summary>
		private static object Convert(string text, Type type)
		{
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			if (type == typeof(Vector3))
			{
				float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			if (type == typeof(DataBundleRecordKey))
			{
				return (DataBundleRecordKey)text;
			}
			if (type == typeof(GameObject))
			{
				return GameObject.Find(text);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = GameObject.Find(text);
				return go != null ? go.GetComponent(type) : null;
			}
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private static Type FindType(string name)
		{
			return new[] { typeof(SandboxInit).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
		}
	}
}
