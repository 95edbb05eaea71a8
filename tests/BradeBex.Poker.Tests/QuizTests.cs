/*
 * Checks the push-or-fold quiz. QuizManager deals QuizGame hands into a Tournament from the
 * settings in the QuizOptions, QuizHeroOptions and QuizOpponentOptions singletons, and it scores
 * each answer against the hand's recommendation. StartQuiz must come before the first GetNextGame,
 * and each later call answers the current hand and deals the next one. The options are also driven
 * the way a property grid drives them, through each property's TypeConverter and a small
 * ITypeDescriptorContext, so the tests cover drop-down lists, text entry, range checks and saving
 * to the options files.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BradeBex;
using BradeBex.General;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    /// <summary>
    /// Each quiz hand runs the analysis many times, so the tests keep tables small and games few.
    /// Every test that changes the option singletons puts them back.
    /// </summary>
    public class QuizTests
    {
        /// <summary>
        /// What a property grid hands to a converter: the edited object and the property.
        /// </summary>
        private class GridContext : ITypeDescriptorContext
        {
            public GridContext(object instance, PropertyDescriptor property)
            {
                Instance = instance;
                PropertyDescriptor = property;
            }

            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            /// <summary>
            /// Converters get the edited object and the property from this context; Container and
            /// GetService supply nothing, and change notifications are accepted without doing
            /// anything.
            /// </summary>
            public IContainer Container { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        /// <summary>
        /// Only browsable properties are returned, the rows a grid shows.
        /// </summary>
        private static PropertyDescriptorCollection GridProperties(object options)
        {
            return TypeDescriptor.GetProperties(options, new Attribute[] { BrowsableAttribute.Yes });
        }

        /// <summary>
        /// The text a grid cell would show for the property, made by its converter with the grid
        /// context.
        /// </summary>
        private static string Shown(object options, string name)
        {
            PropertyDescriptor property = GridProperties(options)[name];
            return property.Converter.ConvertToString(new GridContext(options, property), property.GetValue(options));
        }

        /// <summary>
        /// Enters a value as text, the way the grid sets a property.
        /// </summary>
        private static void Enter(object options, string name, string text)
        {
            PropertyDescriptor property = GridProperties(options)[name];
            GridContext context = new GridContext(options, property);
            // ConvertFrom parses the text with the current culture, and SetValue goes through the
            // property setter, so a value the setter refuses makes this call throw.
            property.SetValue(options, property.Converter.ConvertFrom(context, CultureInfo.CurrentCulture, text));
        }

        private static string[] DropDown(object options, string name)
        {
            PropertyDescriptor property = GridProperties(options)[name];
            GridContext context = new GridContext(options, property);
            // A property without a standard value list fails here, with its name as the assertion
            // message.
            Assert.True(property.Converter.GetStandardValuesSupported(context), name);
            // Each standard value is turned into the text the grid would show, through
            // ConvertToString.
            return property.Converter.GetStandardValues(context).Cast<object>().Select(value => property.Converter.ConvertToString(context, value)).ToArray();
        }

        private static void RestoreOptions(QuizOptions quiz, QuizHeroOptions hero, QuizOpponentOptions opponent)
        {
            // Copy takes the target first, so the saved copies are written back into the
            // singletons.
            QuizOptions.Copy(QuizOptions.Instance, quiz);
            QuizHeroOptions.Copy(QuizHeroOptions.Instance, hero);
            QuizOpponentOptions.Copy(QuizOpponentOptions.Instance, opponent);
        }

        [Fact]
        public void QuizRoundScoresAnswersAgainstTheRecommendation()
        {
            // Copies are taken before any option changes and are written back in the finally
            // block.
            QuizOptions quiz = QuizOptions.Instance.Copy();
            QuizHeroOptions hero = QuizHeroOptions.Instance.Copy();
            QuizOpponentOptions opponent = QuizOpponentOptions.Instance.Copy();
            try
            {
                QuizOptions.Instance.MinimumPlayerCount = 2;
                QuizOptions.Instance.MaximumPlayerCount = 3;
                // Only hands answered wrongly are marked for review.
                QuizOptions.Instance.ReviewMode = QuizOptions.ReviewModeEnum.IncorrectAnswers;

                QuizManager manager = new QuizManager();
                Tournament tournament = new Tournament();
                // StartQuiz comes first; the Start command then deals the first hand and adds it
                // to tournament.Games.
                manager.StartQuiz();
                QuizGame first = manager.GetNextGame(QuizManager.QuizCommand.Start, tournament);
                Assert.NotNull(first);
                Assert.Same(first, tournament.Games[0]);
                Assert.InRange(first.Players.Count, 2, 3);
                Assert.Equal(2, first.Hero.HoleCards.Length);
                Assert.True(first.ActiveQuizGame);
                Assert.Equal(Game.StatusDefs.None, first.Status);
                // the hand is dealt so that the answer is clear: the recommendation follows the equities
                bool push = ActionType.Call <= first.Recommendation;
                // A Recommendation at Call or later in ActionType's order counts as a push.
                // Pushing is the answer exactly when EquityPush minus EquityFold exceeds the
                // hero's edge: for example, 0.30 against 0.25 gains 0.05, which beats an edge of
                // 0.02.
                Assert.Equal(push, first.EquityPush - first.EquityFold > first.Hero.HeroEdge);

                // right answer
                QuizGame second = manager.GetNextGame(push ? QuizManager.QuizCommand.Push : QuizManager.QuizCommand.Fold, tournament);
                Assert.NotNull(second);
                // Answering closes the previous hand and carries the count of correct answers into
                // the next one.
                Assert.False(first.ActiveQuizGame);
                Assert.Equal(Game.StatusDefs.Success, first.Status);
                Assert.False(first.NeedsReview);
                Assert.Equal(1, second.PreviousCorrectAnswerCount);

                // wrong answer
                bool secondPush = ActionType.Call <= second.Recommendation;
                // This time the command is the opposite of the recommendation.
                QuizGame third = manager.GetNextGame(secondPush ? QuizManager.QuizCommand.Fold : QuizManager.QuizCommand.Push, tournament);
                Assert.NotNull(third);
                Assert.Equal(Game.StatusDefs.Error, second.Status);
                Assert.True(second.NeedsReview);
                // The count stays at one right answer out of two hands.
                Assert.Equal(1, third.PreviousCorrectAnswerCount);
                Assert.Equal(2, third.PreviousGameCount);

                // NeedsReview reads the current ReviewMode each time it is asked, so changing the
                // option changes the verdict for hands already played: AllHands marks them all and
                // NoReview marks none.
                QuizOptions.Instance.ReviewMode = QuizOptions.ReviewModeEnum.AllHands;
                Assert.True(first.NeedsReview);
                QuizOptions.Instance.ReviewMode = QuizOptions.ReviewModeEnum.NoReview;
                Assert.False(second.NeedsReview);

                // Quit deals nothing and returns null, which leaves the three hands already dealt.
                Assert.Null(manager.GetNextGame(QuizManager.QuizCommand.Quit, tournament));
                Assert.Equal(3, tournament.Games.Count);
            }
            finally
            {
                RestoreOptions(quiz, hero, opponent);
            }
        }

        [Fact]
        public void QuizGamesStayInsideTheOptions()
        {
            QuizOptions quiz = QuizOptions.Instance.Copy();
            QuizHeroOptions hero = QuizHeroOptions.Instance.Copy();
            QuizOpponentOptions opponent = QuizOpponentOptions.Instance.Copy();
            try
            {
                // The settings ask for three or four players, a big blind from 200 to 400, stacks
                // rounded to hundreds, and the hero in the big blind with 5 to 40 big blinds.
                QuizOptions.Instance.MinimumPlayerCount = 3;
                QuizOptions.Instance.MaximumPlayerCount = 4;
                QuizOptions.Instance.MinimumBlindLevel = "100/200";
                QuizOptions.Instance.MaximumBlindLevel = "200/400";
                QuizOptions.Instance.StackRoundOff = QuizOptions.StackRoundOffEnum.Hundred;
                QuizHeroOptions.Instance.Position = QuizHeroOptions.HeroPositionEnum.BigBlind;
                QuizHeroOptions.Instance.MinimumStackSize = 5;
                QuizHeroOptions.Instance.MaximumStackSize = 40;

                QuizManager manager = new QuizManager();
                Tournament tournament = new Tournament();
                manager.StartQuiz();
                QuizGame game = manager.GetNextGame(QuizManager.QuizCommand.Start, tournament);
                // Two hands are checked, and each pass folds to get the next one.
                for (int i = 0; i < 2; i++)
                {
                    Assert.NotNull(game);
                    Assert.InRange(game.Players.Count, 3, 4);
                    Assert.InRange(game.ActualBigBlind, 200, 400);
                    Assert.Same(game.BigBlindPlayer, game.Hero);
                    // StackInBigBlinds is cast to int, so a stack of 40.5 big blinds still passes
                    // as 40.
                    Assert.InRange((int)game.Hero.StackInBigBlinds, 5, 40);
                    // the structure's chips, all dealt, in hundreds
                    TournamentStructure structure = tournament.TournamentStructure;
                    Assert.Equal(structure.PlayerCount * structure.ChipCount, game.Players.Sum(player => player.Stack));
                    // With StackRoundOff set to Hundred, every stack is a multiple of 100.
                    Assert.All(game.Players, player => Assert.Equal(0, player.Stack % 100));
                    game = manager.GetNextGame(QuizManager.QuizCommand.Fold, tournament);
                }

                // a raise after a 10 BB push is made to three times the push
                QuizGame copy = new QuizGame(game);
                // The last hand dealt is copied and reshaped here: player 0 pushes exactly 10 big
                // blinds, and player 1 holds 100 big blinds, so its stack does not cap the raise.
                int bigBlind = copy.ActualBigBlind;
                copy.Players[0].Stack = 10 * bigBlind;
                copy.Players[0].FirstAction.Type = ActionType.Push;
                copy.Players[0].FirstAction.Amount = 10 * bigBlind;
                copy.Players[1].Stack = 100 * bigBlind;
                copy.Players[1].FirstAction.Type = ActionType.RaiseTo;
                // Only the raise's Type is set above, so its amount must come from Validate.
                copy.Validate();
                Assert.Equal(30 * bigBlind, copy.Players[1].FirstAction.Amount);

                // "Call only" with the blind levels left to the quiz ("Automatic")
                RestoreOptions(quiz, hero, opponent);
                QuizOptions.Instance.MinimumPlayerCount = 2;
                QuizOptions.Instance.MaximumPlayerCount = 3;
                // The first entry of each blind-level drop-down is "Automatic".
                QuizOptions.Instance.MinimumBlindLevel = DropDown(QuizOptions.Instance, "MinimumBlindLevel")[0];
                QuizOptions.Instance.MaximumBlindLevel = DropDown(QuizOptions.Instance, "MaximumBlindLevel")[0];
                QuizHeroOptions.Instance.Action = QuizHeroOptions.HeroActionEnum.CallOnly;
                for (int i = 0; i < 2; i++)
                {
                    // The manager and tournament carry on from the hands above, and the Push
                    // command answers the current hand and deals the next one.
                    game = manager.GetNextGame(QuizManager.QuizCommand.Push, tournament);
                    Assert.NotNull(game);
                    Assert.True(game.Hero.AllowCall);
                    // With CallOnly set, the hero may call but not push.
                    Assert.False(game.Hero.AllowPush);
                    // someone before the hero has put in all the hero can play for
                    Player caller = game.Hero;
                    // The players before the hero are the first caller.Index entries of Players.
                    Assert.Contains(game.Players.Take(caller.Index), player => player.FirstAction.StreetAmount >= caller.EffectiveStack);
                }
            }
            finally
            {
                RestoreOptions(quiz, hero, opponent);
            }
        }

        [Fact]
        public void QuizOptionsInAPropertyGrid()
        {
            string[] names = { "QuizOptions", "QuizHeroOptions", "QuizOpponentOptions" };
            // The options files are found by name, and their contents are kept, or null where no
            // file exists, so the finally block can put the disk back as it was.
            string[] files = names.Select(name => FileUtil.GetOptionsFilePath(name)).ToArray();
            string[] saved = files.Select(file => File.Exists(file) ? File.ReadAllText(file) : null).ToArray();
            // Separate originals restore the singletons, because quiz.Save below also changes
            // QuizOptions.Instance.
            QuizOptions originalQuiz = QuizOptions.Instance.Copy();
            QuizHeroOptions originalHero = QuizHeroOptions.Instance.Copy();
            QuizOpponentOptions originalOpponent = QuizOpponentOptions.Instance.Copy();
            try
            {
                // The grid edits these copies rather than the singletons.
                QuizOptions quiz = QuizOptions.Instance.Copy();
                QuizHeroOptions hero = QuizHeroOptions.Instance.Copy();
                QuizOpponentOptions opponent = QuizOpponentOptions.Instance.Copy();

                Assert.Equal(new[] { "Easy", "Average", "Expert", "Random" }, DropDown(quiz, "DifficultyString"));
                Assert.Equal(new[] { "No review", "Incorrect answers", "All hands" }, DropDown(quiz, "ReviewModeString"));
                Assert.Equal(new[] { "None", "10", "100", "1000" }, DropDown(quiz, "StackRoundOffString"));
                Assert.Contains("PokerStars", DropDown(quiz, "PokerSiteNameString"));
                Assert.Equal(new[] { "Full Table", "Six Max", "Heads Up" }, DropDown(quiz, "TournamentStructureNameString"));
                Assert.Equal(new[] { "Push or call", "Push only", "Call only" }, DropDown(hero, "ActionString"));
                Assert.Contains("Average", DropDown(opponent, "OpponentModelName"));
                // the player counts and blind levels bound each other
                quiz.MaximumPlayerCount = 6;
                // The minimum player count is offered from 2 up to the maximum of 6, and the
                // maximum from the minimum of 3 up to 10.
                Assert.Equal(new[] { "2", "3", "4", "5", "6" }, DropDown(quiz, "MinimumPlayerCount"));
                quiz.MinimumPlayerCount = 3;
                Assert.Equal(new[] { "3", "4", "5", "6", "7", "8", "9", "10" }, DropDown(quiz, "MaximumPlayerCount"));
                quiz.MaximumBlindLevel = "200/400";
                // The minimum blind levels start with "Automatic" and stop at the chosen maximum
                // level.
                string[] minimumLevels = DropDown(quiz, "MinimumBlindLevel");
                Assert.Equal("Automatic", minimumLevels[0]);
                Assert.Equal("200/400", minimumLevels[minimumLevels.Length - 1]);

                // every value of every drop-down sticks
                foreach (object options in new object[] { quiz, hero, opponent })
                {
                    // Every standard value entered as text must show back unchanged. The old value
                    // is entered again afterwards, so a bound between paired properties does not
                    // carry over to the next property.
                    foreach (PropertyDescriptor property in GridProperties(options))
                    {
                        if (!property.Converter.GetStandardValuesSupported(new GridContext(options, property)))
                            continue;
                        string before = Shown(options, property.Name);
                        foreach (string value in DropDown(options, property.Name))
                        {
                            Enter(options, property.Name, value);
                            Assert.Equal(value, Shown(options, property.Name));
                        }
                        Enter(options, property.Name, before);
                    }
                }

                // a minimum above its maximum is refused
                Enter(hero, "MinimumStackSize", "20");
                // A maximum below the minimum of 20, or a minimum above the maximum of 100,
                // throws, and both values stay as they were.
                ArgumentOutOfRangeException refused = Assert.Throws<ArgumentOutOfRangeException>(() => Enter(hero, "MaximumStackSize", "10"));
                Assert.StartsWith("Maximum Stack Size must be greater than Minimum Stack Size.", refused.Message);
                refused = Assert.Throws<ArgumentOutOfRangeException>(() => Enter(hero, "MinimumStackSize", "150"));
                Assert.StartsWith("Minimum Stack Size must be less than Maximum Stack Size.", refused.Message);
                Assert.Equal(20, hero.MinimumStackSize);
                Assert.Equal(100, hero.MaximumStackSize);

                // save and reload
                Enter(quiz, "TournamentStructureNameString", "Six Max");
                // These entries, together with the earlier 3 players, 200/400 maximum and 20
                // minimum stack size, are what the reloaded files must hold.
                Enter(quiz, "DifficultyString", "Expert");
                Enter(quiz, "MinimumBlindLevel", "100/200");
                Enter(hero, "PositionString", "Small blind");
                Enter(opponent, "PreviousAction", "PushOrFold");
                // Save writes each options file, and quiz.Save also updates QuizOptions.Instance,
                // as the next check shows.
                quiz.Save();
                hero.Save();
                opponent.Save();
                Assert.Equal("Six Max", QuizOptions.Instance.TournamentStructureName);
                QuizOptions quizReloaded;
                // The files are read back with XmlSerializer directly rather than through the
                // singletons, so the check is on what reached the disk.
                using (StreamReader reader = new StreamReader(files[0]))
                    quizReloaded = (QuizOptions)new XmlSerializer(typeof(QuizOptions)).Deserialize(reader);
                QuizHeroOptions heroReloaded;
                using (StreamReader reader = new StreamReader(files[1]))
                    heroReloaded = (QuizHeroOptions)new XmlSerializer(typeof(QuizHeroOptions)).Deserialize(reader);
                QuizOpponentOptions opponentReloaded;
                using (StreamReader reader = new StreamReader(files[2]))
                    opponentReloaded = (QuizOpponentOptions)new XmlSerializer(typeof(QuizOpponentOptions)).Deserialize(reader);
                Assert.Equal("Six Max", quizReloaded.TournamentStructureName);
                Assert.Equal(QuizOptions.DifficultyEnum.Expert, quizReloaded.Difficulty);
                Assert.Equal(3, quizReloaded.MinimumPlayerCount);
                Assert.Equal("100/200", quizReloaded.MinimumBlindLevel);
                Assert.Equal("200/400", quizReloaded.MaximumBlindLevel);
                Assert.Equal(QuizHeroOptions.HeroPositionEnum.SmallBlind, heroReloaded.Position);
                Assert.Equal(20, heroReloaded.MinimumStackSize);
                Assert.Equal(QuizOpponentOptions.OpponentPreviousActionEnum.PushOrFold, opponentReloaded.PreviousAction);
            }
            finally
            {
                RestoreOptions(originalQuiz, originalHero, originalOpponent);
                // Each file gets back its saved text, or is deleted if it did not exist before.
                for (int i = 0; i < files.Length; i++)
                {
                    if (null == saved[i])
                        File.Delete(files[i]);
                    else
                        File.WriteAllText(files[i], saved[i]);
                }
            }
        }

        [Fact]
        public void SiteWithoutTheStructureTakesItsDefaultStructure()
        {
            QuizOptions quiz = QuizOptions.Instance.Copy();
            QuizHeroOptions hero = QuizHeroOptions.Instance.Copy();
            QuizOpponentOptions opponent = QuizOpponentOptions.Instance.Copy();
            try
            {
                QuizOptions options = QuizOptions.Instance;
                // The site drop-down holds display names, so the site is entered through
                // PokerSiteDisplayName.
                Enter(options, "PokerSiteNameString", PokerSiteManager.PokerSiteDisplayName("PokerStars"));
                Enter(options, "TournamentStructureNameString", "Six Max");
                // Switching to Party turns "Six Max" back into "Full Table", and both blind-level
                // lists must still offer levels.
                Enter(options, "PokerSiteNameString", PokerSiteManager.PokerSiteDisplayName("Party"));
                Assert.Equal("Full Table", options.TournamentStructureName);
                Assert.NotEmpty(DropDown(options, "MinimumBlindLevel"));
                Assert.NotEmpty(DropDown(options, "MaximumBlindLevel"));
            }
            finally
            {
                RestoreOptions(quiz, hero, opponent);
            }
        }

        [Fact]
        public void OpponentStackRowsDescribeTheOpponents()
        {
            PropertyDescriptorCollection heroRows = GridProperties(QuizHeroOptions.Instance);
            PropertyDescriptorCollection opponentRows = GridProperties(QuizOpponentOptions.Instance);
            foreach (string name in new[] { "MinimumStackSize", "MaximumStackSize" })
            {
                // The opponents' stack rows have the same names as the hero's rows but their own
                // descriptions.
                Assert.StartsWith("The opponents'", opponentRows[name].Description);
                Assert.NotEqual(heroRows[name].Description, opponentRows[name].Description);
            }
        }

        [Fact]
        public void OptionsNoHandCanMeetGiveNoGame()
        {
            QuizOptions quiz = QuizOptions.Instance.Copy();
            QuizHeroOptions hero = QuizHeroOptions.Instance.Copy();
            QuizOpponentOptions opponent = QuizOpponentOptions.Instance.Copy();
            try
            {
                // the first to act never faces a push
                QuizOptions.Instance.MaximumPlayerCount = 3;
                // With at most three players and the hero first to act, no hand fits, so
                // GetNextGame returns null instead of dealing, and tournament.Games stays empty.
                QuizHeroOptions.Instance.Action = QuizHeroOptions.HeroActionEnum.CallOnly;
                QuizHeroOptions.Instance.Position = QuizHeroOptions.HeroPositionEnum.UnderTheGun;
                QuizManager manager = new QuizManager();
                Tournament tournament = new Tournament();
                manager.StartQuiz();
                Assert.Null(manager.GetNextGame(QuizManager.QuizCommand.Start, tournament));
                Assert.Empty(tournament.Games);
            }
            finally
            {
                RestoreOptions(quiz, hero, opponent);
            }
        }
    }
}
