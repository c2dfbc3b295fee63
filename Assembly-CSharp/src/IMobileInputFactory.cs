/// <summary>
/// A platform's device keys, which MobileInputManager asks each frame.
/// </summary>
public interface IMobileInputFactory
{
    void OnBackButtonPressed(System.Action action);
}
