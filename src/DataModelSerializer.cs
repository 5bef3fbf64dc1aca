/*
 * A protobuf-net TypeModel that encodes five data classes (Block, Level, Options, Package, Root)
 * to and from the protocol buffer wire format. GetKeyImpl turns a type into its position in
 * knownTypes, and Serialize and Deserialize switch on that key to reach a per-type Write or Read
 * pair. Each Write emits fields under fixed field numbers and leaves out default values. Each Read
 * loops over field headers, creates the target object lazily and merges values into it. Root
 * carries Options as a nested length-prefixed message, so its pair brackets the inner call with
 * sub-item tokens.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed class DataModelSerializer : ProtoBuf.Meta.TypeModel {
/// <summary>
/// The array order defines the keys 0 to 4 that the switch cases in Serialize and Deserialize rely
/// on, so inserting or reordering a type means renumbering both switches.
/// </summary>
private static readonly System.Type[] knownTypes = new System.Type[] { typeof(Data.Block), typeof(Data.Level), typeof(Data.Options), typeof(Data.Package), typeof(Data.Root) }; 
/// <summary>
/// IndexOf compares Type objects exactly, so a subclass of Block or any unlisted type yields -1
/// rather than a key.
/// </summary>
protected override int GetKeyImpl(System.Type type) {  return System.Array.IndexOf(knownTypes, type); }
/// <summary>
/// A key outside 0 to 4 matches no case and writes nothing.
/// </summary>
protected override void Serialize(int key, object value, ProtoWriter dest) {  switch(key) {
case 0: Write((Data.Block)value, dest); break;
case 1: Write((Data.Level)value, dest); break;
case 2: Write((Data.Options)value, dest); break;
case 3: Write((Data.Package)value, dest); break;
case 4: Write((Data.Root)value, dest); break;
} }
/// <summary>
/// value may be null, in which case the matching Read builds a new instance; an unmatched key
/// returns null.
/// </summary>
protected override object Deserialize(int key, object value, ProtoReader source) {  switch(key) {
case 0: return Read((Data.Block)value, source);
case 1: return Read((Data.Level)value, source);
case 2: return Read((Data.Options)value, source);
case 3: return Read((Data.Package)value, source);
case 4: return Read((Data.Root)value, source);
} return null; }
private static void Write(Data.Block obj, ProtoWriter dest) { 
// Only the exact type is accepted, because this writer knows nothing about fields a subclass might
// add.
if ((object)obj.GetType() != typeof(Data.Block)) TypeModel.ThrowUnexpectedSubtype(typeof(Data.Block), obj.GetType());
 // Zero is never written, so a Block with x = 0 reads back with x left at whatever the target
 // object held, which is 0 for a fresh instance.
 byte val0 = obj.x; if(val0 != default(byte)) { ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);  ProtoWriter.WriteByte(val0, dest); }
 byte val1 = obj.y; if(val1 != default(byte)) { ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);  ProtoWriter.WriteByte(val1, dest); }
 byte val2 = obj.width; if(val2 != default(byte)) { ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);  ProtoWriter.WriteByte(val2, dest); }
 byte val3 = obj.height; if(val3 != default(byte)) { ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);  ProtoWriter.WriteByte(val3, dest); }
 // A null array is omitted entirely, while an empty array is written as a zero-length field.
 byte[] val4 = obj.cells; if(val4 != null) { ProtoWriter.WriteFieldHeader(10, WireType.String, dest);  ProtoWriter.WriteBytes(val4, dest); }
}
/// <summary>
/// Every case creates the object before its first assignment, and NoteObject registers that new
/// instance with the reader.
/// </summary>
private static Data.Block Read(Data.Block obj, ProtoReader source) {
while(source.ReadFieldHeader() > 0) { switch(source.FieldNumber) {
case 1:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.x = tmp5; break;}
case 2:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.y = tmp5; break;}
case 5:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.width = tmp5; break;}
case 6:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.height = tmp5; break;}
// AppendBytes adds to the existing cells rather than replacing them, so merging into a Block that
// already has 3 cells with 4 bytes on the wire leaves 7 bytes.
case 10:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte[] tmp4o = ProtoReader.AppendBytes(obj.cells, source); if(tmp4o != null) obj.cells = tmp4o; break;}
// Unrecognised field numbers are skipped, so extra fields in the input do not stop the read.
default:{ if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; } source.SkipField(); break;}
}}
// An empty message still produces an instance, so the result is not null even when no field was
// read.
if(obj==null){ Data.Block tmp = new Data.Block(); ProtoReader.NoteObject(tmp, source); obj = tmp; }return obj; }
private static void Write(Data.Level obj, ProtoWriter dest) { 
if ((object)obj.GetType() != typeof(Data.Level)) TypeModel.ThrowUnexpectedSubtype(typeof(Data.Level), obj.GetType());
 // Level reuses field numbers 5 and 6 for its size but has no fields 1 or 2.
 byte val2 = obj.width; if(val2 != default(byte)) { ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);  ProtoWriter.WriteByte(val2, dest); }
 byte val3 = obj.height; if(val3 != default(byte)) { ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);  ProtoWriter.WriteByte(val3, dest); }
 // Each non-null inner array becomes one repeated field-10 entry and null entries are dropped, so
 // blocks of [a, null, b] is written as 2 entries and reads back with length 2.
 byte[][] val4 = obj.blocks; if(val4 != null) { foreach (byte[] arr in val4) {  if(arr != null) { ProtoWriter.WriteFieldHeader(10, WireType.String, dest);  ProtoWriter.WriteBytes(arr, dest); } } }
 // Ints are written as plain varints, so a negative depth or touch takes ten bytes on the wire.
 int val20 = obj.depth; if(val20 != default(int)) { ProtoWriter.WriteFieldHeader(20, WireType.Variant, dest);  ProtoWriter.WriteInt32(val20, dest); }
 int val21 = obj.touch; if(val21 != default(int)) { ProtoWriter.WriteFieldHeader(21, WireType.Variant, dest);  ProtoWriter.WriteInt32(val21, dest); }
 string val100 = obj.key; if(val100 != null) { ProtoWriter.WriteFieldHeader(100, WireType.String, dest);  ProtoWriter.WriteString(val100, dest); }
}
private static Data.Level Read(Data.Level obj, ProtoReader source) {
while(source.ReadFieldHeader() > 0) { switch(source.FieldNumber) {
case 5:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.width = tmp5; break;}
case 6:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte tmp5 = source.ReadByte(); obj.height = tmp5; break;}
// Consecutive field-10 entries are collected in one pass through TryReadFieldHeader, then placed
// after any existing blocks; with 2 existing arrays and 3 on the wire the result has length 5, old
// ones at 0 to 1 and new ones at 2 to 4. A later non-adjacent field 10 re-enters this case and
// appends again.
case 10:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte[][] oldArr = obj.blocks; System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>(); int field = source.FieldNumber;do { list.Add(ProtoReader.AppendBytes(null, source)); } while (source.TryReadFieldHeader(field)); int oldArrLen = oldArr== null ? 0 : oldArr.Length; byte[][] newArr = new byte[oldArrLen + list.Count][]; if(oldArrLen != 0) oldArr.CopyTo(newArr, 0); list.CopyTo(newArr, oldArrLen); if(newArr != null) obj.blocks = newArr; break;}
case 20:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } int tmp101 = source.ReadInt32(); obj.depth = tmp101; break;}
case 21:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } int tmp101 = source.ReadInt32(); obj.touch = tmp101; break;}
// A repeated string field replaces the earlier value, so the last one read wins.
case 100:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.key = tmp100; break;}
default:{ if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; } source.SkipField(); break;}
}}
if(obj==null){ Data.Level tmp = new Data.Level(); ProtoReader.NoteObject(tmp, source); obj = tmp; }return obj; }
private static void Write(Data.Options obj, ProtoWriter dest) { 
if ((object)obj.GetType() != typeof(Data.Options)) TypeModel.ThrowUnexpectedSubtype(typeof(Data.Options), obj.GetType());
 // Options carries only the key under field 100, the same number Level, Package and Root use for
 // their key.
 string val100 = obj.key; if(val100 != null) { ProtoWriter.WriteFieldHeader(100, WireType.String, dest);  ProtoWriter.WriteString(val100, dest); }
}
/// <summary>
/// Reading into an existing Options keeps its key unless field 100 is present.
/// </summary>
private static Data.Options Read(Data.Options obj, ProtoReader source) {
while(source.ReadFieldHeader() > 0) { switch(source.FieldNumber) {
case 100:{ if(obj==null){ Data.Options tmp = new Data.Options(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.key = tmp100; break;}
default:{ if(obj==null){ Data.Options tmp = new Data.Options(); ProtoReader.NoteObject(tmp, source); obj = tmp; } source.SkipField(); break;}
}}
if(obj==null){ Data.Options tmp = new Data.Options(); ProtoReader.NoteObject(tmp, source); obj = tmp; }return obj; }
private static void Write(Data.Package obj, ProtoWriter dest) { 
if ((object)obj.GetType() != typeof(Data.Package)) TypeModel.ThrowUnexpectedSubtype(typeof(Data.Package), obj.GetType());
 string val2 = obj.name; if(val2 != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest);  ProtoWriter.WriteString(val2, dest); }
 string val3 = obj.file; if(val3 != null) { ProtoWriter.WriteFieldHeader(3, WireType.String, dest);  ProtoWriter.WriteString(val3, dest); }
 string val5 = obj.display; if(val5 != null) { ProtoWriter.WriteFieldHeader(5, WireType.String, dest);  ProtoWriter.WriteString(val5, dest); }
 string val6 = obj.description; if(val6 != null) { ProtoWriter.WriteFieldHeader(6, WireType.String, dest);  ProtoWriter.WriteString(val6, dest); }
 // color is stored as raw bytes under field 7 with no length or format check here.
 byte[] val7 = obj.color; if(val7 != null) { ProtoWriter.WriteFieldHeader(7, WireType.String, dest);  ProtoWriter.WriteBytes(val7, dest); }
 int val10 = obj.count; if(val10 != default(int)) { ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);  ProtoWriter.WriteInt32(val10, dest); }
 string val20 = obj.iap; if(val20 != null) { ProtoWriter.WriteFieldHeader(20, WireType.String, dest);  ProtoWriter.WriteString(val20, dest); }
 string val100 = obj.key; if(val100 != null) { ProtoWriter.WriteFieldHeader(100, WireType.String, dest);  ProtoWriter.WriteString(val100, dest); }
}
private static Data.Package Read(Data.Package obj, ProtoReader source) {
while(source.ReadFieldHeader() > 0) { switch(source.FieldNumber) {
case 2:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.name = tmp100; break;}
case 3:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.file = tmp100; break;}
case 5:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.display = tmp100; break;}
case 6:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.description = tmp100; break;}
// As with Block cells, color bytes are appended to any existing array instead of replacing it.
case 7:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } byte[] tmp7o = ProtoReader.AppendBytes(obj.color, source); if(tmp7o != null) obj.color = tmp7o; break;}
// count is read as a plain varint, matching WriteInt32 on the write side.
case 10:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } int tmp101 = source.ReadInt32(); obj.count = tmp101; break;}
case 20:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.iap = tmp100; break;}
case 100:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.key = tmp100; break;}
default:{ if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; } source.SkipField(); break;}
}}
if(obj==null){ Data.Package tmp = new Data.Package(); ProtoReader.NoteObject(tmp, source); obj = tmp; }return obj; }
private static void Write(Data.Root obj, ProtoWriter dest) { 
if ((object)obj.GetType() != typeof(Data.Root)) TypeModel.ThrowUnexpectedSubtype(typeof(Data.Root), obj.GetType());
 // Options is written as field 1 with a length prefix framed by StartSubItem and EndSubItem; the
 // nested Write also applies the exact-type check to the Options value.
 Data.Options val1 = obj.options; if(val1 != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); SubItemToken token = ProtoWriter.StartSubItem(val1, dest); Write(val1, dest); ProtoWriter.EndSubItem(token, dest); }
 string val100 = obj.key; if(val100 != null) { ProtoWriter.WriteFieldHeader(100, WireType.String, dest);  ProtoWriter.WriteString(val100, dest); }
}
private static Data.Root Read(Data.Root obj, ProtoReader source) {
while(source.ReadFieldHeader() > 0) { switch(source.FieldNumber) {
// The current options object is passed in so the nested message is merged into it, or a new
// Options is made when it is null; EndSubItem must follow the nested Read so the reader leaves the
// sub-message before the next Root field.
case 1:{ if(obj==null){ Data.Root tmp = new Data.Root(); ProtoReader.NoteObject(tmp, source); obj = tmp; } Data.Options tmp2o = obj.options; SubItemToken token = ProtoReader.StartSubItem(source); tmp2o = Read(tmp2o, source); ProtoReader.EndSubItem(token, source); if(tmp2o != null) obj.options = tmp2o; break;}
case 100:{ if(obj==null){ Data.Root tmp = new Data.Root(); ProtoReader.NoteObject(tmp, source); obj = tmp; } string tmp100 = source.ReadString(); if(tmp100 != null) obj.key = tmp100; break;}
default:{ if(obj==null){ Data.Root tmp = new Data.Root(); ProtoReader.NoteObject(tmp, source); obj = tmp; } source.SkipField(); break;}
}}
// Like the other readers, a Root is returned even when the input held no fields.
if(obj==null){ Data.Root tmp = new Data.Root(); ProtoReader.NoteObject(tmp, source); obj = tmp; }return obj; }
}
