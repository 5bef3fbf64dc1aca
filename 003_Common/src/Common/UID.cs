using System;

namespace Common
{
	/// <summary>
	/// Reads the first 8 of the GUID's 32 hex characters as a long; the loop never returns 0.
	/// </summary>
	public static class UID
	{
		public static long Int64
		{
			get
			{
				long _int64 = 0;
				do
				{
					_int64 = BitConverter.ToInt64(System.Text.Encoding.ASCII.GetBytes(Guid.NewGuid().ToString("N")), 0);
				}while(0 == _int64);
				return _int64;
			}
		}
	}
}
