/*
 * Sponsors a build can target; LobbyScene parses one from the SPONSOR variable.
 */
namespace Martian
{
    public enum Sponsor
    {
        None,
        CrazyGames,
        GameDistribution
    }
}
