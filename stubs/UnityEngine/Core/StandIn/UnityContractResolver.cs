// Part of the Unity engine stand-in: JsonUtility's rules for Newtonsoft.Json. Fields only (no properties): public ones
// and [SerializeField] private ones, base class first; not [NonSerialized], readonly, delegates, dictionaries or
// other non-[Serializable] classes. A null string, list or [Serializable] object is written as "", [] or a default
// object, as Unity does. UnityEngine.Object fields go through ObjectRefConverter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Object = UnityEngine.Object;

namespace StandIn
{
	internal sealed class UnityContractResolver : DefaultContractResolver
	{
		static readonly ObjectRefConverter objectRef = new ObjectRefConverter();

		internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
			: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		internal static bool IsPlainClass(Type t) => !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && ElementType(t) == null;

		static bool Serializable(Type t)
		{
			Type e = ElementType(t);
			if (e != null) return ElementType(e) == null && Serializable(e);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(object).Assembly && !Cloner.IsEngineBase(t); t = t.BaseType)
				fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)));
			return fields;
		}

		protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Fields(objectType).Cast<MemberInfo>().ToList();

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			Type t = ((FieldInfo)member).FieldType;
			p.Readable = p.Writable = true;
			if (typeof(Object).IsAssignableFrom(t)) p.Converter = objectRef;
			else if (typeof(Object).IsAssignableFrom(ElementType(t) ?? typeof(void))) p.ItemConverter = objectRef;
			else p.ValueProvider = new NonNull(p.ValueProvider, t);
			return p;
		}

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract c = base.CreateObjectContract(objectType);
			if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				c.OverrideCreator = _ => RuntimeHelpers.GetUninitializedObject(objectType);
				c.CreatorParameters.Clear();
			}
			return c;
		}

		sealed class NonNull : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;

			internal NonNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }

			public void SetValue(object target, object value) => inner.SetValue(target, value);

			public object GetValue(object target) => inner.GetValue(target) ?? (type == typeof(string) ? ""
				: type.IsArray ? Array.CreateInstance(type.GetElementType(), 0)
				: ElementType(type) != null || IsPlainClass(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
				: null);
		}
	}
}
