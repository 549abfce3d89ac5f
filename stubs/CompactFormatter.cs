// Stand-in for the CompactFormatter serializer library, which no package registry serves.
// It writes and reads the classes marked [Serialization.Formatters.Serializable] with all their
// fields, private ones too, by handing them to the framework's BinaryFormatter through a surrogate.
namespace Serialization.Formatters {
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    //marks a class whose fields the formatter writes
    [AttributeUsage(AttributeTargets.Class)]
    public class SerializableAttribute : Attribute {
    } //end SerializableAttribute

    public class CompactFormatter {

        public void Serialize(Stream streamOut, object graph) {
            NewFormatter().Serialize(streamOut, graph);
        } //end Serialize

        public object Deserialize(Stream streamIn) {
            return NewFormatter().Deserialize(streamIn);
        } //end Deserialize

        private static BinaryFormatter NewFormatter() {
            BinaryFormatter fmtBinary = new BinaryFormatter();
            fmtBinary.SurrogateSelector = new MarkedClassSelector();
            return fmtBinary;
        } //end NewFormatter

        //hands the marked classes to MarkedClassSurrogate, all others to the framework
        private class MarkedClassSelector : SurrogateSelector {
            public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector) {
                if (type.IsDefined(typeof(SerializableAttribute), false)) {
                    selector = this;
                    return new MarkedClassSurrogate();
                } //end if
                return base.GetSurrogate(type, context, out selector);
            } //end GetSurrogate
        } //end MarkedClassSelector

        //writes and reads every instance field of a marked class by name
        private class MarkedClassSurrogate : ISerializationSurrogate {
            private static FieldInfo[] Fields(Type type) {
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            } //end Fields

            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context) {
                foreach (FieldInfo fiField in Fields(obj.GetType())) {
                    info.AddValue(fiField.Name, fiField.GetValue(obj), fiField.FieldType);
                } //end foreach
            } //end GetObjectData

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
                foreach (FieldInfo fiField in Fields(obj.GetType())) {
                    fiField.SetValue(obj, info.GetValue(fiField.Name, fiField.FieldType));
                } //end foreach
                return obj;
            } //end SetObjectData
        } //end MarkedClassSurrogate
    } //end CompactFormatter
} //end namespace
