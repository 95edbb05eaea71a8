/*
 * Runs the database jobs end to end; most tests are theories run once on SQLite and once on
 * PostgreSQL. Open first points DatabaseOptions at the engine and then clears
 * PokerDatabase.Instance, so each test starts from a database that holds only its system data.
 * Hand histories from the Data folder are parsed once through PokerSiteManager to get the expected
 * tournament. They are then imported through PokerDatabase.Import or PokerDataManager.ImportFile
 * and loaded back. Background work by watched folders or the import thread is polled with WaitFor,
 * and tests that add folders or handlers to shared singletons remove them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;
using System.Xml;
using BradeBex.Data;
using BradeBex.Poker;
using BradeBex.Poker.Data;
using Xunit;

namespace BradeBex.Poker.Tests
{
    /// <summary>
    /// The database jobs, each on SQLite (a file in the temp folder) and on PostgreSQL (the server
    /// in BRADEBEX_PG_SERVER, user BRADEBEX_PG_USER with password BRADEBEX_PG_PASSWORD and that
    /// user's database; by default 127.0.0.1 and bradebex/bradebex).
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// An unset or empty variable gives the default.
        /// </summary>
        private static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// Points the options at the engine and empties its database.
        /// </summary>
        private static PokerDatabase Open(DatabaseType type)
        {
            DatabaseOptions options = DatabaseOptions.Instance;
            options.DatabaseType = type;
            // The process id in the SQLite file name keeps test processes that run at the same
            // time apart.
            options.SQLitePath = Path.Combine(Path.GetTempPath(), "BradeBexTests-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".db");
            options.PostgreSQLServer = Setting("BRADEBEX_PG_SERVER", "127.0.0.1");
            options.PostgreSQLUserID = Setting("BRADEBEX_PG_USER", "bradebex");
            options.PostgreSQLPassword = Setting("BRADEBEX_PG_PASSWORD", "bradebex");
            // The options are set first so that Clear empties the database of the engine just
            // chosen.
            PokerDatabase.Instance.Clear();
            return PokerDatabase.Instance;
        }

        private static string DataFile(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(DatabaseTests).Assembly.Location), "Data", name);
        }

        private static string NewFolder()
        {
            // The N format gives 32 hex digits with no hyphens, so each folder name is new.
            string folder = Path.Combine(Path.GetTempPath(), "BradeBexTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static Tournament Parse(string file)
        {
            List<Tournament> tournaments = new List<Tournament>();
            Assert.True(PokerSiteManager.Instance.Parse(file, ref tournaments));
            // Each data file must hold exactly one tournament.
            return Assert.Single(tournaments);
        }

        private static int Count(string table)
        {
            // The table name is pasted into the query, so a WHERE clause can ride along with it,
            // as one test does; -1 is passed as QueryInt's default value.
            return PokerDatabase.Instance.Database.QueryInt("SELECT COUNT(*) FROM " + table + ";", -1);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 120 times, 250 ms apart, for about 30 seconds. The final call reports
            // the state when the loop stopped, whether it timed out or not.
            for (int i = 0; i < 120 && !condition(); i++)
                Thread.Sleep(250);
            return condition();
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void NewDatabaseHasItsTablesViewsAndSystemDataAndKeepsThem(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            foreach (string table in new string[] { "import_tournament", "import_game", "import_player", "parsed_file", "user_game" })
                Assert.True(database.Database.TableExists(table), table);
            // An empty database has no tournaments, games or players, but it has 169 rows of
            // system hole cards, one for each starting hand class: 13 pairs, 78 suited and 78
            // offsuit.
            Assert.Equal(0, Count("tournament") + Count("game") + Count("game_player") + Count("game_action") + Count("player"));
            Assert.Equal(169, Count("system_hole_cards"));
            Assert.True(database.Import(DataFile("PokerStars.txt")));
            // System rows are counted after an import, so the count below compares two connections
            // to the same data.
            int systemRows = Count("poker_site") + Count("tournament_structure") + Count("tournament_structure_level") + Count("tournament_entry_fee");

            // Opened again with the schema: the data stays and no system row is added twice.
            XmlDocument schema = new XmlDocument();
            // The schema XML comes from the PokerDatabase_Schema string resource.
            schema.LoadXml(new ResourceManager("BradeBex.Poker.Properties.Resources", typeof(PokerDatabase).Assembly).GetString("PokerDatabase_Schema"));
            IDatabaseConnection again;
            if (DatabaseType.SQLite == type)
            {
                again = new SQLiteDatabaseConnection();
                again.Open(DatabaseOptions.Instance.SQLitePath);
            }
            else
                again = new PostgreSQLDatabaseConnection(DatabaseOptions.Instance.PostgreSQLServer, DatabaseOptions.Instance.PostgreSQLUserID, DatabaseOptions.Instance.PostgreSQLPassword);
            // Initializing a second connection to the same database with the schema must keep the
            // one tournament and add no system rows.
            again.Initialize(schema);
            Assert.Equal(1, again.QueryInt("SELECT COUNT(*) FROM tournament;", 0));
            Assert.Equal(systemRows, again.QueryInt("SELECT COUNT(*) FROM poker_site;", 0) + again.QueryInt("SELECT COUNT(*) FROM tournament_structure;", 0)
                + again.QueryInt("SELECT COUNT(*) FROM tournament_structure_level;", 0) + again.QueryInt("SELECT COUNT(*) FROM tournament_entry_fee;", 0));

            // Clear empties the import tables and the parsed-file records but keeps the system
            // hole cards.
            database.Clear();
            Assert.Equal(0, Count("import_tournament") + Count("import_game") + Count("import_player") + Count("parsed_file"));
            Assert.Equal(169, Count("system_hole_cards"));
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ImportedFileLoadsBackAsParsedOnceAndIsRemoved(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string file = DataFile("PokerStars.txt");
            Tournament parsed = Parse(file);
            Assert.True(database.Import(file));
            int gameRows = Count("import_game");

            // An empty filter loads every tournament, and QueryTournament must return that very
            // instance, not a new one.
            Tournament loaded = Assert.Single(database.LoadTournaments(""));
            Assert.Same(loaded, database.QueryTournament(loaded.ID));
            Assert.Equal(parsed.Name, loaded.Name);
            Assert.Equal(PokerSiteID.PokerStars, loaded.PokerSiteID);
            Assert.Equal(parsed.Date, loaded.Date);
            Assert.Equal(parsed.Games.Count, loaded.Games.Count);
            foreach (Game game in parsed.Games)
            {
                Assert.True(game.Validate(file));
                // Parsed games and loaded games are paired by their position in the lists.
                Game back = database.LoadGame(loaded.ID, loaded.Games[parsed.Games.IndexOf(game)].ID);
                Assert.Equal(game.Name, back.Name);
                Assert.Equal(game.StartTime.TimeOfDay, back.StartTime.TimeOfDay);
                Assert.Equal(new int[] { game.SmallBlind, game.BigBlind, game.Ante }, new int[] { back.SmallBlind, back.BigBlind, back.Ante });
                Assert.Equal(game.BoardCards, back.BoardCards);
                Assert.Equal(game.Hero.Name, back.Hero.Name);
                Assert.Equal(game.Players.Count, back.Players.Count);
                for (int i = 0; i < game.Players.Count; i++)
                {
                    Assert.Equal(game.Players[i].Name, back.Players[i].Name);
                    Assert.Equal(game.Players[i].Seat, back.Players[i].Seat);
                    Assert.Equal(game.Players[i].Stack, back.Players[i].Stack);
                    Assert.Equal(game.Players[i].HoleCards, back.Players[i].HoleCards);
                }
                // Four streets are compared. Parsed actions that are not player actions are left
                // out, while every loaded action is read as a player action.
                for (int street = 0; street < 4; street++)
                {
                    List<string> actions = new List<string>();
                    foreach (IAction action in game.Actions[street])
                    {
                        IPlayerAction playerAction = action as IPlayerAction;
                        if (null != playerAction)
                            actions.Add(playerAction.Player.Name + " " + playerAction.Type + " " + playerAction.Amount);
                    }
                    List<string> backActions = new List<string>();
                    foreach (IPlayerAction action in back.Actions[street])
                        backActions.Add(action.Player.Name + " " + action.Type + " " + action.Amount);
                    Assert.Equal(actions, backActions);
                }
            }
            // LoadGames with the tournament's id and an empty filter gives every game.
            Assert.Equal(parsed.Games.Count, database.LoadGames(new List<int> { loaded.ID }, string.Empty).Count);

            Assert.True(database.Import(file));
            // Importing the same file again adds no game rows and no tournament.
            Assert.Equal(gameRows, Count("import_game"));
            Assert.Equal(1, Count("import_tournament"));

            database.RemoveTournament(loaded.ID);
            // With nothing left, LoadTournaments returns null rather than an empty list, and the
            // game, player and action rows go with the tournament.
            Assert.Null(database.LoadTournaments(""));
            Assert.Equal(0, Count("import_game") + Count("import_game_player") + Count("import_game_action"));
        }

        /// <summary>
        /// Players, stacks, posts, antes (in their group), actions and amounts, and the analysis.
        /// </summary>
        private static string Describe(Game game)
        {
            // The text covers every player action, with ActionGroup items marked as grouped, and
            // ends with both equities and the recommendation, so two games match only if their
            // analysis matches too.
            string text = string.Empty;
            foreach (Player player in game.Players)
                text += player.Name + " " + player.Stack + ", ";
            foreach (List<IAction> street in game.Actions)
            {
                foreach (IAction action in street)
                {
                    ActionGroup group = action as ActionGroup;
                    foreach (IPlayerAction playerAction in (null != group) ? group.Items : new List<IAction> { action })
                        text += ((null != group) ? "grouped " : "") + playerAction.Player.Name + " " + playerAction.Type + " " + playerAction.Amount + ", ";
                }
            }
            return text + string.Format("push {0} fold {1} {2}", game.EquityPush, game.EquityFold, game.Recommendation);
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void GameLoadedBackOnEitherImportPathIsTheValidatedGame(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string file = DataFile("PokerStarsAntes.txt");
            Tournament parsed = Parse(file);
            Assert.True(parsed.Games[0].Validate(file));
            string expected = Describe(parsed.Games[0]);

            Assert.True(database.Import(file));
            Game back = Assert.Single(Assert.Single(database.LoadTournaments("")).Games);
            Assert.Equal(expected, Describe(back));
            // The loaded game carries index 1.
            Assert.Equal(1, back.Index);

            // The database is cleared before the second path, so the data manager imports into an
            // empty database.
            database.Clear();
            Assert.True(PokerDataManager.Instance.ImportFile(file));
            back = Assert.Single(PokerDataManager.Instance.QueryTournament(database.GetTournamentID("PokerStars", parsed.Name)).Games);
            Assert.Equal(expected, Describe(back));
            Assert.Equal(1, back.Index);
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ImportPathsTakeTheirIdsFromWhatTheDatabaseHolds(DatabaseType type)
        {
            string third = Path.GetTempFileName();
            // The copy differs from PokerStarsAntes.txt only where 95555555 becomes 95555556, so
            // it is imported as new content rather than as a repeat.
            File.WriteAllText(third, File.ReadAllText(DataFile("PokerStarsAntes.txt")).Replace("95555555", "95555556"));
            try
            {
                Func<string, bool> manager = PokerDataManager.Instance.ImportFile;
                Func<string, bool> database = PokerDatabase.Instance.Import;
                // The two orders alternate the import paths, so each path must take its next ids
                // from rows the other wrote; Open empties the database before each order.
                foreach (Func<string, bool>[] imports in new Func<string, bool>[][] { new[] { manager, database, manager }, new[] { database, manager, database } })
                {
                    Open(type);
                    Assert.True(imports[0](DataFile("PokerStars.txt")));
                    Assert.True(imports[1](DataFile("PokerStarsAntes.txt")));
                    Assert.True(imports[2](third));
                    // Three tournaments and four games: the first file holds two games, and each
                    // antes file holds one.
                    Assert.Equal(new int[] { 3, 4 }, new int[] { Count("import_tournament"), Count("import_game") });
                    Assert.Equal(6, Count("import_player"));
                }
            }
            finally
            {
                File.Delete(third);
            }
        }

        [Fact]
        public void ImportRaisesTournamentsChangedOnceWithTheTournamentsItStored()
        {
            PokerDatabase database = Open(DatabaseType.SQLite);
            List<string> changes = new List<string>();
            PokerDatabase.TournamentsChangedHandler handler = delegate(Tournament[] tournaments)
            {
                // Each event adds one entry that lists the names of the tournaments it carried.
                changes.Add(string.Join(",", Array.ConvertAll(tournaments, delegate(Tournament tournament) { return tournament.Name; })));
            };
            database.TournamentsChanged += handler;
            try
            {
                Assert.True(database.Import(DataFile("PokerStars.txt")));
                Assert.True(database.Import(DataFile("PokerStars.txt")));
                // The repeated import stores nothing new and raises no event, so only one entry
                // exists.
                Assert.Equal(new string[] { Parse(DataFile("PokerStars.txt")).Name }, changes);
            }
            finally
            {
                database.TournamentsChanged -= handler;
            }
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ImportedGameHoldsHeroActionAndPreviousActionInTheirColumns(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            Assert.True(database.Import(DataFile("PokerStarsAntes.txt")));
            System.Collections.Hashtable row = (System.Collections.Hashtable)Assert.Single(database.Database.Query("SELECT hero_action_id,previous_action_id FROM import_game;"));
            // The hero's push and the raise before it are stored as their ActionType values.
            Assert.Equal((int)ActionType.Push, row["hero_action_id"]);
            Assert.Equal((int)ActionType.Raise, row["previous_action_id"]);
        }

        [Fact]
        public void FileThatGrewIsImportedAgainWithAllItsGames()
        {
            PokerDatabase database = Open(DatabaseType.SQLite);
            string folder = NewFolder();
            string file = Path.Combine(folder, "hands.txt");
            string hands = File.ReadAllText(DataFile("PokerStars.txt"));
            try
            {
                // Searching from index 1 skips the header at the start, so the file first holds
                // only the first hand.
                File.WriteAllText(file, hands.Substring(0, hands.IndexOf("PokerStars Game", 1)));
                Assert.True(database.Import(file));
                Assert.Single(Assert.Single(database.LoadTournaments("")).Games);

                // Writing the full text makes the file grow, and the import must then add the
                // second game.
                File.WriteAllText(file, hands);
                Assert.True(database.Import(file));
                Assert.Equal(2, Assert.Single(database.LoadTournaments("")).Games.Count);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void DataManagerImportsQueriesAndDeletesTournaments(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            PokerDataManager manager = PokerDataManager.Instance;
            string file = DataFile("PokerStars.txt");
            Tournament parsed = Parse(file);
            Assert.True(manager.ImportFile(file));
            int id = database.GetTournamentID("PokerStars", parsed.Name);

            Tournament loaded = manager.QueryTournament(id);
            Assert.Equal(parsed.Name, loaded.Name);
            Assert.Equal(parsed.Games.Count, loaded.Games.Count);
            Assert.Equal(parsed.Games[0].Players.Count, loaded.Games[0].Players.Count);
            Assert.Equal("AhKd", string.Join("", loaded.Games[0].Hero.HoleCards));
            Assert.Equal(parsed.Games[1].BoardCards, loaded.Games[1].BoardCards);

            Assert.True(manager.DeleteTournament(id));
            // After deletion the tournament can no longer be queried, and its rows are gone.
            Assert.Null(manager.QueryTournament(id));
            Assert.Equal(0, Count("import_game") + Count("import_game_player") + Count("import_game_action"));

            // A quiz game goes into a tournament named QuizManager.QuizTournamentID; once
            // imported, it comes back with the source Quiz.
            QuizManager quiz = new QuizManager();
            quiz.StartQuiz();
            Tournament tournament = new Tournament();
            tournament.Name = QuizManager.QuizTournamentID;
            Assert.NotNull(quiz.GetNextGame(QuizManager.QuizCommand.Start, tournament));
            Assert.True(manager.ImportTournament(tournament));
            Tournament quizBack = manager.QueryTournament(tournament.ID);
            Assert.Equal(TournamentSourceID.Quiz, quizBack.SourceID);
            Assert.Equal(tournament.Games[0].Players.Count, quizBack.Games[0].Players.Count);
        }

        [Fact]
        public void DataManagerStoresPotActionsWithoutAPlayerWithTheirGame()
        {
            Open(DatabaseType.SQLite);
            Tournament tournament = Parse(DataFile("PokerStarsAntes.txt"));
            Game game = tournament.Games[0];
            Assert.True(game.Validate(string.Empty));
            game.Index = 1;
            // Two CollectChips actions are added, one with no player and one whose player, Gone,
            // is made only for this action. Both must be stored under this game with player id 0.
            game.Actions[0].Add(new GameAction(game, ActionType.CollectChips));
            game.Actions[0].Add(new GamePlayerAction(new Player(game, "Gone", 9, 100), ActionType.CollectChips, 0));
            Assert.True(PokerDataManager.Instance.ImportTournament(tournament));
            // The WHERE clause is appended to the table name that Count builds its query from.
            Assert.Equal(2, Count("import_game_action WHERE player_id=0 AND action_type_id=" + (int)ActionType.CollectChips + " AND game_id=" + game.ID));
        }

        [Fact]
        public void StructuresKeepTheirSiteWhenSiteIdsAreNotInTheOrderOfTheNames()
        {
            PokerDatabase database = Open(DatabaseType.SQLite);
            // Site 14, named Absolute, is added, so site ids and names no longer sort alike;
            // PokerStars must still have its 3 structures.
            Assert.True(database.Database.Execute("INSERT INTO poker_site VALUES (14,'Absolute');"));
            Assert.Equal(3, database.GetTournamentStructures("PokerStars").Count);
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void FilterItemsAndCataloguesListWhatTheDatabaseHolds(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            Tournament parsed = Parse(DataFile("PokerStars.txt"));
            Assert.True(database.Import(DataFile("PokerStars.txt")));

            // After one PokerStars import, the site filter lists only that site.
            ListFilterItem site = Assert.Single(database.PokerSiteListFilterItems);
            Assert.Equal((int)PokerSiteID.PokerStars, site.ID);
            Assert.Equal("PokerStars", site.Name);
            string fee = parsed.EntryFeePrizePool + "+" + parsed.EntryFeeRake;
            // The header's fee must appear among the filter items, and the catalogue must hold a
            // 10+1 fee.
            Assert.Contains(database.EntryFeeListFilterItems, delegate(ListFilterItem item) { return fee == item.Name; });
            Assert.Contains(database.TournamentEntryFees, delegate(TournamentEntryFee entryFee) { return "10+1" == entryFee.Description; });

            TournamentStructure structure = database.GetTournamentStructure("PokerStars", "Full Table");
            Assert.Equal(new double[] { 0.5, 0.3, 0.2 }, structure.Payouts);
            Assert.Equal(1500, structure.ChipCount);
            Assert.Equal(20, structure.Levels[0].BigBlind);
            // Looking the structure up by id must give the same object as looking it up by site
            // and name.
            Assert.Same(structure, database.GetTournamentStructure(structure.ID));
            Assert.Contains(structure, database.GetTournamentStructures("PokerStars"));

            List<string> names = new List<string>(Enum.GetNames(typeof(PokerSiteID)));
            names.Remove(PokerSiteID.Unknown.ToString());
            names.Sort();
            // The site names are every PokerSiteID name except Unknown, in sorted order, and an
            // unknown name maps to Unknown.
            Assert.Equal(names.ToArray(), database.PokerSiteNames);
            Assert.Equal(PokerSiteID.FullTilt, database.GetPokerSiteID("FullTilt"));
            Assert.Equal(PokerSiteID.Unknown, database.GetPokerSiteID("NoSuchSite"));
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ParsedFileIsRecordedWithItsTime(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string file = DataFile("PokerStars.txt");
            // A file that was never imported has no parsed time, which shows as DateTime.MinValue,
            // and an id of 0.
            Assert.Equal(DateTime.MinValue, database.GetFileLastParsedTime(file));
            Assert.Equal(0, database.GetParsedFileID(file));

            // Starting a second early allows for a stored time that is coarser than DateTime.Now.
            DateTime before = DateTime.Now.AddSeconds(-1);
            Assert.True(database.Import(file));
            Assert.InRange(database.GetFileLastParsedTime(file), before, DateTime.Now);
            int id = database.GetParsedFileID(file);
            Assert.True(0 < id);

            Assert.True(database.Import(file));
            // A second import keeps the file's id.
            Assert.Equal(id, database.GetParsedFileID(file));

            // A file no parser reads is not recorded.
            string notes = Path.GetTempFileName();
            File.WriteAllText(notes, "not a hand history");
            Assert.False(database.Import(notes));
            File.Delete(notes);
            // The failed file gets no id, and parsed_file still holds only the one row.
            Assert.Equal(0, database.GetParsedFileID(notes));
            Assert.Equal(1, Count("parsed_file"));
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void FileWrittenIntoAWatchedFolderIsImportedAndTheFolderIsKept(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string folder = NewFolder();
            string file = Path.Combine(folder, "hands.txt");
            Tournament parsed = Parse(DataFile("PokerStars.txt"));
            try
            {
                Assert.True(database.AddWatchedFolder(folder));
                // Adding the same folder twice returns false.
                Assert.False(database.AddWatchedFolder(folder));
                File.Copy(DataFile("PokerStars.txt"), file);

                // The folder's entry gets its last-parsed time once the timer has imported the file.
                Assert.True(WaitFor(delegate
                {
                    // Each poll drops WatchFolders.Instance before reading it, so the check reads
                    // a new instance rather than one kept from an earlier poll; an entry ending in
                    // |0 still counts as waiting.
                    WatchFolders.Instance = null;
                    return WatchFolders.Instance.WatchedFolderInfosAsStrings.Exists(delegate(string info) { return info.StartsWith(folder + "|") && !info.EndsWith("|0"); });
                }));
                Assert.True(0 < database.GetTournamentID("PokerStars", parsed.Name));
                Assert.True(0 < database.GetParsedFileID(file));
                Assert.Contains(folder, database.WatchedFolders);
            }
            finally
            {
                database.RemoveWatchedFolder(folder);
                Directory.Delete(folder, true);
            }
            WatchFolders.Instance = null;
            // After removal, a newly obtained instance has no entry for the folder.
            Assert.DoesNotContain(WatchFolders.Instance.WatchedFolderInfosAsStrings, delegate(string info) { return info.StartsWith(folder + "|"); });
        }

        [Fact]
        public void WatchedFolderImportGoesOnAfterAFileWhoseImportThrows()
        {
            PokerDatabase database = Open(DatabaseType.SQLite);
            string folder = NewFolder();
            File.Copy(DataFile("PokerStars.txt"), Path.Combine(folder, "a.txt"));
            File.Copy(DataFile("PokerStarsAntes.txt"), Path.Combine(folder, "b.txt"));
            int calls = 0;
            // The handler throws on its first call only, so a second call shows that the import
            // went on to the other file.
            PokerDatabase.TournamentsChangedHandler handler = delegate { if (1 == ++calls) throw new IOException(); };
            database.TournamentsChanged += handler;
            try
            {
                Assert.True(database.AddWatchedFolder(folder));
                Assert.True(WaitFor(delegate { return 2 == calls; }));
            }
            finally
            {
                database.TournamentsChanged -= handler;
                database.RemoveWatchedFolder(folder);
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ImportThreadImportsHandHistoryFolderUntilKilled(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string folder = NewFolder();
            File.Copy(DataFile("PokerStars.txt"), Path.Combine(folder, "hands.txt"));
            Tournament parsed = Parse(DataFile("PokerStars.txt"));
            // The folder goes into the options before Initialize, which starts the import thread
            // that reads them.
            HandHistoryFolderOptions.Instance.Folders.Add(folder);
            try
            {
                ImportManager.Instance.Initialize();
                Assert.True(WaitFor(delegate { return 0 < database.GetTournamentID("PokerStars", parsed.Name); }));
                // The file must also be recorded once in import_file.
                Assert.True(WaitFor(delegate { return 1 == Count("import_file"); }));
            }
            finally
            {
                // Returns once the thread has ended.
                ImportManager.Instance.KillThread();
                // The folder is dropped from the options only after the thread has stopped.
                HandHistoryFolderOptions.Instance.Folders.Remove(folder);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void HandHistoryFolderIsSavedAndReloaded()
        {
            string folder = NewFolder();
            // Changes go to a copy and are saved; setting Instance to null then makes the next
            // read of Instance show the saved folder.
            HandHistoryFolderOptions options = HandHistoryFolderOptions.Instance.Copy();
            options.Folders.Add(folder);
            options.Save();
            HandHistoryFolderOptions.Instance = null;
            try
            {
                Assert.Contains(folder, HandHistoryFolderOptions.Instance.Folders);
            }
            finally
            {
                HandHistoryFolderOptions.Instance.Folders.Remove(folder);
                // The folder is removed and the options are saved again, so the options file does
                // not keep it.
                HandHistoryFolderOptions.Instance.Save();
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void PokerDataSetHoldsTheImportTablesWithTheirRows()
        {
            PokerDataSet dataSet = new PokerDataSet();
            Assert.Equal(3, dataSet.Tables.Count);
            List<string> changed = new List<string>();
            dataSet.import_game.import_gameRowChanged += delegate(object sender, PokerDataSet.import_gameRowChangeEvent e) { changed.Add(e.Row.name); };

            // Two tournaments of one site, and action types that need 32 bits.
            PokerDataSet.import_tournamentRow first = dataSet.import_tournament.Addimport_tournamentRow(1, 1, (short)PokerSiteID.PokerStars, "1", 1, 1, 2, 0, 0, 0, 9, 1, 20080504, 0, 0);
            dataSet.import_tournament.Addimport_tournamentRow(2, 1, (short)PokerSiteID.PokerStars, "2", 1, 1, 2, 0, 0, 0, 9, 1, 20080504, 0, 0);
            PokerDataSet.import_hand_historyRow handHistory = dataSet.import_hand_history.Addimport_hand_historyRow(1, 1, 0);
            dataSet.import_game.Addimport_gameRow(7, first, 1, "game", handHistory, 1, 2, 3, 10, 20, 0, 3, 1500, 0, 1, 1,
                (int)ActionType.Push, (int)ActionType.Fold, 0, 0, 0, 0, 0, 0);

            PokerDataSet.import_gameRow game = Assert.Single(first.Getimport_gameRows());
            Assert.Same(game, dataSet.import_game.FindByid(7));
            // The game row is found through its tournament and by id 7, and it links back to the
            // first tournament; the change event fired once for it.
            Assert.Same(first, game.import_tournamentRow);
            Assert.Equal((int)ActionType.Fold, game.hero_action_id);
            Assert.Equal(new string[] { "game" }, changed);
            Assert.Equal(2, dataSet.import_tournament.Count);
        }

        [Theory]
        [InlineData(DatabaseType.SQLite)]
        [InlineData(DatabaseType.PostgreSQL)]
        public void ImportedTournamentHasTheEntryFeeOfItsHeader(DatabaseType type)
        {
            PokerDatabase database = Open(type);
            string file = Path.GetTempFileName();
            // Changing the header fee to $20+$2 must give a tournament of 20+2 and no 0+0 filter
            // item.
            File.WriteAllText(file, File.ReadAllText(DataFile("PokerStars.txt")).Replace("$10+$1", "$20+$2"));
            Assert.True(database.Import(file));
            // The temporary file is deleted once it is imported; from then on the test reads only
            // the database.
            File.Delete(file);

            Tournament loaded = Assert.Single(database.LoadTournaments(""));
            Assert.Equal("20+2", loaded.EntryFeePrizePool + "+" + loaded.EntryFeeRake);
            Assert.Contains(database.EntryFeeListFilterItems, delegate(ListFilterItem item) { return "20+2" == item.Name; });
            Assert.DoesNotContain(database.EntryFeeListFilterItems, delegate(ListFilterItem item) { return "0+0" == item.Name; });
        }
    }
}
