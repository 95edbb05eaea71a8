using BradeBex.Localization;
using BradeBex.General;
using System.ComponentModel;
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

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return false; }
        }

        public void Save()
        {
        }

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
        public static WatchFolders Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new WatchFolders();
                return _instance;
            }
            set { _instance = value; }
        }
        private static WatchFolders _instance = null;

        private List<string> _watchedFolderInfosAsStrings;
        public WatchFolders()
        {
            _watchedFolderInfosAsStrings = new List<string>();
        }

        public List<string> WatchedFolderInfosAsStrings
        {
            get { return _watchedFolderInfosAsStrings; }
            set { _watchedFolderInfosAsStrings = value; }
        }
    }
}
