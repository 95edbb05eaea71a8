/*
 * Writes parsed poker tournaments into the import_tournament, import_game, import_game_player,
 * import_game_action and import_player tables, and reads them back into Tournament and Game
 * objects. ImportFile parses a file, drops games that fail validation, renumbers the rest and
 * hands each tournament to ImportTournament. ImportTournament looks the tournament up by site and
 * name. It keeps a stored copy whose game count matches, and otherwise deletes and rewrites it
 * under the same id, or gives a new tournament the next free id. The rows are built as one SQL
 * batch by GetImportQuery and the AppendToImportQuery overloads and executed once. The singleton
 * holds next-id counters seeded from MAX(id) and a player-id cache, and Reset clears both at the
 * start of each ImportTournament.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using log4net;
using BradeBex.Data;
using BradeBex.General;

namespace BradeBex.Poker.Data
{
  /// <summary>
  /// Saves Poker Tournaments and Games to the database
  /// </summary>
  public class PokerDataManager
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(PokerDataManager));

    // player actions: posts, antes and bets
    private const int PotActionCategory = (int)ActionType.PlayerAction;

    /// <summary>
    /// Created on first read of Instance; the private constructor keeps this the only instance.
    /// </summary>
    private static PokerDataManager _instance = null;
    public static PokerDataManager Instance
    {
      get
      {
        if (null == _instance) _instance = new PokerDataManager();
        return _instance;
      }
    }
    /// <summary>
    /// Each counter holds the last id handed out; zero or less means the next read of the matching
    /// NextXID property queries MAX(id) again.
    /// </summary>
    private int _nextTournamentID = 0;
    private int _nextGameID = 0;
    private int _nextPlayerID = 0;
    /// <summary>
    /// Maps "siteName|playerName" to a player id. Zero results from the database are cached too and
    /// are replaced once the player is inserted.
    /// </summary>
    private Dictionary<string, int> _playerIDCache = new Dictionary<string, int>();

    private PokerDataManager()
    {
    }

    /// <summary>
    /// Forgets the ids read from the database, for a database opened anew.
    /// </summary>
    public void Reset()
    {
      // Zeroed counters make the next id request reread the table's current maximum.
      _nextTournamentID = 0;
      _nextGameID = 0;
      _nextPlayerID = 0;
      _playerIDCache.Clear();
    }

    public bool ImportFile(string file)
    {
      log.DebugFormat("file={0}", file);

      List<Tournament> tournaments = new List<Tournament>();
      // Fails when parsing fails or yields no tournaments.
      if (!PokerSiteManager.Instance.Parse(file, ref tournaments)
        || 0 == tournaments.Count) return false;

      // Stays true unless a tournament that still has games fails to import; tournaments left with
      // no games are skipped without affecting the result.
      bool success = true;
      foreach(Tournament tournament in tournaments)
      {
        // validate and number the games as PokerDatabase.Import does, the games are loaded back as validated
        tournament.Games.RemoveAll(delegate(Game game) { return !game.Validate(file); });
        // Indexes are 1-based and contiguous after removal, e.g. five parsed games with the third
        // invalid become indexes 1 to 4.
        for (int i = 0; i < tournament.Games.Count; i++)
          tournament.Games[i].Index = i + 1;

        // save the data...
        if( 0 < tournament.Games.Count && !ImportTournament( tournament ) ) 
          success = false;
      }
      return success;
    }

    public bool ImportTournament(Tournament tournament)
    {
      log.DebugFormat("tournament={0}", tournament.Name);
      // take the ids from what the database holds now, PokerDatabase imports too
      Reset();
      // Zero means no stored tournament with this name on this site.
      int tournamentID = GetTournamentID(tournament.PokerSite.Name, tournament.Name);
      if (0 < tournamentID)
      {
        Tournament databaseTournament = QueryTournament(tournamentID);
        // A stored copy that reads back valid with the same game count is kept as is, e.g. 12
        // parsed games against 12 stored returns true without writing.
        if (null != databaseTournament && tournament.Games.Count == databaseTournament.Games.Count)
        {
          tournament.ID = tournamentID;
          return true;
        }
        // Otherwise the stored rows are removed and rewritten under the same id, so references to
        // the tournament id keep pointing at it.
        DeleteTournament(tournamentID);
        tournament.ID = tournamentID;
      }
      else
      {
        // A new tournament gets MAX(id)+1 on the first call after Reset.
        tournament.ID = NextTournamentID;
      }

      // Game ids and new player ids are assigned while the batch is built, so they exist only in
      // memory until Execute runs.
      string sql = GetImportQuery(tournament);
      bool ret = DatabaseOptions.Instance.DatabaseManager.Execute(sql);
      sql = null;
      return ret;
    }
    /// <summary>
    /// Deletes the tournament row, its games, and each game's players and actions in one batch;
    /// returns false if the batch fails or anything throws.
    /// </summary>
    public bool DeleteTournament(int tournamentID)
    {
      bool ret = true;
      try
      {
        log.DebugFormat("tournamentID={0}", tournamentID);
        StringBuilder sql = new StringBuilder();
        sql.Append("DELETE FROM import_tournament WHERE id=");
        sql.Append(tournamentID.ToString());
        sql.Append(";");
        sql.Append("DELETE FROM import_game WHERE tournament_id=");
        sql.Append(tournamentID.ToString());
        sql.Append(";");

        // Game ids are read now, before the batch runs, so the per-game deletes still have them
        // even though the import_game delete comes earlier in the batch.
        List<int> gameIDs = GetGameIDs(tournamentID);
        if (0 < gameIDs.Count)
        {
          foreach (int gameID in gameIDs)
          {
            sql.Append("DELETE FROM import_game_player WHERE game_id=");
            sql.Append(gameID.ToString());
            sql.Append(";");

            sql.Append("DELETE FROM import_game_action WHERE game_id=");
            sql.Append(gameID.ToString());
            sql.Append(";");
          }
        }
        ret = DatabaseOptions.Instance.DatabaseManager.Execute(sql.ToString());
      }
      catch (Exception x)
      {
        log.Warn(x.Message);
        log.Warn(x.StackTrace);
        ret = false;
      }
      return ret;
    }
    /// <summary>
    /// Rebuilds a tournament from the database with four queries: the tournament row, its games,
    /// and the players and actions of all its games, which AddGame filters per game. Returns null
    /// when the row is missing (the access throws), on any other exception, or when site validation
    /// rejects the result.
    /// </summary>
    public Tournament QueryTournament(int tournamentID)
    {
      Tournament tournament = null;
      try
      {
        log.DebugFormat("tournamentID={0}", tournamentID);
        string sql = "SELECT * FROM import_tournament WHERE id=" + tournamentID + ";";
        DataRow tournamentDataRow = DatabaseOptions.Instance.DatabaseManager.QueryRow(sql);

        tournament = new Tournament();
        tournament.ID = tournamentID;
        tournament.PokerSiteID = (PokerSiteID)tournamentDataRow["site_id"];
        tournament.SourceID = (TournamentSourceID)tournamentDataRow["source_id"];
        tournament.Name = (string)tournamentDataRow["name"];

        sql = "SELECT * FROM import_game WHERE tournament_id=" + tournamentID + ";";
        DataTable gameTable = DatabaseOptions.Instance.DatabaseManager.QueryTable(sql);

        sql = 
          "SELECT " +
          "import_player.id,import_player.name,"+
          "import_game_player.game_id,import_game_player.seat,import_game_player.stack,"+
          "import_game_player.hole_card_0,import_game_player.hole_card_1 " +
          "FROM import_player,import_game,import_game_player " +
          "WHERE import_game.tournament_id=" + tournamentID + " AND import_game.id=import_game_player.game_id " +
          "AND import_player.id=import_game_player.player_id;";
        DataTable gamePlayerTable = DatabaseOptions.Instance.DatabaseManager.QueryTable(sql);

        // The ordering matters: AddAction appends rows in read order, and an action group row must
        // come before its items so they land in the group stored last.
        sql =
          "SELECT game_id,player_id,street_index,action_index,action_type_id,amount " +
          "FROM import_game,import_game_action " +
          "WHERE import_game.tournament_id=" + tournamentID + " AND import_game.id=import_game_action.game_id " +
          "ORDER BY import_game_action.street_index,import_game_action.action_index;";
        DataTable gameActionTable = DatabaseOptions.Instance.DatabaseManager.QueryTable(sql);

        foreach (DataRow gameDataRow in gameTable.Rows)
          AddGame(tournament, gameDataRow, gamePlayerTable, gameActionTable);

        if (!PokerSiteManager.Instance.ValidateTournament(tournament))
          tournament = null;
      }
      catch (Exception x)
      {
        log.Warn(x.Message);
        log.Warn(x.StackTrace);
        tournament = null;
      }
      return tournament;
    }
    /// <summary>
    /// Builds one Game from its row. Players are added before the hero lookup because
    /// FindPlayerByID searches them. The game joins the tournament before Validate is called. The
    /// result is the validation outcome.
    /// </summary>
    public bool AddGame(Tournament tournament, DataRow gameDataRow, DataTable gamePlayerTable, DataTable gameActionTable)
    {
      Game game = new Game();
      game.Tournament = tournament;
      game.ID = (int)gameDataRow["id"];
      game.Index = (int)gameDataRow["sort_index"];
      game.Name = DatabaseUtil.FromDatabaseString((string)gameDataRow["name"]);
      log.DebugFormat("tournament={0}, game={1}", tournament.Name, game.Name);
      game.BigBlind = (int)gameDataRow["big_blind"];
      game.SmallBlind = (int)gameDataRow["small_blind"];
      game.Ante = (int)gameDataRow["ante"];

      // Five board slots; a zero id means the card was not dealt, so a hand ending preflop leaves
      // BoardCards empty.
      for (int i = 0; i < 5; i++)
      {
        int cardID = (int)gameDataRow["board_card_" + i + "_id"];
        if (0 < cardID)
          game.BoardCards.Add( DeckUtil.CardIDToString(cardID) );
      }

      // add the players
      foreach (DataRow playerDataRow in gamePlayerTable.Rows)
      {
        if (game.ID == (int)playerDataRow["game_id"])
          AddPlayer(game, playerDataRow);
      }

      // Must follow the player loop, since the hero is found among the players just added.
      game.Hero = game.FindPlayerByID((int)gameDataRow["hero_id"]);
      game.SmallBlindPlayerID = (int)gameDataRow["small_blind_player_id"];
      game.BigBlindPlayerID = (int)gameDataRow["big_blind_player_id"];

      // add the game...
      tournament.Games.Add(game);
      bool valid = game.Validate(string.Empty);

      // add the actions, stored as validated
      foreach (DataRow actionDataRow in gameActionTable.Rows)
      {
        if (game.ID == (int)actionDataRow["game_id"])
          AddAction(game, actionDataRow);
      }

      return valid;
    }
    /// <summary>
    /// Adds a player with its stored id, seat and stack; hole cards come back as the strings
    /// written by the import.
    /// </summary>
    public void AddPlayer(Game game, DataRow playerDataRow)
    {
      Player player = game.AddPlayer((int)playerDataRow["id"], DatabaseUtil.FromDatabaseString((string)playerDataRow["name"]), (int)playerDataRow["seat"], (int)playerDataRow["stack"]);
      player.HoleCards[0] = (string)playerDataRow["hole_card_0"];
      player.HoleCards[1] = (string)playerDataRow["hole_card_1"];
    }
    /// <summary>
    /// Appends one stored action to its street list, rebuilding the grouping written by
    /// AppendToImportQuery.
    /// </summary>
    public void AddAction(Game game, DataRow actionDataRow)
    {
      int playerID = (int)actionDataRow["player_id"];
      int streetIndex = (int)actionDataRow["street_index"];
      ActionType actionType = (ActionType)actionDataRow["action_type_id"];
      int amount = (int)actionDataRow["amount"];

      Player player = null;
      // Street indexes are the 0 to 3 written by the import loop.
      List<IAction> actions = game.Actions[streetIndex];
      // Group items go into the last entry of the street list, which must be the ActionGroup read
      // just before them.
      if (ActionType.GroupedActionItem == (ActionType.GroupedActionItem & actionType))
      {
        // an item of the action group stored before it
        actions = ((ActionGroup)actions[actions.Count - 1]).Items;
      }
      // Only a positive id that matches a player makes a player action. A zero player id, written
      // for a pot action without a player, comes back as a plain GameAction.
      if (0 < playerID && null != (player = game.FindPlayerByID(playerID)))
      {
        // the stored amount as validated, also of a fold or a push
        GamePlayerAction playerAction = new GamePlayerAction(player, actionType, streetIndex);
        playerAction.Amount = amount;
        actions.Add(playerAction);
      }
      else if (ActionType.ActionGroup == actionType)
      {
        actions.Add(new ActionGroup(game));
      }
      else
      {
        actions.Add(new GameAction(game, actionType));
      }
    }

    /// <summary>
    /// Returns zero when no tournament with that name exists on the site.
    /// </summary>
    private int GetTournamentID(string pokerSiteName, string tournamentName)
    {
      // get the tournament id...
      IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(pokerSiteName);
      // Checked only in debug builds; a release build reaches pokerSite.ID with whatever came
      // back.
      Debug.Assert(null != pokerSite);

      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT id FROM import_tournament WHERE name='");
      sql.Append(DatabaseUtil.ToDatabaseString(tournamentName));
      sql.Append("' AND site_id=");
      sql.Append((int)pokerSite.ID);
      sql.Append(";");
      // this will throw an exception if we don't have the database open...
      return DatabaseOptions.Instance.DatabaseManager.QueryInt(sql.ToString(), 0);
    }
    /// <summary>
    /// Returns an empty list when the tournament has no games.
    /// </summary>
    private List<int> GetGameIDs(int tournamentID)
    {
      List<int> retList = new List<int>();
      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT id FROM import_game WHERE tournament_id=");
      sql.Append(tournamentID.ToString());
      sql.Append(";");

      System.Data.DataTable dt = DatabaseOptions.Instance.DatabaseManager.QueryTable(sql.ToString());
      if (null != dt && 0 < dt.Rows.Count)
      {
        foreach (System.Data.DataRow dataRow in dt.Rows)
          retList.Add((int)dataRow.ItemArray[0]);
      }
      return retList;
    }
    /// <summary>
    /// Looks in the cache first, then the database, and caches the result. A zero (not found) is
    /// cached too, so repeat calls skip the query until the player is inserted or Reset runs.
    /// </summary>
    public int GetPlayerID(string pokerSiteName, string playerName)
    {
      // see if we cached it..
      int playerID = 0;
      string key = pokerSiteName + "|" + playerName;
      if (_playerIDCache.TryGetValue( key, out playerID))
        return playerID;

      IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(pokerSiteName);

      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT id FROM import_player WHERE name='");
      sql.Append(DatabaseUtil.ToDatabaseString(playerName));
      sql.Append("' AND site_id=");
      sql.Append((int)pokerSite.ID);
      sql.Append(";");

      // this will throw an exception if we don't have the database open...
      playerID = DatabaseOptions.Instance.DatabaseManager.QueryInt(sql.ToString(), 0);
      _playerIDCache[key] = playerID;
      return playerID;
    }

    /// <summary>
    /// Seeds from the table's MAX(id) when unset, then increments, e.g. MAX 41 gives 42, then 43
    /// without another query; an empty table gives 1.
    /// </summary>
    private int NextTournamentID
    {
      get
      {
        if (0 >= _nextTournamentID)
        {
          _nextTournamentID = DatabaseOptions.Instance.DatabaseManager.QueryInt("SELECT MAX(id) FROM import_tournament;", 0);
        }
        _nextTournamentID++;
        return _nextTournamentID;
      }
    }

    /// <summary>
    /// Same seed-and-increment scheme for game ids.
    /// </summary>
    private int NextGameID
    {
      get
      {
        if (0 >= _nextGameID)
        {
          _nextGameID = DatabaseOptions.Instance.DatabaseManager.QueryInt("SELECT MAX(id) FROM import_game;", 0);
        }
        _nextGameID++;
        return _nextGameID;
      }
    }
    /// <summary>
    /// Same scheme for player ids; ids handed out within one batch do not yet exist in the table.
    /// </summary>
    private int NextPlayerID
    {
      get
      {
        if (0 >= _nextPlayerID)
        {
          _nextPlayerID = DatabaseOptions.Instance.DatabaseManager.QueryInt("SELECT MAX(id) FROM import_player;", 0);
        }
        _nextPlayerID++;
        return _nextPlayerID;
      }
    }
    /// <summary>
    /// Games, with their players and actions, go into the batch before the tournament row. The
    /// builder's initial capacity is only a starting size and grows as needed.
    /// </summary>
    private string GetImportQuery(Tournament tournament)
    {
      StringBuilder sql = new StringBuilder(65535);

      // insert the games...
      foreach (Game game in tournament.Games)
        AppendToImportQuery(sql, game);
      // insert the tournament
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
      // The structure id is looked up by site name and structure name.
      sql.Append(PokerDatabase.Instance.GetTournamentStructure(tournament.PokerSite.Name, tournament.TournamentStructureName).ID);
      sql.Append(",");
      sql.Append(tournament.EntryFeeID);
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
      return sql.ToString();
    }
    private void AppendToImportQuery(StringBuilder sql, Game game)
    {
      // The new game id is assigned first because every player and action row below references
      // game.ID.
      game.ID = NextGameID;

      // insert the players
      foreach (Player player in game.Players)
        AppendToImportQuery(sql, player);

      // insert the actions, each action group followed by its items
      for (int i = 0; i < 4; i++)
      {
        // The index runs across groups and their items within a street, e.g. bet, group of two
        // items, call gives 0, 1, 2, 3, 4. Skipped actions still use up an index, so stored
        // indexes can have gaps; reading back only orders by them.
        int actionIndex = 0;
        foreach (IAction action in game.Actions[i])
        {
          AppendToImportQuery(sql, action, i, actionIndex++);
          if (action is ActionGroup)
            foreach (IAction item in ((ActionGroup)action).Items)
              AppendToImportQuery(sql, item, i, actionIndex++);
        }
      }

      // insert the gaime data
      sql.Append("INSERT INTO import_game VALUES (");
      sql.Append(game.ID);
      sql.Append(",");
      sql.Append(game.Tournament.ID);
      sql.Append(",");
      sql.Append(game.Index);
      sql.Append(",'");
      sql.Append(DatabaseUtil.ToDatabaseString(game.Name));
      sql.Append("',");
      sql.Append(0); // board_id
      sql.Append(",");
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
      // Zero stands for no first action, or no previous player action before it.
      sql.Append(game.Hero.FirstAction != null ? (int)game.Hero.FirstAction.Type : 0);
      sql.Append(",");
      sql.Append(game.Hero.FirstAction != null && null != game.Hero.FirstAction.MaxPreviousPlayerAction ? (int)game.Hero.FirstAction.MaxPreviousPlayerAction.Type : 0);
      sql.Append(",");
      sql.Append((int)game.Status);
      sql.Append(",");
      // Board cards fill five columns with 0 for missing cards, matching how AddGame reads them
      // back.
      sql.Append(game.BoardCards.Count > 0 ? DeckUtil.CardStringToID(game.BoardCards[0]) : 0);
      sql.Append(",");
      sql.Append(game.BoardCards.Count > 1 ? DeckUtil.CardStringToID(game.BoardCards[1]) : 0);
      sql.Append(",");
      sql.Append(game.BoardCards.Count > 2 ? DeckUtil.CardStringToID(game.BoardCards[2]) : 0);
      sql.Append(",");
      sql.Append(game.BoardCards.Count > 3 ? DeckUtil.CardStringToID(game.BoardCards[3]) : 0);
      sql.Append(",");
      sql.Append(game.BoardCards.Count > 4 ? DeckUtil.CardStringToID(game.BoardCards[4]) : 0);
      sql.Append(");");
    }
    /// <summary>
    /// Resolves a player without an id through the cache or database by site and name. An unknown
    /// player gets the next id and an import_player row.
    /// </summary>
    private void AppendToImportQuery(StringBuilder sql, Player player)
    {
      if (0 >= player.ID)
      {
        // first see if the player is already in the database for the same site
        IPokerSite pokerSite = player.Game.Tournament.PokerSite;
        player.ID = GetPlayerID(pokerSite.Name, player.Name);
        if (0 >= player.ID)
        {
          player.ID = NextPlayerID;
          // add the player...
          sql.Append("INSERT INTO import_player VALUES(");
          sql.Append(player.ID);
          sql.Append(",'");
          sql.Append(DatabaseUtil.ToDatabaseString(player.Name));
          sql.Append("','");
          sql.Append(DatabaseUtil.ToDatabaseString(player.Name.ToLower()));
          sql.Append("',");
          sql.Append((int)pokerSite.ID);
          sql.Append(",0);");

          string key = pokerSite.Name + "|" + player.Name;
          // Caching the new id matters because the row is not in the database until the batch
          // runs; without it a later game in the same batch would insert the player again.
          _playerIDCache[key] = player.ID;
        }
      }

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
      // Missing hole cards are written as empty strings with single quotes doubled for the SQL
      // literal.
      sql.Append((player.HoleCards[0] ?? string.Empty).Replace("'", "''"));
      sql.Append("','");
      sql.Append((player.HoleCards[1] ?? string.Empty).Replace("'", "''"));
      sql.Append("',");
      sql.Append(player.AmountWon);
      sql.Append(");");
    }
    /// <summary>
    /// Writes only actions of the pot category and action group rows, which carry player 0 and
    /// amount 0. Any other action is left out without a row.
    /// </summary>
    private void AppendToImportQuery(StringBuilder sql, IAction action, int streetIndex, int actionIndex)
    {
      if( PotActionCategory != (PotActionCategory & (int)action.Type) && ActionType.ActionGroup != action.Type )
        return; //  skip some data

      sql.Append("INSERT INTO import_game_action VALUES (");

      // the player id is zero in a Pot ActionType without a player, also one stored as a GameAction
      if (PotActionCategory == (PotActionCategory & (int)action.Type))
      {
        IPlayerAction playerAction = action as IPlayerAction;
        sql.Append(action.Game.ID);
        sql.Append(",");
        // Zero when the action has no player attached.
        sql.Append(null != playerAction && playerAction.Player != null ? playerAction.Player.ID : 0);
        sql.Append(",");
        sql.Append(streetIndex);
        sql.Append(",");
        sql.Append(actionIndex);
        sql.Append(",");
        sql.Append((int)action.Type);
        sql.Append(",");
        sql.Append(null != playerAction ? playerAction.Amount : 0);
      }
      else
      {
        sql.Append(action.Game.ID);
        sql.Append(",0,"); // no player id in a GameAction
        sql.Append(streetIndex);
        sql.Append(",");
        sql.Append(actionIndex);
        sql.Append(",");
        sql.Append((int)action.Type);
        sql.Append(",0");
      }
      sql.Append(");");
    }
  }
}
