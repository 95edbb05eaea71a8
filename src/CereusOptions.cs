/*
 * Keeps the Cereus site settings as a lazily loaded singleton that is read from and written to an
 * XML options file with XmlSerializer. The first Instance access deserializes the file, falling
 * back to default values when the file is missing or reading fails. Save pushes an edited object
 * into the singleton and then serializes that object over the same file, while Copy moves the
 * three settings between objects. The companion converter limits DefaultTournamentStructure to the
 * structure names of the Cereus poker site.
 */
using System;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// Cereus options singleton
    /// </summary>
    [XmlRoot(ElementName = "CereusOptions", IsNullable = false)]
    public class CereusOptions : GlobalizedObject, IOptions, IPokerSiteOptions
    {
        /// <summary>
        /// Loading happens only while _instance is null, so later changes to the file are not
        /// picked up; a failed load is logged as a warning and leaves the defaults in place.
        /// </summary>
        public static CereusOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    try
                    {
                        // The file name comes from the type name, which matches the literal
                        // "CereusOptions" that Save writes to; renaming the class would make load
                        // and save use different files.
                        string optionsFilePath = FileUtil.GetOptionsFilePath(typeof(CereusOptions).Name);
                        if (System.IO.File.Exists(optionsFilePath))
                        {
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(optionsFilePath))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(CereusOptions));
                                _instance = (CereusOptions)serializer.Deserialize(reader);

                                log.DebugFormat("Load CereusOptions");
                                log.DebugFormat("Visible={0}", _instance.Visible);
                                log.DebugFormat("DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure);
                                log.DebugFormat("ApplicationFolder={0}", _instance.ApplicationFolder);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        log.Warn(exception.Message);
                    }

                    // Reached when the file is absent or deserialization threw, so Instance never
                    // returns null.
                    if (null == _instance)
                        _instance = new CereusOptions();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CereusOptions()
        {
        }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Cereus"); }
        }

        /// <summary>
        /// True because the three settings below are shown in the property grid, unlike DisplayName
        /// and this flag.
        /// </summary>
        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        /// <summary>
        /// save options to file
        /// </summary>
        public void Save()
        {
            try
            {
                // copy this to instance
                CereusOptions.Copy(CereusOptions.Instance, this);

                // A StreamWriter opened on a path overwrites any existing file.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(FileUtil.GetOptionsFilePath("CereusOptions")))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(CereusOptions));
                    serializer.Serialize(writer, this);
                }

                log.DebugFormat("Save CereusOptions");
                log.DebugFormat("Visible={0}", Visible);
                log.DebugFormat("DefaultTournamentStructure={0}", DefaultTournamentStructure);
                log.DebugFormat("ApplicationFolder={0}", ApplicationFolder);
            }
            catch (System.Exception exception)
            {
                log.Warn(exception.Message);
            }
        }

        /// <summary>
        /// copy options from src CereusOptions instance to dest CereusOptions instance
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        public static void Copy(CereusOptions dest, CereusOptions src)
        {
            // Same-reference guard; copying an object onto itself would change nothing.
            if (dest == src)
                return;

            dest.Visible = src.Visible;
            dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
            dest.ApplicationFolder = src.ApplicationFolder;
        }

        /// <summary>
        /// return a copy of this CereusOptions instance
        /// </summary>
        /// <returns></returns>
        public CereusOptions Copy()
        {
            // A detached copy: edits to it reach the singleton only through Save.
            CereusOptions options = new CereusOptions();
            CereusOptions.Copy(options, this);
            return options;
        }

        // show on client
        bool _visible = true;
        /// <summary>
        /// Porperty for aplication visibility
        /// </summary>
        [PropertyOrderAttribute(10),
        DefaultValue(true),
        GlobalizedProperty("Options_Name_Visible", Description = "Options_Description_Visible")]
        public bool Visible
        {
            set { _visible = value; }
            get { return _visible; }
        }

        // default tournament structure
        string _defaultTournamentStructure = "Full Table";
        /// <summary>
        /// XmlSerializer leaves out a property whose value equals its DefaultValue, so each
        /// DefaultValue must match the field initializer, or a value equal to the attribute would
        /// come back as the initializer's value after a round trip; "Full Table" appears in both
        /// places.
        /// </summary>
        [Browsable(true),
        PropertyOrderAttribute(20),
        DefaultValue("Full Table"),
        TypeConverter(typeof(CereusTournamentStructureConverter)),
        GlobalizedProperty("Options_Name_DefaultTournamentStructure", Description = "Options_Description_DefaultTournamentStructure")]
        public string DefaultTournamentStructure
        {
            set { _defaultTournamentStructure = value; }
            get { return _defaultTournamentStructure; }
        }

        // application unzip folder
        string _applicationFolder = string.Empty;
        /// <summary>
        /// Property for application unzip folder
        /// </summary>
        [PropertyOrderAttribute(30),
        DefaultValue(""),
        Editor(typeof(FolderNameEditor), typeof(UITypeEditor)),
        GlobalizedProperty("Options_Name_ApplicationFolder", Description = "Options_Description_ApplicationFolder")]
        public string ApplicationFolder
        {
            set { _applicationFolder = value; }
            get { return _applicationFolder; }
        }

        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CereusOptions));
        // singleton
        static CereusOptions _instance = null;
    }

    /// <summary>
    /// Supplies the dropdown for DefaultTournamentStructure in a property grid.
    /// </summary>
    public class CereusTournamentStructureConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive, so the grid offers a fixed list and no free-text entry.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // return a list containing the
            // possible tournament structure names
            ArrayList values = new ArrayList();
            // Names are read fresh from the Cereus site's structures on every call, in the order
            // that site lists them; a site with no structures gives an empty list.
            IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(PokerSiteID.Cereus.ToString());
            foreach (TournamentStructure structure in pokerSite.TournamentStructures)
                values.Add(structure.Name);

            return new StandardValuesCollection(values.ToArray(typeof(string)) as string[]);
        }
    }
}
