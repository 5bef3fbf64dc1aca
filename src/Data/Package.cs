/*
 * Describes a package of levels, identified in generated keys by its name field. Its Level array
 * is read on demand from the resource named by the file field, and it keeps a Record of page and
 * score.
 */
using UnityEngine;
using System.Reflection;
using Data.Link;
using JsonFx.Json;
using ProtoBuf;
using System;

namespace Data {
	[ProtoContract]
	public class Package : ContextHolder<Package.Record>, IDataLink {

		public static Action<Package> onChanged = null;

		public int num;

		[ContextKey]
		[ProtoMember(2)]
		public string name;
		
		[ProtoMember(3)]
		public string file;

		[ProtoMember(5)]
		public string display;
		[ProtoMember(6)]
		public string description;
		[ProtoMember(7)]
		public byte[] color;
		[ProtoMember(10)]
		public int count;
		[ProtoMember(20)]
		public string iap;

		[ProtoMember(100)]
		public string key {
			set;
			get;
		}

		[DataLink("$file$")]
		private Level[] _levels;
		public Level[] levels {
			get {
				if (_levels == null) {
					// The getter's method name is "get_levels", so Substring(3) gives "_levels",
					// the field that LoadDataLink fills.
					DataLink.LoadDataLink(this, MethodInfo.GetCurrentMethod().Name.Substring(3));
				}
				return _levels;
			}
		}

		/// <summary>
		/// Clears this package's record and those of any levels already loaded, so each reloads
		/// from the store on next access.
		/// </summary>
		public void ResetRecord() {
			this.record = null;
			
			if (_levels == null) {
				return;
			}
			foreach (Level level in _levels) {
				level.ResetRecord();
			}
		}
		
		public class Record {
			public int page = 0;
			public int score = 0;
		}
	}
}
