namespace Telrotor.MiniGames.GIClassification
{
    /// <summary>
    /// The glycaemic index group that a food belongs to and that a drop zone collects.
    /// </summary>
    public enum GICategory
    {
        LowGI,
        HighGI
    }
}
