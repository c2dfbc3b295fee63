namespace RalroRo.Advertise
{
    /// <summary>
    /// A platform's AdColony videos, which AdColony calls.
    /// </summary>
    public interface IAdColonyFactory
    {
        void Show();

        bool IsAvailable();

        bool ReceivesCallback();
    }
}
