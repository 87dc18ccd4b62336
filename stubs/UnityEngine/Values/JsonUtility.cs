// Stand-in for Unity's JsonUtility, handed on to Newtonsoft.Json with Unity's field rules: only
// fields are written, public ones and those marked [SerializeField], none static, readonly or
// [NonSerialized], and only of types Unity can store (no dictionaries); base class fields first.
// A class without a parameterless constructor is read into an object made without one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializer mSerializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver	= new FieldResolver(),
			ConstructorHandling	= ConstructorHandling.AllowNonPublicDefaultConstructor,
		});

		public static string ToJson(object aObject)
		{
			return ToJson(aObject, false);
		}

		public static string ToJson(object aObject, bool aPrettyPrint)
		{
			if (aObject == null)
			{
				return "";
			}
			StringWriter tText = new StringWriter();
			JsonTextWriter tWriter = new JsonTextWriter(tText);
			tWriter.Formatting = aPrettyPrint ? Formatting.Indented : Formatting.None;
			tWriter.Indentation = 4;
			mSerializer.Serialize(tWriter, aObject);
			return tText.ToString();
		}

		public static T FromJson<T>(string aJson)
		{
			return mSerializer.Deserialize<T>(new JsonTextReader(new StringReader(aJson)));
		}

		private class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type aType)
			{
				List<MemberInfo> tFields = new List<MemberInfo>();
				if (aType.BaseType != null && aType.BaseType != typeof(object))
				{
					tFields.AddRange(GetSerializableMembers(aType.BaseType));
				}
				foreach (FieldInfo tField in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((tField.IsPublic || tField.IsDefined(typeof(SerializeField), false))
						&& !tField.IsInitOnly && !tField.IsNotSerialized && IsStorable(tField.FieldType))
					{
						tFields.Add(tField);
					}
				}
				return tFields;
			}

			protected override JsonProperty CreateProperty(MemberInfo aMember, MemberSerialization aMemberSerialization)
			{
				JsonProperty tProperty = base.CreateProperty(aMember, aMemberSerialization);
				tProperty.Readable = true;
				tProperty.Writable = true;
				return tProperty;
			}

			protected override JsonObjectContract CreateObjectContract(Type aType)
			{
				JsonObjectContract tContract = base.CreateObjectContract(aType);
				if (!aType.IsValueType && !aType.IsAbstract
					&& aType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				{
					tContract.DefaultCreator = () => FormatterServices.GetUninitializedObject(aType);
					tContract.DefaultCreatorNonPublic = false;
				}
				return tContract;
			}

			// One level of array or List<T> around a primitive, enum, string, engine value type or
			// [Serializable] type of the game.
			private static bool IsStorable(Type aType)
			{
				if (aType.IsArray)
				{
					aType = aType.GetElementType();
				}
				else if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>))
				{
					aType = aType.GetGenericArguments()[0];
				}
				if (aType.IsPrimitive || aType.IsEnum || aType == typeof(string))
				{
					return true;
				}
				if (aType.IsArray || (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>)))
				{
					return false;
				}
				if (aType.Namespace == "UnityEngine")
				{
					return aType.IsValueType;
				}
				return aType.IsSerializable && (aType.Namespace == null || !aType.Namespace.StartsWith("System"));
			}
		}
	}
}
