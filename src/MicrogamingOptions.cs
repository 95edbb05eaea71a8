/*
 * Holds the Microgaming site settings shown in a property grid and stores them as XML. Instance
 * loads the stored settings once, on first use, and falls back to defaults when the file is
 * missing or unreadable. Copy gives a detached object, and Save pushes an object's values into
 * Instance and writes them to the same file Instance reads. The attributes give each property its
 * label, its position and, where needed, a drop-down or a folder picker.
 * MicrogamingTournamentStructureConverter fills that drop-down with the site's tournament
 * structures.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using BradeBex.General;
using BradeBex.Localization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Drawing.Design;
using BradeBex.Poker.Parsers;
using log4net;

namespace BradeBex.Poker
{
    [XmlRootAttribute("MicrogamingOptions", IsNullable = false)]
    public class MicrogamingOptions : GlobalizedObject,
        IOptions, IPokerSiteOptions
    {
        #region Instance
        private static readonly ILog log = LogManager.GetLogger(typeof(MicrogamingOptions));

        // Static fields
        private static MicrogamingOptions _instance = null;

        // Instance properties
        public static MicrogamingOptions Instance
        {
            get
            {
                // The settings are loaded only once. A deserialization error is logged as a
                // warning and a default object is created instead, so Instance is never null.
                if (null == _instance)
                {
                    try
                    {
                        string fileName = FileUtil.GetOptionsFilePath(typeof(MicrogamingOptions).Name);
                        if (File.Exists(fileName))
                        {
                            using (StreamReader reader = new StreamReader(fileName))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(MicrogamingOptions));
                                _instance = (MicrogamingOptions)serializer.Deserialize(reader);
                                log.DebugFormat("Load MicrogamingOptions");
                                log.DebugFormat("Visible={0}", _instance.Visible);
                                log.DebugFormat("DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure);
                                log.DebugFormat("ApplicationFolder={0}", _instance.ApplicationFolder);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warn(e.Message);
                    }
                    if (null == _instance)
                        _instance = new MicrogamingOptions();
                }
                return _instance;
            }
        }

        // Constructors

        public MicrogamingOptions()
        {
        }
        #endregion Instance
        #region IOptions
        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Microgaming"); }
        }

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        public void Save()
        {
            try
            {
                // Copies this object's values into the shared instance before writing, so a
                // detached copy saved here becomes the live settings; when this object is the
                // instance itself, Copy returns at once.
                Copy(Instance, this);
                // The name passed is the type's name, which is the same file Instance reads from.
                // Write errors are logged, not thrown.
                using (StreamWriter writer = new StreamWriter(FileUtil.GetOptionsFilePath(@"MicrogamingOptions")))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MicrogamingOptions));
                    serializer.Serialize(writer, this);
                }
                log.DebugFormat("Save MicrogamingOptions");
                log.DebugFormat("Visible={0}", Visible);
                log.DebugFormat("DefaultTournamentStructure={0}", DefaultTournamentStructure);
                log.DebugFormat("ApplicationFolder={0}", ApplicationFolder);
            }
            catch (System.Exception e)
            {
                log.Warn(e.Message);
            }
        }

        /// <summary>
        /// Copies the three settings from src to dest; a property that is not copied here is lost
        /// by both Copy and Save.
        /// </summary>
        public static void Copy(MicrogamingOptions dest, MicrogamingOptions src)
        {
            if (dest == src)
                return;
            dest.Visible = src.Visible;
            dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
            dest.ApplicationFolder = src.ApplicationFolder;
        }

        /// <summary>
        /// Returns a detached object with the same values, so changes to it leave Instance
        /// untouched until it is saved.
        /// </summary>
        public MicrogamingOptions Copy()
        {
            MicrogamingOptions newMicrogamingOptions = new MicrogamingOptions();
            Copy(newMicrogamingOptions, this);
            return newMicrogamingOptions;
        }
        #endregion IOptions
        #region Properties
        /// <summary>
        /// Each DefaultValue attribute below matches its field's initial value. XmlSerializer does
        /// not write a member whose value equals its DefaultValue, so changing one of the pair
        /// without the other changes what gets stored.
        /// </summary>
        private bool _visible = true;

        [GlobalizedProperty("Options_Name_Visible", Description = "Options_Description_Visible")]
        [DefaultValue(true)]
        [PropertyOrder(10)]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        private string _defaultTournamentStructure = "Full Table";

        /// <summary>
        /// The drop-down is exclusive, so only the names of the Microgaming site's tournament
        /// structures can be picked.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(MicrogamingTournamentStructureConverter))]
        [DefaultValue("Full Table")]
        [PropertyOrder(20)]
        [GlobalizedProperty("Options_Name_DefaultTournamentStructure", Description = "Options_Description_DefaultTournamentStructure")]
        public string DefaultTournamentStructure
        {
            get { return _defaultTournamentStructure; }
            set { _defaultTournamentStructure = value; }
        }

        private string _applicationFolder = string.Empty;

        [GlobalizedProperty("Options_Name_ApplicationFolder", Description = "Options_Description_ApplicationFolder")]
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [PropertyOrder(30)]
        public string ApplicationFolder
        {
            get { return _applicationFolder; }
            set { _applicationFolder = value; }
        }
        #endregion Properties
    }
    /// <summary>
    /// Lists the names of the tournament structures of the Microgaming site, found in
    /// PokerSiteManager by the enum name of PokerSiteID.Microgaming.
    /// </summary>
    public class MicrogamingTournamentStructureConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList list = new ArrayList();
            IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(PokerSiteID.Microgaming.ToString());
            foreach (TournamentStructure tournamentStructure in pokerSite.TournamentStructures)
            {
                list.Add(tournamentStructure.Name);
            }
            return new StandardValuesCollection(list.ToArray(typeof(string)) as string[]);
        }
    }
}
