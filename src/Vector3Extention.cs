/*
 * Each method returns a copy with one component replaced, e.g. (1,2,3).Y(5) gives (1,5,3).
 */
using UnityEngine;

public static class Vector3Extention
{
	public static Vector3 X (this Vector3 self, float x)
	{
		self.x = x;
		return self;
	}

	public static Vector3 Y (this Vector3 self, float y)
	{
		self.y = y;
		return self;
	}

	public static Vector3 Z (this Vector3 self, float z)
	{
		self.z = z;
		return self;
	}
}
