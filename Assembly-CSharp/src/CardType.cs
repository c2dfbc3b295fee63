/// <summary>
/// The card a tackle or a green-card pickup shows on the HUD.
/// </summary>
public enum CardType
{
    Yellow,
    Green,
    Red
}
