using System.Collections.Generic;
public class CircularQuene<T> : List<T>
{
	private int count;
	public CircularQuene(int maxCount)
	{
		count = maxCount;
	}

	public new void Add(T variable)
	{
		base.Add(variable);
		if (Count > count)
			RemoveAt(0);
	}

	public int MaxCount
	{
		get { return count; }
		set { count = value; }
	}

	public T Pop()
	{
		T val = this[Count - 1];
		RemoveAt(Count - 1);
		return val;
	}
}
