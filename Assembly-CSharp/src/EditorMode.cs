/// <summary>
/// What the panel editor is doing; a running game never sets it.
/// </summary>
public enum EditorMode
{
    None
}
