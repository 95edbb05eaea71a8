/*
 * Describes a poker site to the rest of the program: its identity and install details, user
 * options, the parser and folders for its hand histories, its tournament structures, and access to
 * player notes. IPokerSiteOptions holds the editable subset (visibility, default structure,
 * application folder) that a settings class such as PokerStarsOptions implements.
 */
using System.Collections.Generic;
using System.Security.Principal;
using BradeBex.Poker.Parsers;

namespace BradeBex.Poker
{
	/// <summary>
	/// Summary description for IPokerSite.
	/// </summary>
	public interface IPokerSite
	{
		#region Basic Properties
		string Name
		{ 
			get; 
		}

		string DisplayName
		{ 
			get; 
		}

		PokerSiteID ID
        {
			get; 
		}

		string ProcessName
		{ 
			get; 
		}

		string AppFolder
		{ 
			get; 
		}

		string AppIcon
		{ 
			get; 
		}

		bool CanEditPlayerNotes
		{
			get;
		}

		string PlayerNotesFile
		{ 
			get; 
		}
		#endregion

		#region Site Options
		bool Visible
		{ 
			get; 
		}

		/// <summary>
		/// A structure name; the PokerStars options drop-down offers the Name of each entry in
		/// TournamentStructures as its choices.
		/// </summary>
		string DefaultTournamentStructure
		{
			get;
		}
		#endregion

		#region Hand History
		IParser Parser
        {
            get;
        }

		string HandHistoryFolder
        {
            get;
        }

		string[] HandHistoryUserIDs
		{ 
			get; 
		}

		List<TournamentStructure> TournamentStructures
		{ 
			get; 
		}

        TournamentStructure GetTournamentStructure( string tournamentStructureID );
        List<TournamentStructure> GetFilteredTournamentStructures();
		#endregion

		#region Methods
        /// <summary>
        /// Both folder queries and one HasHandHistories overload take a user ID, so results can
        /// differ per entry of HandHistoryUserIDs.
        /// </summary>
        string[] GetHandHistoryFolders(string userID);
        string[] GetHandHistoryFolderIDs(string userID);
		bool HasHandHistories( string userID );
        bool HasHandHistories();
		string GetPlayerNotes( string playerName );
		void SetPlayerNotes( string playerName, string notes );
		#endregion
	}

	/// <summary>
	/// Summary description for IPokerSiteOptions.
	/// </summary>
	public interface IPokerSiteOptions
	{
		bool Visible { get; set; }

		string DefaultTournamentStructure { get; set; }

		string ApplicationFolder { get; set; }
	}
}
