/*
 * Top of the data tree. It loads the package list from the "packages" resource on first access,
 * holds the options object, and tracks the current package, level and move. The JsonIgnore fields
 * are skipped by key building and link loading.
 */
using UnityEngine;
using System.Reflection;
using Data.Link;
using JsonFx.Json;
using ProtoBuf;

namespace Data {
	[ContextKeyIgnore]
	[ProtoContract]
	public class Root : ContextHolder<Root.Record>, IDataLink {

		[ProtoMember(100)]
		public string key {
			set;
			get;
		}
	
		[DataLink("packages")]
		private Package[] _packages;
		public Package[] packages {
			get {
				if (_packages == null) {
					DataLink.LoadDataLink(this, MethodInfo.GetCurrentMethod().Name.Substring(3));
				}
				return _packages;
			}
		}

		/// <summary>
		/// Resets only packages that are already loaded; the list is not read from the resource for
		/// this.
		/// </summary>
		public void ResetRecord() {
			this.record = null;
			
			if (_packages == null) {
				return;
			}
			foreach (Package package in _packages) {
				package.ResetRecord();
			}
		}
	
		
        [ProtoMember(1)]
		public Options options = new Options();

		[JsonIgnore]
		public Package currentPackage;
		[JsonIgnore]
		public Level currentLevel;
        [JsonIgnore]
        public int currentMove;

		public class Record {
			public int packagePage;
            public int morePackagePage;
		}
	}
}
