/*
 * Provides the poker-site entry among the options, which has no settings of its own in the grid,
 * and the WatchFolders list that its Save writes. Both classes are singletons created on first
 * use. WatchFolders is read from an XML file named after the type and written back to the same
 * file.
 */
using BradeBex.Localization;
using BradeBex.General;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using log4net;
using System.Collections.Generic;

namespace BradeBex.Poker
{
    [XmlRootAttribute("PokerSiteOptions", IsNullable = false)]
    public class PokerSiteOptions : GlobalizedObject, IOptions
    {
        private static PokerSiteOptions _instance = null;
        public static PokerSiteOptions Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new PokerSiteOptions();
                return _instance;
            }
        }

        public PokerSiteOptions()
        {
        }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_PokerSite"); }
        }

        /// <summary>
        /// No property of this entry appears in the grid.
        /// </summary>
        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return false; }
        }

        /// <summary>
        /// Saving this entry saves only the shared WatchFolders instance.
        /// </summary>
        public void Save()
        {
            WatchFolders.Instance.Save();
        }

        /// <summary>
        /// Copies nothing, so Copy() returns a fresh object that takes no state from this one.
        /// </summary>
        private static void Copy(PokerSiteOptions dest, PokerSiteOptions src)
        {
            return;
        }

        public PokerSiteOptions Copy()
        {
            PokerSiteOptions newPokerSiteOptions = new PokerSiteOptions();
            Copy(newPokerSiteOptions, this);
            return newPokerSiteOptions;
        }
        #endregion
    }

    public class WatchFolders
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WatchFolders));

        public static WatchFolders Instance
        {
            get
            {
                if (null == _instance)
                {
                    // Any error while reading is ignored and an empty object is used, so a read
                    // never returns null. The setter can replace the instance; setting it to null
                    // makes the next read load the file again.
                    try
                    {
                        string path = FileUtil.GetOptionsFilePath(typeof(WatchFolders).Name);
                        if (File.Exists(path))
                        {
                            using (StreamReader fs = new StreamReader(path))
                                _instance = new XmlSerializer(typeof(WatchFolders)).Deserialize(fs) as WatchFolders;
                        }
                    }
                    catch (Exception) { }

                    if (null == _instance)
                        _instance = new WatchFolders();
                }
                return _instance;
            }
            set { _instance = value; }
        }
        private static WatchFolders _instance = null;

        private List<string> _watchedFolderInfosAsStrings;
        /// <summary>
        /// The public parameterless constructor lets XmlSerializer create the object; the list
        /// starts empty.
        /// </summary>
        public WatchFolders()
        {
            _watchedFolderInfosAsStrings = new List<string>();
        }

        /// <summary>
        /// The list is handed out by reference, so callers change the stored list directly, and it
        /// is serialized as is.
        /// </summary>
        public List<string> WatchedFolderInfosAsStrings
        {
            get { return _watchedFolderInfosAsStrings; }
            set { _watchedFolderInfosAsStrings = value; }
        }

        /// <summary>
        /// Write failures are logged as warnings and are not thrown.
        /// </summary>
        public void Save()
        {
            try
            {
                using (StreamWriter fs = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(WatchFolders).Name)))
                    new XmlSerializer(typeof(WatchFolders)).Serialize(fs, this);
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message);
            }
        }
    }
}
