/*
 * Models one player's action in a hand and works out chip figures from the game's per-street
 * action lists instead of storing them. The player is kept by name and looked up again through the
 * game. Stacks chain backwards: an action's starting stack is the current stack of the same
 * player's previous action. Validate uses these figures to rewrite the recorded type and amount
 * against stacks and earlier bets, and the text, XML and localized views read the corrected
 * values. Action types are tested as bit flags, so one value can carry several types.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.IO;

using log4net;

using BradeBex.General;

namespace BradeBex.Poker
{
	public class GamePlayerAction : IPlayerAction
	{
		static readonly ILog log = LogManager.GetLogger(typeof(GamePlayerAction));

		private enum Elem
		{
			Action, 
		};

		private enum Attr
		{
			amount,
			index,
			type,
		};

		/// <summary>
		/// _game and _playerName are set only when a non-null player is given. Without them, Player
		/// and every figure built on it throw a NullReferenceException.
		/// </summary>
		private Game _game = null;
		private string _playerName = String.Empty;
		private ActionType _type = ActionType.None;
		private int _streetIndex = 0;
		private int _amount = 0;

		public GamePlayerAction()
		{
		}

		public GamePlayerAction(Player player)
			: this()
		{
			if (null != player)
			{
				_game = player.Game;
				_playerName = player.Name;
			}
		}

		public GamePlayerAction(Player player, ActionType type, int streetIndex)
			: this(player)
		{
			_type = type;
			_streetIndex = streetIndex;
		}

		/// <summary>
		/// Fold and Check always record 0 and Push records the player's whole stack, so the amount
		/// argument is used only for the other types.
		/// </summary>
		public GamePlayerAction(Player player, ActionType type, int streetIndex, int amount)
			: this(player, type, streetIndex)
		{
            if (ActionType.Fold == (ActionType.Fold & type) ||
                ActionType.Check == (ActionType.Check & type))
            {
				Amount = 0;
			}
            else if (ActionType.Push == (ActionType.Push & type))
			{
				Amount = Player.Stack;
			}
			else
			{
				Amount = amount;
			}
		}

		public int StreetIndex
		{
			get { return _streetIndex; }
		}

		public Game Game
		{
			get { return _game; }
		}

		/// <summary>
		/// Looks the player up by name on every read, and the search helpers below compare the
		/// objects this returns.
		/// </summary>
		public Player Player
		{
			get { return _game.FindPlayerByName(_playerName); }
		}

		public ActionType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int Amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		/// <summary>
		/// Chips the player has put in on this street so far, including this action. It is the
		/// starting stack of the player's first action on the street minus this action's current
		/// stack. For example, posting 50 from 1500 and then raising 250 gives 1500 - 1200 = 300.
		/// </summary>
		public virtual int StreetAmount
		{
			get
			{
				if (null == _game)
					return 0;
				IPlayerAction action = MyFirstActionThisStreet;
				if (null != action)
					return action.StartingStack - CurrentStack;
                else
					return Player.Stack - CurrentStack;
			}
		}

		public int TotalAmount
		{
			get
			{
				return Player.Stack - CurrentStack;
			}
		}

		/// <summary>
		/// Chains through MyPreviousAction, so earlier actions of the player must already hold
		/// their final amounts.
		/// </summary>
		public int StartingStack
		{
			get
			{
				IPlayerAction action = MyPreviousAction;
				if (null != action)
				{
					return action.CurrentStack;
				}
				else
				{
					// shouldn't happen, but as a sanity check:
                    if (null == Player || Player.Stack < Player.Ante)
						return 0;
                    else
                        return Player.Stack - Player.Ante;
				}
			}
		}

		/// <summary>
		/// Return and Win add Amount back, and any other type subtracts it. An amount larger than
		/// the starting stack gives 0: 1500 less 300 is 1200, but 1500 less 2000 is 0.
		/// </summary>
		public int CurrentStack
		{
			get
			{
				int ret = 0;
                if (ActionType.Return == (ActionType.Return & Type) ||
                    ActionType.Win == (ActionType.Win & Type))
                    ret = StartingStack + Amount;
                else if (StartingStack >= Amount)
                    ret = StartingStack - Amount;
				
				return ret;
			}
		}

		/// <summary>
		/// Takes the largest starting stack among earlier actions on this street (only while this
		/// action is not a fold). Any later all-in with a larger starting stack raises it further,
		/// and the result is then limited to this action's own starting stack.
		/// </summary>
		private int EffectiveStartingStack
		{
			get
			{
				int startingStack = 0;
				bool found = false;
                List<IAction> actions = Game.Actions[StreetIndex];
				for (int i = 0; i < actions.Count; ++i)
				{
					if (actions[i] is IPlayerAction)
					{
						IPlayerAction playerAction = (actions[i] as IPlayerAction);
						if (found)
						{
							// potential larger stack that could have been all-in
                            if (ActionType.All_In == (ActionType.All_In & playerAction.Type)
                                && playerAction.StartingStack > startingStack)
							{
								startingStack = playerAction.StartingStack;
							}
						}
						else
						{
							if (playerAction == this)
							{
								found = true;
							}
							else
							{
                                if (ActionType.Fold != (ActionType.Fold & Type) && startingStack < playerAction.StartingStack)
									startingStack = playerAction.StartingStack;
							}
						}
					}
				}

				if (startingStack < StartingStack)
					return startingStack;
				else
					return StartingStack;
			}
		}

		private int MaxPreviousPlayerActionAmount
		{
			get
			{
				IPlayerAction action = MaxPreviousPlayerAction;
				return null != action ? action.StreetAmount : 0;
			}
		}

		/// <summary>
		/// Scans this street up to this action and keeps the earliest action with the strictly
		/// largest StreetAmount. Returns null when no earlier action put chips in, which callers
		/// read as 0.
		/// </summary>
		public IPlayerAction MaxPreviousPlayerAction
		{
			get
			{
				int maxActionAmount = 0;
				IPlayerAction maxAction = null;
                List<IAction> actions = Game.Actions[StreetIndex];
				for (int i = 0; i < actions.Count; ++i)
				{
					if (actions[i] is IPlayerAction)
					{
						IPlayerAction playerAction = (actions[i] as IPlayerAction);
						if (playerAction == this)
						{
							break;
						}
						else if (maxActionAmount < playerAction.StreetAmount)
						{
							maxAction = playerAction;
							maxActionAmount = playerAction.StreetAmount;
						} 
					}
				}

				return maxAction;
			}
		}

		private int AmountToCall
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Searches this street first and then walks back through earlier streets, so the result is
		/// the player's latest action before this one anywhere in the hand.
		/// </summary>
		public IPlayerAction MyPreviousAction
		{
			get
			{
				IPlayerAction ret = null;
                for (int i = StreetIndex; 0 <= i; --i)
				{
					ret = GetMyPreviousAction(i);
					if (null != ret)
						break;
				}

				return ret;
			}
		}

		/// <summary>
		/// On this action's own street the scan stops at this action. On an earlier street this
		/// action is absent, so the whole street is scanned and the last match wins.
		/// </summary>
		private IPlayerAction GetMyPreviousAction(int streetIndex)
		{
			if (0 > streetIndex)
				return null;

			IPlayerAction ret = null;
            for (int i = 0; i < Game.Actions[streetIndex].Count; ++i)
			{
				IAction action = Game.Actions[streetIndex][i];
				if (action == this)
				{
					break;
				}
				else if (action is IPlayerAction && ((IPlayerAction)action).Player == this.Player)
					ret = (IPlayerAction)action;
			}

			return ret;
		}

		/// <summary>
		/// The search does not stop at this action, so if this is the player's first action on the
		/// street it returns this action itself.
		/// </summary>
		private IPlayerAction MyFirstActionThisStreet
		{
			get
			{
				IPlayerAction ret = null;
                List<IAction> actions = Game.Actions[StreetIndex];
				for (int i = 0; i < actions.Count; ++i)
				{
					IAction action = actions[i];
					if (action is IPlayerAction && ((IPlayerAction)action).Player == this.Player)
					{
						ret = (IPlayerAction)action;
						break;
					}
				}

				return ret;
			}
		}

		/// <summary>
		/// Ensure the action type makes sense for the player.  Alter player action if necessary.
		/// </summary>
		/// 
		public void Validate()
		{
			int maxActionAmount;
			IPlayerAction myPreviousAction;

            // The blocks below run in order, and each tests the type as left by the blocks before
            // it: a Bet turned into Raise is then adjusted by the Raise block, and a push made
            // here is then checked by the Push block. A fold with an empty starting stack becomes
            // a check, and a fold always records 0.
            if (ActionType.Fold == (ActionType.Fold & Type))
			{
				maxActionAmount = MaxPreviousPlayerActionAmount;
				myPreviousAction = GetMyPreviousAction(StreetIndex);
				if (0 < StartingStack)
					; // do nothing
				else
					Type = ActionType.Check;
				
				Amount = 0;
			}

            if (ActionType.Check == (ActionType.Check & Type))
			{
			}

            if (ActionType.Call == (ActionType.Call & Type))
            {
                // The amount to match is the largest earlier street amount. Preflop it is raised
                // to at least the big blind, then capped at EffectiveStartingStack.
                int amtToCall = MaxPreviousPlayerActionAmount;
                int tempStack;
                
                if (0 == StreetIndex && amtToCall < Game.BigBlind)
                {
                    amtToCall = Game.BigBlind;
                    tempStack = EffectiveStartingStack;
                    if (amtToCall > tempStack)
                        amtToCall = tempStack;
                }

                
                myPreviousAction = GetMyPreviousAction(StreetIndex);
                int myStreetAmount = myPreviousAction != null ? myPreviousAction.StreetAmount : 0;

                // The player's earlier chips on this street already cover the amount to match, so
                // the action is rewritten as a check.
                if (myStreetAmount >= amtToCall)
                {
                    // this really was a check
                    Type = ActionType.Check;
                    Amount = 0;
                }

                else if (Amount < amtToCall)
                {
                    // A short amount is topped up to the difference, or set to the whole starting
                    // stack when the stack cannot cover it. With 300 to match and 100 already in,
                    // a stack of 1000 gives 200 and a stack of 150 gives 150. An over-call is cut
                    // back the same way, so 300 recorded with 100 already in becomes 200.
                    if (amtToCall < StartingStack + myStreetAmount)
                        Amount = amtToCall - myStreetAmount;
                    else
                        Amount = StartingStack;
                }
                else if (Amount + myStreetAmount > amtToCall)
                    Amount = amtToCall - myStreetAmount;
            }

            if (ActionType.Bet == (ActionType.Bet & Type))
			{
				// A bet that exceeds chips already put in on this street becomes a raise. If it
				// takes the whole starting stack, it becomes a push of exactly that stack.
				maxActionAmount = MaxPreviousPlayerActionAmount;

				if (maxActionAmount > 0 && StreetAmount > maxActionAmount)
				{
					Type = ActionType.Raise;
                    if (Amount >= StartingStack)
                    {
                        Amount = StartingStack;
                        Type = ActionType.Push;
                    }
				}
			}

            if (ActionType.Raise == (ActionType.Raise & Type))
			{
				// Assigning plain Raise drops any other flags. Subtracting the player's earlier
				// street amount leaves only the new chips, so 400 with 100 already in becomes 300.
				Type = ActionType.Raise;
                myPreviousAction = GetMyPreviousAction(StreetIndex);
				if (null != myPreviousAction)
					Amount -= myPreviousAction.StreetAmount;
			}

            if (ActionType.RaiseTo == (ActionType.RaiseTo & Type))
            {
                // A RaiseTo that reaches the starting stack becomes a push of exactly that stack.
                if (Amount >= StartingStack)
                {
                    Amount = StartingStack;
                    Type = ActionType.Push;
                }
			}

            if (ActionType.Push == (ActionType.Push & Type))
            {
                // A push takes the whole starting stack. It turns into a call when an earlier
                // action on the street put in at least as much.
                maxActionAmount = MaxPreviousPlayerActionAmount;
                Amount = StartingStack;
                if (maxActionAmount >= StreetAmount)
                    Type = ActionType.Call;
            }
		}

		/// <summary>
		/// Get the string that represents the action type
		/// </summary>
		public string TypeString
		{
			// The setter parses text ignoring case, and unknown text becomes None.
			get { return GetTypeString(Type); }
			set { Type = TypeFromString(value); }
		}

        /// <summary>
        /// Writes the enum name of the type, not TypeString, and writes the street amount only when
        /// it is positive.
        /// </summary>
        public XmlElement ToElement(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(XmlUtil.Elem.Action.ToString());
            element.SetAttribute(XmlUtil.Attr.name.ToString(), Player.Name);
            element.SetAttribute(XmlUtil.Attr.type.ToString(), Type.ToString());
            int amt = StreetAmount;
            if (0 < amt)
                element.SetAttribute(XmlUtil.Attr.amount.ToString(), amt.ToString());

            return (element);
        }

		public override string ToString()
		{
			if (0 < Amount)
				return string.Format("{0} {1} {2}", Player.Name, TypeString, Amount);
			else
				return string.Format("{0} {1}", Player.Name, TypeString);
		}

		/// <summary>
		/// Only the seven listed words are accepted, so ante, blind, return and win types cannot be
		/// read back from text.
		/// </summary>
		public static ActionType TypeFromString(string typeString)
		{
			if (0 == String.Compare("fold", typeString, true))
				return ActionType.Fold;
			else if (0 == String.Compare("check", typeString, true))
				return ActionType.Check;
			else if (0 == String.Compare("call", typeString, true))
				return ActionType.Call;
			else if (0 == String.Compare("bet", typeString, true))
				return ActionType.Bet;
			else if (0 == String.Compare("raise", typeString, true))
				return ActionType.Raise;
            else if (0 == String.Compare("raiseto", typeString, true))
                return ActionType.RaiseTo;
			else if (0 == String.Compare("push", typeString, true))
				return ActionType.Push;
			else
				return ActionType.None;
		}

		/// <summary>
		/// Flags are tested in a fixed order and the first match wins. Raise and RaiseTo both read
		/// "Raise", and no match leaves "None".
		/// </summary>
		public static string GetTypeString(ActionType type)
		{
			string ret = "None";
			
            if (ActionType.Ante == (ActionType.Ante & type))
				ret = "Ante";
            else if (ActionType.SmallBlind == (ActionType.SmallBlind & type))
				ret = "Small blind";
            else if (ActionType.BigBlind == (ActionType.BigBlind & type))
				ret = "Big Blind";
            else if (ActionType.Fold == (ActionType.Fold & type))
				ret = "Fold";
            else if (ActionType.Check == (ActionType.Check & type))
				ret = "Check";
            else if (ActionType.Call == (ActionType.Call & type))
				ret = "Call";
            else if (ActionType.Bet == (ActionType.Bet & type))
				ret = "Bet";
            else if (ActionType.Raise == (ActionType.Raise & type) || ActionType.RaiseTo == (ActionType.RaiseTo & type))
                ret = "Raise";
            else if (ActionType.Push == (ActionType.Push & type))
				ret = "Push";
            else if (ActionType.Return == (ActionType.Return & type))
				ret = "Returns";
            else if (ActionType.Win == (ActionType.Win & type))
				ret = "Collects";
				
			return ret;
		}

		public void Dump(TextWriter writer, string prefix)
		{
			writer.WriteLine("{0}Action {1}: {2}", prefix, 0, this.ToString());
		}

		public void DumpToLog(string prefix)
		{
			log.DebugFormat("{0}Action {1}: {2}", prefix, 0, this.ToString());
		}

		public string LocalizedDescription
		{
			get
			{
				string ret = String.Empty;
				// The switch matches exact values only, so bets, blinds, antes, returns, wins and
				// combined flags give an empty string.
				switch (Type)
				{
					case ActionType.Fold:
						ret = Localization.Resources.GetString(Localization.Resources.Key.HandRank_Fold);
						break;
					case ActionType.Check:
						ret = Localization.Resources.GetString(Localization.Resources.Key.HandRank_Check);
						break;
					case ActionType.Call:
						ret = string.Format("{0} {1}", Localization.Resources.GetString(Localization.Resources.Key.HandRank_Call), StreetAmount);
						break;
					case ActionType.Raise:
					case ActionType.RaiseTo:
						ret = string.Format("{0} {1}", Localization.Resources.GetString(Localization.Resources.Key.HandRank_Raise), StreetAmount);
						break;
					case ActionType.Push:
						ret = string.Format("{0} {1}", Localization.Resources.GetString(Localization.Resources.Key.HandRank_Push), StreetAmount);
						break;
				}

				return ret;
			}
		}
	}
}
