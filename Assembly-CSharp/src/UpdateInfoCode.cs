/// <summary>
/// UpdateInfo.Code values the game server answers to a Facebook update.
/// </summary>
public static class UpdateInfoCode
{
    /// <summary>
    /// The Facebook id already belonged to another user, whose ID the reply carries.
    /// </summary>
    public const int Facebook_ChangedUser = UpdateInfo.CODE_MULTIPLE;
}
