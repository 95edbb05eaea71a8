/*
 * Runs a quiz as a series of games appended to a tournament. Each GetNextGame call first scores
 * the user's answer to the last game, counting it correct when the answer and the game's
 * recommendation fall on the same side of Call in ActionType order, then builds the next QuizGame
 * with the running correct count. StartQuiz resets that count.
 */
using System;
using log4net;
using BradeBex.Localization;
using BradeBex.General;

namespace BradeBex.Poker
{
	/// <summary>
	/// Summary description for QuizManager.
	/// </summary>
    public class QuizManager
	{
		/// <summary>
		/// Running score, handed to each new QuizGame.
		/// </summary>
		private int _correctAnswerCount;
		private static readonly ILog log = LogManager.GetLogger(typeof(QuizManager));

        public static string QuizTournamentID
		{
			get
            {
                return "Quiz";
            }
        }

		public QuizManager()
		{
		}

		public void StartQuiz()
        {
			_correctAnswerCount = 0;
        }

        public QuizGame GetNextGame(QuizCommand command, Tournament tournament)
        {
			log.Debug( "---------------------" );
			log.DebugFormat( "command={0}", command );

			// Start, the only command without a case below, leaves this as None, so nothing is
			// scored and only a new game is made.
			ActionType lastHeroAction = ActionType.None;

			switch ( command )
			{
				case QuizCommand.Fold:
					lastHeroAction = ActionType.Fold;
					break;

				case QuizCommand.Call:
					lastHeroAction = ActionType.Call;
					break;

				case QuizCommand.Check:
					lastHeroAction = ActionType.Check;
					break;

				case QuizCommand.Push:
					lastHeroAction = ActionType.Push;
					break;

				case QuizCommand.Quit:
					// Quit returns null without scoring or adding a game.
					return null;
			}

			log.DebugFormat( "lastHeroAction={0}", lastHeroAction );

			if ( ActionType.None != lastHeroAction )
            {
                // The last game is cast to QuizGame, so any other type throws here, outside the
                // try below.
                QuizGame lastGame = (QuizGame)tournament.Games[ tournament.Games.Count - 1 ];

				lastGame.UserActionType = lastHeroAction;

				log.DebugFormat( "{0} recommendation={1}", lastGame.Name, lastGame.Recommendation );

				// Fold (0x100018) and Check (0x200018) lie below Call (0x400018), while Call and
				// Push lie at or above it, so Check against a Fold recommendation counts as
				// correct but Call against Check does not.
				if ( ( lastHeroAction >= ActionType.Call && lastGame.Recommendation >= ActionType.Call )
					||
					( lastHeroAction < ActionType.Call && lastGame.Recommendation < ActionType.Call ) )
                {
                    _correctAnswerCount++;

					log.DebugFormat( "Correct answer, count={0}", _correctAnswerCount );
                }
				else
					log.Debug( "Incorrect answer" );
            }

            QuizGame game = null;

            try
            {
				game = new QuizGame( _correctAnswerCount, tournament );
                
				// The name is 1-based and zero-padded: with 4 games already present, the new one
				// is "Quiz Game 0005" with Index 4.
				game.Name = string.Format( "Quiz Game {0:0000}", ( tournament.Games.Count + 1 ) );
                game.Index = tournament.Games.Count;
                game.Tournament = tournament;

                tournament.Games.Add( game );
            }
            catch(Exception exc)
            {
                // A construction error is logged and null returned; an answer scored above stays
                // counted.
                game = null;
                log.Error(exc.Message);
                log.Error(exc.StackTrace);
            }
            return game;
		}

        public enum QuizCommand
        {
            Start = 0,
            Quit,
            Fold,
            Check,
            Call,
            Push,
        }
    }
}
