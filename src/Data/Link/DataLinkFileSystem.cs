/*
 * Static entry points to two pluggable stores: one for linked resource data read and written by
 * name, and one for per-object context records keyed by their IDataLink key. SetFileSystem must be
 * called before use. Until then, reads return null or an empty string and writes do nothing, so
 * loads come back empty.
 */
using UnityEngine;

using System;

namespace Data.Link
{
	/// <summary>
	/// The typed Read must return an object of the requested type, or null when nothing can be
	/// read, because DataLink treats null as a failed load and logs it.
	/// </summary>
	public interface IDataLinkResourceFileSystem{
		string Read(string name);
		object Read(string name, Type type);
		
		void Write(string name, string content);
		void Write(string name, object value);
	}
	
	public static class DataLinkResourceFileSystem
	{
		private static IDataLinkResourceFileSystem fsInterface = null;

		public static bool HasVaileFileSystem() {
			return fsInterface != null;
		}

		public static void SetFileSystem( IDataLinkResourceFileSystem newFS ) {
			fsInterface = newFS;
		}

		public static object Read( string name, Type type ) {
			if( fsInterface == null ) {
				return null;
			}
			return fsInterface.Read( name, type );
		}

		public static string Read( string name ) {
			if( fsInterface == null ) {
				return string.Empty;
			}
			return fsInterface.Read( name );
		}

		public static void Write( string name, object value ) {
			if( fsInterface == null ) {
				return;
			}
			fsInterface.Write( name, value );
		}

		public static void Write( string name, string content ) {
			if( fsInterface == null ) {
				return;
			}
			fsInterface.Write( name, content );
		}
	}

	/// <summary>
	/// The typed LoadContext should return null for an absent key, because ContextHolder then
	/// creates a fresh record; a result that is not a T becomes null after the cast.
	/// </summary>
	public interface IDataLinkContextFileSystem{
		string LoadContext(string key);
		object LoadContext(string key, Type type);

		void SaveContext(string key, string content);
		void SaveContext(string key, object value);
	}

	public static class DataLinkContextFileSystem
	{
		private static IDataLinkContextFileSystem fsInterface = null;
		
		public static bool HasVaileFileSystem() {
			return fsInterface != null;
		}
		
		public static void SetFileSystem( IDataLinkContextFileSystem newFS ) {
			fsInterface = newFS;
		}
		
		public static string LoadContext( string key ) {
			if( fsInterface == null ) {
				return string.Empty;
			}
			return fsInterface.LoadContext( key );
		}

		public static object LoadContext( string key, Type type ) {
			if( fsInterface == null ) {
				return null;
			}
			return fsInterface.LoadContext( key, type );
		}
		
		public static void SaveContext( string key, string content ) {
			if( fsInterface == null ) {
				return;
			}
			fsInterface.SaveContext( key, content );
		}
		
		public static void SaveContext( string key, object value ) {
			if( fsInterface == null ) {
				return;
			}
			fsInterface.SaveContext( key, value );
		}
	}
}
