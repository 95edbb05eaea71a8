/*
 * Generates random preflop push-or-fold quiz hands inside a tournament and grades the user's
 * answer. The constructor keeps building candidate tables until one passes every check: it picks a
 * player count, blind level, stacks, hero seat and opponent models, then generates the actions of
 * the seats before the hero and validates them against the quiz options. Last, it chooses hero
 * hole cards so that the correct answer lands on a randomly chosen push or fold target. One shared
 * static Random drives every random choice. The hero's action stays None until the user answers
 * through UserActionType; Status then compares that answer with Recommendation, and the score
 * properties count the earlier games in the tournament.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Diagnostics;

using BradeBex.General;
using BradeBex.Poker.Data;
using BradeBex.OpponentModel;

namespace BradeBex.Poker
{
  public class QuizGame : Game
  {
    #region private members

    /// <summary>
    /// Upper bound on constructor attempts. Once more than half of them are used, the required
    /// answer starts flipping.
    /// </summary>
    private const int MAX_ATTEMPTS = 20000;
    private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(QuizGame));
    /// <summary>
    /// Shared by all instances. It is created on the first constructor call, seeded from the clock.
    /// </summary>
    private static Random s_random = null;

    /// <summary>
    /// The target answer for the hand being generated. InitializeHoleCards uses it to choose the
    /// sign of its edge thresholds.
    /// </summary>
    private enum Answer
    {
      Push = 0,
      Fold = 1,
    }

    #endregion

    #region public method

    /// <summary>
    /// Copy constructor: the base constructor copies the game state, and only the user's answer is
    /// copied here.
    /// </summary>
    public QuizGame(QuizGame game)
      : base(game)
    {
      _userActionType = game.UserActionType;
    }

    /// <summary>
    /// Builds a new quiz hand in the given tournament and marks the tournament as quiz-sourced,
    /// with its site and structure taken from QuizOptions. It throws if no acceptable hand is found
    /// within MAX_ATTEMPTS tries.
    /// </summary>
    public QuizGame(int previousCorrectAnswerCount, Tournament tournament)
    {
      this.Tournament = tournament;
      this.Tournament.SourceID = TournamentSourceID.Quiz;
      this.Tournament.PokerSiteID = PokerSiteManager.Instance.GetPokerSite(QuizOptions.Instance.PokerSiteName).ID;
      this.Tournament.TournamentStructureName = QuizOptions.Instance.TournamentStructureName;


      if (null == s_random)
      {
        long ticks = DateTime.Now.Ticks;
        long tmp;

        // The remainder of ticks divided by int.MaxValue is non-negative and below int.MaxValue,
        // so the cast to int cannot overflow.
        Math.DivRem(ticks, int.MaxValue, out tmp);
        s_random = new Random((int)tmp);
      }

      _userActionType = ActionType.None;

      int i = 0;
      bool created = false;
      // A coin flip decides whether the correct answer for this hand should be push or fold.
      Answer requiredAnswer = (0 == s_random.Next(2)) ? Answer.Push : Answer.Fold;
      while (MAX_ATTEMPTS > i)
      {
        try
        {
          // Past the halfway point the target flips on every further attempt, so push and fold are
          // tried alternately until one works.
          if (i > MAX_ATTEMPTS / 2)
          {
            requiredAnswer = (Answer.Push == requiredAnswer) ? Answer.Fold : Answer.Push;
          }

          // Reset clears the previous attempt's state, and the tournament is assigned again before
          // players are created.
          this.Reset();

          this.Tournament = tournament;
          this.InitializePlayers();

          // The order matters: actions need seated players, Validate needs those actions, and hole
          // cards are chosen last because their analysis depends on the stacks and actions. Each
          // continue still passes through finally, so it counts as an attempt.
          if (!this.InitializePlayerActions())
          {
            continue;
          }

          if (!this.Validate())
          {
            continue;
          }

          if (!this.IsHeroActionValid())
          {
            continue;
          }

          if (1000 < i)
            Console.WriteLine("Failed attempts: {0}", i);

          // Tries to find hole cards whose analysed edge puts the correct answer on the required
          // side.
          if (!this.InitializeHoleCards(requiredAnswer))
          {
            continue;
          }

          // Rejects the hand if the final analysis reported an error or flagged that a significant
          // branch was pruned.
          if (Error.None != this.AnalysisError)
          {
            continue;
          }

          if (0 < (ANALYSISWARNING_SignificantBranchPruned & this.AnalysisWarningFlags))
          {
            continue;
          }

          created = true;
          break;
        }
        catch (System.Exception ex)
        {
          // A thrown exception is logged and counted as a failed attempt. The counter is advanced
          // here and again in finally.
          log.Error(ex.Message);
          ++i;
        }
        finally
        {
          ++i;
        }
      }

      if (!created)
        throw new System.Exception("Failed to create new QuizGame");

      // SetPlayerActions leaves the hero marked as Fold, so the action is cleared here. The game
      // then starts unanswered, and ActiveQuizGame is true.
      Hero.FirstAction.Type = ActionType.None;
    }

    /// <summary>
    /// Set action for the Hero
    /// </summary>
    /// <param name="actionType"></param>
    public void SetHeroAction(ActionType actionType)
    {
      Hero.FirstAction.Type = actionType;

      if (ActionType.Call <= actionType)
        Hero.FirstAction.Amount = Hero.Stack;
    }
    #endregion

    #region public counts

    /// <summary>
    /// Setting this records the user's answer and also writes it into the hero's first action
    /// through SetHeroAction.
    /// </summary>
    public ActionType UserActionType
    {
      get { return this._userActionType; }
      set
      {
        _userActionType = value;
        SetHeroAction(value);
      }
    }

    /// <summary>
    /// Both the user's answer and the recommendation fall into one of two groups: at or after Call
    /// in enum order, or before Call. The answer counts as Success when both fall in the same
    /// group. An unanswered game is None.
    /// </summary>
    public override Game.StatusDefs Status
    {
      get
      {
        Game.StatusDefs status = StatusDefs.None;

        if (ActionType.None == UserActionType)
          status = StatusDefs.None;
        else if ((ActionType.Call <= UserActionType && ActionType.Call <= Recommendation) || (ActionType.Call > UserActionType && ActionType.Call > Recommendation))
          status = StatusDefs.Success;
        else
          status = StatusDefs.Error;

        return status;
      }
    }

    /// <summary>
    /// Compares the push-minus-fold equity difference with the hero's edge threshold, both rounded
    /// to four decimals, and flips the hero's current action only when the comparison disagrees
    /// with it. Ties keep an existing push or call, turn a check or fold into a call or push, and
    /// resolve to Fold when no action is set. Example: an edge of 0.01234 and a heroEdge of 0.0123
    /// both round to 0.0123, so with no action set the result is Fold.
    /// </summary>
    public override ActionType Recommendation
    {
      get
      {
        // When the game cannot be analysed, no recommendation is made.
        if (!CanAnalyze)
          return ActionType.None;

        ActionType retType = this.Hero.FirstAction.Type;
        // Rounding to four decimals means values that agree to that precision are treated as ties.
        double heroEdge = Math.Round(Hero.HeroEdge, 4, MidpointRounding.AwayFromZero);

        double edge = (EquityPush - EquityFold);
        edge = Math.Round(edge, 4, MidpointRounding.AwayFromZero);

        switch (Hero.FirstAction.Type)
        {
          case ActionType.Push:
          case ActionType.Call:
            // The hero is currently aggressive, so the recommendation turns passive only when
            // pushing is strictly worse than the threshold. It prefers Check where checking is
            // allowed.
            if (edge < heroEdge)
              retType = (this.Hero.AllowCheck) ? ActionType.Check : ActionType.Fold;
            break;
          case ActionType.Check:
            if (edge >= heroEdge)
              retType = (this.Hero.AllowCall) ? ActionType.Call : ActionType.Push;
            break;
          case ActionType.Fold:
            if (edge >= heroEdge)
              retType = (this.Hero.AllowCall) ? ActionType.Call : ActionType.Push;
            break;
          case ActionType.None:
          default:
            // With no prior action, an exact tie after rounding gives Fold.
            if (edge > heroEdge)
              retType = ActionType.Push;
            else
              retType = ActionType.Fold;
            break;
        }

        return retType;
      }
    }

    /// <summary>
    /// Whether the hand is shown for review after answering, according to the configured review
    /// mode. Incorrect-answer mode also reviews unanswered hands, because their Status is None.
    /// </summary>
    public bool NeedsReview
    {
      get
      {
        bool isReview = false;

        switch (QuizOptions.Instance.ReviewMode)
        {
          case QuizOptions.ReviewModeEnum.NoReview:
            break;
          case QuizOptions.ReviewModeEnum.IncorrectAnswers:
            isReview = StatusDefs.Success != Status;
            break;
          case QuizOptions.ReviewModeEnum.AllHands:
            isReview = true;
            break;
        }

        return isReview;
      }
    }

    public bool ActiveQuizGame
    {
      get { return ActionType.None == this._userActionType; }
    }

    /// <summary>
    /// Counts successful games in the tournament, leaving out the last entry in the list.
    /// PreviousGameCount uses the same count minus one, so the score excludes that last game.
    /// </summary>
    public int PreviousCorrectAnswerCount
    {
      get
      {
        int i;
        int count = 0;

        for (i = 0; i < Tournament.Games.Count - 1; ++i)
        {
          Game game = Tournament.Games[i];

          if (StatusDefs.Success == game.Status)
            ++count;
        }

        return count;
      }
    }

    public int PreviousGameCount
    {
      get { return Tournament.Games.Count - 1; }
    }

    #endregion

    #region UI methods

    /// <summary>
    /// Builds the QuizUI XML element with the score and the answer buttons. For example, 3 correct
    /// out of 4 gives score "3/4" and scorePercentage "75.0".
    /// </summary>
    private XmlElement CreateUIElement(XmlDocument doc)
    {
      XmlElement element;

      element = doc.CreateElement("QuizUI");
      element.SetAttribute("score", string.Format("{0}/{1}", PreviousCorrectAnswerCount, PreviousGameCount));
      // With no previous games, the percentage is written as 0.0 so there is no division by zero.
      element.SetAttribute("scorePercentage", string.Format("{0:0.0}", (0 < PreviousGameCount) ? (100.0 * PreviousCorrectAnswerCount / PreviousGameCount) : 0.0));

      int count = 0;
      ActionType allowableActions = Hero.AllowableActions;

      // Offers one aggressive button, preferring push over call, and one passive button: check if
      // allowed, otherwise fold.
      if (ActionType.Push == (allowableActions & ActionType.Push))
      {
        element.SetAttribute("allowPush", true.ToString());
        ++count;
      }
      else if (ActionType.Call == (allowableActions & ActionType.Call))
      {
        element.SetAttribute("allowCall", true.ToString());
        ++count;
      }

      if (ActionType.Check == (allowableActions & ActionType.Check))
      {
        element.SetAttribute("allowCheck", true.ToString());
        ++count;
      }
      else
      {
        element.SetAttribute("allowFold", true.ToString());
        ++count;
      }

      // The check/fold branch always adds one, so this holds only when push or call was allowed.
      // ValidateHeroActions rejects hands where that is not the case.
      Debug.Assert(2 == count);

      return element;
    }
    #endregion

    #region Initialization

    /// <summary>
    /// Returns false to make the constructor retry. It checks the blind level against the
    /// configured bounds, normalises earlier actions, and requires the hero to have two answer
    /// choices. It checks every stack in big blinds against the hero and opponent limits and clamps
    /// opponent ranges in place. Finally it checks that the actions before the hero match the
    /// PreviousAction option.
    /// </summary>
    public bool Validate()
    {
      int minimum;
      int maximum;

      // When a bound is set to the auto-select text, that bound is not enforced.
      if (Localization.Resources.GetString(Localization.Resources.Key.TournamentStructure_LevelAutoSelect) != QuizOptions.Instance.MinimumBlindLevel)
      {
        minimum = TournamentStructure.Level.ParseBigBlind(QuizOptions.Instance.MinimumBlindLevel);
        if (ActualBigBlind < minimum)
          return false;
      }

      if (Localization.Resources.GetString(Localization.Resources.Key.TournamentStructure_LevelAutoSelect) != QuizOptions.Instance.MaximumBlindLevel)
      {
        maximum = TournamentStructure.Level.ParseBigBlind(QuizOptions.Instance.MaximumBlindLevel);
        if (ActualBigBlind > maximum)
          return false;
      }

      int heroIndex = Hero.Index;

      // A specific previous-action requirement needs at least one seat acting before the hero, so
      // the hero cannot be at index 0.
      if (QuizOpponentOptions.OpponentPreviousActionEnum.Any != QuizOpponentOptions.Instance.PreviousAction && 0 == heroIndex)
        return false;

      if (!ValidateAndFixPlayerActions())
        return false;

      if (!ValidateHeroActions())
        return false;

      int limpCount = 0;
      int callCount = 0;
      int raiseCount = 0;
      int pushCount = 0;

      for (int i = 0; i < Players.Count; ++i)
      {
        Player player = Players[i];
        // The cast truncates to whole big blinds, so a stack of 1.9 BB counts as 1. Anything under
        // 1 BB rejects the hand.
        int effectiveStackInBigBlind = (int)ChipsToBigBlinds(player.Stack);

        if (1 > effectiveStackInBigBlind)
          return false;

        if (i == heroIndex)
        {
          if (effectiveStackInBigBlind < QuizHeroOptions.Instance.MinimumStackSize || effectiveStackInBigBlind > QuizHeroOptions.Instance.MaximumStackSize)
            return false;
        }
        else
        {
          if (effectiveStackInBigBlind < QuizOpponentOptions.Instance.MinimumStackSize || effectiveStackInBigBlind > QuizOpponentOptions.Instance.MaximumStackSize)
            return false;

          // Options hold percentages and ranges hold fractions, so an option of 15 becomes 0.15. A
          // negative IncludeRange is left unchanged.
          if (null != player.OpenRange)
          {
            double rangeValue;

            rangeValue = 0.01 * QuizOpponentOptions.Instance.MinimumOpenRange;
            if (0.0 <= player.OpenRange.IncludeRange && player.OpenRange.IncludeRange < rangeValue)
              player.OpenRange = new HandRange(rangeValue);

            rangeValue = 0.01 * QuizOpponentOptions.Instance.MaximumOpenRange;
            if (0.0 <= player.OpenRange.IncludeRange && player.OpenRange.IncludeRange > rangeValue)
              player.OpenRange = new HandRange(rangeValue);
          }

          // The call-versus-hero range is clamped the same way, using the call-range options.
          if (null != player.CallHeroRange)
          {
            double rangeValue;

            rangeValue = 0.01 * QuizOpponentOptions.Instance.MinimumCallRange;
            if (0.0 <= player.CallHeroRange.IncludeRange && player.CallHeroRange.IncludeRange < rangeValue)
              player.CallHeroRange = new HandRange(rangeValue);

            rangeValue = 0.01 * QuizOpponentOptions.Instance.MaximumCallRange;
            if (0.0 <= player.CallHeroRange.IncludeRange && player.CallHeroRange.IncludeRange > rangeValue)
              player.CallHeroRange = new HandRange(rangeValue);
          }

          // Only seats before the hero have acted. A call counts as a limp only when no raise or
          // push came earlier in the order; otherwise it counts as a call.
          if (i < heroIndex)
          {
            switch (player.FirstAction.Type)
            {
              case ActionType.None:
                // An earlier seat with no action makes the hand invalid.
                return false;
              case ActionType.Call:
                if (0 == raiseCount && 0 == pushCount)
                  ++limpCount;
                else
                  ++callCount;
                break;
              case ActionType.Raise:
              case ActionType.RaiseTo:
                ++raiseCount;
                break;
              case ActionType.Push:
                ++pushCount;
                break;
            }
          }
        }
      }

      // Fold needs no check here, because SetPlayerActions forbids every non-fold action for that
      // option.
      switch (QuizOpponentOptions.Instance.PreviousAction)
      {
        case QuizOpponentOptions.OpponentPreviousActionEnum.Any:
        case QuizOpponentOptions.OpponentPreviousActionEnum.Fold:
          break;
        case QuizOpponentOptions.OpponentPreviousActionEnum.LimpOrFold: // no raise
          if (0 < raiseCount || 0 < pushCount)
            return false;
          break;
        case QuizOpponentOptions.OpponentPreviousActionEnum.LimpRaiseOrFold: // no push
          if (0 < pushCount)
            return false;
          break;
        case QuizOpponentOptions.OpponentPreviousActionEnum.RaiseOrFold: // no limp
          if (0 < limpCount || 0 < callCount || 0 < pushCount)
            return false;
          break;
        case QuizOpponentOptions.OpponentPreviousActionEnum.PushOrFold:
          if (0 < limpCount || 0 < callCount || 0 < raiseCount)
            return false;
          break;
      }

      return true;
    }

    /// <summary>
    /// Gives the hero a random share between the hero minimum and the total, then spreads the
    /// remaining chips over the opponents, with the last opponent taking whatever is left. An
    /// attempt fails when any opponent ends up below the minimum or above the maximum. After 100
    /// tries the last attempt's values are returned as they are, and Validate checks the stack
    /// sizes later.
    /// </summary>
    private int[] InitializePlayerStacks(int playerCount, int totalChipCount, int heroIndex)
    {
      //
      // Ensure players dont have to pay less than 1 bb or more than
      // the maximum stack minus every players pay at least 1 bb
      //
      int heroMinimumStack = ActualBigBlind * QuizHeroOptions.Instance.MinimumStackSize;
      int heroMaximumStack = totalChipCount;

      int opponentMinimumStack = ActualBigBlind * QuizOpponentOptions.Instance.MinimumStackSize;
      int opponentMaximumStack = totalChipCount;

      int[] chipStacks = new int[playerCount];

      int attempt = 0;
      bool success = false;
      while (false == success && 100 > attempt)
      {
        success = true;

        // Randomly allocate how much of the total chip count hero player has
        double pctStack = MathUtil.Clamp(s_random.NextDouble(), 0.01, 0.99);
        // Example: with a 100 big blind and a 10 BB minimum, the hero minimum is 1000. With 15000
        // total chips and a share of 0.3, the hero gets 1000 + 14000 × 0.3 = 5200 before rounding.
        chipStacks[heroIndex] = RoundOffStack(heroMinimumStack + (int)((heroMaximumStack - heroMinimumStack) * pctStack));

        // Get the remaining chips
        int chipsLeft = totalChipCount - chipStacks[heroIndex];

        // Distribute the remaining chips to the rest of the players
        int playersLeft = playerCount - 1;
        for (int i = 0; success && i < playerCount; ++i)
        {
          if (i == heroIndex)
            continue;

          if (1 < playersLeft)
          {
            // favour average distribution of chips, with some clubbing ability
            pctStack = MathUtil.Clamp(s_random.NextDouble(), 0.01, 0.99);
            // The base fraction is 1/(playerCount − i), which is 0.25 for six players at i = 2.
            // MathUtil.Bias skews it using a gain of the random value.
            double bias = MathUtil.Bias(1.0 / (playerCount - i), MathUtil.Gain(0.2, pctStack));

            chipStacks[i] = (int)(chipsLeft * bias);

            //Player stack has to be above "blinds" amount and below (maximum-blinds) amount,
            if (chipStacks[i] < opponentMinimumStack)
              chipStacks[i] = opponentMinimumStack;
            else if (chipStacks[i] > opponentMaximumStack)
              chipStacks[i] = opponentMaximumStack;

            chipStacks[i] = RoundOffStack(chipStacks[i]);

            // Clamping up to the minimum can drive chipsLeft negative. The last opponent then
            // fails the minimum check, and the attempt restarts.
            chipsLeft -= chipStacks[i];
          }
          else if (opponentMinimumStack <= chipsLeft)
          {
            // The remainder goes to the last opponent exactly, so on success the stacks sum to
            // totalChipCount.
            chipStacks[i] = chipsLeft;
          }
          else
            success = false;

          if (chipStacks[i] < opponentMinimumStack || chipStacks[i] > opponentMaximumStack)
            success = false;

          --playersLeft;
        }

        ++attempt;
      }

      return chipStacks;
    }

    /// <summary>
    /// Rounds to the nearest multiple of StackRoundOff, where 0 disables rounding, but never below
    /// one unit. Example: with a round-off of 50, 1274 becomes (1274 + 25) / 50 × 50 = 1250, and 10
    /// rounds to 0 and is raised to 50.
    /// </summary>
    private int RoundOffStack(int stack)
    {
      int roundOff = (int)QuizOptions.Instance.StackRoundOff;

      if (0 == roundOff)
        return stack;

      // Round off to nearest roundOff
      int roundStack = ((stack + roundOff / 2) / roundOff) * roundOff;

      // Don't shortchange down to 0 chip stack
      if (roundStack < roundOff)
        roundStack = roundOff;

      return roundStack;
    }

    /// <summary>
    /// Seats a random number of players, inclusive of the configured maximum, after choosing
    /// blinds, stacks and the hero seat. Opponents get a named or randomly chosen opponent model.
    /// Seats act in index order, and the last two seats are the small and big blinds.
    /// </summary>
    private void InitializePlayers()
    {
      int minimumPlayerCount = QuizOptions.Instance.MinimumPlayerCount;
      int maximumPlayerCount = QuizOptions.Instance.MaximumPlayerCount;

      // Randomly allocate the number of players between the QuizOptions
      //  player count min and max
      int playerCount = s_random.Next(minimumPlayerCount, maximumPlayerCount + 1);

      // Randomly choose the blind level
      this.InitializeBlinds(playerCount);

      TournamentStructure tournamentStructure = Tournament.TournamentStructure;
      // The total chips in play are the number of entrants times the starting chip count.
      int totalChipCount = tournamentStructure.PlayerCount * tournamentStructure.ChipCount;

      // Randomly choose a hero index
      int heroIndex = GetHeroIndex(playerCount);
      int[] chipStacks = InitializePlayerStacks(playerCount, totalChipCount, heroIndex);

      for (int i = 0; i < playerCount; ++i)
      {
        // Randomly choose opponent models for each player
        Player newPlayer = AddPlayer(string.Empty, i + 1, chipStacks[i]);
        newPlayer.Index = i;

        // Hero is required to be the index specified
        if (i == heroIndex)
        {
          this.HeroPlayerName = newPlayer.Name;
          continue;
        }

        // Randomly choose opponent
        if ("Random" == QuizOpponentOptions.Instance.OpponentModelName)
        {
          List<string> opponentModelNames = OpponentModelManager.Instance.OpponentModelNames;
          int index = s_random.Next(0, opponentModelNames.Count);

          newPlayer.OpponentModelName = OpponentModelManager.Instance.OpponentModels[opponentModelNames[index]].Name;
        }
        else
        {
          newPlayer.OpponentModelName = QuizOpponentOptions.Instance.OpponentModelName;
        }
      }

      // Renaming can change player names, so the hero name is read again afterwards.
      this.AutoRenamePlayers();

      this.HeroPlayerName = Players[heroIndex].Name;

      //
      // Assign dealer,small blind and big blind
      //
      if (2 < Players.Count)
        this.ButtonPlayerName = Players[playerCount - 3].Name;
      else
        this.ButtonPlayerName = Players[playerCount - 2].Name;

      this.SmallBlindPlayerName = Players[playerCount - 2].Name;
      this.BigBlindPlayerName = Players[playerCount - 1].Name;
    }

    /// <summary>
    /// Index 0 acts first and playerCount − 1 is the big blind. For example, CutOff with 6 players
    /// gives index 2. A position that needs more players than are seated leaves the index at 0.
    /// </summary>
    private int GetHeroIndex(int playerCount)
    {
      int heroIndex = 0;

      switch (QuizHeroOptions.Instance.Position)
      {
        case QuizHeroOptions.HeroPositionEnum.Any:
          // Modify the hero index if the QuizHeroOptions.Action specifies
          //  push or call, push only, call only
          switch (QuizHeroOptions.Instance.Action)
          {
            case QuizHeroOptions.HeroActionEnum.PushOrCall:
              heroIndex = s_random.Next(0, playerCount);
              break;
            case QuizHeroOptions.HeroActionEnum.PushOnly:
              // Random.Next excludes its upper bound, so PushOnly never seats the hero in the big
              // blind. CallOnly never seats the hero at index 0.
              heroIndex = s_random.Next(0, playerCount - 1);
              break;
            case QuizHeroOptions.HeroActionEnum.CallOnly:
              heroIndex = s_random.Next(1, playerCount);
              break;
          }
          break;
        case QuizHeroOptions.HeroPositionEnum.UnderTheGun:
          heroIndex = 0;
          break;
        // Example: with 6 players the hero lands at index 0 or 1, and with 9 players at index 0, 1
        // or 2.
        case QuizHeroOptions.HeroPositionEnum.Early:
          if (4 >= playerCount)
            heroIndex = 0;
          else if (7 >= playerCount)
            heroIndex = s_random.Next(0, 2);
          else
            heroIndex = s_random.Next(0, 3);
          break;
        case QuizHeroOptions.HeroPositionEnum.Middle:
          switch (playerCount)
          {
            case 2:
            case 3:
              heroIndex = 0;
              break;
            case 4:
            case 5:
              heroIndex = 1;
              break;
            case 6:
              heroIndex = s_random.Next(1, 3);
              break;
            case 7:
              heroIndex = s_random.Next(1, 4);
              break;
            case 8:
              heroIndex = s_random.Next(2, 4);
              break;
            case 9:
              heroIndex = s_random.Next(2, 5);
              break;
            case 10:
            default:
              heroIndex = s_random.Next(2, 6);
              break;
          }
          break;
        case QuizHeroOptions.HeroPositionEnum.Late:
          switch (playerCount)
          {
            case 2:
            case 3:
              heroIndex = 0;
              break;
            case 4:
              heroIndex = 1;
              break;
            case 5:
              heroIndex = s_random.Next(1, 3);
              break;
            case 6:
              heroIndex = s_random.Next(2, 4);
              break;
            case 7:
              heroIndex = s_random.Next(3, 5);
              break;
            case 8:
              heroIndex = s_random.Next(3, 6);
              break;
            case 9:
              heroIndex = s_random.Next(4, 7);
              break;
            case 10:
            default:
              heroIndex = s_random.Next(5, 8);
              break;
          }
          break;
        case QuizHeroOptions.HeroPositionEnum.CutOff:
          if (4 <= playerCount)
            heroIndex = playerCount - 4;
          break;
        case QuizHeroOptions.HeroPositionEnum.Button:
          if (3 <= playerCount)
            heroIndex = playerCount - 3;
          break;
        case QuizHeroOptions.HeroPositionEnum.SmallBlind:
          if (2 <= playerCount)
            heroIndex = playerCount - 2;
          break;
        case QuizHeroOptions.HeroPositionEnum.BigBlind:
          if (2 <= playerCount)
            heroIndex = playerCount - 1;
          break;
      }

      return heroIndex;
    }

    /// <summary>
    /// Initialize small blind, big blind and ante from the active Tournament
    /// </summary>
    private void InitializeBlinds(int playerCount)
    {
      TournamentStructure tournamentStructure = Tournament.TournamentStructure;

      int minBB = TournamentStructure.Level.ParseBigBlind(QuizOptions.Instance.MinimumBlindLevel);
      int maxBB = TournamentStructure.Level.ParseBigBlind(QuizOptions.Instance.MaximumBlindLevel);

      TournamentStructure.Level level;

      int minimumLevelIndex = 0;

      if (0 < minBB)
      {
        for (int i = 0; i < tournamentStructure.Levels.Length; ++i)
        {
          level = tournamentStructure.Levels[i];

          if (level.BigBlind < minBB)
            minimumLevelIndex = i;
          else if (level.BigBlind == minBB)
          {
            minimumLevelIndex = i;
            break;
          }
        }
      }

      int maximumLevelIndex = tournamentStructure.Levels.Length - 1;

      if (0 < maxBB)
      {
        for (int i = 0; i < tournamentStructure.Levels.Length; ++i)
        {
          level = tournamentStructure.Levels[i];

          if (level.BigBlind > maxBB)
            break;

          maximumLevelIndex = i;
        }
      }

      int levelIndex = s_random.Next(minimumLevelIndex, maximumLevelIndex + 1);
      level = tournamentStructure.Levels[levelIndex];

      this.BigBlind = level.BigBlind;
      this.SmallBlind = level.SmallBlind;
      this.Ante = level.Ante;
    }

    /// <summary>
    /// Walks the levels in order and moves to each one whose big blind exceeds the current one,
    /// stopping on a coin flip with true. If no flip stops it, it returns false with the last
    /// higher level applied.
    /// </summary>
    private bool IncrementBlinds()
    {
      TournamentStructure tournamentStructure = Tournament.TournamentStructure;
      TournamentStructure.Level level;
      foreach (TournamentStructure.Level levelT in tournamentStructure.Levels)
      {
        level = levelT;
        if (level.BigBlind > this.ActualBigBlind)
        {
          this.BigBlind = level.BigBlind;
          this.SmallBlind = level.SmallBlind;
          this.Ante = level.Ante;

          if (0 < s_random.Next(2))
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Walks the seats before the hero, tracking the bet to call from the big blind. Calls are
    /// topped up to that bet, capped at the stack. Raises become 3× the bet, or a push when the
    /// stack is under 3×, or an all-in call when the stack is under the bet. A push from a stack
    /// below the bet becomes a call. Any other action type fails.
    /// </summary>
    private bool ValidateAndFixPlayerActions()
    {
      int betToCall = ActualBigBlind;

      for (int index = Hero.Index, i = 0; i < index; ++i)
      {
        Player player = Players[i];

        switch (player.FirstAction.Type)
        {
          case ActionType.Fold:
          case ActionType.Check:
            break;
          case ActionType.Call:
            if (player.FirstAction.Amount < betToCall)
              player.FirstAction.Amount = (player.Stack < betToCall) ? player.Stack : betToCall;
            break;
          case ActionType.Raise:
          case ActionType.RaiseTo:
            if (player.Stack < betToCall)
            {
              player.FirstAction.Type = ActionType.Call;
              player.FirstAction.Amount = player.Stack;
            }
            else if (player.Stack < 3 * betToCall)
            {
              // Example: with a 100 big blind, a raise with a 250 stack becomes a 250 push, and a
              // later raise with a 2000 stack becomes 750.
              player.FirstAction.Type = ActionType.Push;
              player.FirstAction.Amount = player.Stack;
              betToCall = player.FirstAction.Amount;
            }
            else
            {
              player.FirstAction.Amount = 3 * betToCall;
              betToCall = player.FirstAction.Amount;
            }
            break;
          case ActionType.Push:
            if (player.Stack < betToCall)
            {
              player.FirstAction.Type = ActionType.Call;
              player.FirstAction.Amount = player.Stack;
            }
            else
              betToCall = player.FirstAction.Amount;
            break;
          default:
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// The check/fold pair always adds one, so this returns true exactly when push or call is
    /// allowed.
    /// </summary>
    private bool ValidateHeroActions()
    {
      int actionCount = 0;

      ActionType allowableActions = Hero.AllowableActions;

      if (ActionType.Push == (allowableActions & ActionType.Push))
        ++actionCount;
      else if (ActionType.Call == (allowableActions & ActionType.Call))
        ++actionCount;

      if (ActionType.Check == (allowableActions & ActionType.Check))
        ++actionCount;
      else
        ++actionCount;

      return 2 == actionCount;
    }

    #endregion

    #region Player Actions

    /// <summary>
    /// Repeats SetPlayerActions up to 100 times until some earlier seat shows an action that fits
    /// PreviousAction; Any and Fold accept at the first seat. When the hero is at index 0 nothing
    /// can match. In that case, or when no round matches, the result of one more SetPlayerActions
    /// call is returned and Validate decides.
    /// </summary>
    private bool InitializePlayerActions()
    {
      bool previousActionCorrect = false;

      int heroIndex = Hero.Index;

      for (int iteration = 0; iteration < 100 && !previousActionCorrect; ++iteration)
      {
        if (SetPlayerActions() && 0 < heroIndex)
        {
          for (int i = 0; i < heroIndex && !previousActionCorrect; ++i)
          {
            switch (QuizOpponentOptions.Instance.PreviousAction)
            {
              case QuizOpponentOptions.OpponentPreviousActionEnum.Any:
              case QuizOpponentOptions.OpponentPreviousActionEnum.Fold:
                previousActionCorrect = true;
                break;
              case QuizOpponentOptions.OpponentPreviousActionEnum.LimpOrFold:
                if (ActionType.Call == Players[i].FirstAction.Type)
                  previousActionCorrect = true;
                break;
              case QuizOpponentOptions.OpponentPreviousActionEnum.LimpRaiseOrFold: // no push
                if (ActionType.Call == Players[i].FirstAction.Type || ActionType.Raise == Players[i].FirstAction.Type || ActionType.RaiseTo == Players[i].FirstAction.Type)
                  previousActionCorrect = true;
                break;
              case QuizOpponentOptions.OpponentPreviousActionEnum.PushOrFold: // no limp
                if (ActionType.Push == Players[i].FirstAction.Type)
                  previousActionCorrect = true;
                break;
              case QuizOpponentOptions.OpponentPreviousActionEnum.RaiseOrFold: // no limp
                if (ActionType.Raise == Players[i].FirstAction.Type || ActionType.RaiseTo == Players[i].FirstAction.Type)
                  previousActionCorrect = true;
                break;
            }
          }
        }
      }

      if (!previousActionCorrect)
        return SetPlayerActions();

      return previousActionCorrect;
    }

    /// <summary>
    /// Clears the preflop action list and gives each seat before the hero a random action, limited
    /// by what the PreviousAction option permits. The hero is set to Fold as a placeholder.
    /// </summary>
    private bool SetPlayerActions()
    {
      int heroIndex = Hero.Index;

      bool mayCall = true;
      bool mayRaise = true;
      bool mayPush = true;

      if (0 < heroIndex)
      {
        switch (QuizOpponentOptions.Instance.PreviousAction)
        {
          case QuizOpponentOptions.OpponentPreviousActionEnum.Any:
            break;
          case QuizOpponentOptions.OpponentPreviousActionEnum.Fold:
            mayCall = false;
            mayRaise = false;
            mayPush = false;
            break;
          case QuizOpponentOptions.OpponentPreviousActionEnum.LimpOrFold: // no raise
            mayRaise = false;
            mayPush = false;
            break;
          case QuizOpponentOptions.OpponentPreviousActionEnum.LimpRaiseOrFold: // no push
            mayPush = false;
            break;
          case QuizOpponentOptions.OpponentPreviousActionEnum.PushOrFold: // no limp
            mayCall = false;
            mayRaise = false;
            break;
          case QuizOpponentOptions.OpponentPreviousActionEnum.RaiseOrFold: // no limp
            mayCall = false;
            mayPush = false;
            break;
        }
      }

      ActionType lastAction = ActionType.Fold;
      int betAmount = 0;

      //
      // Assign opponent action before hero
      // using random and force betting if it is both.
      // the more raise and push the lower the probability they have of folding
      //
      Actions[(int)StreetDefs.Preflop].Clear();
      for (int i = 0; i < heroIndex; ++i)
      {
        Player player = Players[i];

        double effectiveStackInBigBlinds = player.EffectiveStackInBigBlinds;

        //
        // Probability is NoFold/Fold
        //
        double probabilityFold = 0.01 * ((10 > effectiveStackInBigBlinds) ? effectiveStackInBigBlinds : 10) * Players.Count;
        Actions[(int)StreetDefs.Preflop].Add(new GamePlayerAction(player));

        switch (lastAction)
        {
          case ActionType.Raise:
          case ActionType.RaiseTo:
            probabilityFold *= 5;
            break;
          case ActionType.Push:
            probabilityFold *= 10;
            break;
        }

        double random = s_random.NextDouble();

        if (random < probabilityFold)
        {
          player.FirstAction.Type = ActionType.Fold;
          player.FirstAction.Amount = 0;
        }
        else if (5 * ChipsToBigBlinds(betAmount) >= effectiveStackInBigBlinds)
        {
          if (mayPush)
          {
            player.FirstAction.Type = ActionType.Push;
            player.FirstAction.Amount = player.Stack;
            lastAction = ActionType.Push;

            if (player.FirstAction.StreetAmount > betAmount)
              betAmount = player.FirstAction.StreetAmount;
          }
          else
          {
            player.FirstAction.Type = ActionType.Fold;
            player.FirstAction.Amount = 0;
          }
        }
        else if (10 * ChipsToBigBlinds(betAmount) >= effectiveStackInBigBlinds)
        {
          if (mayPush && 0.5 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.Push;
            player.FirstAction.Amount = player.Stack;
            lastAction = player.FirstAction.Type;

            if (player.FirstAction.StreetAmount > betAmount)
              betAmount = player.FirstAction.StreetAmount;
          }
          else if (mayCall && 0.75 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.Call;
            player.FirstAction.Amount = betAmount;
          }
          else
          {
            player.FirstAction.Type = ActionType.Fold;
            player.FirstAction.Amount = 0;
          }
        }
        else if (0 < betAmount)
        {
          if (mayRaise && 0.5 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.RaiseTo;
            // Next(4, 9) returns 4 to 8, so the raise goes to 2× to 4× the bet in half steps, with
            // integer division. Example: a 300 bet gives 600 to 1200.
            player.FirstAction.Amount = betAmount * s_random.Next(4, 9) / 2;
            lastAction = player.FirstAction.Type;

            if (player.FirstAction.StreetAmount > betAmount)
              betAmount = player.FirstAction.StreetAmount;
          }
          else if (mayCall && 0.75 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.Call;
            player.FirstAction.Amount = betAmount;
          }
          else
          {
            player.FirstAction.Type = ActionType.Fold;
            player.FirstAction.Amount = 0;
          }
        }
        else if (10 > effectiveStackInBigBlinds)
        {
          if (mayPush)
          {
            player.FirstAction.Type = ActionType.Push;
            player.FirstAction.Amount = player.Stack;
            lastAction = player.FirstAction.Type;

            if (player.FirstAction.StreetAmount > betAmount)
              betAmount = player.FirstAction.StreetAmount;
          }
          else if (mayCall && 0.75 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.Call;
            player.FirstAction.Amount = betAmount;
          }
          else
          {
            player.FirstAction.Type = ActionType.Fold;
            player.FirstAction.Amount = 0;
          }
        }
        else
        {
          if (mayRaise && 0.5 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.RaiseTo;
            // An unopened pot is raised to 2 to 4 big blinds.
            player.FirstAction.Amount = ActualBigBlind * s_random.Next(4, 9) / 2;
            lastAction = player.FirstAction.Type;
            betAmount = player.FirstAction.StreetAmount;
          }
          else if (mayCall && 0.75 < s_random.NextDouble())
          {
            player.FirstAction.Type = ActionType.Call;
            player.FirstAction.Amount = betAmount;
          }
          else
          {
            player.FirstAction.Type = ActionType.Fold;
            player.FirstAction.Amount = 0;
          }
        }

        // Caps any amount at the player's stack.
        if (player.FirstAction.StreetAmount > player.Stack)
          player.FirstAction.Amount = player.Stack;

        if (ActionType.None == player.FirstAction.Type)
        {
          player.FirstAction.Type = ActionType.Fold;
          player.FirstAction.Amount = 0;
        }
      }

      Player hero = Hero;

      hero.FirstAction.Type = ActionType.Fold;
      hero.FirstAction.Amount = 0;

      return true;
    }

    /// <summary>
    /// Checks that the hero can take the kind of action the options require: push, call, or either.
    /// </summary>
    private bool IsHeroActionValid()
    {
      bool validAction = false;

      switch (QuizHeroOptions.Instance.Action)
      {
        case QuizHeroOptions.HeroActionEnum.PushOrCall:
          validAction = true;
          break;
        case QuizHeroOptions.HeroActionEnum.PushOnly:
          validAction = Hero.AllowPush;
          break;
        case QuizHeroOptions.HeroActionEnum.CallOnly:
          validAction = Hero.AllowCall;
          break;
      }

      return validAction;
    }

    #endregion

    #region Hole Cards

    private QuizOptions.DifficultyEnum GetDifficultyLevel()
    {
      // Random difficulty casts 0, 1 or 2 to the enum.
      if (QuizOptions.DifficultyEnum.Random == QuizOptions.Instance.Difficulty)
        return (QuizOptions.DifficultyEnum)s_random.Next(0, 3);

      return QuizOptions.Instance.Difficulty;
    }

    /// <summary>
    /// Finds hole cards whose edge sits just on the required side of zero. Hands are indexed 1 to
    /// 169 in the current ranking. Index 1 must analyse above favorablePct and index 169 below
    /// unfavorablePct. A run of indexes with edges in the band is located, and a random hand from
    /// that run is assigned.
    /// </summary>
    private bool InitializeHoleCards(Answer requiredAnswer)
    {
      double favorablePct = 0.0;
      double unfavorablePct = 0.0;
      int minimumHandCount;

      switch (GetDifficultyLevel())
      {
        case QuizOptions.DifficultyEnum.Easy:
          // For Push the band is positive and for Fold it is negative. Harder levels use a
          // narrower band and a smaller probing step. Example: Easy push accepts edges above 0.01
          // up to 0.02, probing every 17 hands.
          favorablePct = (Answer.Push == requiredAnswer) ? 0.01 : -0.02;
          unfavorablePct = (Answer.Push == requiredAnswer) ? 0.02 : -0.01;
          minimumHandCount = 17;
          break;
        case QuizOptions.DifficultyEnum.Average:
          favorablePct = (Answer.Push == requiredAnswer) ? 0.005 : -0.01;
          unfavorablePct = (Answer.Push == requiredAnswer) ? 0.01 : -0.005;
          minimumHandCount = 10;
          break;
        case QuizOptions.DifficultyEnum.Expert:
          favorablePct = (Answer.Push == requiredAnswer) ? 0.001 : -0.005;
          unfavorablePct = (Answer.Push == requiredAnswer) ? 0.005 : -0.001;
          minimumHandCount = 5;
          break;
        default:
          favorablePct = (Answer.Push == requiredAnswer) ? 0.01 : -0.02;
          unfavorablePct = (Answer.Push == requiredAnswer) ? 0.02 : -0.01;
          minimumHandCount = 17;
          break;
      }

      ResetAnalysis();

      HandRanking handRanking = HandRankingManager.Instance.CurrentHandRanking;

      double edge = this.AnalyzeHand(handRanking.ToHandString(1));

      // Illegal if the worst hand is either favorable OR unfavorable
      if (0 < (ANALYSISWARNING_SignificantBranchPruned & AnalysisWarningFlags))
        return false;
      else if (edge <= favorablePct)
        return false;

      edge = this.AnalyzeHand(handRanking.ToHandString(169));
      if (edge >= unfavorablePct)
        return false;

      //
      // Linearly probe by the index of increment increasing by about
      // every 10 hands until hand is favorable or unfavorable
      //
      int firstIndex = 1;
      // Probes indexes 1, 1 + step, and so on. It fails at once if a probe is at or below
      // favorablePct, and stops at the first probe whose edge lies above favorablePct and at most
      // unfavorablePct.
      while (firstIndex < 169)
      {
        edge = this.AnalyzeHand(handRanking.ToHandString(firstIndex));

        if (edge <= favorablePct)
          return false;

        if (favorablePct <= edge && edge <= unfavorablePct)
          break;

        firstIndex += minimumHandCount;
      }

      // No favorable or unfavorable cards in the index!
      if (169 < firstIndex)
        return false;

      int lastIndex = firstIndex + minimumHandCount;
      // Extends forward while edges stay at or above favorablePct. When one drops below, it steps
      // back to the last accepted probe.
      while (lastIndex < 169)
      {
        edge = this.AnalyzeHand(handRanking.ToHandString(lastIndex));

        if (edge < favorablePct)
        {
          lastIndex -= minimumHandCount;
          break;
        }

        lastIndex += minimumHandCount;
      }

      if (169 < lastIndex)
        lastIndex = 169;

      // This should never happen since lastIndex = 169 if the 169'th hand
      //  is favorable!  Should be caught by the "edge >= unfavorablePct"
      //  test above
      if (firstIndex == lastIndex)
        return false;

      // The upper bound is inclusive, so any index in the located run can be chosen.
      int randomIndex = s_random.Next(firstIndex, lastIndex + 1);
      string handRankStr = handRanking.ToHandString(randomIndex);
      Hero.HoleCards = DeckUtil.StringToCards(handRankStr);

      // Reanalyze hand to fill in players edge values
      this.AnalyzeHand(handRankStr);

      return true;
    }

    #endregion

    #region private data

    /// <summary>
    /// The user's answer; ActionType.None means the question is still open.
    /// </summary>
    private ActionType _userActionType;
    #endregion
  }
}
