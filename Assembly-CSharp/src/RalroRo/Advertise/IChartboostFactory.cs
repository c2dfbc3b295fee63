namespace RalroRo.Advertise
{
    /// <summary>
    /// A platform's Chartboost interstitials, which Chartboost calls.
    /// </summary>
    public interface IChartboostFactory
    {
        void Init();

        void Show();

        bool IsAvailable();

        void MoreGames();
    }
}
