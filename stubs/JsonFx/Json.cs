// Stand-in for the JsonFx.Json library: its reader, writer, settings and [JsonIgnore], handing on
// to Newtonsoft.Json. Public fields and properties with a setter are written and read, as JsonFx
// does; members marked with JsonFx's [JsonIgnore] are left out.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class JsonIgnoreAttribute : Attribute
    {
        public static bool IsJsonIgnore(MemberInfo member)
        {
            return null != member && Attribute.IsDefined(member, typeof(JsonIgnoreAttribute));
        }
    }

    public class JsonReaderSettings
    {
        // Newtonsoft.Json reads unquoted object keys anyway.
        public bool AllowUnquotedObjectKeys { get; set; }
    }

    public class JsonWriterSettings
    {
        public bool PrettyPrint { get; set; }
    }

    internal class JsonFxContractResolver : DefaultContractResolver
    {
        public static readonly JsonFxContractResolver Instance = new JsonFxContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            PropertyInfo propertyInfo = member as PropertyInfo;
            if (JsonIgnoreAttribute.IsJsonIgnore(member) || (null != propertyInfo && !propertyInfo.CanWrite))
                property.Ignored = true;
            return property;
        }
    }

    public class JsonReader
    {
        private readonly string input;

        /// <summary>
        /// The settings argument is ignored here, whereas JsonFx's reader applies its reader
        /// settings.
        /// </summary>
        public JsonReader(string input, JsonReaderSettings settings)
        {
            this.input = input;
        }

        public object Deserialize(Type type)
        {
            var settings = new JsonSerializerSettings { ContractResolver = JsonFxContractResolver.Instance };
            return JsonConvert.DeserializeObject(input, type, settings);
        }
    }

    public class JsonWriter : IDisposable
    {
        private readonly TextWriter output;
        private readonly JsonWriterSettings settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            this.output = new StringWriter(output);
            this.settings = settings;
        }

        public void Write(object value)
        {
            var serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = JsonFxContractResolver.Instance,
                Formatting = settings.PrettyPrint ? Formatting.Indented : Formatting.None,
            };
            output.Write(JsonConvert.SerializeObject(value, serializerSettings));
        }

        public void Dispose()
        {
            output.Dispose();
        }
    }
}
