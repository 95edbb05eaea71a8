/*
 * Identifies poker sites; Unknown is 0, the others count up from 1, and names double as lookup
 * keys via ToString.
 */
namespace BradeBex.Poker
{
	/// <summary>
	/// Summary description for IPokerSites.
	/// </summary>
    public enum PokerSiteID
    {
        Unknown = 0,
        Betfair,
        Bodog,
        Cake,
        Cereus,
        Cryptologic,
        Entraction,
        FullTilt,
        Microgaming,
        OnGame,
        Party,
        PKR,
        PokerStars,
        WPEX,
    }
}
