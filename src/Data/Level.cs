/*
 * Describes one level's grid size, block byte arrays, depth and touch for protobuf, and owns a
 * progress Record that ContextHolder loads lazily under the level's key.
 */
using UnityEngine;
using Data.Link;
using JsonFx.Json;
using ProtoBuf;

namespace Data {
	[ProtoContract]
	public class Level : ContextHolder<Level.Record>, IDataLink {
		/// <summary>
		/// Has no ProtoMember, so it is not serialized.
		/// </summary>
		public int num;

		[ProtoMember(5)]
		public byte width;
		[ProtoMember(6)]
		public byte height;
		[ProtoMember(10)]
		public byte[][] blocks;
		[ProtoMember(20)]
		public int depth;
		[ProtoMember(21)]
		public int touch;

		[ProtoMember(100)]
		public string key {
			set;
			get;
		}
			
		public void ResetRecord() {
			this.record = null;
		}
		
		public class Record {
			public int best = 0;
			public int depth = 0;
			public bool locked = true;
			public bool earned = false;
		}
	}

}
