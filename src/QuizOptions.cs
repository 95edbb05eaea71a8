/*
 * Holds the quiz settings as a lazily created singleton that is read from an XML options file and
 * written back by Save. The property grid edits localized display strings, and their setters map
 * the chosen text back to stored site names, structure names and enum values. Only those stored
 * forms reach the XML, since every display-string property is XmlIgnore. Converters read
 * MinimumAllowableBigBlind and MaximumAllowableBigBlind to bound the blind-level dropdowns. Site
 * and structure are always taken from the singleton, while the player count comes from the object
 * being edited.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using BradeBex.General;
using BradeBex.Localization;
using log4net;

namespace BradeBex.Poker
{
    /// <summary>
    /// The options controlling the behavior of the Quiz
    /// </summary>
    [XmlRoot(ElementName = "QuizOptions", IsNullable = false)]
    public class QuizOptions : GlobalizedObject, IOptions
    {
        #region Private Members
        static QuizOptions _instance = null;
        private static readonly ILog log = LogManager.GetLogger(typeof(QuizOptions));
        #endregion

        #region Singleton Operations
        /// <summary>
        /// Get the quiz options singleton
        /// </summary>
        public static QuizOptions Instance
        {
            get
            {
                // Create the singleton
                if (null == _instance)
                {
                    try
                    {
                        // The file name comes from the type name, "QuizOptions", which must stay
                        // equal to the literal used by Save or saved settings are never reloaded.
                        string filePath = FileUtil.GetOptionsFilePath(typeof(QuizOptions).Name);

                        if (File.Exists(filePath))
                        {
                            using (StreamReader streamReader = new StreamReader(filePath))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(QuizOptions));
                                // XmlSerializer writes enums by member name, so renaming an enum
                                // member makes an older file fail here and fall back to defaults.
                                _instance = (QuizOptions)serializer.Deserialize(streamReader);

                                log.DebugFormat("Load QuizOptions");
                                log.DebugFormat("MinimumBlindLevel={0}", _instance.MinimumBlindLevel);
                                log.DebugFormat("MaximumBlindLevel={0}", _instance.MaximumBlindLevel);
                                log.DebugFormat("MinimumPlayerCount={0}", _instance.MinimumPlayerCount);
                                log.DebugFormat("MaximumPlayerCount={0}", _instance.MaximumPlayerCount);
                                log.DebugFormat("ReviewMode={0}", _instance.ReviewMode);
                                log.DebugFormat("StackRoundOff={0}", _instance.StackRoundOff);
                            }
                        }
                    }
                    catch (Exception) { }   // bad file, ignore it

                    // This covers both a missing file and any load exception, so Instance is never
                    // null. After the first access, changes to the file on disk are not picked up.
                    if (null == _instance)
                        _instance = new QuizOptions();
                }

                return _instance;
            }
        }

        #endregion

        #region Construction
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to deserialize.
        /// </summary>
        public QuizOptions()
        {
        }
        #endregion

        #region IOptions
        /// <summary>
        /// Get the display name of the page in the property grid
        /// </summary>
        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Quiz"); }
        }

        /// <summary>
        /// The options page has properties to show in the property grid
        /// </summary>
        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        /// <summary>
        /// Save the options
        /// </summary>
        public void Save()
        {
            try
            {
                // The edited object is copied into the singleton before the write, so Instance
                // holds the new values even if writing the file fails. When Save is called on the
                // singleton itself, Copy returns at once.
                QuizOptions.Copy(QuizOptions.Instance, this);

                // Save the file to disk
                using (StreamWriter streamWriter = new StreamWriter(FileUtil.GetOptionsFilePath("QuizOptions")))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(QuizOptions));
                    serializer.Serialize(streamWriter, this);
                }

                log.DebugFormat("Save QuizOptions");
                log.DebugFormat("MinimumBlindLevel={0}", MinimumBlindLevel);
                log.DebugFormat("MaximumBlindLevel={0}", MaximumBlindLevel);
                log.DebugFormat("MinimumPlayerCount={0}", MinimumPlayerCount);
                log.DebugFormat("MaximumPlayerCount={0}", MaximumPlayerCount);
                log.DebugFormat("ReviewMode={0}", ReviewMode);
                log.DebugFormat("StackRoundOff={0}", StackRoundOff);
            }
            catch (Exception e) { log.Warn(e.Message); }
        }
        #endregion

        #region Copy
        /// <summary>
        /// Every persisted setting must be copied here, or it is lost both by Save and by Copy().
        /// </summary>
        public static void Copy(QuizOptions dest, QuizOptions src)
        {
            if (dest == src)
                return;

            dest.Difficulty = src.Difficulty;
            dest.MaximumBlindLevel = src.MaximumBlindLevel;
            dest.MaximumPlayerCount = src.MaximumPlayerCount;
            dest.MinimumBlindLevel = src.MinimumBlindLevel;
            dest.MinimumPlayerCount = src.MinimumPlayerCount;
            dest.ReviewMode = src.ReviewMode;
            dest.StackRoundOff = src.StackRoundOff;
            dest.PokerSiteName = src.PokerSiteName;
            dest.TournamentStructureName = src.TournamentStructureName;
        }

        /// <summary>
        /// Copy the quiz options class
        /// </summary>
        /// <returns></returns>
        public QuizOptions Copy()
        {
            // The result is detached from the singleton, so edits to it take effect only when Save
            // is called on it.
            QuizOptions options = new QuizOptions();
            QuizOptions.Copy(options, this);

            return options;
        }
        #endregion

        #region QuizOptions

        #region PokerSite
        private string _pokerSiteName = "PokerStars";

        /// <summary>
        /// The name of the poker site to base the session on
        /// </summary>
        [PropertyOrder(10)]
        [TypeConverter(typeof(PokerSiteConverter))]
        [GlobalizedProperty("Options_Name_QuizPokerSite", Description = "Options_Description_QuizPokerSite")]
        [DefaultValue("PokerStars")]
        [XmlIgnore]
        public string PokerSiteNameString
        {
            get
            {
                // Shows the display form of the stored internal site name.
                return PokerSiteManager.PokerSiteDisplayName(_pokerSiteName);
            }
            set
            {
                // Finds the site whose display name equals the chosen text and stores its internal
                // name; text matching no site leaves the value unchanged. If the current structure
                // does not exist on the new site, the site's default structure replaces it.
                foreach (IPokerSite pokerSite in PokerSiteManager.Instance.PokerSites)
                {
                    string pokerSiteName = PokerSiteManager.PokerSiteDisplayName(pokerSite.Name);
                    if (value == pokerSiteName)
                    {
                        _pokerSiteName = pokerSite.Name;
                        if (null == pokerSite.GetTournamentStructure(_tournamentStructureName))
                            _tournamentStructureName = pokerSite.DefaultTournamentStructure;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This is the persisted form of the site and is hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public string PokerSiteName
        {
            get { return _pokerSiteName; }
            set { _pokerSiteName = value; }
        }
        #endregion

        #region StructureName
        private string _tournamentStructureName = "Full Table";

        /// <summary>
        /// The name of the structure to use to base the quiz on
        /// </summary>
        [DefaultValue("Full Table")]
        [PropertyOrder(20)]
        [XmlIgnore]
        [TypeConverter(typeof(TournamentStructureConverter))]
        [GlobalizedProperty("Options_Name_QuizTournamentStructure", Description = "Options_Description_QuizTournamentStructure")]
        public string TournamentStructureNameString
        {
            get
            {
                return PokerSiteManager.TournamentStructureDisplayName(_tournamentStructureName);
            }
            set
            {
                // Searches every structure known to PokerSiteManager, not just those of the
                // current site. The first structure whose display name matches wins, and no match
                // leaves the value unchanged.
                foreach (TournamentStructure tournamentStructure in PokerSiteManager.Instance.TournamentStructures)
                {
                    string structureName = PokerSiteManager.TournamentStructureDisplayName(tournamentStructure.Name);

                    if (value == structureName)
                    {
                        _tournamentStructureName = tournamentStructure.Name;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This is the persisted form of the structure name and is hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public string TournamentStructureName
        {
            get { return _tournamentStructureName; }
            set { _tournamentStructureName = value; }
        }
        #endregion

        #region Difficulty
        /// <summary>
        /// This enum tells what decisions can be, may add additional options once the initial task
        /// list is complete
        /// </summary>
        public enum DifficultyEnum
        {
            Random = -1,
            Easy = 0,
            Average = 1,
            Expert = 2
        };

        private DifficultyEnum _quizDifficulty = DifficultyEnum.Easy;

        /// <summary>
        /// Difficulty of the quiz
        /// </summary>
        [TypeConverter(typeof(QuizDifficultyConverter))]
        [GlobalizedProperty("Options_Name_QuizDifficulty", Description = "Options_Description_QuizDifficulty")]
        [PropertyOrder(30)]
        [DefaultValue("Easy")]
        [XmlIgnore]
        public string DifficultyString
        {
            get
            {
                // The resource key is built from the enum name; for example, Easy reads
                // "Quiz_Difficulty_Easy". QuizDifficultyConverter uses the same key scheme, so the
                // dropdown text matches this getter.
                return Resources.GetString("Quiz_Difficulty_" + Difficulty.ToString());
            }
            set
            {
                // Enum.GetNames and Enum.GetValues return members in the same order, so index i
                // pairs each name with its value for the reverse lookup. Text matching no resource
                // leaves Difficulty unchanged.
                string[] names = Enum.GetNames(typeof(QuizOptions.DifficultyEnum));
                Array values = Enum.GetValues(typeof(QuizOptions.DifficultyEnum));

                for (int i = 0; i < names.Length; i++)
                {
                    string difficultyName = Resources.GetString("Quiz_Difficulty_" + names[i]);
                    if (value == difficultyName)
                    {
                        Difficulty = (DifficultyEnum)values.GetValue(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This enum-typed property is the one serialized to XML.
        /// </summary>
        [Browsable(false)]
        public DifficultyEnum Difficulty
        {
            get
            {
                return _quizDifficulty;
            }
            set
            {
                _quizDifficulty = value;
            }
        }
        #endregion

        #region QuizMode
        /// <summary>
        /// The kinds of questions a quiz can ask
        /// </summary>
        public enum QuizModeEnum
        {
            /// <summary>
            /// No property of this type exists here; QuizModeConverter builds its keys from these
            /// names with the "Quiz_QuizMode_" prefix.
            /// </summary>
            Cards = 0,
            HandRange = 1
        };
        #endregion

        #region ReviewMode
        /// <summary>
        /// This enum tells what player hands will be seen, may add additional options once the initial task
        /// list is complete.
        /// </summary>
        public enum ReviewModeEnum
        {
            NoReview = 0,
            IncorrectAnswers = 1,
            AllHands = 2
        };

        private ReviewModeEnum _reviewMode = ReviewModeEnum.NoReview;

        /// <summary>
        /// Set the type of the quiz
        /// </summary>
        [GlobalizedProperty("Options_Name_QuizReviewMode", Description = "Options_Description_QuizReviewMode")]
        [PropertyOrder(40)]
        [XmlIgnore]
        [DefaultValue("No review")]
        [TypeConverter(typeof(QuizReviewModeConverter))]
        public string ReviewModeString
        {
            get
            {
                return Resources.GetString("Quiz_ReviewMode_" + ReviewMode.ToString());
            }
            set
            {
                // This is the same reverse lookup as DifficultyString, using the
                // "Quiz_ReviewMode_" key prefix shared with QuizReviewModeConverter.
                string[] names = Enum.GetNames(typeof(QuizOptions.ReviewModeEnum));
                Array values = Enum.GetValues(typeof(QuizOptions.ReviewModeEnum));

                for (int i = 0; i < names.Length; i++)
                {
                    string reviewModeName = Resources.GetString("Quiz_ReviewMode_" + names[i]);
                    if (value == reviewModeName)
                    {
                        ReviewMode = (ReviewModeEnum)values.GetValue(i);
                        break;
                    }
                }
            }
        }

        [Browsable(false)]
        public ReviewModeEnum ReviewMode
        {
            get
            {
                return _reviewMode;
            }
            set
            {
                _reviewMode = value;
            }
        }
        #endregion

        #region MinimumPlayerCount
        private int _minimumPlayerCount = 2;

        /// <summary>
        /// The setter stores any value, and the bounds come only from the dropdowns.
        /// MinimumPlayerCountConverter offers 2 up to MaximumPlayerCount, and
        /// MaximumPlayerCountConverter offers this value up to 10, so each list is limited by the
        /// other setting.
        /// </summary>
        [DefaultValue(2)]
        [TypeConverter(typeof(MinimumPlayerCountConverter))]
        [PropertyOrder(50)]
        [GlobalizedProperty("Options_Name_MinimumPlayerCount", Description = "Options_Description_MinimumPlayerCount")]
        public int MinimumPlayerCount
        {
            get
            {
                return _minimumPlayerCount;
            }
            set
            {
                _minimumPlayerCount = value;
            }
        }
        #endregion

        #region MaximumPlayerCount
        private int _maximumPlayerCount = 10;
        [TypeConverter(typeof(MaximumPlayerCountConverter))]
        [DefaultValue(10)]
        [PropertyOrder(60)]
        [GlobalizedProperty("Options_Name_MaximumPlayerCount", Description = "Options_Description_MaximumPlayerCount")]
        public int MaximumPlayerCount
        {
            get
            {
                return _maximumPlayerCount;
            }
            set
            {
                _maximumPlayerCount = value;
            }
        }
        #endregion

        #region MinimumBlindLevel
        /// <summary>
        /// A blind level is kept as text and compared with TournamentStructure.Level.ToString() by
        /// the blind-level converters.
        /// </summary>
        private string _minimumBlindLevel = "50/100";

        [PropertyOrder(70)]
        [TypeConverter(typeof(MinimumBlindLevelConverter))]
        [DefaultValue("50/100")]
        [GlobalizedProperty("Options_Name_MinimumBlindLevel", Description = "Options_Description_MinimumBlindLevel")]
        public string MinimumBlindLevel
        {
            get
            {
                return _minimumBlindLevel;
            }
            set
            {
                _minimumBlindLevel = value;
            }
        }
        #endregion

        #region MaximumBlindLevel
        /// <summary>
        /// MinimumBlindLevelConverter ends its list at the level whose text equals this value.
        /// </summary>
        private string _maximumBlindLevel = "1000/2000";

        [TypeConverter(typeof(MaximumBlindLevelConverter))]
        [DefaultValue("1000/2000")]
        [PropertyOrder(80)]
        [GlobalizedProperty("Options_Name_MaximumBlindLevel", Description = "Options_Description_MaximumBlindLevel")]
        public string MaximumBlindLevel
        {
            get
            {
                return _maximumBlindLevel;
            }
            set
            {
                _maximumBlindLevel = value;
            }
        }
        #endregion

        #region StackRoundOff
        public enum StackRoundOffEnum
        {
            None = 0,
            Ten = 10,
            Hundred = 100,
            Thousand = 1000
        };
        private StackRoundOffEnum _stackRoundOff = StackRoundOffEnum.None;
        [PropertyOrder(90)]
        [GlobalizedProperty("Options_Name_QuizStackRoundOff", Description = "Options_Description_QuizStackRoundOff")]
        [TypeConverter(typeof(StackRoundOffConverter))]
        [DefaultValue("None")]
        [XmlIgnore]
        public string StackRoundOffString
        {
            get
            {
                return Resources.GetString("Quiz_StackRoundOff_" + StackRoundOff.ToString());
            }
            set
            {
                // This is the same reverse lookup as DifficultyString, using the
                // "Quiz_StackRoundOff_" key prefix shared with StackRoundOffConverter.
                string[] names = Enum.GetNames(typeof(QuizOptions.StackRoundOffEnum));
                Array values = Enum.GetValues(typeof(QuizOptions.StackRoundOffEnum));

                for (int i = 0; i < names.Length; i++)
                {
                    string roundoffName = Resources.GetString("Quiz_StackRoundOff_" + names[i]);
                    if (value == roundoffName)
                    {
                        StackRoundOff = (StackRoundOffEnum)values.GetValue(i);
                        break;
                    }
                }
            }
        }

        [Browsable(false)]
        public StackRoundOffEnum StackRoundOff
        {
            get
            {
                return _stackRoundOff;
            }
            set
            {
                _stackRoundOff = value;
            }
        }
        #endregion

        #region MinimumAllowableBigBlind
        /// <summary>
        /// This uses ChipCount/(PlayerCount*MaximumStackSize) with HeroStack being the only option
        /// available to the hero, it offers up a reasonable minimum value since all opponents would 
        /// need to push allin
        /// </summary>
        [Browsable(false)]
        public int MinimumAllowableBigBlind
        {
            get
            {
                // Site and structure come from the singleton, but MinimumPlayerCount comes from
                // this object, which may be an unsaved copy.
                IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(Instance.PokerSiteName);
                if(null == pokerSite)
                    return 0;

                TournamentStructure tournamentStructure = pokerSite.GetTournamentStructure(Instance.TournamentStructureName);
                int totalChips = tournamentStructure.ChipCount * tournamentStructure.PlayerCount;
                int maxPlayerStack = (QuizHeroOptions.Instance.MaximumStackSize +
                                        ((MinimumPlayerCount - 1) * QuizOpponentOptions.Instance.MaximumStackSize));
                // When both maximum stacks are 0 the result is int.MaxValue.
                // MaximumBlindLevelConverter then keeps no level and offers only the auto-select
                // entry.
                if(0 == maxPlayerStack)
                    return int.MaxValue;

                // Total chips are divided by the largest combined stack and the result is rounded
                // down plus one. For example, 1500 chips for 10 players gives 15000; a hero
                // maximum of 3000 plus 2 opponents at 2000 gives 7000; 15000/7000 truncates to 2,
                // and adding 1 gives 3.
                return (int)((double)totalChips / maxPlayerStack) +1;
            }
        }

        /// <summary>
        /// This uses ChipCount/(PlayerCount*MaximumStackSize) with HeroStack being the only option
        /// available to the hero, it offers up a reasonable maximum value since all opponents would 
        /// need to push allin
        /// </summary>
        [Browsable(false)]
        public int MaximumAllowableBigBlind
        {
            get
            {
                IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(Instance.PokerSiteName);
                // With no site the result is 0, so MinimumBlindLevelConverter stops at the first
                // level whose big blind is at least 0.
                if(null == pokerSite)
                    return 0;

                TournamentStructure tournamentStructure = pokerSite.GetTournamentStructure(Instance.TournamentStructureName);
                int totalChips = tournamentStructure.ChipCount * tournamentStructure.PlayerCount;
                int minPlayerStack = (QuizHeroOptions.Instance.MinimumStackSize +
                                        ((MinimumPlayerCount - 1) * QuizOpponentOptions.Instance.MinimumStackSize));
                // When both minimum stacks are 0 the result is int.MaxValue, so this value no
                // longer ends the minimum-level list.
                if(0 == minPlayerStack)
                    return int.MaxValue;

                // This uses the smallest combined stack with no added one. For example, 15000
                // total chips with a hero minimum of 500 and 2 opponents at 500 gives 15000/1500 =
                // 10. MinimumBlindLevelConverter then lists only levels whose big blind is below
                // 10.
                return (int)((double)totalChips / minPlayerStack);
            }
        }
        #endregion

        #endregion
    }
}
