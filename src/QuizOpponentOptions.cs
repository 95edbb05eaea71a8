/*
 * Holds the quiz's opponent settings as an XML-serializable options object with one shared
 * instance. Instance creates that object lazily on first use, loading it from the options file
 * named after the class and falling back to the field defaults when the file is absent or cannot
 * be read, since any exception there is swallowed. Save pushes an object's values into the shared
 * instance and then writes that object to the same file, so a detached copy that is edited and
 * saved becomes what Instance returns. The attributes on each property give the property grid its
 * localized name, description, position and default.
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
    /// <summary>
    /// The quiz's opponents: what the players before the hero may have done, their stacks in big
    /// blinds, their open and call ranges in percent and their opponent model ("Random" picks one
    /// per player).
    /// </summary>
    [XmlRoot(
        ElementName = "QuizOpponentOptions",
        IsNullable = false
        )]
    public class QuizOpponentOptions : GlobalizedObject, IOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuizOpponentOptions));

        /// <summary>
        /// XmlSerializer writes enum values by name, so renaming a member makes older option files
        /// fail to load, and Instance then silently falls back to defaults.
        /// </summary>
        public enum OpponentPreviousActionEnum
        {
            Any,
            Fold,
            LimpOrFold,
            LimpRaiseOrFold,
            RaiseOrFold,
            PushOrFold
        }

        private OpponentPreviousActionEnum _previousAction = OpponentPreviousActionEnum.Any;
        /// <summary>
        /// These initializers match the DefaultValue attributes below; XmlSerializer leaves out a
        /// property whose value equals its DefaultValue, and on loading a missing element keeps the
        /// initializer, so the two must change together.
        /// </summary>
        private int _minimumStackSize = 1;
        private int _maximumStackSize = 100;
        private double _minimumOpenRange = 0.0;
        private double _maximumOpenRange = 100.0;
        private double _minimumCallRange = 0.0;
        private double _maximumCallRange = 100.0;
        private string _opponentModelName = "Average";
        private static QuizOpponentOptions _instance = null;

        public static QuizOpponentOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    try
                    {
                        // The path comes from the class name, so Save writes to the same file that
                        // this getter reads.
                        string path = FileUtil.GetOptionsFilePath(typeof(QuizOpponentOptions).Name);
                        if (File.Exists(path))
                        {
                            using (StreamReader fs = new StreamReader(path))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(QuizOpponentOptions));
                                // The as cast yields null when the file's root is some other type,
                                // which the null check below then turns into a default instance.
                                _instance = xs.Deserialize(fs) as QuizOpponentOptions;
                                log.DebugFormat("Load QuizOpponentOptions");
                            }
                        }
                    }
                    catch (Exception) { }

                    // Reached with null when the file is missing, unreadable or malformed.
                    if (null == _instance)
                        _instance = new QuizOpponentOptions();
                }
                return _instance;
            }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and the instance Copy uses it
        /// to start from the field defaults.
        /// </summary>
        public QuizOpponentOptions()
        {
        }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_QuizOpponent"); }
        }

        /// <summary>
        /// True lets the grid show the settings below, while the two IOptions members above are
        /// hidden by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        public void Save()
        {
            try
            {
                // Reading Instance may first load it from the file; when this object is the shared
                // instance, Copy returns at once and only the write follows.
                Copy(Instance, this);
                // StreamWriter replaces any existing file instead of appending to it.
                using (StreamWriter fs = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(QuizOpponentOptions).Name)))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(QuizOpponentOptions));
                    xs.Serialize(fs, this);
                }
                log.DebugFormat("Save QuizOpponentOptions");
            }
            catch (Exception ex)
            {
                // The shared instance was already updated before the write, so after a failed
                // write the settings in memory and on disk can differ until the next successful
                // save.
                log.Warn(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Copies every setting through its property; when dest and src are the same object there
        /// is nothing to do.
        /// </summary>
        public static void Copy(QuizOpponentOptions dest, QuizOpponentOptions src)
        {
            if (dest == src)
                return;

            dest.PreviousAction = src.PreviousAction;
            dest.MinimumStackSize = src.MinimumStackSize;
            dest.MaximumStackSize = src.MaximumStackSize;
            dest.MinimumOpenRange = src.MinimumOpenRange;
            dest.MaximumOpenRange = src.MaximumOpenRange;
            dest.MinimumCallRange = src.MinimumCallRange;
            dest.MaximumCallRange = src.MaximumCallRange;
            dest.OpponentModelName = src.OpponentModelName;
        }

        /// <summary>
        /// The result starts from the defaults and then takes all of this object's settings, so
        /// later edits to it leave the shared instance untouched until Save is called on the copy.
        /// </summary>
        public QuizOpponentOptions Copy()
        {
            QuizOpponentOptions result = new QuizOpponentOptions();
            QuizOpponentOptions.Copy(result, this);
            return result;
        }

        [GlobalizedPropertyAttribute("Options_Name_QuizOpponentPreviousAction", Description = "Options_Description_QuizOpponentPreviousAction")]
        [PropertyOrder(10)]
        [DefaultValue(OpponentPreviousActionEnum.Any)]
        public OpponentPreviousActionEnum PreviousAction
        {
            get { return _previousAction; }
            set { _previousAction = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_QuizOpponentMinimumStackSize", Description = "Options_Description_QuizOpponentMinimumStackSize")]
        [PropertyOrder(20)]
        [DefaultValue(1)]
        public int MinimumStackSize
        {
            get { return _minimumStackSize; }
            set { _minimumStackSize = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_QuizOpponentMaximumStackSize", Description = "Options_Description_QuizOpponentMaximumStackSize")]
        [PropertyOrder(30)]
        [DefaultValue(100)]
        public int MaximumStackSize
        {
            get { return _maximumStackSize; }
            set { _maximumStackSize = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_OpponentOpenRangeMin", Description = "Options_Description_OpponentOpenRangeMin")]
        [PropertyOrder(40)]
        [DefaultValue(0.0)]
        public double MinimumOpenRange
        {
            get { return _minimumOpenRange; }
            set { _minimumOpenRange = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_OpponentOpenRangeMax", Description = "Options_Description_OpponentOpenRangeMax")]
        [PropertyOrder(50)]
        [DefaultValue(100.0)]
        public double MaximumOpenRange
        {
            get { return _maximumOpenRange; }
            set { _maximumOpenRange = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_OpponentCall1RangeMin", Description = "Options_Description_OpponentCall1RangeMin")]
        [PropertyOrder(60)]
        [DefaultValue(0.0)]
        public double MinimumCallRange
        {
            get { return _minimumCallRange; }
            set { _minimumCallRange = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_OpponentCall1RangeMax", Description = "Options_Description_OpponentCall1RangeMax")]
        [PropertyOrder(70)]
        [DefaultValue(100.0)]
        public double MaximumCallRange
        {
            get { return _maximumCallRange; }
            set { _maximumCallRange = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_DefaultOpponentModelName", Description = "Options_Description_DefaultOpponentModelName")]
        [PropertyOrder(80)]
        [TypeConverter(typeof(OpponentModelConverter))]
        [DefaultValue("Average")]
        public string OpponentModelName
        {
            get { return _opponentModelName; }
            set { _opponentModelName = value; }
        }
    }
}
