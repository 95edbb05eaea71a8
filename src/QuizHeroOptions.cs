/*
 * Holds the quiz settings for the hero's action, table position and stack-size bounds, and
 * persists them as XML in the options file that FileUtil.GetOptionsFilePath names after the type.
 * Instance lazily deserializes that file once and falls back to a default object when the file is
 * absent or any step fails. Save pushes an edited object's values into that shared instance and
 * then writes the edited object out. Action and Position are the serialized enum values, while
 * ActionString and PositionString show them in a property grid as localized text and turn chosen
 * text back into enum values, with XmlIgnore and Browsable(false) keeping each member of a pair on
 * its own side.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using log4net;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    [XmlRoot(
        ElementName = "QuizHeroOptions",
        IsNullable = false
        )]
    public class QuizHeroOptions : GlobalizedObject, IOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuizHeroOptions));

        /// <summary>
        /// Each member name also forms a resource key suffix, "Quiz_HeroAction_" + name, used by
        /// ActionString.
        /// </summary>
        public enum HeroActionEnum
        {
            PushOrCall,
            PushOnly,
            CallOnly
        }

        /// <summary>
        /// Each member name forms a resource key suffix, "Quiz_HeroPosition_" + name, used by
        /// PositionString.
        /// </summary>
        public enum HeroPositionEnum
        {
            Any,
            UnderTheGun,
            Early,
            Middle,
            Late,
            CutOff,
            Button,
            SmallBlind,
            BigBlind
        }

        /// <summary>
        /// Defaults used when no options file can be loaded; the stack sizes match the DefaultValue
        /// attributes on their properties.
        /// </summary>
        private HeroActionEnum _action = HeroActionEnum.PushOrCall;
        private HeroPositionEnum _position = HeroPositionEnum.Any;
        private int _minimumStackSize = 1;
        private int _maximumStackSize = 100;
        /// <summary>
        /// Shared instance, created on the first read of Instance and kept from then on.
        /// </summary>
        private static QuizHeroOptions _instance = null;

        public static QuizHeroOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    // Any exception while reading or deserializing is swallowed, including the
                    // NullReferenceException raised when the file deserializes to something other
                    // than a QuizHeroOptions, and the default object is used instead.
                    try
                    {
                        string path = FileUtil.GetOptionsFilePath(typeof(QuizHeroOptions).Name);
                        if (File.Exists(path))
                        {
                            using (StreamReader fs = new StreamReader(path))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(QuizHeroOptions));
                                _instance = xs.Deserialize(fs) as QuizHeroOptions;

                                log.DebugFormat("Load QuizHeroOptions");
                                log.DebugFormat("Action={0}", _instance.Action);
                                log.DebugFormat("Position={0}", _instance.Position);
                                log.DebugFormat("MinimumStackSize={0}", _instance.MinimumStackSize);
                                log.DebugFormat("MaximumStackSize={0}", _instance.MaximumStackSize);
                            }
                        }
                    }
                    catch (Exception) { }

                    // Reached after a missing file, a failed read or a null result, so Instance
                    // never returns null.
                    if (null == _instance)
                        _instance = new QuizHeroOptions();
                }
                return _instance;
            }
        }

        public QuizHeroOptions()
        {
        }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_QuizHero"); }
        }

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        /// <summary>
        /// Copies this object's values into the shared Instance before writing, so readers of
        /// Instance see the saved values even if the write then fails; that first access to
        /// Instance may itself load the file. Failures are logged as a warning, not rethrown.
        /// </summary>
        public void Save()
        {
            try
            {
                Copy(Instance, this);
                using (StreamWriter fs = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(QuizHeroOptions).Name)))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(QuizHeroOptions));
                    xs.Serialize(fs, this);
                }
                log.DebugFormat("Save QuizHeroOptions");
                log.DebugFormat("Action={0}", Action);
                log.DebugFormat("Position={0}", Position);
                log.DebugFormat("MinimumStackSize={0}", MinimumStackSize);
                log.DebugFormat("MaximumStackSize={0}", MaximumStackSize);
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Copies the four settings one by one through their properties; passing the same object as
        /// both arguments returns at once.
        /// </summary>
        public static void Copy(QuizHeroOptions dest, QuizHeroOptions src)
        {
            if (dest == src)
                return;

            dest.Action = src.Action;
            dest.Position = src.Position;
            dest.MinimumStackSize = src.MinimumStackSize;
            dest.MaximumStackSize = src.MaximumStackSize;
        }

        /// <summary>
        /// Returns a separate object with the same four settings; changes to it reach Instance only
        /// when Save is called on it.
        /// </summary>
        public QuizHeroOptions Copy()
        {
            QuizHeroOptions result = new QuizHeroOptions();
            QuizHeroOptions.Copy(result, this);
            return result;
        }

        /// <summary>
        /// The property grid compares the DefaultValue text with the localized value, so the
        /// default is recognized only when the resource text is exactly "Push or call".
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_QuizHeroAction", Description = "Options_Description_QuizHeroAction")]
        [PropertyOrder(10)]
        [TypeConverter(typeof(HeroActionConverter))]
        [DefaultValue("Push or call")]
        [XmlIgnore]
        public string ActionString
        {
            // Reads the localized label through the resource key "Quiz_HeroAction_" + enum name,
            // e.g. "Quiz_HeroAction_PushOnly".
            get
            {
                return Resources.GetString("Quiz_HeroAction_" + Action.ToString());
            }
            set
            {
                // Reverse lookup: each enum name's localized label is compared with value, and the
                // first exact match sets Action. Enum.GetNames and Enum.GetValues list members in
                // the same order, so index i pairs a name with its value; text that matches no
                // label leaves Action unchanged.
                string[] checkEnumStrings = Enum.GetNames(typeof(HeroActionEnum));
                Array checkEnumValues = Enum.GetValues(typeof(HeroActionEnum));

                for (int i = 0; i < checkEnumStrings.Length; ++i)
                {
                    string valueString = Resources.GetString("Quiz_HeroAction_" + checkEnumStrings[i]);
                    if (value == valueString)
                    {
                        Action = (HeroActionEnum)checkEnumValues.GetValue(i);
                        return;
                    }
                }
            }
        }

        [Browsable(false)]
        public HeroActionEnum Action
        {
            get { return _action; }
            set { _action = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_QuizHeroPosition", Description = "Options_Description_QuizHeroPosition")]
        [PropertyOrder(20)]
        [TypeConverter(typeof(HeroPositionConverter))]
        [DefaultValue("Any")]
        [XmlIgnore]
        public string PositionString
        {
            get
            {
                return Resources.GetString("Quiz_HeroPosition_" + Position.ToString());
            }
            set
            {
                // Same reverse lookup as ActionString, over the position labels.
                string[] checkEnumStrings = Enum.GetNames(typeof(HeroPositionEnum));
                Array checkEnumValues = Enum.GetValues(typeof(HeroPositionEnum));

                for (int i = 0; i < checkEnumStrings.Length; ++i)
                {
                    string valueString = Resources.GetString("Quiz_HeroPosition_" + checkEnumStrings[i]);
                    if (value == valueString)
                    {
                        Position = (HeroPositionEnum)checkEnumValues.GetValue(i);
                        return;
                    }
                }
            }
        }

        [Browsable(false)]
        public HeroPositionEnum Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// This and MaximumStackSize are the only settings both shown in the grid and serialized
        /// directly, with defaults of 1 and 100.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_QuizMinimumStackSize", Description = "Options_Description_QuizMinimumStackSize")]
        [PropertyOrder(10)]
        [TypeConverter(typeof(MinimumHeroStackConverter))]
        [DefaultValue(1)]
        public int MinimumStackSize
        {
            get { return _minimumStackSize; }
            set { _minimumStackSize = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_QuizMaximumStackSize", Description = "Options_Description_QuizMaximumStackSize")]
        [PropertyOrder(20)]
        [TypeConverter(typeof(MaximumHeroStackConverter))]
        [DefaultValue(100)]
        public int MaximumStackSize
        {
            get { return _maximumStackSize; }
            set { _maximumStackSize = value; }
        }
    }
}
