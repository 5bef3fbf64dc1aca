/*
 * A List that drops its oldest element whenever Add pushes Count past maxCount, while Pop takes
 * the newest element from the end.
 */
using System.Collections.Generic;
public class CircularQuene<T> : List<T>
{
	private int maxCount;
	public CircularQuene(int maxCount)
	{
		this.maxCount = maxCount;
	}

	public new void Add(T variable)
	{
		base.Add(variable);
		if (Count > maxCount)
			RemoveAt(0);
	}

	public int MaxCount
	{
		get { return maxCount; }
		set { maxCount = value; }
	}

	public T Pop()
	{
		T val = this[Count - 1];
		RemoveAt(Count - 1);
		return val;
	}
}
