/// <summary>
/// What the panel editor draws; a running game never sets it.
/// </summary>
public enum DrawMode
{
    None
}
