/*
 * Parses a string into enum T by member name; an unknown name throws ArgumentException.
 */
using System;

public static class StringEnumConversion
{
    public static T Convert<T>(this string str)
    {
        return (T)Enum.Parse(typeof(T), str);
    }
}
