namespace RalroRo.Managers
{
    /// <summary>
    /// The player's game settings: Initialize loads the stored ones at start-up, so they are at hand
    /// and saved with the rest of the data on pause and quit.
    /// </summary>
    public static class GameSettingsManager
    {
        public static void Initialize()
        {
            StorageManager.Data<global::Settings>();
        }
    }
}
