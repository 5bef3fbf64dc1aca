/*
 * Protobuf-serialized block with a position, a width and height, and a flat byte array of cells.
 */
using UnityEngine;
using Data.Link;
using JsonFx.Json;
using ProtoBuf;

namespace Data {
	[ProtoContract]
	public class Block {
		[ProtoMember(1)]
		public byte x;
		[ProtoMember(2)]
		public byte y;

		// Shape
		[ProtoMember(5)]
		public byte width;
		[ProtoMember(6)]
		public byte height;
		[ProtoMember(10)]
		public byte[] cells;
	}
}
