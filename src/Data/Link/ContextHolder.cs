/*
 * Base for data objects that own a per-object record of type T, kept in the context file system
 * under the object's IDataLink key. Reading record loads it on first use, assigning null makes the
 * next read load it again, and SaveContext writes it back.
 */
using UnityEngine;
using JsonFx.Json;

namespace Data.Link
{
	public abstract class ContextHolder<T> : DataLink where T : class, new()
	{
		private T _cntx = default(T);

		
		// Constructor ----------------------------

		public ContextHolder( bool load )
		: base()
		{
			this.ResetKey();
		}

		public ContextHolder()
		: base()
		{
			this.ResetKey();
		}


		// Public Functions ----------------------------

		public void ResetKey()
		{
			// While the key is empty, records are neither read from nor written to the store;
			// DataLink.BuildKeyRecursively assigns the real key.
			_key = "";
		}
		
		// Properties ----------------------------

        [JsonIgnore]
		public T record
		{
			get
			{
				if( this._cntx == null )
				{
					this.LoadContext();
				}
				return this._cntx;
			}
			
			set
			{
				this._cntx = value;
			}
		}

		// Virtual Functions ----------------------------

		public virtual bool LoadContext()
		{
			if( _cntx != null )
			{
				return true;
			}

			// An empty key and a missing stored record both give a fresh T; only the missing
			// record returns false.
			if( !string.IsNullOrEmpty( _key ) )
			{
				object value = DataLinkContextFileSystem.LoadContext( _key, typeof( T ) );
				if( value == null )
				{
					_cntx = new T();
					return false;
				}
				else
				{
					_cntx = value as T;
					return true;
				}
			}
			else
			{
				_cntx = new T();
				return true;
			}
		}

		public virtual void SaveContext()
		{
			if( _cntx == null )
			{
				return;
			}
			if( string.IsNullOrEmpty( _key ) )
			{
				return;
			}
			
			DataLinkContextFileSystem.SaveContext( _key, _cntx );
		}
	}
}
