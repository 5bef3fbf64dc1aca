using System;

/// <summary>
/// Marks a component whose serializable form objects are bound to its hierarchy: a form object's
/// gameObject field takes the child at the path of its field names.
/// </summary>
public interface IAutoConnecting
{
}

/// <summary>
/// Marks a component that is activated on its own when first asked for.
/// </summary>
public interface IActivator
{
}

/// <summary>
/// Marks a GameObject field that takes the object at the hierarchy path of its field names.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HierarchyPathAttribute : Attribute
{
}

/// <summary>
/// Keeps a component out of hierarchy binding.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class AutoConnectingIgnoreAttribute : Attribute
{
}
