namespace WebApi.Decoder
{
    /// <summary>
    /// CommonMaintenanceStatusType.Target: All is a maintenance of the whole game.
    /// </summary>
    public enum CommonConstantsMaintenanceStatusTarget
    {
        All = 1,
    }
}
