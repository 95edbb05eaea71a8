/*
 * Models a tournament format and moves it between XML, a copy constructor and a property grid. The
 * XML constructor fills the fields from attributes and from child payouts and levels elements, and
 * ToElement writes them back in the same layout. Payout shares are kept as fractions but stored in
 * XML as percentages, so the reader scales by 0.01 and the writer by 100. Level is a value type
 * for one blind level, and its slash text form ties together GetLevel, Compare and the Parse
 * helpers. The two converters give the grid a fixed list of player counts and a lower limit on
 * chip counts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using BradeBex.General;

namespace BradeBex.Poker
{
	/// <summary>
	/// Grid-visible properties carry PropertyOrder values 10, 20 and 30 and are grouped under the
	/// General category, while every other property is hidden with Browsable(false).
	/// </summary>
	[DefaultProperty("ChipCount"), TypeConverter(typeof(BradeBex.General.PropertySorter))]
	public class TournamentStructure:IComparable
	{
	    private const string CATEGORY_General = "General";

		#region variables

		/// <summary>
		/// Name for this tournament structure.
		/// </summary>
		private string _name;

		/// <summary>
		/// Numeric ID of this structure in the database.
		/// </summary>
		private int _id;

		/// <summary>
		/// Name of the tournament site.
		/// </summary>
		private string _siteName;

        /// <summary>
        /// Chips each player starts with; 1000 from the parameterless constructor, 0 when read from
        /// XML without a chipCount attribute.
        /// </summary>
        private int _chipCount;

        private int _playerCount;

        /// <summary>
        /// Zero means the table count is not fixed, as the grid description for StartingTableCount
        /// tells the user.
        /// </summary>
        private int _startingTableCount;

        /// <summary>
        /// One share per entry, held as fractions: an amount of 50 in XML becomes 0.5 here.
        /// </summary>
        private double[] _payouts;

        /// <summary>
        /// Held as a fraction like the payouts, scaled by 0.01 from the chipPayout attribute.
        /// </summary>
        private double _chipPayout;

		/// <summary>
		/// Structure of a single tournament level.
		/// </summary>
		public struct Level
		{
			public int Ante;
			public int SmallBlind;
			public int BigBlind;

			/// <summary>
			/// Any missing attribute leaves its field at 0, which matches ToElement leaving zero
			/// values out, so zeros survive a write and read.
			/// </summary>
			public Level(System.Xml.XmlElement elemLevel)
			{
			    Ante = elemLevel.HasAttribute("ante") ? int.Parse(elemLevel.GetAttribute("ante")) : 0;
			    SmallBlind = elemLevel.HasAttribute("smallBlind") ? int.Parse(elemLevel.GetAttribute("smallBlind")) : 0;
			    BigBlind = elemLevel.HasAttribute("bigBlind") ? int.Parse(elemLevel.GetAttribute("bigBlind")) : 0;
			}

			public Level(Level src)
			{
			    Ante = src.Ante;
			    SmallBlind = src.SmallBlind;
			    BigBlind = src.BigBlind;
			}

			public override string ToString()
			{
                // The ante shows only when positive, so 25/50 with no ante gives "25/50" and with
                // ante 5 gives "25/50/5", the same order the Parse helpers read.
                if (0 < this.Ante)
				    return string.Format("{0}/{1}/{2}", SmallBlind, BigBlind, Ante);
                else
                    return string.Format("{0}/{1}", SmallBlind, BigBlind);
			}

		    /// <summary>
		    /// For "25/50/5" the result is 50; "25" or "25/" give 0 because the second part is
		    /// missing or empty.
		    /// </summary>
		    public static int ParseBigBlind(string str)
		    {
                string[] blinds = str.Split('/');
                if (1 < blinds.Length && 0 < blinds[1].Length)
                    return int.Parse(blinds[1]);
		        else
                    return 0;
		    }

		    public static int ParseSmallBlind(string str)
		    {
                string[] blinds = str.Split('/');
                // Split always returns at least one element, so only the empty check matters;
                // "/50" gives 0.
                if (0 < blinds.Length && 0 < blinds[0].Length)
                    return int.Parse(blinds[0]);
                else
                    return 0;
		    }

		    /// <summary>
		    /// The ante is the third part, so a two-part text such as "25/50" gives 0.
		    /// </summary>
		    public static int ParseAnte(string str)
		    {
                string[] blinds = str.Split('/');
                if (2 < blinds.Length && 0 < blinds[2].Length)
                    return int.Parse(blinds[2]);
                else
                    return 0;
		    }

		    /// <summary>
		    /// The score is the summed differences of small blind, big blind and ante against the
		    /// text. For level 100/200 against "50/100" it is (100-50)+(200-100)+0 = 150. Parts the
		    /// text lacks add this level's full value, and an empty or non-numeric part makes
		    /// int.Parse throw.
		    /// </summary>
		    public int Compare(string levelDescription)
		    {
                string[] values = levelDescription.Split('/');
                int[] levels= new int[values.Length];
                for (int i = 0; i < values.Length; i++)
                    levels[i] = int.Parse(values[i]);
                int score = (1<= levels.Length ? this.SmallBlind - levels[0] : SmallBlind);
                score += (2<= levels.Length ? BigBlind - levels[1] : BigBlind);
                score += (3 <= levels.Length ? Ante - levels[2] : Ante);
                return score;
		    }

		    /// <summary>
		    /// Unlike the XML constructor, only attributes that are present are assigned, so absent
		    /// ones keep their current values.
		    /// </summary>
		    public void FromElement(XmlElement elemLevel)
		    {
                if (elemLevel.HasAttribute(XmlUtil.Attr.smallBlind.ToString()))
                    SmallBlind = int.Parse(elemLevel.GetAttribute(XmlUtil.Attr.smallBlind.ToString()));
                if (elemLevel.HasAttribute(XmlUtil.Attr.bigBlind.ToString()))
                    BigBlind = int.Parse(elemLevel.GetAttribute(XmlUtil.Attr.bigBlind.ToString()));
                if (elemLevel.HasAttribute(XmlUtil.Attr.ante.ToString()))
                    Ante = int.Parse(elemLevel.GetAttribute(XmlUtil.Attr.ante.ToString()));
		    }

		    public XmlElement ToElement(XmlDocument doc)
		    {
		        // Zero or negative values are not written, and a reader turns the missing
		        // attributes back into 0.
		        XmlElement elemLevel = doc.CreateElement(XmlUtil.Elem.level.ToString());
                if (0 < SmallBlind)
                    elemLevel.SetAttribute(XmlUtil.Attr.smallBlind.ToString(), SmallBlind.ToString());
                if (0 < BigBlind)
                    elemLevel.SetAttribute(XmlUtil.Attr.bigBlind.ToString(), BigBlind.ToString());
                if (0 < Ante)
                    elemLevel.SetAttribute(XmlUtil.Attr.ante.ToString(), Ante.ToString());
		        return elemLevel;
		    }
		};

        /// <summary>
        /// Blind levels in play order; AddLevel appends and DeleteLevel removes by position.
        /// </summary>
        private Level[] _levels;

		/// <summary>
		/// A table linking free roll levels to real money levels.
		/// </summary>
		private Hashtable _matchTable;

		/// <summary>
		/// True if the tournament structure has been created by the user.
		/// </summary>
		private bool _userDefined;
		#endregion

		#region Properties

		[Browsable(false)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		[Browsable(false)]
		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}

		[Browsable(false)]
		public string SiteName
		{
			get { return _siteName; }
			set { _siteName = value; }
		}

		[Browsable(false)]
		public Hashtable MatchTable
		{
			get { return _matchTable; }
		}

		[DefaultValue("1000"), Category(CATEGORY_General),
		 Description("The number of chips each players has at the start of the tournament."),
		 PropertyOrder(10), TypeConverter(typeof(ChipCountConverter))]
		public int ChipCount
		{
			get { return _chipCount; }
			set { _chipCount = value; }
		}

		[PropertyOrder(20), DefaultValue("9"), Category(CATEGORY_General),
		 Description("The number of players at the start of the tournament."),
		 TypeConverter(typeof(PlayerCountConverter))]
		public int PlayerCount
		{
			get { return _playerCount; }
			set { _playerCount = value; }
		}

		[DisplayName("Starting table count"), PropertyOrder(30), DefaultValue("0"), Category(CATEGORY_General),
		 Description("The number of tables at the start of the tournament. Enter zero if the number varies depending on the number of participants.")]
		public int StartingTableCount
		{
			get { return _startingTableCount; }
			set { _startingTableCount = value; }
		}

		[Browsable(false)]
		public double[] Payouts
		{
			get { return _payouts; }
			set { _payouts = value; }
		}

		[Browsable(false)]
		public double ChipPayout
		{
			get { return _chipPayout; }
			set { _chipPayout = value; }
		}

		[Browsable(false)]
		public Level[] Levels
		{
			get { return _levels; }
			set { _levels = value; }
		}

		#endregion

		[Browsable(false)]
		public bool UserDefined
		{
			get { return _userDefined; }
			set { _userDefined = value; }
		}
		#region Object
		/// <summary>
		/// Initializes a new instance of the <see cref="TournamentStructure"/> class.
		/// </summary>
		public TournamentStructure()
		{
            _siteName = string.Empty;
			_name = string.Empty;
			// -1 marks a structure with no database ID.
			_id = -1;
		    _playerCount = 9;
            _chipCount = 1000;
            _startingTableCount = 0;
		    _userDefined = false;
			_matchTable = new Hashtable();
		    _payouts = new double[] {};
		    _chipPayout = 0.0;
		    _levels = new Level[]{};
		}
		/// <summary>
		/// A null source leaves the defaults from this(). Payouts and levels are copied into new
		/// arrays so edits to the copy do not reach the source, and the match table is cloned into
		/// a new table with the same entries.
		/// </summary>
		public TournamentStructure( TournamentStructure src)
            :this()
		{
		    if (null != src)
		    {
                _siteName = src.SiteName;
                _name = src.Name;
                _id = src.ID;
                _playerCount = src.PlayerCount;
                _chipCount = src.ChipCount;
                _startingTableCount = src.StartingTableCount;
                _chipPayout = src.ChipPayout;
			    _userDefined = src.UserDefined;
                _matchTable = (Hashtable) src._matchTable.Clone();
                _payouts = new double[src.Payouts.Length];
                for(int i = 0; i< src.Payouts.Length; i++)
                    _payouts[i] = src.Payouts[i];
                _levels = new Level[src.Levels.Length];
                for(int i = 0; i< src.Levels.Length; i++)
                    _levels[i] = new Level( src.Levels[i]);
		    }
		}

		/// <summary>
		/// The chained constructor runs first, so the given site name overrides any siteName or
		/// netContext attribute.
		/// </summary>
		public TournamentStructure(string siteID, System.Xml.XmlElement elemStructure)
			: this(elemStructure)
		{
		    _siteName = siteID;
		}

		public TournamentStructure( System.Xml.XmlElement elemStructure)
            :this()
		{
		    // The siteName attribute wins; netContext is the fallback, and it is also the
		    // attribute ToElement writes.
		    if (elemStructure.HasAttribute(XmlUtil.Attr.siteName.ToString()))
		        _siteName = elemStructure.GetAttribute(XmlUtil.Attr.siteName.ToString());
		    else if (elemStructure.HasAttribute(XmlUtil.Attr.netContext.ToString()))
		        _siteName = elemStructure.GetAttribute(XmlUtil.Attr.netContext.ToString());
            if (elemStructure.HasAttribute(XmlUtil.Attr.name.ToString()))
                _name = elemStructure.GetAttribute(XmlUtil.Attr.name.ToString());
            // Unlike the parameterless constructor, a missing attribute gives 0 players rather
            // than 9.
            _playerCount = elemStructure.HasAttribute(XmlUtil.Attr.playerCount.ToString()) ?
                int.Parse(elemStructure.GetAttribute(XmlUtil.Attr.playerCount.ToString())) : 0;
            _chipCount = elemStructure.HasAttribute(XmlUtil.Attr.chipCount.ToString()) ?
                int.Parse(elemStructure.GetAttribute(XmlUtil.Attr.chipCount.ToString())) : 0;
            _startingTableCount = elemStructure.HasAttribute("startingTableCount") ?
                int.Parse(elemStructure.GetAttribute("startingTableCount")) : 0;
            _chipPayout = elemStructure.HasAttribute("chipPayout") ?
                0.01*double.Parse(elemStructure.GetAttribute("chipPayout")) : 0;
            _matchTable = new Hashtable();
		    if (elemStructure.HasAttribute(XmlUtil.Attr.matchTable.ToString()))
		    {
		        // The attribute is a list like "a=b;c=d". A part without exactly one "=" is
		        // skipped, and a repeated key keeps the last value.
		        string[] levels = elemStructure.GetAttribute(XmlUtil.Attr.matchTable.ToString()).Split(';');
                foreach (string levelMatch in levels)
		        {
                    string[] match = levelMatch.Split('=');
                    if (2 == match.Length)
	                    _matchTable[match[0]] = match[1];
		        } 
		    }
			foreach (XmlElement elem in elemStructure)
			{
                if (elem.Name == XmlUtil.Elem.payouts.ToString())
			    {
			        // The array is sized from the child node count and filled in document order,
			        // with each amount read as a percentage.
			        _payouts = new double[elem.ChildNodes.Count];
                    int i = 0;
			        foreach (XmlElement elemPayout in elem)
			        {
			            Payouts[i++] = 0.01*double.Parse(elemPayout.InnerText);
			        }
			    }
                else if (elem.Name == XmlUtil.Elem.levels.ToString())
                {
                    // Each child becomes a Level through its XML constructor, which defaults
                    // missing blinds and ante to 0.
                    _levels = new Level[elem.ChildNodes.Count];
                    int i = 0;
                    foreach (XmlElement elemLevel in elem)
                    {
                        _levels[i++] = new Level(elemLevel);
                    }
                    
                }
            }
		    
		}
		#endregion
		#region delete/insert
		/// <summary>
		/// Arrays cannot grow, so a one-longer array is made, the old values are copied in, and the
		/// new share goes last.
		/// </summary>
		public void AddPayout( double value)
		{
		    double[] payouts = _payouts;
		    _payouts = new double[_payouts.Length +1];
            for (int i = 0; i <  payouts.Length; i++)
                _payouts[i] = payouts[i];
		    _payouts[_payouts.Length - 1] = value;
        }

		/// <summary>
		/// Drops the entry at index and shifts later ones down: [0.5, 0.3, 0.2] with index 1 gives
		/// [0.5, 0.2]. With an index outside the array, the j bound keeps the first Length-1
		/// entries, so the last is dropped. An empty array makes the new size -1, and the array
		/// creation throws.
		/// </summary>
		public void DeletePayout( int index)
		{
		    double[] payouts = _payouts;
		    _payouts = new double[_payouts.Length -1];
		    int j = 0;
            for (int i = 0; i <  payouts.Length; i++)
            {
                if (i != index && j < _payouts.Length)
                {
                    _payouts[j] = payouts[i];
                    j++;
                }
            }
		}
		/// <summary>
		/// Builds the level from a zeroed default and appends it in the same way as AddPayout.
		/// </summary>
		public void AddLevel( int smallBlind, int bigBlind, int ante)
		{
		    Level[] levels = _levels;
		    _levels = new Level[_levels.Length +1];
            for (int i = 0; i <  levels.Length; i++)
                _levels[i] = levels[i];
            Level level = new Level();
            level.SmallBlind = smallBlind;
            level.BigBlind = bigBlind;
            level.Ante = ante;
		    _levels[_levels.Length - 1] = level;
 		}

		/// <summary>
		/// Same removal rule as DeletePayout: an out-of-range index drops the last level.
		/// </summary>
		public void DeleteLevel( int index)
		{
		    Level[] levels = _levels;
		    _levels = new Level[_levels.Length -1];
		    int j = 0;
            for (int i = 0; i <  levels.Length; i++)
            {
                if (i != index && j < _levels.Length)
                {
                    _levels[j] = levels[i];
                    j++;
                }
            }
		}
		#endregion
		#region xml
		public XmlElement ToElement( XmlDocument doc)
		{
		    XmlElement elemStructure = doc.CreateElement(XmlUtil.Elem.structure.ToString());
		    // The site goes out as netContext; the constructor looks for siteName first, then
		    // netContext.
		    elemStructure.SetAttribute(XmlUtil.Attr.netContext.ToString(), SiteName);
            elemStructure.SetAttribute(XmlUtil.Attr.name.ToString(), Name);
            elemStructure.SetAttribute(XmlUtil.Attr.playerCount.ToString(), PlayerCount.ToString());
            elemStructure.SetAttribute(XmlUtil.Attr.chipCount.ToString(), ChipCount.ToString());
		    elemStructure.SetAttribute("startingTableCount", StartingTableCount.ToString());
		    elemStructure.SetAttribute("chipPayout", (100 * ChipPayout).ToString());
		    // The match table goes out as the "a=b;c=d" list the constructor reads.
		    string matchTable = string.Empty;
		    foreach (DictionaryEntry match in _matchTable)
		        matchTable += (0 < matchTable.Length ? ";" : string.Empty) + match.Key + "=" + match.Value;
		    elemStructure.SetAttribute(XmlUtil.Attr.matchTable.ToString(), matchTable);
		    XmlElement elemPayouts = doc.CreateElement(XmlUtil.Elem.payouts.ToString());
            foreach( double payout in Payouts)
            {
                XmlElement elemPayout = doc.CreateElement(XmlUtil.Elem.amount.ToString());
                // Fractions go back to percentages, so 0.5 is written as "50".
                elemPayout.InnerText = (100 * payout).ToString();
                elemPayouts.AppendChild(elemPayout);
            }
            elemStructure.AppendChild(elemPayouts);

		    XmlElement elemLevels = doc.CreateElement(XmlUtil.Elem.levels.ToString());
            foreach (Level level in Levels)
            {
                elemLevels.AppendChild( level.ToElement( doc));
            }
            elemStructure.AppendChild(elemLevels);
            return elemStructure;
		}

		#endregion

		/// <summary>
		/// Orders structures case-insensitively by their display text, the name and then the payout
		/// list, so two structures with the same name and payouts compare as equal. A null obj
		/// throws.
		/// </summary>
		public int CompareTo(object obj)
		{
		    return string.Compare(this.ToString(), obj.ToString(), true);
		}

		/// <summary>
		/// Matches on the exact slash text from Level.ToString, so "25/50/0" never matches because
		/// a zero ante is not printed. When nothing matches the first level is returned, and an
		/// empty Levels array makes that lookup throw.
		/// </summary>
		public Level GetLevel(string levelDescription)
		{
		    foreach (Level level in Levels)
		    {
		        if (level.ToString() == levelDescription)
		            return level;
		    }

		    return Levels[0];
		}
		/// <summary>
		/// Override ToString() to provide more information in UI.
		/// </summary>
		public override string ToString()
		{
            // For name "Turbo" with payouts 0.5, 0.3 and 0.2 the result is "Turbo (50,30,20)".
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            strBuilder.Append( _name);
            strBuilder.Append(" (");
            strBuilder.Append(this.PayoutsToString());
            strBuilder.Append(")");
                
            return strBuilder.ToString();
		}

		public string PayoutsToString()
		{
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
		    // Shares print as percentages separated by commas with no spaces; an empty list gives
		    // an empty string.
		    for( int i = 0; i < this.Payouts.Length; i++)
		    {
		        if (0 < i)
		            strBuilder.Append(",");
		        strBuilder.Append((100 * this.Payouts[i]).ToString());
		    }
		    return strBuilder.ToString();
		}
	}

	public class PlayerCountConverter : Int32Converter
	{
		/// <summary>
		/// Returning true from both overrides makes the grid offer only the list below, so typed
		/// values outside it are not offered.
		/// </summary>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
		    return true;
		}

		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
		    return true;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
		    ArrayList arrayList = new ArrayList();
		    
            // The player choices run from 2 to 10 inclusive.
            for (int i = 2; i <= 10; i++)
                arrayList.Add(i);

            return new StandardValuesCollection( (int[]) arrayList.ToArray(typeof(int)));
		}
	}

	public class ChipCountConverter : Int32Converter
	{
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value)
		{
		    // Only typed text is checked. Text that is not a number throws from int.Parse, and
		    // text below 1 throws with the property's name; other input types go straight to the
		    // base converter.
		    if (value.GetType() == typeof(string))
		    {
                int chipCount = int.Parse((string) value);
                if (1 > chipCount)
                    throw new System.ArgumentOutOfRangeException(context.PropertyDescriptor.Name, "The starting chip count must be greater than 1.");
		    }
		    return base.ConvertFrom (context, culture,value);
		}
	}
}
