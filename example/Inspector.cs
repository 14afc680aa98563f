/*
 * Drives the scripts' editor-side hooks from typed commands, with no editor involved. Execute
 * splits a command into target, member and value, and Targets finds the objects. Inspect imitates
 * a draw: it runs the OnInspectorGUI hooks, prints serialized fields, runs the ValidateInput
 * checks and reports each button's state. Set writes a field through Parse, prints it through
 * Format, then fires the field's OnValueChanged method. Press runs a silent draw, checks the
 * button's EnableIf, DisableIf, ShowIf and HideIf fields, then calls the method. Member lookups
 * share one set of binding flags: instance members, public or not.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The editor's inspector pass: runs the methods that the scripts name in [OnInspectorGUI],
/// [ValidateInput], [OnValueChanged] and [Button] attributes.
/// </summary>
public static class Inspector
{
	private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// inspect TARGET, set TARGET FIELD VALUE or press TARGET METHOD.
	/// </summary>
	public static void Execute(string[] words)
	{
		// The words after the command are joined and split again into at most three parts: target,
		// member and value. For "set GDKSettings Foo a b", Program passes ["set", "GDKSettings",
		// "Foo a b"], which becomes ["GDKSettings", "Foo", "a b"], so a value may contain spaces.
		string[] parts = words.Length > 1 ? string.Join(" ", words.Skip(1)).Split(' ', 3) : new string[0];
		object[] targets = parts.Length > 0 ? Targets(parts[0]) : new object[0];
		if (targets.Length == 0)
		{
			Console.WriteLine("Nothing to inspect named " + (parts.Length > 0 ? parts[0] : string.Empty) + ".");
			return;
		}
		if (words[0] == "inspect")
		{
			foreach (object target in targets)
			{
				Inspect(target, Console.Out);
			}
			return;
		}
		string member = parts.Length > 1 ? parts[1] : string.Empty;
		// A scene object can carry several components, so the first one that has the field, or a
		// parameterless method of that name, receives the command.
		object owner = targets.FirstOrDefault(t => words[0] == "set" ? t.GetType().GetField(member, Members) != null : Method(t, member) != null);
		if (owner == null)
		{
			Console.WriteLine("No " + (words[0] == "set" ? "field " : "method ") + member + " on " + parts[0] + ".");
		}
		else if (words[0] == "set")
		{
			FieldInfo field = owner.GetType().GetField(member, Members);
			field.SetValue(owner, Parse(parts.Length > 2 ? parts[2] : string.Empty, field.FieldType));
			Console.WriteLine(member + " = " + Format(field.GetValue(owner)));
			// The callback is looked up as a parameterless method and runs only after the new
			// value is stored and printed.
			string callback = field.GetCustomAttribute<OnValueChangedAttribute>()?.MethodName;
			if (callback != null)
			{
				Method(owner, callback).Invoke(owner, null);
			}
		}
		else
		{
			// A button is pressed on a drawn inspector, so the draw's hooks and validators run first.
			Inspect(owner, TextWriter.Null);
			// Usable reads the condition fields after the silent draw, so any values the hooks
			// changed are the ones that decide.
			if (!Usable(owner, Method(owner, member)))
			{
				Console.WriteLine("Button " + member + " is not usable.");
				return;
			}
			Method(owner, member).Invoke(owner, null);
			Console.WriteLine("Pressed " + member + ".");
		}
	}

	/// <summary>
	/// A settings asset, as Resources.Load gives it to the game, or the components of a scene
	/// object.
	/// </summary>
	private static object[] Targets(string name)
	{
		switch (name)
		{
			case "GDKSettings":
				return new object[] { Resources.Load("BrireLio/GameDevKit/GDKSettings") };
			case "EMSettings":
				return new object[] { Resources.Load("BrireLio/EasyMonetizer/EMSettings") };
		}
		GameObject go = Engine.Objects().FirstOrDefault(o => o.name == name);
		return go == null ? new object[0] : go.GetComponents<MonoBehaviour>();
	}

	private static void Inspect(object target, TextWriter output)
	{
		Type type = target.GetType();
		output.WriteLine(type.Name + ":");
		// Hooks run before any field is printed, so the printed values include whatever the hooks
		// change. Method-level hooks run first, then field-level ones, whose attribute names a
		// parameterless method to call.
		foreach (MethodInfo method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(OnInspectorGUIAttribute))))
		{
			method.Invoke(target, null);
		}
		foreach (FieldInfo field in type.GetFields(Members).Where(f => f.IsDefined(typeof(OnInspectorGUIAttribute))))
		{
			Method(target, field.GetCustomAttribute<OnInspectorGUIAttribute>().MethodName).Invoke(target, null);
		}
		foreach (FieldInfo field in type.GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
		{
			output.WriteLine("  " + field.Name + " = " + Format(field.GetValue(target)));
		}
		foreach (FieldInfo field in type.GetFields(Members))
		{
			ValidateInputAttribute validate = field.GetCustomAttribute<ValidateInputAttribute>();
			if (validate != null)
			{
				string message = Validate(target, field, validate);
				output.WriteLine("  " + field.Name + (message == null ? ": valid" : ": INVALID, " + message));
			}
		}
		foreach (MethodInfo method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(ButtonAttribute))))
		{
			output.WriteLine("  button " + (method.GetCustomAttribute<ButtonAttribute>().Name ?? method.Name) + " (" + method.Name + "): " + (Usable(target, method) ? "usable" : "not usable"));
		}
	}

	/// <summary>
	/// Runs a validator in its (value) or (value, ref string message) form: null when valid, else
	/// its message, or the attribute's when it gives none.
	/// </summary>
	private static string Validate(object target, FieldInfo field, ValidateInputAttribute validate)
	{
		MethodInfo method = target.GetType().GetMethods(Members).First(m => m.Name == validate.Condition);
		// Reflection writes a ref argument back into the array, so with the two-parameter form,
		// arguments[1] holds the validator's message once Invoke returns.
		object[] arguments = method.GetParameters().Length == 2 ? new[] { field.GetValue(target), null } : new[] { field.GetValue(target) };
		bool valid = (bool)method.Invoke(target, arguments);
		// The ?? binds inside the false branch. A failing validator that leaves its message null,
		// or that takes only one parameter, yields the attribute's DefaultMessage.
		return valid ? null : (string)(arguments.Length == 2 ? arguments[1] : null) ?? validate.DefaultMessage;
	}

	/// <summary>
	/// A button is usable when shown and enabled by the members its conditions name.
	/// </summary>
	private static bool Usable(object target, MethodInfo method)
	{
		// All is true on an empty set, so a button with none of the four attributes is usable.
		// With several attributes, every one of them must agree.
		return method.GetCustomAttributes<EnableIfAttribute>().All(a => Condition(target, a.MemberName))
			&& method.GetCustomAttributes<DisableIfAttribute>().All(a => !Condition(target, a.MemberName))
			&& method.GetCustomAttributes<ShowIfAttribute>().All(a => Condition(target, a.MemberName))
			&& method.GetCustomAttributes<HideIfAttribute>().All(a => !Condition(target, a.MemberName));
	}

	private static bool Condition(object target, string member)
	{
		return (bool)target.GetType().GetField(member, Members).GetValue(target);
	}

	private static MethodInfo Method(object target, string name)
	{
		// Type.EmptyTypes limits the match to a parameterless overload, and null comes back when
		// there is none.
		return target.GetType().GetMethod(name, Members, null, Type.EmptyTypes, null);
	}

	private static object Parse(string text, Type type)
	{
		if (type == typeof(Texture2D))
		{
			return text == string.Empty ? null : new Texture2D(1, 1) { name = text };
		}
		if (type == typeof(Texture2D[]))
		{
			// Comma-separated names give one texture each, so "a,b" makes two. An empty value
			// makes an empty array rather than an array holding one null.
			return text == string.Empty ? new Texture2D[0] : text.Split(',').Select(n => (Texture2D)Parse(n, typeof(Texture2D))).ToArray();
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	private static string Format(object value)
	{
		switch (value)
		{
			case null:
				return "null";
			case UnityEngine.Object o:
				return o == null ? "null" : o.name;
			case string s:
				return "\"" + s + "\"";
			// Only arrays have an element type here, so arrays of engine objects print as
			// bracketed names, such as "[a, b]". Lists fall through to JSON.
			case IList list when value.GetType().GetElementType() != null && typeof(UnityEngine.Object).IsAssignableFrom(value.GetType().GetElementType()):
				return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		}
		return value.GetType().IsPrimitive || value is Enum ? value.ToString() : JsonUtility.ToJson(value);
	}
}
