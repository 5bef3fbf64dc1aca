// Stand-in for the CloningExtension helper: a surrogate selector that lets BinaryFormatter write
// and read objects of types not marked [Serializable], field by field.
using System;
using System.Reflection;
using System.Runtime.Serialization;

public static class CloningExtension
{
    public class NonSerialiazableTypeSurrogateSelector : ISerializationSurrogate, ISurrogateSelector
    {
        private ISurrogateSelector next;

        public void ChainSelector(ISurrogateSelector selector)
        {
            next = selector;
        }

        public ISurrogateSelector GetNextSelector()
        {
            return next;
        }

        public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            if (!type.IsSerializable && !type.IsPrimitive && !type.IsArray && !type.IsInterface)
            {
                selector = this;
                return this;
            }
            if (null != next)
                return next.GetSurrogate(type, context, out selector);
            selector = null;
            return null;
        }

        private static FieldInfo[] Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
                info.AddValue(field.Name, field.GetValue(obj));
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
                field.SetValue(obj, info.GetValue(field.Name, field.FieldType));
            return obj;
        }
    }
}
