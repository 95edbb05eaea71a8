/*
 * Keeps one poker site's user options as a lazily loaded shared instance that is read from and
 * written to an XML options file. It also tells a property grid how to show them: localized
 * labels, a fixed order, a folder picker and a closed drop-down of the site's tournament structure
 * names. Editing a Copy() and then calling Save on it pushes the values into the shared instance
 * and writes the file in one step. A copy that is never saved leaves both unchanged.
 */
using System.Xml.Serialization;
using System.Drawing.Design;
using System;
using System.Text;
using BradeBex.Localization;
using BradeBex.General;
using System.Collections;
using System.ComponentModel;
using System.IO;
using log4net;

namespace BradeBex.Poker
{
    [XmlRoot(ElementName = "BodogOptions", IsNullable = false)]
    public class BodogOptions : GlobalizedObject, IOptions, IPokerSiteOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BodogOptions));

        /// <summary>
        /// The first get tries the file and falls back to defaults when the file is absent,
        /// unreadable or malformed, so the result is never null. Later gets return the cached
        /// object without touching the file.
        /// </summary>
        public static BodogOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    try
                    {
                        string filePath = FileUtil.GetOptionsFilePath(typeof(BodogOptions).Name);
                        if (File.Exists(filePath))
                        {
                            using (StreamReader reader = new StreamReader(filePath))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(BodogOptions));
                                // Elements missing from the file keep the field initializer
                                // values, because the serializer builds the object with the
                                // parameterless constructor before setting properties.
                                _instance = (BodogOptions)serializer.Deserialize(reader);
                                log.DebugFormat("Load BodogOptions");
                                log.DebugFormat("Visible={0}", _instance.Visible);
                                log.DebugFormat("DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure);
                                log.DebugFormat("ApplicationFolder={0}", _instance.ApplicationFolder);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Reached when there was no file or deserialization threw; the exception
                    // itself is discarded without being logged.
                    if (null == _instance)
                        _instance = new BodogOptions();
                }
                return _instance;
            }
        }
        private static BodogOptions _instance = null;

        /// <summary>
        /// These initial values must match the DefaultValue attributes below. XmlSerializer omits a
        /// property equal to its DefaultValue when saving, and on load the initializer supplies it
        /// again.
        /// </summary>
        private bool _visible = true;
        private string _defaultTournamentStructure = "Full Table";
        private string _applicationFolder = String.Empty;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. It writes only the three
        /// read-write properties and skips the get-only DisplayName and HasBrowsableProperties and
        /// the static Instance.
        /// </summary>
        public BodogOptions() { }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Bodog"); }
        }

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        /// <summary>
        /// The first step updates the shared Instance, loading it first if needed; then this object
        /// overwrites the options file. Any failure is only logged as a warning, so Instance can
        /// hold the new values even when the write failed.
        /// </summary>
        public void Save()
        {
            try
            {
                Copy(Instance, this);

                string strXmlOptionsPath = FileUtil.GetOptionsFilePath("BodogOptions");
                using (StreamWriter strm = new StreamWriter(strXmlOptionsPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(BodogOptions));
                    serializer.Serialize(strm, this);
                }
                log.DebugFormat("Save BodogOptions");
                log.DebugFormat("Visible={0}", Visible);
                log.DebugFormat("DefaultTournamentStructure={0}", DefaultTournamentStructure);
                log.DebugFormat("ApplicationFolder={0}", ApplicationFolder);
            }
            catch (Exception e)
            {
                log.Warn(e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Copies the three persisted settings; copying an object onto itself returns at once. A
        /// new setting must be added here too, or Copy() and Save will drop it.
        /// </summary>
        public static void Copy(BodogOptions dest, BodogOptions src)
        {
            if (dest == src)
                return;

            dest.Visible = src.Visible;
            dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
            dest.ApplicationFolder = src.ApplicationFolder;
        }

        /// <summary>
        /// Returns an independent object for the grid to edit; its changes reach Instance only
        /// through Save.
        /// </summary>
        public BodogOptions Copy()
        {
            BodogOptions newOpt = new BodogOptions();
            Copy(newOpt, this);
            return newOpt;
        }

        #region PropertyGrid Display

        [GlobalizedProperty("Options_Name_Visible", Description = "Options_Description_Visible")]
        [DefaultValue(true)]
        [PropertyOrder(10)]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// The converter limits grid input to the site's structure names, but a hand-edited file
        /// can still load any string here.
        /// </summary>
        [TypeConverter(typeof(BodogTournamentStructureConverter))]
        [GlobalizedProperty("Options_Name_DefaultTournamentStructure", Description = "Options_Description_DefaultTournamentStructure")]
        [DefaultValue("Full Table")]
        [PropertyOrder(20)]
        [Browsable(true)]
        public string DefaultTournamentStructure
        {
            get { return _defaultTournamentStructure; }
            set { _defaultTournamentStructure = value; }
        }

        [DefaultValue("")]
        [PropertyOrder(30)]
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [GlobalizedProperty("Options_Name_ApplicationFolder", Description = "Options_Description_ApplicationFolder")]
        public string ApplicationFolder
        {
            get { return _applicationFolder; }
            set { _applicationFolder = value; }
        }

        #endregion
    }

    public class BodogTournamentStructureConverter : StringConverter
    {
        // Set the GetStandardValuesSupported method
        // to return true to indicate that the 
        // converter supports a list of known valid 
        // input values.
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Set the GetStandardValuesExclusive method to
        // true to indicate that the list is an exclusive
        // list and that a user cannot input their own 
        // values.

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        //  Override the GetStandardValues method and 
        // return a new StandardValuesCollection.
        public override TypeConverter.StandardValuesCollection
            GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is rebuilt on every request from the site registered under the Bodog
            // identifier, in the order that site's structures enumerate.
            ArrayList values = new ArrayList();
            IPokerSite site = 
                PokerSiteManager.Instance.GetPokerSite(PokerSiteID.Bodog.ToString());
            foreach (TournamentStructure structure in site.TournamentStructures)
            {
                values.Add(structure.Name);
            }
            return new TypeConverter.StandardValuesCollection(values.ToArray(typeof(string)));
        }
    }
}
