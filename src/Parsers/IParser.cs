/*
 * Contract for hand history parsers: each Parse method reads one file into a list passed by
 * reference and returns a success flag, and the parser also exposes its tournament structures.
 */
using System.Collections.Generic;

namespace BradeBex.Poker.Parsers
{
	/// <summary>
	/// Summary description for IParser.
	/// </summary>
	public interface IParser
	{
		#region Properties
		string SiteID { get; }
		#endregion

		#region Methods
		bool Parse( string file, ref List<Tournament> tournaments );
		bool ParseSummaries( string file, ref List<TournamentSummary> tournamentSummaries );
		List<TournamentStructure> TournamentStructures { get;}
		#endregion
	}
}
