using System;

namespace Common
{
	/// <summary>
	/// Reads the first 8 of the GUID's 16 bytes as a long; the loop never returns 0.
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
					_int64 = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
				}while(0 == _int64);
				return _int64;
			}
		}
	}
}
