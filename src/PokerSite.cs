using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using log4net;
using BradeBex.General;
using BradeBex.Localization;
using BradeBex.Poker.Parsers;


namespace BradeBex.Poker
{
	public class PokerSite : IPokerSite
	{
        protected bool _searchedForPlayerNotesFile = false;
        protected bool _canEditPlayerNotes = false;

		private static readonly ILog log = LogManager.GetLogger(typeof(IPokerSite));

		// Members
		private IParser _parser = null;
        private IPokerSiteOptions _options = null;
		private PokerSiteID _id =  PokerSiteID.Unknown;
		public PokerSite(PokerSiteID id, IParser parser, IPokerSiteOptions options)
		{
			_id = id;
			_parser = parser;
            _options = options;
		}
		/// <summary>
		/// Internal interface name of this poker site
		/// </summary>
		public virtual string Name
		{
			get{return _id.ToString();}
		}
		/// <summary>
		/// Localized interface name of this poker site
		/// </summary>
		public virtual string DisplayName
		{
            get{return Resources.GetString("PokerSite_" + Name);}
		}
        public PokerSiteID ID
        {
            get{return _id;}
        }
		/// <summary>
		/// Name of the process running this poker site (if any)
		/// </summary>
		public virtual string ProcessName
		{
			get{return string.Empty;}
		}
		/// <summary>
		/// Determines if the site should be visible
		/// </summary>
		public bool Visible
		{
			get{return _options.Visible;}
		}
        /// <summary>
        /// Name of the structure to use when a tournament names none
        /// </summary>
        public string DefaultTournamentStructure
        {
            get{return _options.DefaultTournamentStructure;}
        }
        /// <summary>
        /// Search for the folder containing hand histories for the
        /// specified userID
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public string[] GetHandHistoryFolders(string userID)
        {
            if (string.Empty == HandHistoryFolder)
                return new string[0];
            string folder = Path.Combine(HandHistoryFolder, userID);
            if (!Directory.Exists(folder))
                return new string[0];

            List<string> folders = new List<string>(Directory.GetDirectories(folder, "*", SearchOption.AllDirectories));
            folders.Insert(0, folder);
            string[] result = folders.ToArray();
            SortFolders(result);
            return result;
        }
        /// <summary>
        /// Search for the folder ids containing hand histories for the
        /// specified userID
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public string[] GetHandHistoryFolderIDs(string userID)
        {
            string[] folders = GetHandHistoryFolders(userID);
            for (int i = 0; i < folders.Length; i++)
                folders[i] = Path.GetFileName(folders[i].TrimEnd(Path.DirectorySeparatorChar));
            return folders;
        }
		/// <summary>
		/// Gets all available tournament structures
		/// </summary>
		public List<TournamentStructure> TournamentStructures
		{
			get
			{
				return _parser.TournamentStructures;
			}
		}
		/// <summary>
		/// Adds a new tournamet structure. If a tournament structure
		/// exists with the same name, it is first deleted and then
		/// the new one is added.
		/// </summary>
		/// <param name="ts"></param>
		public void AddTournamentStructure(TournamentStructure ts)
		{
			// firs see if we already have a structure with the specified name
			if(null != GetTournamentStructure(ts.Name))
				DeleteTournamentStructure(ts.Name);

			// and add the new one
			Parser.TournamentStructures.Add(ts);
		}
		/// <summary>
		/// Deletes the specified tournament structure
		/// </summary>
		/// <param name="tournamentStructureID"></param>
		public void DeleteTournamentStructure(string tournamentStructureID)
		{
			foreach(TournamentStructure ts in Parser.TournamentStructures)
			{
				if(ts.Name == tournamentStructureID)
				{
					// found it - so now remove it
					Parser.TournamentStructures.Remove(ts);
					return;
				}
			}

		}
		/// <summary>
		/// Get the specified tournament structure
		/// </summary>
		/// <param name="tournamentStructureID"></param>
		/// <returns></returns>
		public TournamentStructure GetTournamentStructure(string tournamentStructureID)
		{
			foreach(TournamentStructure ts in Parser.TournamentStructures)
			{
				if(ts.Name == tournamentStructureID)
				{
					return ts;
				}
			}

			return null;
		}
		/// <summary>
		/// Gets the filtered list of TournamentTemplates
		/// </summary>
        public List<TournamentStructure> GetFilteredTournamentStructures()
		{
            List<TournamentStructure> l = new List<TournamentStructure>();
			
			// make sure the site is visible
			if(Visible)
			{
				// no filter - so add everything
				foreach(TournamentStructure ts in Parser.TournamentStructures)
					l.Add(ts);
			}

			// sort the collection
			l.Sort();

			return l;
		}
        /// <summary>
        /// Gets the list of user defined tournament structures
        /// </summary>
        public List<TournamentStructure> UserDefinedTournamentStructures
        {
            get
            {
                List<TournamentStructure> l = new List<TournamentStructure>();

                foreach (TournamentStructure ts in Parser.TournamentStructures)
                {
                    if (ts.UserDefined)
                        l.Add(ts);
                }

                // sort the collection
                l.Sort();

                return l;
            }
        }
        /// <summary>
        /// Top folder containing app
        /// </summary>
        public virtual string AppFolder
        {
            get
            {
                string folder = _options.ApplicationFolder;
                if (string.Empty != folder && !folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    folder += Path.DirectorySeparatorChar;
                return folder;
            }
        }
        /// <summary>
        /// Icon name to display
        /// </summary>
        public virtual string AppIcon
        {
            get{return string.Empty;}
        }
        public virtual bool CanEditPlayerNotes
        {
            get{return false;}
        }
        public virtual string PlayerNotesFile
        {
            get{return string.Empty;}
        }
        public virtual string GetPlayerNotes(string playerName)
        {
            return string.Empty;
        }
        public virtual void SetPlayerNotes(string playerName, string notes)
        {
        }
        /// <summary>
        /// Folder containing hand histories
        /// </summary>
        public string HandHistoryFolder
        {
            get
            {
                string folder = string.Empty;

                try
                {
                    string app = AppFolder;
                    if(string.Empty == app)
                        return string.Empty;
                    
                    if(app.Contains("HandHistory"))
                        folder = app;
                    else
                        folder = Path.Combine(app, "HandHistory") + Path.DirectorySeparatorChar;

                    if(!Directory.Exists(folder))
                        // hand history folder doesn't exist
                        folder = string.Empty;
                }
                catch(Exception ex)
                {
                    log.Error(ex.Message);
                    log.Error(ex.StackTrace);
                }

                return folder;
            }
        }
        /// <summary>
        /// Array of user-ids found in the site's handhistory dir
        /// </summary>
        public string[] HandHistoryUserIDs
        {
            get
            {
                try
                {
                    string hhf = HandHistoryFolder;
                    if(string.Empty == hhf)
                        return null;
                    string[] subdirs = Directory.GetDirectories(hhf);
                    if(null == subdirs || 0 == subdirs.Length)
                        return null;

                    string[] ids = new string[subdirs.Length];
                    int i = 0;
                    foreach(string s in subdirs)
                    {
                        int n = s.LastIndexOf(Path.DirectorySeparatorChar);
                        if(s.Length > n)
                            ids[i] = s.Substring(n+1);
                        i++;
                    }

                    return ids;
                }
                catch(Exception ex)
                {
                    log.Error(ex.Message);
                    log.Error(ex.StackTrace);
                }
                return null;
            }
        }
        /// <summary>
        /// Determines if the site has a hand histories folder for the specified 
        /// user id. This is useful for multi-screen site (i.e. PartyPoker) that
        /// allows you to support multiple screennames for the same site.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public bool HasHandHistories(string userID)
        {
            try
            {
                string[] userFolders = GetHandHistoryFolders(userID);
                if(null == userFolders || 0 == userFolders.Length)
                {
                    if(string.Empty == HandHistoryFolder)
                        return false;

                    string folder = Path.Combine(HandHistoryFolder, userID);
                    string[] hhFiles = Directory.GetFiles(folder);
                    return (null != hhFiles && 0 < hhFiles.Length);
                }
                else
                    foreach(string folder in userFolders)
                    {
                        string[] hhFiles = Directory.GetFiles(folder);
                        if(null != hhFiles && 0 < hhFiles.Length)
                            return true;
                    }

            }
            catch(Exception ex)
            {
                log.Error(ex.Message);
                log.Error(ex.StackTrace);
            }
            return false;
        }
        public bool HasHandHistories()
        {
            try
            {
                string[] userIDs = HandHistoryUserIDs;
                if(null == userIDs || 0 == userIDs.Length)
                    return HasHandHistories(string.Empty);

                foreach(string screenName in userIDs)
                    if(HasHandHistories(screenName))
                        return true;
            }
            catch(Exception ex)
            {
                log.Error(ex.Message);
                log.Error(ex.StackTrace);
            }
            return false;
        }

		/// <summary>
		/// The Parser for this poker site
		/// </summary>
		public IParser Parser
		{
			get{return _parser;}
		}
        /// <summary>
        /// Sorts the folders by most recently updated at the top
        /// </summary>
        /// <param name="folders"></param>
        protected void SortFolders(string[] folders)
        {
            IComparer comparer = new FolderComparer();
            Array.Sort(folders, comparer);
        }

        public class FolderComparer : IComparer
        {
            int IComparer.Compare( Object x, Object y )
            {
                DirectoryInfo xDirInfo = new DirectoryInfo((string) x);
                DirectoryInfo yDirInfo = new DirectoryInfo((string) y);

                return yDirInfo.LastWriteTime.CompareTo(xDirInfo.LastWriteTime);
            }
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
