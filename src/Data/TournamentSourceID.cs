/*
 * Identifies the origin of a tournament's data, such as file, clipboard, user entry or quiz.
 */
namespace BradeBex.Poker.Data
{
	public enum TournamentSourceID
	{
		Unknown = 0,
		File = 1,
		Clipboard = 2,
		User = 3,
		Quiz = 4
	}
}
