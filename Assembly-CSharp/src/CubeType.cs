/// <summary>
/// The kind of a cube on the pitch; nothing reads it yet.
/// </summary>
public enum CubeType
{
    None
}
