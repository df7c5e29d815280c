// The start: loads the game's scenes as Unity would and plays them from a script of inputs, a command a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT   (SCRIPT a file, or - for standard input)");
			return 2;
		}
		// Printed numbers go through the current culture, so it is fixed to the invariant one and
		// output reads the same on every machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		// The single argument - reads the commands from standard input instead of a file.
		using (TextReader script = args[0] == "-" ? Console.In : new StreamReader(args[0])) {
			string line;
			while ((line = script.ReadLine()) != null) {
				line = line.Trim();
				// Blank lines and lines starting with # are skipped and not echoed.
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				try {
					Run(line);
				} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
					Console.WriteLine("cannot read: " + line);
				}
			}
		}
		return 0;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The finger id is the optional fourth word, and 0 without it.
	/// </summary>
	static int Finger(string[] w) { return w.Length > 3 ? int.Parse(w[3]) : 0; }

	static void Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Everything after the command word, inner spaces kept: "type 1 2 x" gives "1 2 x".
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0]) {
		case "scene": Engine.LoadScene(rest); break;
		case "wait": Engine.Run(Number(rest)); break;
		case "tap": Engine.Tap(Number(w[1]), Number(w[2])); break;
		// One frame runs so the game reads the new touch before the next command.
		case "down": Engine.Press(Number(w[1]), Number(w[2]), Finger(w)); Engine.Frame(); break;
		case "move": Engine.Move(Number(w[1]), Number(w[2]), Finger(w)); Engine.Frame(); break;
		case "up": Engine.Release(Number(w[1]), Number(w[2]), Finger(w)); Engine.Frame(); break;
		case "key": Engine.Key(rest); break;
		case "type": Engine.Type(rest); Engine.Frame(); break;
		case "pause": Engine.ApplicationPause(rest == "on"); Engine.Frame(); break;
		case "screen": foreach (string s in Engine.ScreenLines()) Console.WriteLine(s); break;
		case "print": Console.WriteLine(rest + " = " + Value(rest)); break;
		case "set": Console.WriteLine(w[1] + " = " + Value(w[1], w[2])); break;
		case "call": Call(w[1], w.Length > 2 ? int.Parse(w[2]) : (int?)null); break;
		case "object": Console.WriteLine(Describe(rest)); break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	static Type Class(string path)
	{
		// The path splits at the last dot, so a nested type may be named Outer.Inner or just
		// Inner. The first match across the three assemblies wins.
		string typeName = path.Substring(0, path.LastIndexOf('.'));
		return new[] { typeof(MenuControl).Assembly, typeof(iTween).Assembly, typeof(Engine).Assembly }
			.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.FullName.Replace("+", ".") == typeName || t.Name == typeName);
	}

	// A static method of the game, by Class.Method, with no argument or an int.
	static void Call(string path, int? argument)
	{
		Type type = Class(path);
		string name = path.Substring(path.LastIndexOf('.') + 1);
		// Overloads are told apart only by having one parameter or none, and the first such one is
		// invoked.
		MethodInfo method = type == null ? null : type.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (argument.HasValue ? 1 : 0));
		if (method == null) Console.WriteLine("(no such method)");
		else method.Invoke(null, argument.HasValue ? new object[] { argument.Value } : null);
	}

	// A static field or property of the game, by Class.Member; set to the given value first where there is one.
	static string Value(string path, string set = null)
	{
		Type type = Class(path);
		string member = path.Substring(path.LastIndexOf('.') + 1);
		if (type == null) return "(no such class)";
		FieldInfo field = type.GetField(member, flags);
		PropertyInfo property = type.GetProperty(member, flags);
		if (field == null && property == null) return "(no such member)";
		// Where a field and a property share the name, the field is used. The text converts with
		// invariant culture, so 0.5 and not 0,5.
		if (set != null && field != null) field.SetValue(null, Convert.ChangeType(set, field.FieldType, CultureInfo.InvariantCulture));
		else if (set != null) property.SetValue(null, Convert.ChangeType(set, property.PropertyType, CultureInfo.InvariantCulture));
		object value = field != null ? field.GetValue(null) : property.GetValue(null);
		IEnumerable list = value as IEnumerable;
		// Collections print as their items joined by commas, but a string is printed whole.
		return list != null && !(value is string) ? string.Join(",", list.Cast<object>()) : "" + value;
	}

	static string Describe(string name)
	{
		GameObject g = Engine.FindAny(name);
		if (g == null) return name + ": no such object";
		Renderer r = g.renderer;
		return name + " active=" + g.activeInHierarchy + " position=" + g.transform.position + " rotation=" + g.transform.eulerAngles.y
			+ (r == null ? "" : " color=" + r.material.color + " texture=" + (r.material.mainTexture == null ? "-" : r.material.mainTexture.name));
	}
}
