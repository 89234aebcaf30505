// Stand-in for JsonFx.Json (JsonReader, JsonWriter, JsonIgnore), handing on to Newtonsoft.Json: public fields and
// public read-write properties are written and read, as JsonFx does; [JsonIgnore] leaves a member out.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings); }
    }

    public static class JsonWriter
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new FxResolver() };

        public static string Serialize(object value) { return JsonConvert.SerializeObject(value, Settings); }

        class FxResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (MemberInfo m in objectType.GetMembers(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.IsDefined(typeof(JsonIgnoreAttribute), true)) continue;
                    PropertyInfo p = m as PropertyInfo;
                    if (m is FieldInfo || (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)) members.Add(m);
                }
                return members;
            }
        }
    }
}
