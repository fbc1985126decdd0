/// <summary>
/// Settings of the multiplayer battle. The client tells the server its online version at login
/// (WebApi/Client.cs "multi_version"), so that only clients of one version play together.
/// </summary>
public static class BattleConfigs
{
    public static int onlineVersion_g = 1;
}
