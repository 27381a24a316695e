using System;

/// <summary>
/// Marks a serialized reference that may stay empty in a scene or prefab: the code that uses
/// it handles null, so tools that look for missing references leave it alone.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class AllowedAsNullInInspectorAttribute : Attribute
{
}
