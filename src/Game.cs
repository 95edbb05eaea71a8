/*
 * One hand of a tournament. Players are kept in preflop acting order, the big blind last, once
 * Validate has run; hero, button and blinds are kept by name (or id, from the database) and
 * resolved against the player list. Actions are four street lists of IAction. The analysis
 * members (action tree, push and fold equities, recommendation, user-defined hand ranges) are
 * virtual so that QuizGame and FutureGame can refine them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;

namespace BradeBex.Poker
{
    /// <summary>
    /// Holds one hand and its analysis state. The lifetime runs from Reset, to filling players,
    /// actions and names, to Validate, and then to the lazily built action tree, which any change
    /// to flags or user-defined ranges throws away.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Shared by every Game; Fail writes its warnings here.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Game));

        #region Types

        /// <summary>
        /// Bit flags. EquityInChips is another name for the same bit as ChipEquityMode, so testing
        /// either one gives the same answer.
        /// </summary>
        [Flags]
        public enum GameFlags
        {
            None = 0,
            ChipEquityMode = 0x1,
            EquityInChips = ChipEquityMode,
            PossibleFutureGame = 0x2,
            UncallOverbetRemainder = 0x4,
        }

        public enum StatusDefs
        {
            None,
            Success,
            Error
        }

        public enum Error
        {
            None,
            NoHero,
            NoTournamentStructure,
            HeroCannotAct
        }

        /// <summary>
        /// The values double as indices into the four street lists of Actions, so their order and
        /// the zero start matter.
        /// </summary>
        public enum StreetDefs
        {
            Preflop = 0,
            Flop,
            Turn,
            River
        }

        public enum AnalysisDetailsDataColumnName
        {
            Action,
            HandRange,
            HoldRange,
            GlobalProbability,
            WinRate,
            HeroEquity
        }

        #endregion

        #region Fields

        /// <summary>
        /// After Validate this list is in preflop acting order rather than in the order the players
        /// were added.
        /// </summary>
        private List<Player> _players = new List<Player>();
        private List<List<IAction>> _actions = new List<List<IAction>>();
        private List<string> _boardCards = new List<string>();

        /// <summary>
        /// A cached result of resolving the hero by name or id; the Hero getter resolves it again
        /// when it is null or no longer in _players.
        /// </summary>
        private Player _hero = null;
        private string _heroPlayerName = string.Empty;
        /// <summary>
        /// Used only when _heroPlayerName is empty, because FindPlayer tries the name first. Zero
        /// or less means no id.
        /// </summary>
        private int _heroPlayerID = 0;
        private string _buttonPlayerName = string.Empty;
        private string _smallBlindPlayerName = string.Empty;
        private int _smallBlindPlayerID = 0;
        private string _bigBlindPlayerName = string.Empty;
        private int _bigBlindPlayerID = 0;

        private int _id = 0;
        private int _index = 0;
        private string _name = string.Empty;
        private DateTime _startTime = DateTime.MinValue;
        private long _fileOffset = 0;
        private Tournament _tournament = null;
        private GameFlags _flags = GameFlags.None;
        private int _smallBlind = 0;
        private int _bigBlind = 0;
        private int _ante = 0;
        private string _lastError = string.Empty;

        /// <summary>
        /// Null until PlayerActionTree is first read with a hero present. ResetAnalysis sets it
        /// back to null.
        /// </summary>
        protected PlayerActionTree _playerActionTree = null;

        #endregion

        #region Constructors

        public Game()
        {
            // Reset also builds the four empty street lists that the copy constructor and
            // GetPostedAmount index into.
            Reset();
        }

        /// <summary>
        /// Copies the hand: players (new objects of this game), actions, board, names and blinds.
        /// </summary>
        public Game(Game game)
            : this()
        {
            _id = game._id;
            _index = game._index;
            _name = game._name;
            _startTime = game._startTime;
            _fileOffset = game._fileOffset;
            _tournament = game._tournament;
            _flags = game._flags;
            _smallBlind = game._smallBlind;
            _bigBlind = game._bigBlind;
            _ante = game._ante;
            // Names are taken from the resolved players when they resolve, because this
            // constructor copies no player ids; the copy can only find hero and blinds by name.
            _heroPlayerName = (null != game.Hero) ? game.Hero.Name : game._heroPlayerName;
            _buttonPlayerName = game._buttonPlayerName;
            _smallBlindPlayerName = (null != game.SmallBlindPlayer) ? game.SmallBlindPlayer.Name : game._smallBlindPlayerName;
            _bigBlindPlayerName = (null != game.BigBlindPlayer) ? game.BigBlindPlayer.Name : game._bigBlindPlayerName;
            _boardCards.AddRange(game._boardCards);

            // Players must be copied before actions, since each copied action looks up its player
            // by name among these new objects.
            foreach (Player player in game.Players)
            {
                Player copy = new Player(this, player.Name, player.Seat, player.Stack);
                copy.HoleCards = player.HoleCards;
                _players.Add(copy);
            }

            // Street n of the source goes into _actions[n], one of the lists created by Reset.
            for (int street = 0; street < game.Actions.Count; street++)
            {
                foreach (IAction action in game.Actions[street])
                {
                    IPlayerAction playerAction = action as IPlayerAction;
                    if (null != playerAction)
                        _actions[street].Add(new GamePlayerAction(FindPlayerByName(playerAction.Player.Name), playerAction.Type, street, playerAction.Amount));
                    else
                        _actions[street].Add(new GameAction(this, action.Type));
                }
            }
        }

        #endregion

        #region Hand data

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public long FileOffset
        {
            get { return _fileOffset; }
            set { _fileOffset = value; }
        }

        public Tournament Tournament
        {
            get { return _tournament; }
            set { _tournament = value; }
        }

        public GameFlags Flags
        {
            get { return _flags; }
            set
            {
                _flags = value;
                // Any change of flags, chip-equity mode for example, invalidates the analysis, so
                // the tree is dropped.
                ClearCache();
            }
        }

        public int SmallBlind
        {
            get { return _smallBlind; }
            set { _smallBlind = value; }
        }

        public int BigBlind
        {
            get { return _bigBlind; }
            set { _bigBlind = value; }
        }

        public int Ante
        {
            get { return _ante; }
            set { _ante = value; }
        }

        /// <summary>
        /// The small blind in force: the recorded one, else what the small blind posted.
        /// </summary>
        public int ActualSmallBlind
        {
            // For example, with no recorded small blind and a preflop SmallBlind post of 50, the
            // result is 50. If there is neither, it is 0.
            get { return (0 < _smallBlind) ? _smallBlind : GetPostedAmount(ActionType.SmallBlind); }
        }

        /// <summary>
        /// The big blind in force: the recorded one, else what the big blind posted.
        /// </summary>
        public int ActualBigBlind
        {
            get { return (0 < _bigBlind) ? _bigBlind : GetPostedAmount(ActionType.BigBlind); }
        }

        /// <summary>
        /// Returns 0 rather than dividing by zero when no big blind is known. For example, 1500
        /// chips at a big blind of 100 gives 15.0.
        /// </summary>
        public double ChipsToBigBlinds(int chips)
        {
            int bigBlind = ActualBigBlind;
            return (0 < bigBlind) ? (double)chips / bigBlind : 0;
        }

        public int BigBlindsToChips(int bigBlinds)
        {
            // Gives 0 whenever ActualBigBlind is 0.
            return bigBlinds * ActualBigBlind;
        }

        /// <summary>
        /// Four street lists, preflop first.
        /// </summary>
        public List<List<IAction>> Actions
        {
            get { return _actions; }
        }

        public List<string> BoardCards
        {
            get { return _boardCards; }
            set { _boardCards = value; }
        }

        public string LastError
        {
            get { return _lastError; }
        }

        /// <summary>
        /// Searches preflop only and returns the amount of the first player action of that type, or
        /// 0 when there is none.
        /// </summary>
        private int GetPostedAmount(ActionType postType)
        {
            foreach (IAction action in _actions[(int)StreetDefs.Preflop])
            {
                if (postType == action.Type && action is IPlayerAction)
                    return ((IPlayerAction)action).Amount;
            }
            return 0;
        }

        #endregion

        #region Players

        public List<Player> Players
        {
            get { return _players; }
        }

        public Player Hero
        {
            get
            {
                // The containment check catches a cached player that was dropped from _players,
                // after Reset for example, and resolves it again.
                if (null == _hero || !_players.Contains(_hero))
                    _hero = FindPlayer(_heroPlayerName, _heroPlayerID);
                return _hero;
            }
            set
            {
                _hero = value;
                // Setting a player replaces any id key with that player's name, so later lookups
                // go by name.
                _heroPlayerName = (null != value) ? value.Name : string.Empty;
                _heroPlayerID = 0;
            }
        }

        public int HeroIndex
        {
            get { return (null != Hero) ? Hero.Index : -1; }
        }

        public string HeroPlayerName
        {
            // Falls back to the stored name when that name matches no player, so LastError
            // messages can still show it.
            get { return (null != Hero) ? Hero.Name : _heroPlayerName; }
            set
            {
                _heroPlayerName = value;
                _heroPlayerID = 0;
                _hero = null;
            }
        }

        public int HeroPlayerID
        {
            // Write-only. It clears the name because FindPlayer would otherwise prefer the name
            // over the id.
            set
            {
                _heroPlayerID = value;
                _heroPlayerName = string.Empty;
                _hero = null;
            }
        }

        public string ButtonPlayerName
        {
            get { return _buttonPlayerName; }
            set { _buttonPlayerName = value; }
        }

        public Player Button
        {
            // The button is kept by name only; no id form exists for it.
            get { return FindPlayer(_buttonPlayerName, 0); }
        }

        public string SmallBlindPlayerName
        {
            get { return (null != SmallBlindPlayer) ? SmallBlindPlayer.Name : _smallBlindPlayerName; }
            set
            {
                _smallBlindPlayerName = value;
                _smallBlindPlayerID = 0;
            }
        }

        public int SmallBlindPlayerID
        {
            set
            {
                _smallBlindPlayerID = value;
                _smallBlindPlayerName = string.Empty;
            }
        }

        public Player SmallBlindPlayer
        {
            // Resolved again on each read, so it follows the current players list.
            get { return FindPlayer(_smallBlindPlayerName, _smallBlindPlayerID); }
        }

        public string BigBlindPlayerName
        {
            get { return (null != BigBlindPlayer) ? BigBlindPlayer.Name : _bigBlindPlayerName; }
            set
            {
                _bigBlindPlayerName = value;
                _bigBlindPlayerID = 0;
            }
        }

        public int BigBlindPlayerID
        {
            set
            {
                _bigBlindPlayerID = value;
                _bigBlindPlayerName = string.Empty;
            }
        }

        public Player BigBlindPlayer
        {
            get { return FindPlayer(_bigBlindPlayerName, _bigBlindPlayerID); }
        }

        public Player AddPlayer(string name, int seat, int stack)
        {
            Player player = new Player(this, name, seat, stack);
            _players.Add(player);
            return player;
        }

        public Player AddPlayer(int id, string name, int seat, int stack)
        {
            Player player = AddPlayer(name, seat, stack);
            player.ID = id;
            return player;
        }

        /// <summary>
        /// Returns the first player with that name; duplicate names after the first are unreachable
        /// this way.
        /// </summary>
        public Player FindPlayerByName(string name)
        {
            foreach (Player player in _players)
            {
                if (player.Name == name)
                    return player;
            }
            return null;
        }

        public Player FindPlayerByID(int id)
        {
            foreach (Player player in _players)
            {
                if (player.ID == id)
                    return player;
            }
            return null;
        }

        /// <summary>
        /// A non-empty name wins. An id counts only when the name is empty and the id is above 0;
        /// otherwise the result is null.
        /// </summary>
        private Player FindPlayer(string name, int id)
        {
            if (!string.IsNullOrEmpty(name))
                return FindPlayerByName(name);
            else if (0 < id)
                return FindPlayerByID(id);
            else
                return null;
        }

        /// <summary>
        /// Names each unnamed player after its seat.
        /// </summary>
        public void AutoRenamePlayers()
        {
            foreach (Player player in _players)
            {
                // For example, an unnamed player in seat 3 becomes "Player3".
                if (string.IsNullOrEmpty(player.Name))
                    player.Name = string.Format("Player{0}", player.Seat);
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Empties the hand: players, actions, board, names, blinds, tournament and analysis.
        /// </summary>
        public void Reset()
        {
            // This runs from the constructor too. Field initializers such as
            // _userDefinedHandRanges run before constructor bodies, so clearing them here is
            // valid.
            _players.Clear();
            _actions.Clear();
            // One list per StreetDefs value: four lists, preflop first.
            foreach (StreetDefs street in Enum.GetValues(typeof(StreetDefs)))
                _actions.Add(new List<IAction>());
            // A new list rather than Clear, so a list obtained earlier through BoardCards is left
            // as it was.
            _boardCards = new List<string>();
            _hero = null;
            _heroPlayerName = _buttonPlayerName = _smallBlindPlayerName = _bigBlindPlayerName = string.Empty;
            _heroPlayerID = _smallBlindPlayerID = _bigBlindPlayerID = 0;
            _smallBlind = _bigBlind = _ante = 0;
            _tournament = null;
            _lastError = string.Empty;
            _playerActionTree = null;
            _userDefinedHandRanges.Clear();
        }

        /// <summary>
        /// Puts the players in preflop acting order (the big blind last), resolves hero and blinds,
        /// and checks and corrects every action street by street. Returns false with LastError set
        /// when the hand does not hold together.
        /// </summary>
        public bool Validate(string file)
        {
            // Cleared first so that a successful run leaves no message from an earlier failure.
            _lastError = string.Empty;
            try
            {
                if (0 == _players.Count)
                    return Fail(file, "no players");

                // Ordering must come before the hero check and before analysis, because player
                // order changes what the action tree sees.
                OrderPlayers();

                if (null == Hero)
                    return Fail(file, string.Format("hero '{0}' is not a player", _heroPlayerName));

                for (int street = 0; street < _actions.Count; street++)
                {
                    foreach (IAction action in _actions[street])
                    {
                        GamePlayerAction playerAction = action as GamePlayerAction;
                        if (null == playerAction)
                            continue;
                        // An action whose player did not resolve, through a name with no matching
                        // player, fails the hand instead of being skipped.
                        if (null == playerAction.Player)
                            return Fail(file, string.Format("action '{0}' of a player not in the game", playerAction.Type));
                        playerAction.Validate();
                    }
                }
                // The tree may have been built under the old player order, so it is dropped to be
                // rebuilt on next use.
                ResetAnalysis();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during validation becomes a false return with LastError set,
                // instead of propagating.
                return Fail(file, ex.Message);
            }
        }

        private bool Fail(string file, string message)
        {
            // For example, a file "h.txt" and a game "G1" give "h.txt: game G1: no players".
            _lastError = string.Format("{0}: game {1}: {2}", file, _name, message);
            log.Warn(_lastError);
            return false;
        }

        /// <summary>
        /// Seat order, turned so that the big blind (else the seat after the small blind, else
        /// the second seat after the button) comes last.
        /// </summary>
        private void OrderPlayers()
        {
            // Blind and button references are taken before sorting; sorting moves players but
            // keeps the same objects, so IndexOf still finds them.
            Player bigBlind = BigBlindPlayer;
            Player smallBlind = SmallBlindPlayer;
            Player button = Button;
            // Sorts by seat to give the base circular order that the rotation below turns.
            _players.Sort(delegate(Player x, Player y) { return x.Seat.CompareTo(y.Seat); });

            int last = -1;
            if (null != bigBlind)
                last = _players.IndexOf(bigBlind);
            else if (null != smallBlind)
                last = (_players.IndexOf(smallBlind) + 1) % _players.Count;
            else if (null != button)
                last = (_players.IndexOf(button) + ((2 < _players.Count) ? 2 : 1)) % _players.Count;

            // When no blind or button resolves, last stays -1 and plain seat order is kept.
            if (0 <= last)
            {
                List<Player> ordered = new List<Player>();
                for (int i = 1; i <= _players.Count; i++)
                    ordered.Add(_players[(last + i) % _players.Count]);
                _players.Clear();
                _players.AddRange(ordered);
            }

            // Called once the final order is in place.
            foreach (Player player in _players)
                player.ClearIndex();
        }

        public override string ToString()
        {
            return _name;
        }

        #endregion

        #region Analysis

        /// <summary>
        /// Bit of AnalysisWarningFlags: a branch holding at least 10% of the hands was cut off.
        /// </summary>
        public const int ANALYSISWARNING_SignificantBranchPruned = 0x2;

        /// <summary>
        /// Exposed through FutureGameOpponentModelNames; nothing in Game itself fills it.
        /// </summary>
        private Hashtable _futureGameOpponentModelNames = new Hashtable();
        /// <summary>
        /// Keyed by node path. Each change clears the cache so that the tree is rebuilt with the
        /// new ranges.
        /// </summary>
        private Dictionary<string, HandRange> _userDefinedHandRanges = new Dictionary<string, HandRange>();
        /// <summary>
        /// Snapshots for nested save and restore, last saved first restored.
        /// </summary>
        private Stack<Dictionary<string, HandRange>> _savedUserDefinedHandRanges = new Stack<Dictionary<string, HandRange>>();

        /// <summary>
        /// Built on first use once there is a hero, dropped by ResetAnalysis.
        /// </summary>
        public virtual PlayerActionTree PlayerActionTree
        {
            get
            {
                // Stays null while there is no hero, so callers must handle a null tree.
                if (null == _playerActionTree && null != Hero)
                {
                    if (FutureGame.IsQualified(this))
                        _flags |= GameFlags.PossibleFutureGame;
                    // Payouts go into ICM before construction, in case the tree's outcomes read
                    // them during Initialize.
                    SetPayouts();
                    _playerActionTree = new PlayerActionTree(this);
                    _playerActionTree.Initialize();
                }
                return _playerActionTree;
            }
            set { _playerActionTree = value; }
        }

        /// <summary>
        /// Success when the hero's own action goes the way of the recommendation (push or call
        /// against fold or check).
        /// </summary>
        public virtual StatusDefs Status
        {
            get
            {
                ActionType recommendation = Recommendation;
                if (ActionType.None == recommendation)
                    return StatusDefs.None;
                // Compares which side of Call the hero's first action and the recommendation fall
                // on in the ActionType order. For example, a hero Push against a recommended Call
                // counts as Success.
                return ((ActionType.Call <= Hero.FirstAction.Type) == (ActionType.Call <= recommendation)) ? StatusDefs.Success : StatusDefs.Error;
            }
        }

        /// <summary>
        /// Push (or call) when pushing gains at least the hero's edge over folding, else fold (or
        /// check); None when the hand cannot be analysed.
        /// </summary>
        public virtual ActionType Recommendation
        {
            get
            {
                if (!CanAnalyze)
                    return ActionType.None;

                // Both sides are rounded to four places so that floating noise cannot flip the
                // choice. For example, an edge of -0.00004 rounds to zero, and with a HeroEdge of
                // 0 the answer is a push.
                double edge = Math.Round(EquityPush - EquityFold, 4, MidpointRounding.AwayFromZero);
                if (edge >= Math.Round(Hero.HeroEdge, 4, MidpointRounding.AwayFromZero))
                    return Hero.AllowPush ? ActionType.Push : ActionType.Call;
                return Hero.AllowCheck ? ActionType.Check : ActionType.Fold;
            }
        }

        public virtual Hashtable FutureGameOpponentModelNames
        {
            get { return _futureGameOpponentModelNames; }
        }

        /// <summary>
        /// How many future hands deep this game is; 0 for a played hand.
        /// </summary>
        public virtual int RecursionLevel
        {
            get { return 0; }
        }

        /// <summary>
        /// The probability of reaching this hand at all.
        /// </summary>
        public virtual double GlobalProbability
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Drops the action tree with every range, outcome and future game it has worked out.
        /// </summary>
        public virtual void ClearCache()
        {
            ResetAnalysis();
        }

        public virtual HandRange GetUserDefinedHandRange(string path)
        {
            HandRange handRange;
            // Returns null when no range is set for the path.
            return _userDefinedHandRanges.TryGetValue(path, out handRange) ? handRange : null;
        }

        /// <summary>
        /// The hero's equity if it pushes now: a share of the prize pool, or chips in chip-equity
        /// mode.
        /// </summary>
        public double EquityPush
        {
            get { return ComputeEquity(PlayerActionTree.ViewFilter.Push); }
        }

        /// <summary>
        /// The hero's equity if it folds now.
        /// </summary>
        public double EquityFold
        {
            get { return ComputeEquity(PlayerActionTree.ViewFilter.Fold); }
        }

        private double ComputeEquity(PlayerActionTree.ViewFilter viewMode)
        {
            // Reading the property may build the tree. With no hero there is none, and the equity
            // is reported as 0.
            PlayerActionTree tree = PlayerActionTree;
            if (null == tree)
                return 0.0;

            // ICM's payouts are set through its type, not per game, so they are set again before
            // each evaluation to match this game's tournament.
            SetPayouts();
            PlayerActionTree.ViewFilter oldViewMode = tree.ViewMode;
            // Push and fold share one tree and differ only in view mode. The finally block
            // restores the caller's mode even if Equity throws.
            tree.ViewMode = viewMode;
            try
            {
                return tree.Equity;
            }
            finally
            {
                tree.ViewMode = oldViewMode;
            }
        }

        /// <summary>
        /// The outcomes' ICM reads the payouts of the tournament's structure from ICM.
        /// </summary>
        private void SetPayouts()
        {
            // With no tournament or structure, ICM keeps whatever payouts it already holds.
            TournamentStructure structure = (null != _tournament) ? _tournament.TournamentStructure : null;
            if (null != structure)
            {
                ICM.Payouts = structure.Payouts;
                ICM.ChipPayout = structure.ChipPayout;
            }
        }

        public bool CanAnalyze
        {
            get { return Error.None == AnalysisError; }
        }

        public Error AnalysisError
        {
            // Checks run in a fixed order, so a hand with no hero reports NoHero even if it has no
            // structure either.
            get
            {
                if (null == Hero)
                    return Error.NoHero;
                // Chip-equity mode needs no payout structure; every other mode needs at least one
                // payout.
                if (0 == (GameFlags.ChipEquityMode & _flags))
                {
                    TournamentStructure structure = (null != _tournament) ? _tournament.TournamentStructure : null;
                    if (null == structure || 0 == structure.Payouts.Length)
                        return Error.NoTournamentStructure;
                }
                if (!Hero.AllowPush && !Hero.AllowCall)
                    return Error.HeroCannotAct;
                return Error.None;
            }
        }

        public int AnalysisWarningFlags
        {
            get
            {
                // Reading this may build the whole tree.
                PlayerActionTree tree = PlayerActionTree;
                return (null != tree && tree.SignificantBranchPruned) ? ANALYSISWARNING_SignificantBranchPruned : 0;
            }
        }

        /// <summary>
        /// Gives the hero a hand of the class ("AKs") and returns by how much pushing it beats
        /// folding beyond the hero's edge: above 0 the hand is a push.
        /// </summary>
        public double AnalyzeHand(string hand)
        {
            // Needs a hero, and overwrites its hole cards without restoring them. For example, a
            // push equity of 0.312, a fold equity of 0.300 and a HeroEdge of 0.01 give 0.002,
            // which makes the hand a push.
            Hero.HoleCards = DeckUtil.StringToCards(hand);
            return EquityPush - EquityFold - Hero.HeroEdge;
        }

        public void ResetAnalysis()
        {
            // Drops only the tree. User-defined ranges and flags are kept, so the next read
            // rebuilds the tree from them.
            _playerActionTree = null;
        }

        /// <summary>
        /// Each player's stack before blinds and antes, in player order.
        /// </summary>
        public int[] ComputeInitialStacksBeforePosting()
        {
            int[] stacks = new int[_players.Count];
            for (int i = 0; i < _players.Count; i++)
                stacks[i] = _players[i].Stack;
            return stacks;
        }

        public PlayerActionTreeNode FindOpenPlayerActionNode(Player player)
        {
            PlayerActionTree tree = PlayerActionTree;
            // Like the other tree lookups, this returns null when no tree can be built for lack of
            // a hero.
            return (null != tree) ? tree.FindOpenPlayerActionNode(player) : null;
        }

        public PlayerActionTreeNode FindCallPlayerActionNode(Player player)
        {
            PlayerActionTree tree = PlayerActionTree;
            return (null != tree) ? tree.FindCallHeroPlayerActionNode(player) : null;
        }

        /// <summary>
        /// Sets the hand range of the node with this path (see PlayerActionTreeNode.Path); null
        /// clears it.
        /// </summary>
        public void SetUserDefinedHandRange(string path, HandRange handRange)
        {
            if (null == handRange)
                _userDefinedHandRanges.Remove(path);
            else
                _userDefinedHandRanges[path] = handRange;
            // Every range change, including removal, drops the tree so that no stale results
            // survive.
            ClearCache();
        }

        public void ClearUserDefinedHandRange(string path)
        {
            SetUserDefinedHandRange(path, null);
        }

        public void SaveUserDefinedHandRanges()
        {
            // Pushes a copy, so later edits to the live ranges do not reach the snapshot; the
            // HandRange objects themselves are shared.
            _savedUserDefinedHandRanges.Push(new Dictionary<string, HandRange>(_userDefinedHandRanges));
        }

        public void RestoreUserDefinedHandRanges()
        {
            // Pop throws InvalidOperationException when nothing was saved, so each restore needs
            // an earlier save.
            _userDefinedHandRanges = _savedUserDefinedHandRanges.Pop();
            ClearCache();
        }

        #endregion
    }
}
