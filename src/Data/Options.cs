/*
 * Holds a record with an sfx flag, default true, that ContextHolder persists under this object's
 * key.
 */
using UnityEngine;
using Data.Link;
using JsonFx.Json;
using ProtoBuf;

namespace Data {
	[ProtoContract]
	public class Options : ContextHolder<Options.Record>, IDataLink {
		[ProtoMember(100)]
		public string key {
			set;
			get;
		}
		
		public class Record {
			public bool sfx = true;
		}
	}
	
}
