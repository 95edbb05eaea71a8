/*
 * Stores parsed poker tournaments in a SQL database and reads them back through one shared
 * instance, which is created on first use of Instance. Import(file) hands a file to
 * PokerSiteManager, validates and renumbers each game, then builds one batched SQL string per
 * tournament and runs it. That batch holds the players, actions and game rows, then the tournament
 * row, and it replaces a stored tournament with the same site and name when the two differ. Reads
 * rebuild Tournament, Game, Player and action objects from queries and keep them in a tournament
 * cache that imports and removals keep in step. Next-ID counters start from MAX(id) in their table
 * and are zeroed whenever the database is reinitialized. Watched folders feed a shared file queue
 * from FileSystemWatcher events and a start-up scan, and a timer drains that queue into Import
 * every five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

using log4net;

using BradeBex.General;
using BradeBex.Localization;
using BradeBex.Data;

namespace BradeBex.Poker
{
	/// <summary>
	/// Construction is private, so every caller goes through Instance, and all the caches, counters
	/// and watched folders below are shared by the whole program.
	/// </summary>
	public class PokerDatabase
	{
		#region Private Constants

		/// <summary>
		/// Interval of the import timer in milliseconds, as System.Timers.Timer expects; the queue
		/// of changed files is checked this often.
		/// </summary>
		private const int TIMER_INTERVAL = 5000;
		private static readonly ILog log = LogManager.GetLogger(typeof(PokerDatabase));

		#endregion

		#region Private Fields

		// Singleton
		private static PokerDatabase _instance = null;

		// Database connection
		private BradeBex.Data.IDatabaseConnection _database = null;

		// Database IDs
		private int _nextGameID = 0;
		/// <summary>
		/// Each counter holds the last ID handed out. Zero or less means its Next... property
		/// reloads it from MAX(id) on the next read.
		/// </summary>
		private int _nextParsedFileID = 0;
		private int _nextPlayerID = 0;
		private int _nextTournamentID = 0;
		private int _nextTournamentEntryFeeID = 0;

		// Caches
		private Dictionary<int, Tournament> _tournamentCache = null;
		/// <summary>
		/// Maps "siteName|playerName" to player IDs assigned while building an import batch, so a
		/// player met in several games of one tournament gets a single INSERT.
		/// </summary>
		private Dictionary<string, int> _playerIDs = null;

		// Player ID management for tournaments with no screenames for hero
		int _lastTemporaryPlayerID = 0;

		// Properties
		private string[] _pokerSiteNames = null;
		/// <summary>
		/// Maps each poker site name to its database id; it is filled together with _pokerSiteNames
		/// by InitializePokerSites.
		/// </summary>
		private Hashtable _pokerSiteIDs = null;
		private List<TournamentStructure> _tournamentStructures = null;
		private List<TournamentEntryFee> _tournamentEntryFees = null;

		#region Support for Watched Folders

		// Watched Folders
		private Dictionary<string, WatchedFolderInfo> _watchedFolders = null;
		/// <summary>
		/// Full paths waiting for import. Watcher threads write it and the timer thread reads it,
		/// so changes to it go through lock on this list.
		/// </summary>
		private List<string> _filesToImport = null;
		private System.Timers.Timer _timer = null;

		/// <summary>
		/// Tournaments written by the current Import(file) call; the list is cleared at the start
		/// of that call and handed to TournamentsChanged at its end.
		/// </summary>
		private List<Tournament> _changedTournaments = null;

		#endregion

		#endregion

        #region Constructor

        /// <summary>
        /// The database is opened before any folder is watched, because watcher start-up queues
        /// files and the timer then calls Import, which needs _database.
        /// </summary>
        private PokerDatabase()
		{
			_pokerSiteNames = null;
			_pokerSiteIDs = null;
			_tournamentStructures = null;

			InitializeDatabase(false);

			InitializeWatchedFolders();
		}

		#endregion

		#region Public Interface

		#region Properties

		/// <summary>
		/// Names come back sorted alphabetically. They are read from the poker_site table once and
		/// kept until InitializeDatabase clears them.
		/// </summary>
		public string[] PokerSiteNames
		{
			get
			{
				if(null == _pokerSiteNames)
					InitializePokerSites();
				return _pokerSiteNames;
			}
		}

		/// <summary>
		/// Loaded on first read with all of its levels and payouts; InitializeDatabase resets it to
		/// null, so it reloads after a clear.
		/// </summary>
		public List<TournamentStructure> TournamentStructures
		{
			get
			{
				if(null == _tournamentStructures)
					InitializeTournamentStructures();
				return _tournamentStructures;
			}
		}

		/// <summary>
		/// InsertTournamentEntryFee appends to this same cached list, so a newly inserted fee is
		/// found without a reload.
		/// </summary>
		public List<TournamentEntryFee> TournamentEntryFees
		{
			get
			{
				if(null == _tournamentEntryFees)
					InitializeTournamentEntryFees();
				return _tournamentEntryFees;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Acts on the shared instance, not on this object. It drops every existing table and
		/// rebuilds the schema, which also empties all caches and counters.
		/// </summary>
		public void Clear()
		{
			if(null != _instance)
			{
				_instance.InitializeDatabase(true);
			}
		}

		/// <summary>
		/// Filters by exact, case-sensitive site name; when nothing matches, the result is an empty
		/// list.
		/// </summary>
		public List<TournamentStructure> GetTournamentStructures(string siteName)
		{
			List<TournamentStructure> siteStructures = new List<TournamentStructure>();
			foreach(TournamentStructure tournamentStructure in TournamentStructures)
			{
				if(tournamentStructure.SiteName == siteName)
					siteStructures.Add(tournamentStructure);
			}
			return siteStructures;
		}

		/// <summary>
		/// The first parameter is compared to SiteName. An empty name matches the first structure
		/// of that site, so the order of TournamentStructures decides which one is returned; the
		/// result is null when nothing matches.
		/// </summary>
		public TournamentStructure GetTournamentStructure(string siteID, string name)
		{
			foreach(TournamentStructure tournamentStructure in TournamentStructures)
			{
				if(tournamentStructure.SiteName == siteID
					&& (string.Empty == name || tournamentStructure.Name == name))
					return tournamentStructure;
			}
			return null;
		}

		/// <summary>
		/// Linear search over the cached structures; returns null when the ID is not present.
		/// </summary>
		public TournamentStructure GetTournamentStructure(int databaseID)
		{
			foreach(TournamentStructure tournamentStructure in TournamentStructures)
			{
				if(tournamentStructure.ID == databaseID)
					return tournamentStructure;
			}
			return null;
		}

		/// <summary>
		/// Example: with an empty counter and MAX(id) of 7, the first read returns 8 and the next
		/// returns 9. When the table is empty the query default 0 leaves the counter at 0, so IDs
		/// start at 1.
		/// </summary>
		private int NextParsedFileID
		{
			get
			{
				if(0 >= _nextParsedFileID)
				{
					int maxParsedFileID = _database.QueryInt("SELECT MAX(" + FieldNames.id.ToString()
						+ ") FROM " + TableNames.parsed_file.ToString(), 0);
					if(0 < maxParsedFileID)
						_nextParsedFileID = maxParsedFileID;
				}
				_nextParsedFileID++;
				return _nextParsedFileID;
			}
		}

        /// <summary>
        /// Lists only sites that own at least one tournament, by joining tournament.poker_site_id
        /// to poker_site.id; DISTINCT keeps one item per site.
        /// </summary>
        public List<ListFilterItem> PokerSiteListFilterItems
		{
			get
			{
				string pokerSiteIDFieldName = FieldNames.poker_site_id.ToString();
				string pokerSiteNameFieldName = FieldNames.name.ToString();

				StringBuilder sql = new StringBuilder("SELECT DISTINCT ");
				sql.Append(TableNames.tournament.ToString() + "." + pokerSiteIDFieldName);
				sql.Append(",");
				sql.Append(TableNames.poker_site.ToString() + "." + pokerSiteNameFieldName);
				sql.Append(" FROM ");
				sql.Append(TableNames.poker_site.ToString());
				sql.Append(",");
				sql.Append(TableNames.tournament.ToString());
				sql.Append(" WHERE " + TableNames.tournament.ToString() + "." + pokerSiteIDFieldName + "=" + TableNames.poker_site.ToString() + ".id");
				sql.Append(";");

                List<ListFilterItem> filterItems = new List<ListFilterItem>();
				ArrayList rowList = null;
                // A null result from Query gives an empty list rather than null.
                if (null != (rowList = _database.Query(sql.ToString())))
				{
					foreach(Hashtable row in rowList)
					{
						Debug.Assert(row.ContainsKey(pokerSiteIDFieldName));
						Debug.Assert(row.ContainsKey(pokerSiteNameFieldName));

						int pokerSiteID = (int)row[pokerSiteIDFieldName];
						string pokerSiteName = (string)row[pokerSiteNameFieldName];

						filterItems.Add(new ListFilterItem(pokerSiteID, pokerSiteName, true));
					}
				}

				return filterItems;
			}
		}

        /// <summary>
        /// Each item is named prize pool, a plus sign, then rake, so a row with 10 and 1 shows as
        /// "10+1"; rows come ordered by prize pool.
        /// </summary>
        public List<ListFilterItem> EntryFeeListFilterItems
		{
			get
			{
                string idFieldName = FieldNames.id.ToString();
				string prizePoolFieldName = FieldNames.prize_pool.ToString();
				string rakeFieldName = FieldNames.rake.ToString();

				StringBuilder sql = new StringBuilder();
				sql.Append("SELECT DISTINCT ");
                sql.Append(idFieldName);
				sql.Append(",");
				sql.Append(prizePoolFieldName);
				sql.Append(",");
				sql.Append(rakeFieldName);
				sql.Append(" FROM ");
				sql.Append(TableNames.tournament_entry_fee.ToString());
				sql.Append(" ORDER BY ");
				sql.Append(FieldNames.prize_pool.ToString());
				sql.Append(";");

				ArrayList rowList = _database.Query(sql.ToString());

                List<ListFilterItem> filterItems = new List<ListFilterItem>();
				foreach(Hashtable entryFeeInfo in rowList)
				{
                    int id = (int)entryFeeInfo[idFieldName];
					string filterItemName = entryFeeInfo[prizePoolFieldName].ToString() + "+"
							+ entryFeeInfo[rakeFieldName].ToString();

                    filterItems.Add(new ListFilterItem(id, filterItemName, true));
				}

				return filterItems;
			}
		}

		/// <summary>
		/// Returns DateTime.MinValue when the file has no parsed_file row or a stored value of zero
		/// or less, so any file on disk then counts as newer.
		/// </summary>
		public DateTime GetFileLastParsedTime(string path)
		{
			DateTime lastParsedTime = DateTime.MinValue;

			StringBuilder sql = new StringBuilder("SELECT ");
			sql.Append(FieldNames.last_parsed.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.parsed_file.ToString());
			sql.Append(" WHERE ");
			sql.Append(FieldNames.file.ToString());
			sql.Append("='");
			sql.Append(DatabaseUtil.ToDatabaseString(path));
			sql.Append("';");

			int databaseDateTime = _database.QueryInt(sql.ToString(), 0);
			if(0 < databaseDateTime)
				lastParsedTime = DatabaseUtil.FromDatabaseDateTime(databaseDateTime);

			return lastParsedTime;
		}

		/// <summary>
		/// Returns 0 when the path was never recorded; UpdateParsedFile uses that 0 to choose
		/// between insert and update.
		/// </summary>
		public int GetParsedFileID(string fileName)
		{
			int fileID = 0;
			StringBuilder query = new StringBuilder("SELECT ");
			query.Append(FieldNames.id.ToString());
			query.Append(" FROM ");
			query.Append(TableNames.parsed_file.ToString());
			query.Append(" WHERE ");
			query.Append(FieldNames.file.ToString());
			query.Append("='");
			query.Append(DatabaseUtil.ToDatabaseString(fileName));
			query.Append("';");
			fileID = _database.QueryInt(query.ToString(), 0);
			return fileID;
		}

		/// <summary>
		/// Writes id, path and the current time in table column order. The ID comes from the
		/// in-memory counter, not from the database.
		/// </summary>
		private bool InsertParsedFile(string fileName)
		{
			int parsedFileID = NextParsedFileID;
			StringBuilder query = new StringBuilder("INSERT INTO ");
			query.Append(TableNames.parsed_file.ToString());
			query.Append(" VALUES (");
			query.Append(parsedFileID.ToString());
			query.Append(",'");
			query.Append(DatabaseUtil.ToDatabaseString(fileName));
			query.Append("',");
			query.Append(DatabaseUtil.ToDatabaseDateTime(DateTime.Now));
			query.Append(");");

			return _database.Execute(query.ToString());
		}

		/// <summary>
		/// Stamps last_parsed with the current time on the row with this ID.
		/// </summary>
		private bool UpdateParsedFile(int parsedFileID, string fileName)
		{
			StringBuilder query = new StringBuilder("UPDATE ");
			query.Append(TableNames.parsed_file.ToString());
			query.Append(" SET ");
			query.Append(FieldNames.last_parsed.ToString());
			query.Append("=");
			query.Append(DatabaseUtil.ToDatabaseDateTime(DateTime.Now));
			query.Append(" WHERE ");
			query.Append(FieldNames.id.ToString());
			query.Append("=");
			query.Append(parsedFileID);
			query.Append(";");
			return _database.Execute(query.ToString());
		}

		/// <summary>
		/// whereClause is appended verbatim after WHERE, and string.Empty selects every tournament.
		/// LoadTournaments reads the QuerySingleColumn result as tournament IDs.
		/// </summary>
		public ArrayList GetTournamentIDs(string whereClause)
		{
			StringBuilder sql = new StringBuilder("SELECT ");
			sql.Append(FieldNames.id.ToString());
			sql.Append(",");
			sql.Append(FieldNames.date.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.tournament.ToString());

			if(string.Empty != whereClause)
			{
				sql.Append(" WHERE ");
				sql.Append(whereClause);
			}
			sql.Append(";");

			return _database.QuerySingleColumn(sql.ToString());
		}
		
        /// <summary>
        /// Returns null, not an empty list, when no tournament matches. Tournaments already cached
        /// are reused as the same objects; others are loaded through QueryTournament and cached.
        /// </summary>
        public List<Tournament> LoadTournaments(string whereClause)
		{
			ArrayList tournamentIDList = GetTournamentIDs(whereClause);
			if(null == tournamentIDList || 0 == tournamentIDList.Count)
				return null;

			List<Tournament> tournamentList = new List<Tournament>();
			foreach(int tournamentID in tournamentIDList)
			{
				Tournament tournament = null;

				if(null == _tournamentCache)
					_tournamentCache = new Dictionary<int, Tournament>();
				if(_tournamentCache.ContainsKey(tournamentID))
					tournament = _tournamentCache[tournamentID];
				else
				{
					tournament = QueryTournament(tournamentID);
					_tournamentCache[tournamentID] = tournament;
				}
				Debug.Assert(null != tournament);
				tournamentList.Add(tournament);
			}

			return tournamentList;
		}

		/// <summary>
		/// IDs of zero or less give null. A cache hit returns the shared object; otherwise the
		/// tournament row, its structure name, games, players and actions are all loaded before the
		/// object is cached.
		/// </summary>
		public Tournament QueryTournament(int tournamentID)
		{
			if(0 >= tournamentID)
				return null;

			if(null == _tournamentCache)
				_tournamentCache = new Dictionary<int, Tournament>();

			if(_tournamentCache.ContainsKey(tournamentID))
				return _tournamentCache[tournamentID];

			Tournament tournament = new Tournament();
			tournament.ID = tournamentID;
			Hashtable tournamentHash = LoadTournamentInfo(tournamentID);

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.poker_site_id.ToString()));
			int pokerSiteID = (int)tournamentHash[FieldNames.poker_site_id.ToString()];
			tournament.PokerSiteID = (PokerSiteID)pokerSiteID;

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.name.ToString()));
			tournament.Name = (string)tournamentHash[FieldNames.name.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.session_id.ToString()));
			tournament.SessionID = (int)tournamentHash[FieldNames.session_id.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.parsed_file_id.ToString()));
			tournament.ParsedFileID = (int)tournamentHash[FieldNames.parsed_file_id.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.tournament_structure_id.ToString()));
			// The structure is found by its database ID in the cached structure list, and only its
			// name is kept on the tournament.
			TournamentStructure tournamentStructure = GetTournamentStructure((int)tournamentHash[FieldNames.tournament_structure_id.ToString()]);
			tournament.TournamentStructureName = tournamentStructure.Name;

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.entry_fee_prize_pool.ToString()));
			tournament.EntryFeePrizePool =
				(int)tournamentHash[FieldNames.entry_fee_prize_pool.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.entry_fee_rake.ToString()));
			tournament.EntryFeeRake =
				(int)tournamentHash[FieldNames.entry_fee_rake.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.flags.ToString()));
			tournament.Flags =
				(Tournament.TournamentFlags)tournamentHash[FieldNames.flags.ToString()];

			Debug.Assert(tournamentHash.ContainsKey(FieldNames.date.ToString()));
			tournament.Date = DatabaseUtil.FromDatabaseDate((int)tournamentHash[FieldNames.date.ToString()]);

			// LoadGames fills Games and then their players and actions, so the tournament is
			// complete before it enters the cache.
			LoadGames(tournament);

			_tournamentCache[tournamentID] = tournament;

			return tournament;
		}

		/// <summary>
		/// Returns the tournament row as a table keyed by column name, which QueryTournament reads
		/// field by field.
		/// </summary>
		private Hashtable LoadTournamentInfo(int tournamentID)
		{
			StringBuilder sql = new StringBuilder("SELECT * FROM ");
			sql.Append(TableNames.tournament.ToString());
			sql.Append(" WHERE ");
			sql.Append(FieldNames.id.ToString());
			sql.Append("=");
			sql.Append(tournamentID.ToString());
			sql.Append(";");

			return _database.QuerySingleRow(sql.ToString());
		}

		/// <summary>
		/// Returns 0 when no tournament with this exact name exists for the site.
		/// </summary>
		public int GetTournamentID(string pokerSiteName, string tournamentName)
		{
			IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(pokerSiteName);
        	
			// Get the tournament out of the database if it has already
			// been written to it
			int tournamentID = 0;
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT id FROM import_tournament WHERE name='");
			sql.Append(DatabaseUtil.ToDatabaseString(tournamentName));
			sql.Append("' AND site_id=");
			sql.Append((int)pokerSite.ID);
			sql.Append(";");
			tournamentID = _database.QueryInt(sql.ToString(), 0);

			return tournamentID;
		}

		/// <summary>
		/// Reads MAX(id) from import_tournament when the counter is zero or less.
		/// Import(Tournament) zeroes the counter before each tournament, so IDs follow the current
		/// table contents.
		/// </summary>
		private int NextTournamentID
		{
			get
			{
				if(0 >= _nextTournamentID)
					_nextTournamentID = _database.QueryInt("SELECT MAX(id) FROM import_tournament;", 0);
				_nextTournamentID++;
				return _nextTournamentID;
			}
		}

		/// <summary>
		/// Builds one batch for the whole tournament: the rows of each game in order, then the
		/// tournament row last. Building it assigns game.ID and player IDs, and it may insert an
		/// entry fee row at once, outside this batch.
		/// </summary>
		private StringBuilder GetImportQuery(Tournament tournament)
		{
			// Estimate the size of the stringbuilder
			StringBuilder sql = new StringBuilder(65535);

			// Add the game info
			foreach(Game game in tournament.Games)
				AppendToImportQuery(sql, game);

			// Insert the tournament
			sql.Append("INSERT INTO import_tournament VALUES (");
			sql.Append(tournament.ID);
			sql.Append(",");
			sql.Append((int)tournament.SourceID);
			sql.Append(",");
			sql.Append((int)tournament.PokerSite.ID);
			sql.Append(",'");
			sql.Append(DatabaseUtil.ToDatabaseString(tournament.Name));
			sql.Append("',");
			sql.Append(tournament.Hero.ID);
			sql.Append(",");
			// Looks up the structure by site name and structure name; an empty structure name
			// takes the site's first structure.
			sql.Append(GetTournamentStructure(tournament.PokerSite.Name, tournament.TournamentStructureName).ID);
			sql.Append(",");
			// Returns the existing entry fee ID or writes a new entry fee row immediately, before
			// this batch runs.
			sql.Append(GetTournamentEntryFeeID(tournament.EntryFeePrizePool, tournament.EntryFeeRake));
			sql.Append(",");
			sql.Append(tournament.KeywordID);
			sql.Append(",");
			sql.Append((int)tournament.Flags);
			sql.Append(",");
			sql.Append(tournament.Hero.AmountWon);
			sql.Append(",");
			sql.Append(tournament.PlayerCount);
			sql.Append(",");
			sql.Append(tournament.Hero.Finish);
			sql.Append(",");
			sql.Append(DatabaseUtil.ToDatabaseDate(tournament.Date));
			sql.Append(",");
			sql.Append(DatabaseUtil.ToDatabaseTime(tournament.StartTime));
			// The final column is always written as 0.
			sql.Append(",0);");
			return sql;
		}

		/// <summary>
		/// Builds one string of DELETE statements and runs it in a single Execute. For each game it
		/// clears the import_game_player, user_game_player and import_game_action rows; then it
		/// removes the games, then the tournament from both the import and user tables. Errors are
		/// logged, not thrown.
		/// </summary>
		public void RemoveTournament(int tournamentID)
		{
			try
			{
				StringBuilder sql = new StringBuilder();

				ArrayList gameIDList = Database.QuerySingleColumn(
					"SELECT id FROM import_game WHERE tournament_id=" + tournamentID.ToString() + ";");
				// Child rows of each game are deleted before the game rows they refer to.
				foreach(int gameID in gameIDList)
				{
					sql.Append("DELETE FROM import_game_player WHERE game_id=");
					sql.Append(gameID);
					sql.Append(";");
					
                    sql.Append("DELETE FROM user_game_player WHERE game_id=");
					sql.Append(gameID);
					sql.Append(";");

                    sql.Append("DELETE FROM import_game_action WHERE game_id=");
					sql.Append(gameID);
					sql.Append(";");
				}

				// Delete the games
				sql.Append("DELETE FROM import_game WHERE tournament_id=");
				sql.Append(tournamentID);
				sql.Append(";");

                // Delete the games
                sql.Append("DELETE FROM user_game WHERE tournament_id=");
                sql.Append(tournamentID);
                sql.Append(";");

				// Delete the tournament
                sql.Append("DELETE FROM import_tournament WHERE id=");
				sql.Append(tournamentID);
				sql.Append(";");

                // Delete the tournament
                sql.Append("DELETE FROM user_tournament WHERE id=");
                sql.Append(tournamentID);
                sql.Append(";");

				// Execute the query
				Database.Execute(sql.ToString());
				// The cache entry is dropped only after Execute returns, so an Execute that throws
				// leaves the cached tournament in place.
				if(null != _tournamentCache)
					_tournamentCache.Remove(tournamentID);
			}
			catch(Exception e)
			{
				log.Warn(e.Message);
				log.Warn(e.StackTrace);
			}
		}

		/// <summary>
		/// Goes through QueryTournament, so the whole tournament is loaded and cached even when
		/// only one game is read; returns null when the tournament is not found.
		/// </summary>
		public Game LoadGame(int tournamentID, int gameID)
		{
			Tournament tournament = QueryTournament(tournamentID);
			if(null == tournament)
				return null;
			return tournament.FindGame(gameID);
		}

		/// <summary>
		/// Returns null for a null list. Games are collected tournament by tournament, each in its
		/// tournament's game order.
		/// </summary>
		public List<Game> LoadGames(List<int> tournamentIDs, string whereClause)
		{
			if(null == tournamentIDs)
				return null;

			List<Game> gameList = new List<Game>();
			foreach(int tournamentID in tournamentIDs)
			{
				Tournament tournament = QueryTournament(tournamentID);
				Debug.Assert(null != tournament);
				foreach(Game game in tournament.Games)
				{
					gameList.Add(game);
				}
			}
			return gameList;
		}

		/// <summary>
		/// Clears the tournament's games and rebuilds them from the game table ordered by
		/// game_index, then adds players and actions. Players must be loaded first, since each
		/// action finds its player by ID among game.Players.
		/// </summary>
		private void LoadGames(Tournament tournament)
		{
			tournament.Games.Clear();

			StringBuilder sql = new StringBuilder("SELECT * FROM ");
			sql.Append(TableNames.game.ToString());
			sql.Append(" WHERE ");
			sql.Append(FieldNames.tournament_id.ToString());
			sql.Append("=");
			sql.Append(tournament.ID.ToString());
			sql.Append(" ORDER BY ");
			sql.Append(FieldNames.game_index.ToString());
			sql.Append(";");

			ArrayList gameList = _database.Query(sql.ToString());
			foreach(Hashtable game in gameList)
			{
				Game newGame = new Game();
				newGame.Tournament = tournament;
				newGame.ID = (int)game[FieldNames.id.ToString()];
				newGame.Index = (int)game[FieldNames.game_index.ToString()];
				newGame.Name = (string)game[FieldNames.name.ToString()];
				newGame.StartTime = DatabaseUtil.FromDatabaseTime((int)game[FieldNames.start_time.ToString()]);
				newGame.SmallBlind = (int)game[FieldNames.small_blind.ToString()];
				newGame.BigBlind = (int)game[FieldNames.big_blind.ToString()];
                newGame.Ante = (int)game[FieldNames.ante.ToString()];
                newGame.HeroPlayerID = (int)game[FieldNames.hero_id.ToString()];
				newGame.SmallBlindPlayerID = (int)game[FieldNames.small_blind_player_id.ToString()];
				newGame.BigBlindPlayerID = (int)game[FieldNames.big_blind_player_id.ToString()];
                newGame.BoardCards = DeckUtil.CardStringToArray((string)game[FieldNames.board_cards.ToString()]);
				tournament.Games.Add(newGame);
			}

			LoadGamePlayers(tournament);
			LoadGameActions(tournament);
		}

		/// <summary>
		/// Counter over MAX(id) of the game table; for example, a MAX of 41 makes the next two IDs
		/// 42 and 43.
		/// </summary>
		private int NextGameID
		{
			get
			{
				if(0 >= _nextGameID)
				{
					string sql = "SELECT MAX(id) FROM " + TableNames.game.ToString();
					_nextGameID = _database.QueryInt(sql, 0);
				}
				_nextGameID++;
				return _nextGameID;
			}
		}

		/// <summary>
		/// Returns 0 when no game with this name exists in the tournament.
		/// </summary>
		private int GetGameID(int tournamentID, string gameName)
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT ");
			sql.Append(FieldNames.id.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.game.ToString());
			sql.Append(" WHERE ");
			sql.Append(FieldNames.name.ToString());
			sql.Append("='");
			sql.Append(DatabaseUtil.ToDatabaseString(gameName));
			sql.Append("' AND ");
			sql.Append(FieldNames.tournament_id.ToString());
			sql.Append("=");
			sql.Append(tournamentID.ToString());
			sql.Append(";");

			return _database.QueryInt(sql.ToString(), 0);
		}

		/// <summary>
		/// game.ID is assigned first, because the player, game_player and action rows appended
		/// below all write it.
		/// </summary>
		private void AppendToImportQuery(StringBuilder sql, Game game)
		{
			game.ID = NextGameID;

			// Insert the players first, it's a requirement of the database
			// that the players exist before the game is created, since we 
			// have a foreign key on the players >> games which checks to be
			// sure the player exists
			foreach(Player player in game.Players)
				AppendToImportQuery(sql, player);

			// Add the game actions, each action group followed by its items
			for(int i = 0; i < 4; i++)
			{
				// Only the first four street lists are written. actionIndex runs across a group
				// and its items, so a group written at index 2 with two items gives those items 3
				// and 4; the reader relies on this to place items after their group.
				int actionIndex = 0;
				foreach(IAction action in game.Actions[i])
				{
					AppendToImportQuery(sql, action, i, actionIndex++);
					if(action is ActionGroup)
						foreach(IAction item in ((ActionGroup)action).Items)
							AppendToImportQuery(sql, item, i, actionIndex++);
				}
			}

			// Insert the actual game

			sql.Append("INSERT INTO import_game VALUES (");
			sql.Append(game.ID);
			sql.Append(",");
			sql.Append(game.Tournament.ID);
			sql.Append(",");
			sql.Append(game.Index);
			sql.Append(",'");
			sql.Append(DatabaseUtil.ToDatabaseString(game.Name));
			// The fifth column is always written as 0.
			sql.Append("',0,");
			sql.Append(game.Hero.ID);
			sql.Append(",");
			sql.Append(game.SmallBlindPlayer.ID);
			sql.Append(",");
			sql.Append(game.BigBlindPlayer.ID);
			sql.Append(",");
			sql.Append(game.SmallBlind);
			sql.Append(",");
			sql.Append(game.BigBlind);
			sql.Append(",");
			sql.Append(game.Ante);
			sql.Append(",");
			sql.Append(game.Players.Count);
			sql.Append(",");
			sql.Append(game.Hero.Stack);
			sql.Append(",");
			sql.Append(DatabaseUtil.ToDatabaseTime(game.StartTime));
			sql.Append(",");
			sql.Append(game.Hero.PositionID);
			sql.Append(",");
			sql.Append(game.Hero.HoleCardsID);
			sql.Append(",");
			// Hero.FirstAction and its MaxPreviousPlayerAction are dereferenced here, so a hero
			// without a first action makes building the batch throw; Import(Tournament) catches
			// that and returns false.
			sql.Append((int)game.Hero.FirstAction.Type);
			sql.Append(",");
			sql.Append((int)game.Hero.FirstAction.MaxPreviousPlayerAction.Type);
			sql.Append(",");
            sql.Append((int)game.Status);
			sql.Append(",");
            // Five board slots are always written, and a slot past the end of BoardCards is
            // written as 0; a game with three board cards writes three card IDs and two zeros.
            sql.Append(0 < game.BoardCards.Count ? DeckUtil.CardStringToID(game.BoardCards[0]) : 0);
			sql.Append(",");
            sql.Append(1 < game.BoardCards.Count ? DeckUtil.CardStringToID(game.BoardCards[1]) : 0);
			sql.Append(",");
            sql.Append(2 < game.BoardCards.Count ? DeckUtil.CardStringToID(game.BoardCards[2]) : 0);
			sql.Append(",");
            sql.Append(3 < game.BoardCards.Count ? DeckUtil.CardStringToID(game.BoardCards[3]) : 0);
			sql.Append(",");
            sql.Append(4 < game.BoardCards.Count ? DeckUtil.CardStringToID(game.BoardCards[4]) : 0);
			sql.Append(");");
		}

		/// <summary>
		/// Counter over MAX(id) of the player table; Import(Tournament) zeroes it, so each
		/// tournament starts from the table's current maximum.
		/// </summary>
		private int NextPlayerID
		{
			get
			{
				if(0 >= _nextPlayerID)
				{
					string sql = "SELECT MAX(id) FROM " + TableNames.player.ToString();
					_nextPlayerID = _database.QueryInt(sql, 0);
				}
				_nextPlayerID++;
				return _nextPlayerID;
			}
		}

		/// <summary>
		/// Hands out -1, -2, -3 and so on, so temporary IDs never collide with the positive IDs
		/// from the counters. InitializeDatabase does not reset it, so it keeps counting for the
		/// life of the instance.
		/// </summary>
		public int GetTemporaryPlayerID()
		{
			_lastTemporaryPlayerID--;
			return _lastTemporaryPlayerID;
		}

		/// <summary>
		/// Checks the in-memory map first, then import_player by exact name and site id, without
		/// going to the database on a cache hit; returns 0 when the player is unknown.
		/// </summary>
		private int GetPlayerID(string pokerSiteName, string playerName)
		{
			string combined = pokerSiteName + "|" + playerName;
			int existingID = 0;
			if(null != _playerIDs && _playerIDs.TryGetValue(combined, out existingID))
				return existingID;

			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT id FROM import_player WHERE name='");
			sql.Append(DatabaseUtil.ToDatabaseString(playerName));
			sql.Append("' AND site_id=");
			sql.Append((int)PokerSiteManager.Instance.GetPokerSite(pokerSiteName).ID);
			sql.Append(";");

			return _database.QueryInt(sql.ToString(), 0);
		}

		/// <summary>
		/// Requires player.Game.ID to be set already. An unknown player gets a new ID, is recorded
		/// under "site|name" and gets an import_player row holding the name as given and
		/// lower-cased. One import_game_player row is then always appended.
		/// </summary>
		private void AppendToImportQuery(StringBuilder sql, Player player)
		{
			player.ID = GetPlayerID(player.Game.Tournament.PokerSite.Name, player.Name);
			if(0 >= player.ID)
			{
				player.ID = NextPlayerID;

				if(null == _playerIDs)
					_playerIDs = new Dictionary<string, int>();

				string combined = player.Game.Tournament.PokerSite.Name + "|" + player.Name;
				// Recording the ID before the batch runs lets later games of the same tournament
				// reuse it without a second insert.
				_playerIDs[combined] = player.ID;
                sql.Append("INSERT INTO import_player VALUES(");
                sql.Append(player.ID.ToString());
                sql.Append(",'");
                sql.Append(DatabaseUtil.ToDatabaseString(player.Name));
                sql.Append("','");
                sql.Append(DatabaseUtil.ToDatabaseString(player.Name.ToLower()));
                sql.Append("',");
                sql.Append((int)player.Game.Tournament.PokerSite.ID);
                sql.Append(",0);");
			}

			// Add the entry to the game player table, add the link to
			// the player getting dealt 2 cards for this game
			sql.Append("INSERT INTO import_game_player VALUES (");
			sql.Append(player.Game.ID);
			sql.Append(",");
			sql.Append(player.ID);
			sql.Append(",");
			sql.Append(player.Seat);
			sql.Append(",");
			sql.Append(player.Stack);
			sql.Append(",");
			sql.Append(player.HoleCardsID);
			sql.Append(",'");
			// Both entries of HoleCards are written as text, empty or not, so the array must have
			// at least two entries.
			sql.Append(DatabaseUtil.ToDatabaseString(player.HoleCards[0]));
			sql.Append("','");
			sql.Append(DatabaseUtil.ToDatabaseString(player.HoleCards[1]));
			sql.Append("',");
			sql.Append(player.AmountWon);
			sql.Append(");");
		}

		/// <summary>
		/// One joined query loads every seat of every game of the tournament, ordered by game and
		/// then seat, so each game's Players list ends up in seat order. Rows for a game not found
		/// in tournament.Games are skipped.
		/// </summary>
		private void LoadGamePlayers(Tournament tournament)
		{
			StringBuilder sql = new StringBuilder("SELECT ");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.game_id.ToString());
			sql.Append(",");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.player_id.ToString());
			sql.Append(",");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.seat.ToString());
			sql.Append(",");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.stack.ToString());
            sql.Append(",");
            sql.Append(TableNames.game_player.ToString() + "." + FieldNames.hole_cards.ToString());
			sql.Append(",");
			sql.Append(TableNames.player.ToString() + "." + FieldNames.name.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.game_player.ToString());
			sql.Append(",");
			sql.Append(TableNames.player.ToString());
			sql.Append(",");
			sql.Append(TableNames.game.ToString());
			sql.Append(" WHERE ");
			sql.Append(TableNames.game.ToString() + "." + FieldNames.tournament_id.ToString());
			sql.Append("=");
			sql.Append(tournament.ID);
			sql.Append(" AND ");
			sql.Append(TableNames.game.ToString() + "." + FieldNames.id.ToString());
			sql.Append("=");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.game_id.ToString());
			sql.Append(" AND ");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.player_id.ToString());
			sql.Append("=");
			sql.Append(TableNames.player.ToString() + "." + FieldNames.id.ToString());

			sql.Append(" ORDER BY ");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.game_id.ToString());
			sql.Append(",");
			sql.Append(TableNames.game_player.ToString() + "." + FieldNames.seat.ToString());
			sql.Append(";");

			ArrayList gamePlayerList = _database.Query(sql.ToString());

			foreach(Hashtable gamePlayer in gamePlayerList)
			{
				Game game = FindGame(tournament, (int)gamePlayer[FieldNames.game_id.ToString()]);
				if(null == game)
					continue;

				string name = (string)gamePlayer[FieldNames.name.ToString()];
				int playerSeat = (int)gamePlayer[FieldNames.seat.ToString()];
				int stack = (int)gamePlayer[FieldNames.stack.ToString()];

				// we don't neccessarily know oponent's hole cards so playerHoleCards will be empty string
				Player player = new Player(game, name, playerSeat, stack);
				player.ID = (int)gamePlayer[FieldNames.player_id.ToString()];
                string playerHoleCards = (string)gamePlayer[FieldNames.hole_cards.ToString()];
				// Only a non-empty string is split into cards; otherwise the HoleCards set up by
				// the Player constructor stay as they are.
				if(null != playerHoleCards && string.Empty != playerHoleCards)
				{
                    player.HoleCards = DeckUtil.CardStringToArray(playerHoleCards).ToArray();
				}
				game.Players.Add(player);
			}
		}

		/// <summary>
		/// Loads one player's name, seat, stack and hole cards for one game; returns null when that
		/// player has no row for the game.
		/// </summary>
		private Player GetGamePlayer(Game game, int playerID)
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT p.");
			sql.Append(FieldNames.name.ToString());
			sql.Append(",gp.");
			sql.Append(FieldNames.seat.ToString());
			sql.Append(",gp.");
			sql.Append(FieldNames.stack.ToString());
            sql.Append(",gp.");
            sql.Append(FieldNames.hole_cards.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.player.ToString());
			sql.Append(" p, ");
			sql.Append(TableNames.game_player.ToString());
			sql.Append(" gp WHERE p.");
			sql.Append(FieldNames.id.ToString());
			sql.Append("=");
			sql.Append(playerID.ToString());
			sql.Append(" AND gp.");
			sql.Append(FieldNames.game_id.ToString());
			sql.Append("=");
			sql.Append(game.ID.ToString());
			sql.Append(" AND p.");
			sql.Append(FieldNames.id.ToString());
			sql.Append("=gp.");
			sql.Append(FieldNames.player_id.ToString());
			sql.Append(";");

			Hashtable playerRow = _database.QuerySingleRow(sql.ToString());
			Player player = null;

			if(null != playerRow)
			{
				player = new Player(game, (string)playerRow[FieldNames.name.ToString()], (int)playerRow[FieldNames.seat.ToString()], (int)playerRow[FieldNames.stack.ToString()]);
				string holeCards = (string)playerRow[FieldNames.hole_cards.ToString()];
				// Cards are split only when the string is exactly four characters: the first two
				// and the last two become the two hole cards. Any other length leaves HoleCards as
				// built.
				if(4 == holeCards.Length)
				{
					player.HoleCards[0] = holeCards.Substring(0, 2);
                    player.HoleCards[1] = holeCards.Substring(2, 2);
				}
			}

			return player;
		}

		/// <summary>
		/// Reads one game's actions ordered by street and then action index, adds each as a
		/// GamePlayerAction with its bet amount, and then validates the game. A street list is
		/// appended only when the index reaches the current count, one per row, so street indexes
		/// must arrive without gaps.
		/// </summary>
		private void LoadGameActions(Game game)
		{
			StringBuilder sql = new StringBuilder("SELECT * FROM ");
			sql.Append(TableNames.game_action.ToString());
			sql.Append(" WHERE ");
			sql.Append(FieldNames.game_id.ToString());
			sql.Append("=");
			sql.Append(game.ID.ToString());
			sql.Append(" ORDER BY ");
			sql.Append(FieldNames.street_index.ToString());
			sql.Append(",");
			sql.Append(FieldNames.action_index.ToString());
			sql.Append(";");

			ArrayList actionList = _database.Query(sql.ToString());
			foreach(Hashtable action in actionList)
			{
				int streetIndex = (int)action[FieldNames.street_index.ToString()];
				int actionIndex = (int)action[FieldNames.action_index.ToString()];

				if(streetIndex >= game.Actions.Count)
					game.Actions.Add(new List<IAction>());

				int playerID = (int)action[FieldNames.player_id.ToString()];
				Player player = game.FindPlayerByID(playerID);
				// no check on null player as it could be a game action (table id 0)
				game.Actions[streetIndex].Add(
                    new GamePlayerAction(player, 
                    (ActionType)action[FieldNames.type.ToString()], 
                    streetIndex, (int)action[FieldNames.bet_amount.ToString()]));
			}

			game.Validate(string.Empty);
		}

		/// <summary>
		/// Loads all actions of all the tournament's games in one joined query ordered by game,
		/// street and action index. The type flags choose the object: ActionGroup is tested first,
		/// then GameAction, then PlayerAction, so a type carrying several of these bits becomes the
		/// first match.
		/// </summary>
		private void LoadGameActions(Tournament tournament)
		{
			StringBuilder query = new StringBuilder("SELECT ");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.game_id.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.player_id.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.street_index.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.action_index.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.type.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.bet_amount.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.contribution_to_pot.ToString());
			query.Append(" FROM ");
			query.Append(TableNames.game_action.ToString());
            query.Append(",");
            query.Append(TableNames.game.ToString());
            query.Append(" WHERE ");
			query.Append(TableNames.game.ToString() + "." + FieldNames.tournament_id.ToString());
            query.Append("=");
			query.Append(tournament.ID);
			query.Append(" AND ");
			query.Append(TableNames.game.ToString() + "." + FieldNames.id.ToString());
			query.Append("=");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.game_id.ToString());
			query.Append(" ORDER BY ");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.game_id.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.street_index.ToString());
			query.Append(",");
			query.Append(TableNames.game_action.ToString() + "." + FieldNames.action_index.ToString());
			query.Append(";");

			// The stored actions were validated before the import, validating them again would change them
			foreach (Game game in tournament.Games)
				game.Validate(string.Empty);

			ArrayList actionList = _database.Query(query.ToString());
            // The most recent group. It is kept across rows and games, so a grouped item is
            // attached to the last group read before it in the ordered result.
            ActionGroup actionGroup = null;
			foreach(Hashtable action in actionList)
			{
				Game game = FindGame(tournament, (int)action[FieldNames.game_id.ToString()]);
				if (null == game)
					continue;

				int streetIndex = (int)action[FieldNames.street_index.ToString()];
				// One street list is appended for each row whose index reaches the current count,
				// which relies on the ordering by street_index.
				if (streetIndex >= game.Actions.Count)
					game.Actions.Add(new List<IAction>());

				int playerID = (int)action[FieldNames.player_id.ToString()];
				Player player = game.FindPlayerByID(playerID);
                // no check on null player as it could be a game action
                int betAmount = (int)action[FieldNames.bet_amount.ToString()];
                ActionType actionType = (ActionType)action[FieldNames.type.ToString()];
                IAction createdAction = null;
                if ((ActionType.ActionGroup & actionType) == ActionType.ActionGroup)
                {
                    actionGroup = new ActionGroup(game);
                    createdAction = actionGroup;
                }
                else if ((ActionType.GameAction & actionType) == ActionType.GameAction)
                {
                    createdAction = new GameAction(game, actionType);
                }
                else if ((ActionType.PlayerAction & actionType) == ActionType.PlayerAction)
                {
                    // the stored amount as validated, also of a fold or a push
                    GamePlayerAction playerAction = new GamePlayerAction(player, actionType, streetIndex);
                    playerAction.Amount = betAmount;
                    createdAction = playerAction;
                }
                Debug.Assert(null != createdAction);
                // Grouped items go into the current group's Items instead of the street list,
                // which holds only the group itself.
                if ((ActionType.GroupedActionItem & actionType) == ActionType.GroupedActionItem)
                {
                    Debug.Assert(null != actionGroup);
                    actionGroup.Items.Add(createdAction);
                }
                else
                {
                    game.Actions[streetIndex].Add(createdAction);
                }
			}
		}

		/// <summary>
		/// Linear search by ID. It runs once per player row and once per action row, so loading
		/// cost grows with games times rows.
		/// </summary>
		private Game FindGame(Tournament tournament, int gameID)
		{
			foreach(Game game in tournament.Games)
			{
				if(game.ID == gameID)
					return game;
			}
			return null;
		}

		/// <summary>
		/// Types with every TypeMask bit set are written as player actions with game ID, player ID
		/// and amount. ActionGroup is written with player 0 and amount 0, and any other type writes
		/// nothing.
		/// </summary>
		private void AppendToImportQuery(StringBuilder sql, IAction action,
			int streetIndex, int actionIndex)
		{
            if ((ActionType.TypeMask & action.Type) != ActionType.TypeMask && ActionType.ActionGroup != action.Type)
			    return;

            sql.Append("INSERT INTO import_game_action VALUES (");
            if ((ActionType.TypeMask & action.Type) == ActionType.TypeMask)
            {
                // Any action carrying all TypeMask bits must implement IPlayerAction, since the
                // result of the as-cast is dereferenced at once.
                IPlayerAction gamePlayerAction = action as IPlayerAction;
			    sql.Append(gamePlayerAction.Player.Game.ID);
			    sql.Append(",");
			    sql.Append(gamePlayerAction.Player.ID);
			    sql.Append(",");
			    sql.Append(streetIndex);
			    sql.Append(",");
			    sql.Append(actionIndex);
			    sql.Append(",");
			    sql.Append((int)gamePlayerAction.Type);
			    sql.Append(",");
			    sql.Append(gamePlayerAction.Amount);
            }
            else
            {
                // An action group has no player and no amount, its items follow it
			    sql.Append(action.Game.ID);
			    sql.Append(",0,");
			    sql.Append(streetIndex);
			    sql.Append(",");
			    sql.Append(actionIndex);
			    sql.Append(",");
			    sql.Append((int)action.Type);
			    sql.Append(",0");
            }
			sql.Append(");");
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Created on first read. Construction opens the database, applies the schema and starts
		/// the watched-folder timer, so the first access does all of that work.
		/// </summary>
		public static PokerDatabase Instance
		{
			get
			{
				if(null == _instance)
					_instance = new PokerDatabase();
				return _instance;
			}
		}

		#endregion

		#endregion

		#region Private Interface

		#region Private Properties

        /// <summary>
        /// Exposes the connection opened by OpenDatabase. InitializeDatabase replaces it, so a
        /// reference kept across a Clear points to the old connection.
        /// </summary>
        public BradeBex.Data.IDatabaseConnection Database
		{
			get
			{
				return _database;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Picks PostgreSQL or SQLite from DatabaseOptions; the SQLite branch also opens the file
		/// at the configured path.
		/// </summary>
		private void OpenDatabase()
		{
			if(DatabaseType.PostgreSQL == DatabaseOptions.Instance.DatabaseType)
			{
				_database = new PostgreSQLDatabaseConnection(
					DatabaseOptions.Instance.PostgreSQLServer,
					DatabaseOptions.Instance.PostgreSQLUserID,
					DatabaseOptions.Instance.PostgreSQLPassword);
			}
			else
			{
                Debug.Assert(string.Empty != DatabaseOptions.Instance.SQLitePath);
                _database = new SQLiteDatabaseConnection();
                _database.Open(DatabaseOptions.Instance.SQLitePath);
			}
		}

		#region Database Schema Handling

		/// <summary>
		/// Forgets every cache, counter and lookup list before opening a new connection, so no ID
		/// or object from the old database survives. With clearDatabaseFirst, the existing tables
		/// are read and dropped before _database.Initialize applies the schema from the embedded
		/// resource.
		/// </summary>
		private void InitializeDatabase(bool clearDatabaseFirst)
		{
			_database = null;
			_newSchema = null;
			_existingTables = null;
			_existingFields = null;
			_tournamentCache = null;
			_playerIDs = null;
			_nextGameID = _nextParsedFileID = _nextPlayerID = _nextTournamentID = _nextTournamentEntryFeeID = 0;
			_pokerSiteNames = null;
			_tournamentStructures = null;
			_tournamentEntryFees = null;
			Data.PokerDataManager.Instance.Reset();

			OpenDatabase();
			if(null == _database)
				return;

			if(clearDatabaseFirst)
			{
				// ReadExistingSchema must run first, because DropExistingTables drops only the
				// tables recorded in _existingTables.
				ReadExistingSchema();
				DropExistingTables();
			}

            XmlDocument doc = new XmlDocument();
            using (StringReader sr = new StringReader(Properties.Resources.PokerDatabase_Schema))
            {
                doc.Load(sr);
            }
            _database.Initialize(doc);

			InitializeSystemTables();
		}

        private void InitializeSystemTables()
        {
            InitializeSystemHoleCardTable();
        }

        /// <summary>
        /// Fills system_hole_cards only when the table exists and does not already hold exactly 169
        /// rows. For each index from 1 to 169, DeckUtil supplies a string, and the row stores the
        /// index, the rank indexes of its first two characters, 1 when the string is longer than
        /// two characters, 1 when the first two characters are equal, and the difference of those
        /// two characters' codes.
        /// </summary>
        private void InitializeSystemHoleCardTable()
        {
            if (!_database.TableExists("system_hole_cards")
                || 169 == _database.QueryInt("SELECT count('id') FROM system_hole_cards;", 0))
                return;
            StringBuilder sql = new StringBuilder();
            for (int index = 1; index <= 169; index++)
            {
                string holeCards = DeckUtil.GetHoleCards(index);
                sql.Append("INSERT INTO system_hole_cards VALUES(");
                sql.Append(index.ToString());
                sql.Append(",");
                sql.Append(DeckUtil.RankToIndex(holeCards[0]));
                sql.Append(",");
                sql.Append(DeckUtil.RankToIndex(holeCards[1]));
                sql.Append(",");
                sql.Append(2 < holeCards.Length ? "1" : "0");
                sql.Append(",");
                sql.Append(holeCards[0] == holeCards[1] ? "1" : "0");
                sql.Append(",");
                sql.Append((holeCards[0] - holeCards[1]).ToString());
                sql.Append(");");
            }
            // All of the inserts are sent in a single Execute.
            _database.Execute(sql.ToString());
        }

		/// <summary>
		/// Returns null for a table that is not in the schema read by ReadNewSchema; _newSchema
		/// must be loaded before this is called, or the lookup throws.
		/// </summary>
		private List<FieldInfo> GetFieldInfos(string tableName)
		{
			if(_newSchema.ContainsKey(tableName))
				return _newSchema[tableName];
			return null;
		}

		/// <summary>
		/// One column of the new schema as read from the schema worksheet; DataType stays text
		/// until DatabaseUtil.StringToDataType converts it.
		/// </summary>
		private struct FieldInfo
		{
			internal string Name;
			internal string DataType;
			internal bool Primary;
			internal bool Indexed;

			internal FieldInfo(string name)
			{
				Name = name;
				DataType = string.Empty;
				Primary = false;
				Indexed = false;
			}

			internal FieldInfo(string name, string dataType, bool primary, bool indexed)
				: this(name)
			{
				DataType = dataType;
				Primary = primary;
				Indexed = indexed;
			}
		}

		public enum DatasetTables
		{
			Tournaments,
			Games,
			Players
		}

		#region Database Schema Members

		/// <summary>
		/// Maps each table name to its columns in worksheet order; ReadNewSchema fills it.
		/// </summary>
		private Dictionary<string, List<FieldInfo>> _newSchema = null;
		/// <summary>
		/// Set of existing table names and set of "table|field" keys, both filled by
		/// ReadExistingSchema; only key presence is tested here.
		/// </summary>
		private Hashtable _existingTables = null;
		private Hashtable _existingFields = null;

		/// <summary>
		/// Cell positions within a schema row: table 0, field 1, data type 2, attributes 3.
		/// ReadNewSchema switches on the cell index against these values.
		/// </summary>
		private enum Field
		{
			TableName,
			FieldName,
			DataType,
			Attributes
		}

		/// <summary>
		/// Member names are the SQL table names; statements are built by calling ToString() on
		/// them.
		/// </summary>
		public enum TableNames
		{
			game,
			game_action,
			game_player,
			game_player_hand_range,
			hero_alias,
			parsed_file,
			player,
			poker_site,
			session,
			tournament,
			tournament_entry_fee,
			tournament_structure,
			tournament_structure_level,
			tournament_structure_payout,
            watched_folder
		}

        /// <summary>
        /// Member names are the column names, turned into SQL text and row keys with ToString().
        /// </summary>
        public enum FieldNames
        {
            action_index,
            ante,
            bet_amount,
            big_blind,
            big_blind_player_id,
            blind_level_id,
            blind_level_index,
            board_cards,
            chip_count,
            contribution_to_pot,
            currency,
            date,
            end_time,
            entry_fee_prize_pool,
            entry_fee_rake,
            equity,
            file,
            finish,
            flags,
            folder,
            game_count,
            game_id,
            game_index,
            hand_range,
            hero_id,
            hole_cards,
            id,
            last_parsed,
            level,
            name,
            parsed_file_id,
            path,
            payout_id,
            place,
            player_count,
            player_id,
            poker_site_id,
            prize_pool,
            rake,
            seat,
            session_id,
            small_blind,
            small_blind_player_id,
            stack,
            start_time,
            street_index,
            tournament_count,
            tournament_id,
            tournament_structure_id,
            tournament_type,
            type
        }

		#endregion

		/// <summary>
		/// Reads the "Schema" worksheet of a spreadsheet-style XML document. Each Row gives table,
		/// field, data type and attributes by cell position, and rows are grouped by table in the
		/// order met. The row whose table cell reads "Table" is the header and is skipped.
		/// </summary>
		private void ReadNewSchema(XmlDocument doc)
		{
			_newSchema = new Dictionary<string, List<FieldInfo>>();

			XmlElement schemaTable = GetWorksheet(doc, "Schema");

			XmlElement schemaTableElement = schemaTable.FirstChild as XmlElement;
			IEnumerator rowEnum = schemaTableElement.GetElementsByTagName("Row").GetEnumerator();
			while(rowEnum.MoveNext())
			{
				XmlElement rowElement = rowEnum.Current as XmlElement;

				string tableName = string.Empty;
				string fieldName = string.Empty;
				string dataType = string.Empty;
				bool primary = false;
				bool indexed = false;

				for(int i = 0; i < rowElement.ChildNodes.Count; i++)
				{
					XmlElement entryElement = rowElement.ChildNodes[i] as XmlElement;
					XmlElement cellElement = entryElement.FirstChild as XmlElement;
					string data = cellElement.InnerText;

					switch(i)
					{
						case((int)Field.TableName):
							tableName = data;
							break;
						case((int)Field.FieldName):
							fieldName = data;
							break;
						case((int)Field.DataType):
							dataType = data;
							break;
						case((int)Field.Attributes):
							// The attribute cell holds a single word, so a column is primary or
							// indexed, never both.
							primary = ("primary" == data);
							indexed = ("indexed" == data);
							break;
					}
				}

				// Look for the header
				if("Table" == tableName)
					continue;

				List<FieldInfo> fieldInfos = null;
				if(_newSchema.ContainsKey(tableName))
					fieldInfos = _newSchema[tableName];
				else
				{
					fieldInfos = new List<FieldInfo>();
					_newSchema[tableName] = fieldInfos;
				}

				fieldInfos.Add(new FieldInfo(fieldName, dataType, primary, indexed));
			}
		}

		/// <summary>
		/// Records every current table, and each of its columns under "table|column", for
		/// TableExists and FieldExists.
		/// </summary>
		private void ReadExistingSchema()
		{
			_existingTables = new Hashtable();
			_existingFields = new Hashtable();

			string[] tables = _database.Tables;
			foreach(string table in tables)
			{
				_existingTables[table] = 1;

				string[] fields;
				fields = _database.GetColumns(table);
				foreach(string field in fields)
					_existingFields[table + '|' + field] = 1;
			}
		}

		/// <summary>
		/// A table that fails to drop is skipped silently while the rest are still tried; the
		/// recorded table set is emptied afterwards.
		/// </summary>
		public void DropExistingTables()
		{
			foreach(string tableName in _existingTables.Keys)
			{
				try
				{
					_database.DropTable(tableName);
				}
				catch(Exception)
				{
				}
			}
			_existingTables.Clear();
		}

		private void UpdateTableSchemas()
		{
			foreach(string tableName in _newSchema.Keys)
			{
				List<FieldInfo> fieldInfos = _newSchema[tableName];
				if(!TableExists(tableName))
				{
					string[] fieldNames = new string[fieldInfos.Count];
					DataType[] dataTypes = new DataType[fieldInfos.Count];
					string primaryKey = string.Empty;
					for(int i = 0; i < fieldInfos.Count; i++)
					{
						FieldInfo fieldInfo = fieldInfos[i];
						fieldNames[i] = fieldInfo.Name;
						dataTypes[i] = DatabaseUtil.StringToDataType(fieldInfo.DataType);
						if(fieldInfo.Primary)
							primaryKey = fieldInfo.Name;
					}
				}
				else
				{
					for(int i = 0; i < fieldInfos.Count; i++)
					{
						string fieldName = fieldInfos[i].Name;
						DataType dataType = DatabaseUtil.StringToDataType(fieldInfos[i].DataType);
						if(!FieldExists(tableName, fieldName))
						{
						}
					}
				}

				// Make up the indices
				foreach(FieldInfo fieldInfo in fieldInfos)
				{
					if(fieldInfo.Indexed)
					{
						if(!FieldExists(tableName, fieldInfo.Name))
						{
							// The index name joins the table and the field with the field's first
							// letter upper-cased: table game and field tournament_id give
							// gameTournament_id.
							string indexName = tableName + fieldInfo.Name.Substring(0, 1).ToUpper()
								+ fieldInfo.Name.Substring(1);
							_database.Execute(string.Format("CREATE INDEX {0} ON {1}({2});",
								indexName, tableName, fieldInfo.Name));
						}
					}
				}
			}
		}

		private bool TableExists(string tableName)
		{
			return _existingTables.ContainsKey(tableName);
		}

		private bool FieldExists(string tableName, string fieldName)
		{
			return _existingFields.ContainsKey(tableName + '|' + fieldName);
		}

		/// <summary>
		/// Finds a Worksheet element by the value of its ss:Name attribute; returns null when no
		/// worksheet has that name.
		/// </summary>
		private XmlElement GetWorksheet(XmlDocument doc, string name)
		{
			XmlNodeList tables = doc.DocumentElement.GetElementsByTagName("Worksheet");
			IEnumerator tableEnum = tables.GetEnumerator();
			while(tableEnum.MoveNext())
			{
				XmlElement table = tableEnum.Current as XmlElement;
				if(table.HasAttribute("ss:Name"))
				{
					if(name == table.GetAttribute("ss:Name"))
						return table;
				}
			}
			return null;
		}

		/// <summary>
		/// Copies rows from each worksheet other than Schema into the table of the same name,
		/// appending only rows beyond those already stored. With 5 rows stored and 8 in the sheet,
		/// rows 5 to 7 are inserted. The first cell is written unquoted and every other cell inside
		/// single quotes.
		/// </summary>
		private void PopulateSystemTables(XmlDocument doc)
		{
			XmlNodeList tables = doc.DocumentElement.GetElementsByTagName("Worksheet");
			IEnumerator tableEnum = tables.GetEnumerator();
			while(tableEnum.MoveNext())
			{
				XmlElement table = tableEnum.Current as XmlElement;
				string name = table.GetAttribute("ss:Name");
				if("Schema" == name)
					continue;

				int existingRowCount = _database.QueryInt("SELECT COUNT(*) FROM " + name + ";", 0);

				XmlElement worksheet = GetWorksheet(doc, name);
				XmlElement worksheetTable = worksheet.FirstChild as XmlElement;
				XmlNodeList rows = worksheetTable.GetElementsByTagName("Row");
				int newRowCount = rows.Count;
				Debug.Assert(newRowCount >= existingRowCount);
                if (newRowCount == existingRowCount)
                {
                    continue;
                }

				for(int rowIndex = existingRowCount; rowIndex < newRowCount; rowIndex++)
				{
					XmlNode row = rows[rowIndex];
					StringBuilder sql = new StringBuilder("INSERT INTO " + name + " VALUES (");
					for(int i = 0; i < row.ChildNodes.Count; i++)
					{
						XmlElement entry = row.ChildNodes[i] as XmlElement;
						XmlElement data = entry.FirstChild as XmlElement;
						if(0 < i)
							sql.Append(",");
						if(0 == i)
							sql.Append(data.InnerText);
						else
							sql.Append("'" + data.InnerText + "'");
					}
					sql.Append(");");
					string commandText = sql.ToString();
					_database.Execute(commandText);
				}
			}
		}
		#endregion

		#region System Properties

		/// <summary>
		/// Loads every site, keeps the name-to-id map in _pokerSiteIDs and stores the names sorted;
		/// Debug.Assert is the only check on a null query result.
		/// </summary>
		private void InitializePokerSites()
		{
			ArrayList rows = _database.Query("SELECT id,name FROM " + TableNames.poker_site.ToString() + ";");
			Debug.Assert(null != rows);
			ArrayList pokerSiteNames = new ArrayList();
			_pokerSiteIDs = new Hashtable();

			for(int index = 0; index < rows.Count; index++)
			{
				Hashtable row = (Hashtable)rows[index];
				int id = (int)row[FieldNames.id.ToString()];
				string name = (string)row[FieldNames.name.ToString()];
				pokerSiteNames.Add(name);
				_pokerSiteIDs[name] = id;
			}
			pokerSiteNames.Sort();
			_pokerSiteNames = (string[])pokerSiteNames.ToArray(typeof(string));
		}

		/// <summary>
		/// Loads the structure, level and payout tables once each and matches them in memory. A
		/// structure's levels are the level rows whose id equals its blind_level_id, and its
		/// payouts are the payout rows whose id equals its payout_id, both in query order.
		/// </summary>
		private void InitializeTournamentStructures()
		{
			ArrayList rows = _database.Query("SELECT * FROM " + TableNames.tournament_structure.ToString() + ";");
			ArrayList levelRows = _database.Query("SELECT * FROM " + TableNames.tournament_structure_level.ToString() + ";");
			ArrayList payoutRows = _database.Query("SELECT * FROM " + TableNames.tournament_structure_payout.ToString() + ";");
			Debug.Assert(null != rows);

			_tournamentStructures = new List<TournamentStructure>();

			for(int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
			{
				Hashtable row = (Hashtable)rows[rowIndex];

				TournamentStructure tournamentStructure = new TournamentStructure();
				tournamentStructure.Name = (string)row[FieldNames.name.ToString()];
				tournamentStructure.ID = (int)row[FieldNames.id.ToString()];
				// The site name comes from the cached poker sites, so it is null for an id missing
				// from poker_site.
				tournamentStructure.SiteName =
					GetPokerSiteName((int)row[FieldNames.poker_site_id.ToString()]);

				tournamentStructure.PlayerCount = (int)row[FieldNames.player_count.ToString()];
				tournamentStructure.ChipCount = (int)row[FieldNames.chip_count.ToString()];

				int blindLevelID = (int)row[FieldNames.blind_level_id.ToString()];
				int payoutID = (int)row[FieldNames.payout_id.ToString()];

				ArrayList structureLevels = new ArrayList();

				for(int levelRowIndex = 0; levelRowIndex < levelRows.Count; levelRowIndex++)
				{
					Hashtable levelRow = (Hashtable)levelRows[levelRowIndex];
					if((int)levelRow[FieldNames.id.ToString()] != blindLevelID)
						continue;

					TournamentStructure.Level level = new TournamentStructure.Level();

					level.SmallBlind = (int)levelRow[FieldNames.small_blind.ToString()];
					level.BigBlind = (int)levelRow[FieldNames.big_blind.ToString()];
					level.Ante = (int)levelRow[FieldNames.ante.ToString()];

					structureLevels.Add(level);
				}
				tournamentStructure.Levels = (TournamentStructure.Level[])
					structureLevels.ToArray(typeof(TournamentStructure.Level));

				ArrayList paidEquity = new ArrayList();

				for(int payoutRowIndex = 0; payoutRowIndex < payoutRows.Count; payoutRowIndex++)
				{
					Hashtable payoutRow = (Hashtable)payoutRows[payoutRowIndex];
					if((int)payoutRow[FieldNames.id.ToString()] != payoutID)
						continue;

					// Stored integers are scaled by 0.01, so a stored 50 becomes 0.5 in Payouts.
					paidEquity.Add(0.01 * (int)payoutRow[FieldNames.equity.ToString()]);
				}

				tournamentStructure.Payouts = (double[])paidEquity.ToArray(typeof(double));

				_tournamentStructures.Add(tournamentStructure);
			}
		}

		/// <summary>
		/// Reads every entry fee once; later additions go through InsertTournamentEntryFee, which
		/// also updates this list.
		/// </summary>
		private void InitializeTournamentEntryFees()
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT ");
			sql.Append(FieldNames.id.ToString());
			sql.Append(",");
			sql.Append(FieldNames.prize_pool.ToString());
			sql.Append(",");
			sql.Append(FieldNames.rake.ToString());
			sql.Append(" FROM ");
			sql.Append(TableNames.tournament_entry_fee.ToString());
			sql.Append(";");

			ArrayList entryFeeRows = _database.Query(sql.ToString());
			_tournamentEntryFees = new List<TournamentEntryFee>();

			for(int entryFeeRowIndex = 0; entryFeeRowIndex < entryFeeRows.Count; entryFeeRowIndex++)
			{
				Hashtable row = (Hashtable)entryFeeRows[entryFeeRowIndex];
				int id = (int)row[FieldNames.id.ToString()];
				int prizePool = (int)row[FieldNames.prize_pool.ToString()];
				int rake = (int)row[FieldNames.rake.ToString()];

				_tournamentEntryFees.Add(new TournamentEntryFee(id, prizePool, rake));
			}
		}

		/// <summary>
		/// Returns false without recording the file or raising TournamentsChanged when parsing
		/// fails or yields no tournaments. Otherwise it validates and renumbers each tournament's
		/// games, writes the tournaments that have games left, stores the file's parse time and
		/// passes the written tournaments to TournamentsChanged. The result is false when any
		/// tournament write returned false; a tournament that throws is only logged.
		/// </summary>
		public bool Import(string file)
		{
            bool imported = true;
            try
		    {
			    if (null == _changedTournaments)
				    _changedTournaments = new List<Tournament>();
			    _changedTournaments.Clear();

			    List<Tournament> tournamentList = new List<Tournament>();

			    if(false == PokerSiteManager.Instance.Parse(file, ref tournamentList)
			       || 0 >= tournamentList.Count)
			    {
				    return false;
			    }

			    int gameIndex;
			    List<Game> gamesToRemove;
			    Game gameToRemove;

			    // Post-Process the games
			    foreach (Tournament tournament in tournamentList)
			    {
				    try
				    {
					    if(0 < tournament.Games.Count)
					    {
						    // Valid games are numbered 1, 2, 3 in list order. For games A valid, B
						    // invalid and C valid, A gets 1, C gets 2 and B is removed.
						    gameIndex = 1;

						    gamesToRemove = new List<Game>();

						    foreach(Game game in tournament.Games)
						    {
							    gameToRemove = game;
							    try
							    {
								    // Validate calculates position, game status, etc
								    if(gameToRemove.Validate(file))
								    {
									    gameToRemove.Index = gameIndex++;
								    }
								    else
								    {
									    log.ErrorFormat("error validating game {0}", gameToRemove.Name);
									    log.Error(gameToRemove.LastError);
									    gamesToRemove.Add(gameToRemove);
								    }
							    }
							    catch(Exception e)
							    {
								    log.Error(e.Message);
								    log.Error(e.StackTrace);
								    gamesToRemove.Add(gameToRemove);
							    }
						    }
						    // Removal waits until after the foreach, because changing Games while
						    // enumerating it would throw.
						    foreach(Game g in gamesToRemove)
						    {
							    gameToRemove = g;
							    tournament.Games.Remove(gameToRemove);
						    }
					    }

					    // Save the tournament
					    if (0 < tournament.Games.Count && !Import(tournament))
						    imported = false;
				    }
				    catch(Exception e)
				    {
					    log.Error(e.Message);
					    log.Error(e.StackTrace);
				    }
			    }
		    }
            finally
            {
            }
			// Runs even when some tournaments failed, so the file's parsed_file row and its
			// watched folder's time move to now either way.
			UpdateParsedFile(file);
			if(0 < _changedTournaments.Count && null != TournamentsChanged)
				TournamentsChanged(_changedTournaments.ToArray());
			return imported;
		}

		/// <summary>
		/// True when the file was last written before its recorded parse time; a file never parsed
		/// is compared against DateTime.MinValue, so it is never up to date.
		/// </summary>
		private bool IsUpToDate(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			DateTime databaseDateTime = GetFileLastParsedTime(fileName);
			return (0 > fileInfo.LastWriteTime.CompareTo(databaseDateTime));
		}

		/// <summary>
		/// Inserts a parsed_file row on a file's first parse and updates last_parsed after that;
		/// the watched folder holding the file is stamped either way.
		/// </summary>
		private bool UpdateParsedFile(string fileName)
		{
			bool result = true;

			int parsedFileID = GetParsedFileID(fileName);
			if(0 >= parsedFileID)
				result = InsertParsedFile(fileName);
			else
				result = UpdateParsedFile(parsedFileID, fileName);

			UpdateWatchedFolderParsedTime(fileName);

			return result;
		}

        /// <summary>
        /// Returns true without writing when the stored tournament with the same site and name
        /// compares equal, so a re-imported file adds nothing and is not reported as changed. A
        /// differing stored tournament is deleted and its ID reused, so the new rows replace it
        /// under the same ID.
        /// </summary>
        private bool Import(Tournament tournament)
        {
            bool result = true;

            try
            {
                log.DebugFormat("Importing tournament {0}, game count={1}", tournament.Name, tournament.Games.Count);

                // Take the next IDs and the player IDs from what the database holds now, PokerDataManager
                // imports too, and a failed import leaves IDs of players it never inserted
                _nextTournamentID = _nextGameID = _nextPlayerID = 0;
                _playerIDs = null;

                // Get the tournament out of the database if it has already been written to it
                int databaseTournamentID = GetTournamentID(tournament.PokerSite.Name, tournament.Name);
                Tournament databaseTournament = null;
                // QueryTournament caches the loaded tournament, and RemoveTournament drops that
                // cache entry again when it is replaced.
                if (0 < databaseTournamentID)
                    databaseTournament = QueryTournament(databaseTournamentID);

                if (null != databaseTournament)
                {
                    if (0 == tournament.CompareTo(databaseTournament))
                        return true; // HH is already imported

                    // Remove the old tournament info, it looks like the format has changed in
                    // the database at the tournament level
                    Instance.RemoveTournament(databaseTournamentID);

                    // Ensure that the database ID matches what it's supposed to for future updates
                    tournament.ID = databaseTournamentID;
                }
                else
                    tournament.ID = NextTournamentID;

                // Building the query assigns game and player IDs from the counters zeroed above.
                StringBuilder sql = GetImportQuery(tournament);

                // The whole tournament goes out in one Execute; when that fails, nothing is added
                // to _changedTournaments.
                result = Database.Execute(sql.ToString());
                if (result)
                    _changedTournaments.Add(tournament);

                log.DebugFormat("Import returns {0}", result.ToString());
            }
            catch (Exception e)
            {
                log.Warn(e.Message);
                log.Warn(e.StackTrace);
                result = false;
            }

            return result;
        }

		#endregion

		#region Watched Folders

		private static PlayerComparer s_playerComparer = new PlayerComparer();

		#region Helper Classes

		// Used for sorting players when trying to figure out the hero
		private class PlayerComparer : IComparer<Player>
		{
			/// <summary>
			/// Players with a bet action index are ordered by it, lower first. When either index is
			/// negative, the big blind sorts after the other player, then the small blind, then the
			/// button; if neither player holds those seats, the result is 0.
			/// </summary>
			int IComparer<Player>.Compare(Player player1, Player player2)
			{
				int firstBetActionIndex1 = player1.FirstPlayerBetActionIndex;
				int firstBetActionIndex2 = player2.FirstPlayerBetActionIndex;

				if(0 > firstBetActionIndex1 || 0 > firstBetActionIndex2)
				{
					// Bet Zero players are generally positioned near the BigBlind
					// if we don't find any legitimate bets
					if(player1.Game.BigBlindPlayer == player1)
						return 1;
					else if(player1.Game.BigBlindPlayer == player2)
						return -1;
					else if(player1.Game.SmallBlindPlayer == player1)
						return 1;
					else if(player1.Game.SmallBlindPlayer == player2)
						return -1;
					else if(player1.Game.Button == player1)
						return 1;
					else if(player1.Game.Button == player2)
						return -1;
				}
				else
				{
					if(firstBetActionIndex1 > firstBetActionIndex2)
						return 1;
					else if(firstBetActionIndex1 < firstBetActionIndex2)
						return -1;
				}
				return 0;
			}
		}

		// Keeps track of the folder processing
		internal class WatchedFolderInfo
		{
			internal string Path = string.Empty;
			internal DateTime LastParsed = DateTime.MinValue;

            internal System.IO.FileSystemWatcher FileWatcher = null;

            /// <summary>
            /// Parses "path|ticks". A plain path or unparsable ticks leave LastParsed at MinValue,
            /// so every file in the folder then counts as newer. A watcher is created only when the
            /// folder exists.
            /// </summary>
            internal WatchedFolderInfo(string stringToParse)
			{
				string[] folderInfoParts = stringToParse.Split('|');
				if(0 < folderInfoParts.Length)
				{
					Path = folderInfoParts[0];
					if(1 < folderInfoParts.Length)
					{
						long lastParsedAsLong = 0;
						if(long.TryParse(folderInfoParts[1], out lastParsedAsLong))
							LastParsed = new DateTime(lastParsedAsLong);
					}
					if(System.IO.Directory.Exists(Path))
					{
						FileWatcher = new System.IO.FileSystemWatcher(Path);
						FileWatcher.NotifyFilter = System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime;
						FileWatcher.EnableRaisingEvents = true;
					}
				}
			}

			/// <summary>
			/// Inverse of the constructor: the path and the LastParsed ticks joined by '|'.
			/// </summary>
			internal string SerializeToString()
			{
				return string.Format("{0}|{1}", Path, LastParsed.Ticks);
			}
		}

		#endregion

		/// <summary>
		/// Builds watchers only for saved folders that still exist; missing folders are left out of
		/// _watchedFolders and vanish from the settings at the next SaveWatchedFolders. The timer
		/// starts last, after each folder's backlog has been queued.
		/// </summary>
		private void InitializeWatchedFolders()
		{
			_filesToImport = new List<string>();
			_watchedFolders = new Dictionary<string, WatchedFolderInfo>();

			foreach(string folderInfoString in WatchFolders.Instance.WatchedFolderInfosAsStrings)
			{
				WatchedFolderInfo folderInfo = new WatchedFolderInfo(folderInfoString);
				if(System.IO.Directory.Exists(folderInfo.Path))
				{
					InitializeFileWatcher(folderInfo);
					_watchedFolders[folderInfo.Path] = folderInfo;
				}
			}

			_timer = new System.Timers.Timer(TIMER_INTERVAL);
			_timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
			_timer.Start();
		}

		// Interface used by the WatchedFolders UI
		public StringCollection SerializedWatchedFolders()
		{
			StringCollection watchedFolders = new StringCollection();
			foreach(WatchedFolderInfo watchedFolderInfo in _watchedFolders.Values)
				watchedFolders.Add(watchedFolderInfo.SerializeToString());
			return watchedFolders;
		}

		/// <summary>
		/// Any watcher made by the WatchedFolderInfo constructor is disposed and replaced by one
		/// with Created and Changed handlers. Files in the folder written after LastParsed are then
		/// queued.
		/// </summary>
		private void InitializeFileWatcher(WatchedFolderInfo folderInfo)
		{
			if(null != folderInfo.FileWatcher)
				folderInfo.FileWatcher.Dispose();
			folderInfo.FileWatcher = new System.IO.FileSystemWatcher(folderInfo.Path);
			folderInfo.FileWatcher.Filter = "*.*";
			folderInfo.FileWatcher.NotifyFilter = System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime;
			folderInfo.FileWatcher.Created += new System.IO.FileSystemEventHandler(FileWatcher_Changed);
			folderInfo.FileWatcher.Changed += new System.IO.FileSystemEventHandler(FileWatcher_Changed);
			folderInfo.FileWatcher.EnableRaisingEvents = true;
			AddFilesToImport(folderInfo.FileWatcher.Path, folderInfo.LastParsed);
		}

		public bool FileImportPending
		{
			get
			{
				return null != _filesToImport && 0 < _filesToImport.Count;
			}
		}

		public bool ContainsWatchedFolder(string path)
		{
			if(null == _watchedFolders)
				return false;
			return _watchedFolders.ContainsKey(path);
		}

		/// <summary>
		/// Fails for a missing folder or one already watched. A new folder has LastParsed at
		/// MinValue, so every file already in it is queued, and the folder list is saved at once.
		/// </summary>
		public bool AddWatchedFolder(string path)
		{
			if(!System.IO.Directory.Exists(path) || _watchedFolders.ContainsKey(path))
				return false;

			WatchedFolderInfo folderInfo = new WatchedFolderInfo(path);

			InitializeFileWatcher(folderInfo);
			_watchedFolders[path] = folderInfo;
			SaveWatchedFolders();
			return true;
		}

		/// <summary>
		/// Detaches both handlers and disposes the watcher before forgetting the folder and saving
		/// the list; files already queued from the folder stay queued.
		/// </summary>
		public bool RemoveWatchedFolder(string path)
		{
			if(!ContainsWatchedFolder(path))
				return false;

			WatchedFolderInfo folderInfo = _watchedFolders[path];

			folderInfo.FileWatcher.Created -= new System.IO.FileSystemEventHandler(FileWatcher_Changed);
			folderInfo.FileWatcher.Changed -= new System.IO.FileSystemEventHandler(FileWatcher_Changed);
			folderInfo.FileWatcher.Dispose();

			_watchedFolders.Remove(path);
			SaveWatchedFolders();

			return true;
		}

		/// <summary>
		/// Returns a sorted copy of the folder paths, so changing the copy does not change what is
		/// watched.
		/// </summary>
		public List<string> WatchedFolders
		{
			get
			{
				if(null == _watchedFolders)
					_watchedFolders = new Dictionary<string, WatchedFolderInfo>();
				List<string> watchedFolders = new List<string>();
				IEnumerator<string> watchedFoldersEnum = _watchedFolders.Keys.GetEnumerator();
				while(watchedFoldersEnum.MoveNext())
					watchedFolders.Add(watchedFoldersEnum.Current);
				watchedFolders.Sort();
				return watchedFolders;
			}
		}

		/// <summary>
		/// Stamps the first watched folder whose path is a case-insensitive prefix of the file with
		/// the current time, then saves; returns that folder, or string.Empty when none matches.
		/// </summary>
		private string UpdateWatchedFolderParsedTime(string fileName)
		{
			string rootPath = string.Empty;
			foreach(string path in _watchedFolders.Keys)
			{
				if(fileName.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
				{
					rootPath = path;
					_watchedFolders[path].LastParsed = DateTime.Now;
					SaveWatchedFolders();
					break;
				}
			}
			return rootPath;
		}

		/// <summary>
		/// Replaces the stored list with a fresh one built from every watched folder, then saves
		/// the settings.
		/// </summary>
		private void SaveWatchedFolders()
		{
			WatchFolders.Instance.WatchedFolderInfosAsStrings = new List<string>();
			foreach(string folderInfo in SerializedWatchedFolders())
				WatchFolders.Instance.WatchedFolderInfosAsStrings.Add(folderInfo);
			WatchFolders.Instance.Save();
		}

		/// <summary>
		/// Skips the scan when the folder itself was not written after lastParsed; otherwise it
		/// queues each top-level file written after that time. Unlike FileWatcher_Changed, it does
		/// not check for duplicates.
		/// </summary>
		private void AddFilesToImport(string rootFolder, DateTime lastParsed)
		{
			if(System.IO.Directory.GetLastWriteTime(rootFolder) <= lastParsed)
				return;

			string[] files = System.IO.Directory.GetFiles(rootFolder);
			foreach(string file in files)
			{
				if(System.IO.File.GetLastWriteTime(file) > lastParsed)
				{
					lock(_filesToImport)
						_filesToImport.Add(file);
				}
			}
		}

		/// <summary>
		/// Runs on watcher threads. A path already queued is not added again, so several change
		/// events for one file give a single import.
		/// </summary>
		private void FileWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			lock(_filesToImport)
			{
				try
				{
					if(!_filesToImport.Contains(e.FullPath))
					{
						_filesToImport.Add(e.FullPath);
						log.DebugFormat("File changed: {0}", System.IO.Path.GetFileName(e.FullPath));
					}
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Runs on a timer thread every TIMER_INTERVAL ms. The queue is copied and emptied under
		/// the lock so watchers can keep adding while files import. The timer is stopped meanwhile
		/// so ticks do not overlap, and it is restarted in finally.
		/// </summary>
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if(null == _filesToImport || 0 == _filesToImport.Count)
				return;

			string[] filesToImport = null;
			lock(_filesToImport)
			{
				filesToImport = _filesToImport.ToArray();
				_filesToImport.Clear();
			}

			if(null != filesToImport && 0 < filesToImport.Length)
			{
				try
				{
					_timer.Stop();
					foreach(string fileName in filesToImport)
					{
						// a file that fails does not keep the others of the batch from their import
						try
						{
							Import(fileName);
						}
						catch(Exception ex)
						{
							log.Error(ex.Message);
							log.Error(ex.StackTrace);
						}
					}
				}
				catch(Exception)
				{
				}
				finally
				{
					_timer.Start();
				}
			}
		}

		#endregion

		#region Tournament Entry Fees

		/// <summary>
		/// Returns the ID of the matching prize pool and rake pair, inserting a new row when none
		/// exists, so repeated calls with the same pair give the same ID.
		/// </summary>
		public int GetTournamentEntryFeeID(int prizePool, int rake)
		{
			foreach(TournamentEntryFee entryFee in TournamentEntryFees)
			{
				if(entryFee.PrizePool == prizePool && entryFee.Rake == rake)
					return entryFee.ID;
			}
			return InsertTournamentEntryFee(prizePool, rake);
		}

		/// <summary>
		/// The row is written at once, and the new fee is added to the cached list whatever Execute
		/// returned, so later lookups find it.
		/// </summary>
		private int InsertTournamentEntryFee(int prizePool, int rake)
		{
			int id = NextTournamentEntryFeeID;

			StringBuilder sql = new StringBuilder("INSERT INTO ");
			sql.Append(TableNames.tournament_entry_fee.ToString());
			sql.Append(" VALUES (");
			sql.Append(id.ToString());
			sql.Append(",");
			sql.Append(prizePool.ToString());
			sql.Append(",");
			sql.Append(rake.ToString());
			sql.Append(",0);");

			_database.Execute(sql.ToString());

			TournamentEntryFees.Add(new TournamentEntryFee(id, prizePool, rake));
			return id;
		}

		/// <summary>
		/// Counter over MAX(id) of tournament_entry_fee; only InitializeDatabase resets it.
		/// </summary>
		private int NextTournamentEntryFeeID
		{
			get
			{
				if(0 >= _nextTournamentEntryFeeID)
				{
					string sql = "SELECT MAX(id) FROM "
						+ TableNames.tournament_entry_fee.ToString();
					_nextTournamentEntryFeeID = _database.QueryInt(sql, 0);
				}
				_nextTournamentEntryFeeID++;
				return _nextTournamentEntryFeeID;
			}
		}

		#endregion

		/// <summary>
		/// Loads the poker sites on first use, then scans the name-to-id table for the entry whose
		/// id matches; returns null when none does.
		/// </summary>
		private string GetPokerSiteName(int id)
		{
			if(null == _pokerSiteNames)
				InitializePokerSites();
			Debug.Assert(0 < id);
			Debug.Assert(id <= _pokerSiteNames.Length);
			// the names are sorted, so the name is found by its id
			foreach(DictionaryEntry pokerSite in _pokerSiteIDs)
			{
				if(id == (int)pokerSite.Value)
					return (string)pokerSite.Key;
			}
			return null;
		}

		/// <summary>
		/// Asks PokerSiteManager rather than the poker_site table, and returns Unknown when the
		/// name is not recognized.
		/// </summary>
		public PokerSiteID GetPokerSiteID(string name)
		{
			IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(name);
			if(null == pokerSite)
				return PokerSiteID.Unknown;
			return pokerSite.ID;
		}

		#endregion

		#endregion

		/// <summary>
		/// Raised at the end of Import(file) with the tournaments written in that call, only when
		/// there is at least one and a handler is attached. It runs on the importing thread, which
		/// for watched folders is the timer thread.
		/// </summary>
		public delegate void TournamentsChangedHandler(Tournament[] tournaments);

		public event TournamentsChangedHandler TournamentsChanged;
    }
}
