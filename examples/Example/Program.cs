/*
 * Runs the library from the command line in one of two modes. With two arguments it points the
 * SQLite options at a folder, imports a hand-history file through PokerDatabase and prints each
 * analyzable game of every stored tournament. With --quiz alone it starts a QuizManager session,
 * shows the first game dealt and answers it with Push. The exit code is 0 on success and 1 on bad
 * arguments, a failed import or no quiz game.
 */
using System;
using System.IO;
using BradeBex.Data;
using BradeBex.Poker;
using BradeBex.Poker.Data;

namespace BradeBex.Poker.Example
{
    /// <summary>
    /// Imports a hand-history file into an SQLite database and prints the push/fold analysis of
    /// each hand the hero plays; with --quiz, deals one quiz hand and answers Push.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The quiz runs only when "--quiz" is the single argument; any count other than two,
            // such as one file name alone or three arguments, falls through to the usage message.
            if (1 == args.Length && "--quiz" == args[0])
                return Quiz();
            if (2 != args.Length)
            {
                Console.Error.WriteLine("usage: Example.exe hand-history-file database-folder | --quiz");
                return 1;
            }

            // These values are set on the in-memory singleton before PokerDatabase is first used,
            // so the database it opens is this file; nothing here saves them. A relative folder
            // such as data resolves against the current directory to .../data/poker.db.
            DatabaseOptions.Instance.DatabaseType = DatabaseType.SQLite;
            DatabaseOptions.Instance.SQLitePath = Path.Combine(Path.GetFullPath(args[1]), "poker.db");
            if (!PokerDatabase.Instance.Import(args[0]))
            {
                Console.Error.WriteLine("{0}: no tournament imported", args[0]);
                return 1;
            }

            foreach (Tournament tournament in PokerDatabase.Instance.LoadTournaments(string.Empty))
            {
                Console.WriteLine("{0} tournament {1}, {2} games", tournament.PokerSiteID, tournament.Name, tournament.Games.Count);
                foreach (Game game in tournament.Games)
                {
                    // Games the analysis can't handle are skipped without a message, so the games
                    // count printed above can exceed the lines printed below it.
                    if (!game.CanAnalyze)
                        continue;
                    Console.WriteLine("  game {0}: {1} {2} push {3:0.0000} fold {4:0.0000} -> {5}",
                        game.Name, game.Hero.Name, game.Hero.HoleCardsString, game.EquityPush, game.EquityFold, game.Recommendation);
                }
            }
            return 0;
        }

        static int Quiz()
        {
            QuizManager quiz = new QuizManager();
            Tournament tournament = new Tournament();
            tournament.Name = QuizManager.QuizTournamentID;
            quiz.StartQuiz();
            QuizGame game = quiz.GetNextGame(QuizManager.QuizCommand.Start, tournament);
            if (null == game)
                return 1;
            Console.WriteLine("{0}: {1} players, blinds {2}/{3}, hero {4} with {5} and {6} chips",
                game.Name, game.Players.Count, game.SmallBlind, game.BigBlind, game.Hero.AbbreviatedPlayerPosition, game.Hero.HoleCardsString, game.Hero.Stack);
            // The result of the Push command is dropped; the status and recommendation are read
            // back from the game object returned by the Start command.
            quiz.GetNextGame(QuizManager.QuizCommand.Push, tournament);
            Console.WriteLine("Push is {0}: the answer is {1}", game.Status, game.Recommendation);
            return 0;
        }
    }
}
