/*
 * Creates the poker sites with their parsers and options, loads the sit-and-go structures of the
 * TournamentStructures resource into each site's parser, and hands a hand-history file to each
 * parser in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using log4net;
using BradeBex.General;
using BradeBex.Localization;
using BradeBex.Poker.Parsers;

namespace BradeBex.Poker
{
    public class PokerSiteManager
    {
        #region Declarations
        private static readonly ILog log = LogManager.GetLogger(typeof(PokerSiteManager));
        private static PokerSiteManager _instance = null;
        private List<IPokerSite> _pokerSites = new List<IPokerSite>();
        private IParser _bradeBexParser = new BradeBexParser();
        #endregion

        #region Singleton
        public static PokerSiteManager Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new PokerSiteManager();
                return _instance;
            }
        }

        private PokerSiteManager()
        {
            _pokerSites.Add(new PokerStarsSite(new RegexParser(Properties.Resources.PokerStarsParser), PokerStarsOptions.Instance.ApplicationFolder));
            _pokerSites.Add(new PartySite(new RegexParser(Properties.Resources.PartyParser), PartyOptions.Instance.ApplicationFolder));
            _pokerSites.Add(new FullTiltPokerSite(new RegexParser(Properties.Resources.FullTiltPokerParser), FullTiltOptions.Instance.ApplicationFolder));
            _pokerSites.Add(new PokerSite(PokerSiteID.Bodog, new RegexParser(Properties.Resources.BodogParser), BodogOptions.Instance));
            _pokerSites.Add(new PokerSite(PokerSiteID.Cereus, new RegexParser(Properties.Resources.CereusParser), CereusOptions.Instance));
            _pokerSites.Add(new PokerSite(PokerSiteID.Microgaming, new RegexParser(Properties.Resources.MicrogamingParser), MicrogamingOptions.Instance));
            _pokerSites.Add(new PokerSite(PokerSiteID.Cake, new CakeParser(), new CakeOptions()));

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Properties.Resources.TournamentStructures);
                foreach (XmlElement elem in doc.GetElementsByTagName(XmlUtil.Elem.structure.ToString()))
                {
                    TournamentStructure structure = new TournamentStructure(elem);
                    IPokerSite site = GetPokerSite(structure.SiteName);
                    if (null != site)
                        site.TournamentStructures.Add(structure);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }
        #endregion

        #region Properties
        public IEnumerable<IPokerSite> PokerSites
        {
            get { return _pokerSites; }
        }

        public IEnumerable<IPokerSite> VisiblePokerSites
        {
            get { return _pokerSites.FindAll(delegate(IPokerSite site) { return site.Visible; }); }
        }

        /// <summary>
        /// The structures of every site, site by site.
        /// </summary>
        public List<TournamentStructure> TournamentStructures
        {
            get
            {
                List<TournamentStructure> structures = new List<TournamentStructure>();
                foreach (IPokerSite site in _pokerSites)
                    structures.AddRange(site.TournamentStructures);
                return structures;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The site of that name, or null when there is none.
        /// </summary>
        public IPokerSite GetPokerSite(string name)
        {
            return _pokerSites.Find(delegate(IPokerSite site) { return site.Name == name; });
        }

        /// <summary>
        /// The localized site name, or the name itself when it has no translation.
        /// </summary>
        public static string PokerSiteDisplayName(string name)
        {
            return DisplayName("PokerSite_", name);
        }

        public static string TournamentStructureDisplayName(string name)
        {
            return DisplayName("TournamentStructure_", name);
        }

        private static string DisplayName(string prefix, string name)
        {
            string text = Resources.GetString(prefix + name);
            return ("_" + prefix + name == text) ? name : text;
        }

        /// <summary>
        /// Each site's parser is tried in turn, then the BradeBex XML parser; the first that reads
        /// the file wins.
        /// </summary>
        public bool Parse(string file, ref List<Tournament> tournaments)
        {
            foreach (IPokerSite site in _pokerSites)
            {
                if (site.Parser.Parse(file, ref tournaments))
                    return true;
            }
            return _bradeBexParser.Parse(file, ref tournaments);
        }

        /// <summary>
        /// A tournament is kept when its site is known, it has a structure (its own, else the
        /// site's default one, which it then takes) and it has games.
        /// </summary>
        public bool ValidateTournament(Tournament tournament)
        {
            IPokerSite site = tournament.PokerSite;
            if (null == site)
                return false;
            if (null == tournament.TournamentStructure)
                tournament.TournamentStructureName = site.DefaultTournamentStructure;
            return null != tournament.TournamentStructure && 0 < tournament.Games.Count;
        }

        /// <summary>
        /// Opens a file that the poker client may still be writing; the caller disposes the reader.
        /// </summary>
        public StreamReader OpenFile(string file)
        {
            return new SafeFileReader(file).Reader;
        }
        #endregion
    }
}
