/// <summary>
/// How a HUD fly message moves: Pop grows in the middle, FlyAway shows briefly, Hit rises and fades.
/// </summary>
public enum MessageAnimType
{
    Pop,
    FlyAway,
    Hit
}
