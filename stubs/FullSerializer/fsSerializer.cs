// Stand-in for the FullSerializer library that hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    /// <summary>
    /// Turns live object graphs into <see cref="fsData"/> and back. Shared references and cycles keep their
    /// identity ($id/$ref), members declared as a base type carry $type, classes without a parameterless
    /// constructor are made without running one. Exceptions come back as a failed <see cref="fsResult"/>.
    /// </summary>
    public class fsSerializer
    {
        private static readonly fsContractResolver Resolver = new fsContractResolver();

        // A new JsonSerializer per call: its reference ids then start at 1 and calls from threads do not share them.
        private static JsonSerializer CreateJson()
        {
            var json = new JsonSerializer
            {
                ContractResolver = Resolver,
                TypeNameHandling = TypeNameHandling.Auto,
                PreserveReferencesHandling = PreserveReferencesHandling.All,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                DateParseHandling = DateParseHandling.None,
                MaxDepth = null,
            };
            json.Converters.Add(new StringEnumConverter());
            return json;
        }

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            return TrySerialize(typeof(T), instance, out data);
        }

        /// <summary><paramref name="type"/> is the declared type: $type is written when the instance is of another type.</summary>
        public fsResult TrySerialize(Type type, object instance, out fsData data)
        {
            data = null;
            try
            {
                using (var writer = new JTokenWriter())
                {
                    CreateJson().Serialize(writer, instance, type ?? typeof(object));
                    writer.Flush();
                    data = new fsData(writer.Token);
                }
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail("Serializing " + type + " failed: " + e.Message);
            }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object result = instance;
            fsResult r = TryDeserialize(data, typeof(T), ref result);
            if (r.Succeeded) instance = result == null ? default(T) : (T)result;
            return r;
        }

        /// <summary>
        /// A non-null <paramref name="result"/> is filled in place when the data is a plain JSON object
        /// (no $type or $ref); otherwise a new instance replaces it.
        /// </summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
        {
            if (data == null) return fsResult.Fail("No data to deserialize into " + storageType);
            try
            {
                using (var reader = new JTokenReader(data.Token) { MaxDepth = null })
                {
                    JObject obj = data.Token as JObject;
                    bool populate = result != null && !(result is ValueType) && storageType.IsInstanceOfType(result)
                                    && obj != null && obj["$type"] == null && obj["$ref"] == null;
                    if (populate) CreateJson().Populate(reader, result);
                    else result = CreateJson().Deserialize(reader, storageType);
                }
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail("Deserializing " + storageType + " failed: " + e.Message);
            }
        }
    }

    /// <summary>Applies the FullSerializer rules for members and object creation to Newtonsoft contracts.</summary>
    internal sealed class fsContractResolver : DefaultContractResolver
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            Type created = contract.CreatedType;
            if (created.IsValueType) contract.IsReference = false; // structs are copied anyway
            else if (!created.IsAbstract && !created.IsInterface && !HasParameterlessConstructor(created))
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(created);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        // Newtonsoft can give an $id only to collections it makes with a parameterless constructor (not to T[],
        // interfaces or read-only collections): the others are copied, their items keep their references.
        protected override JsonArrayContract CreateArrayContract(Type objectType)
        {
            JsonArrayContract contract = base.CreateArrayContract(objectType);
            if (!HasParameterlessConstructor(objectType)) contract.IsReference = false;
            return contract;
        }

        protected override JsonDictionaryContract CreateDictionaryContract(Type objectType)
        {
            JsonDictionaryContract contract = base.CreateDictionaryContract(objectType);
            if (!HasParameterlessConstructor(objectType)) contract.IsReference = false;
            return contract;
        }

        private static bool HasParameterlessConstructor(Type t)
        {
            return !t.IsArray && !t.IsInterface && !t.IsAbstract && !t.IsValueType
                   && t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Public fields, public properties with a setter of any visibility, and any field or property marked
        /// [fsProperty], base classes' private ones included; minus [fsIgnore] and [NonSerialized].
        /// </summary>
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var result = new List<JsonProperty>();
            var names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var level = new List<JsonProperty>();
                foreach (MemberInfo member in t.GetFields(Declared).Cast<MemberInfo>().Concat(t.GetProperties(Declared)))
                {
                    JsonProperty property = TryCreate(member);
                    if (property != null && names.Add(property.PropertyName)) level.Add(property);
                }
                result.InsertRange(0, level); // base-class members first
            }
            return result;
        }

        private JsonProperty TryCreate(MemberInfo member)
        {
            if (member.IsDefined(typeof(fsIgnoreAttribute), true) || member.IsDefined(typeof(NonSerializedAttribute), true))
                return null;
            var named = member.GetCustomAttribute<fsPropertyAttribute>(true);
            bool writable;
            if (member is FieldInfo field)
            {
                if (field.IsStatic || field.IsLiteral || member.IsDefined(typeof(CompilerGeneratedAttribute), false)) return null;
                if (!field.IsPublic && named == null) return null;
                writable = !field.IsInitOnly;
            }
            else
            {
                var prop = (PropertyInfo)member;
                MethodInfo getter = prop.GetGetMethod(true), setter = prop.GetSetMethod(true);
                if (getter == null || getter.IsStatic || prop.GetIndexParameters().Length > 0) return null;
                if (named == null && (!getter.IsPublic || setter == null)) return null;
                writable = setter != null;
            }
            JsonProperty property = CreateProperty(member, MemberSerialization.OptOut);
            property.PropertyName = string.IsNullOrEmpty(named?.Name) ? member.Name : named.Name;
            property.Readable = true;
            property.Writable = writable;
            property.Ignored = false;
            return property;
        }
    }
}
