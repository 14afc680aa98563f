// Stand-in for the engine's JsonUtility: public and [SerializeField] fields, nested serializable
// classes, lists, arrays and enums as numbers. Engine object references are not serialized (in an
// array they read as null). A
// class without a parameterless constructor is made uninitialised, as the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			object result = New(typeof(T));
			Fill(result, JsonNode.Parse(json).AsObject());
			return (T)result;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			Fill(objectToOverwrite, JsonNode.Parse(json).AsObject());
		}

		public static string ToJson(object obj)
		{
			return Write(obj, obj.GetType()).ToJsonString();
		}

		#region Fields
		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity skips readonly fields and fields marked [NonSerialized], and only
					// serializes nested classes marked [Serializable]; this filter checks none of
					// those, so such fields are read and written here.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Object).IsAssignableFrom(f.FieldType))
					{
						yield return f;
					}
				}
			}
		}

		private static Type Element(Type type)
		{
			if (type.IsArray)
			{
				return type.GetElementType();
			}
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
		}

		private static object New(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
		}
		#endregion

		#region Reading
		private static void Fill(object target, JsonObject json)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (json.TryGetPropertyValue(f.Name, out JsonNode node))
				{
					f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
				}
			}
		}

		private static object Read(JsonNode node, Type type, object existing)
		{
			if (node == null || typeof(Object).IsAssignableFrom(type))
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (node is JsonArray array)
			{
				Type element = Element(type);
				IList items = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < array.Count; i++)
				{
					object item = Read(array[i], element, null);
					if (type.IsArray)
					{
						items[i] = item;
					}
					else
					{
						items.Add(item);
					}
				}
				return items;
			}
			if (node is JsonObject json)
			{
				object result = existing ?? New(type);
				Fill(result, json);
				return result;
			}
			JsonElement value = node.GetValue<JsonElement>();
			if (type == typeof(string))
			{
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			}
			if (type == typeof(bool))
			{
				return value.ValueKind == JsonValueKind.Number ? value.GetDouble() != 0 : value.GetBoolean();
			}
			double number = value.ValueKind == JsonValueKind.String ? double.Parse(value.GetString(), System.Globalization.CultureInfo.InvariantCulture) : value.GetDouble();
			return type.IsEnum ? Enum.ToObject(type, (int)number) : Convert.ChangeType(number, type);
		}
		#endregion

		#region Writing
		private static JsonNode Write(object value, Type type)
		{
			switch (value)
			{
				case null:
				case Object _:
					// A null field of a class type becomes JSON null here, whereas the engine,
					// which has no null for its serializable classes, writes an object of default
					// values.
					return type == typeof(string) ? JsonValue.Create(string.Empty) : null;
				case string s:
					return JsonValue.Create(s);
				case bool b:
					return JsonValue.Create(b);
				case Enum e:
					return JsonValue.Create(Convert.ToInt32(e));
				case IList list:
					return new JsonArray(list.Cast<object>().Select(item => Write(item, Element(type))).ToArray());
			}
			if (type.IsPrimitive)
			{
				return JsonValue.Create(Convert.ToDouble(value));
			}
			JsonObject json = new JsonObject();
			foreach (FieldInfo f in Fields(value.GetType()))
			{
				json[f.Name] = Write(f.GetValue(value), f.FieldType);
			}
			return json;
		}
		#endregion
	}
}
