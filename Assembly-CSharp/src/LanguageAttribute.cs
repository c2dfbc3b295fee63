using System;

/// <summary>
/// Marks for the language key checker: LanguageKey on a field or property that holds a key of the
/// language file, LanguageKeyTest on a static bool M(out string error) that checks such keys.
/// </summary>
public static class LanguageAttribute
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LanguageKey : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class LanguageKeyTest : Attribute
    {
    }
}
