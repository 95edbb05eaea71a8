/*
 * Base for XML hand history parsers: its IParser members return empty or failing defaults for
 * subclasses to override, and it offers load helpers that cache one parsed XmlDocument keyed by
 * file path. Load parses the file directly; LoadWithoutRootElement checks the first line, then
 * copies the remaining lines wrapped in a Root element to a temp file and parses that. An
 * exception in either helper clears both the cached document and path.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using log4net;
using BradeBex.General;

namespace BradeBex.Poker.Parsers
{
	/// <summary>
	/// Summary description for XmlParserBase.
	/// </summary>
	public class XmlParserBase : IParser
	{
		#region Declarations
		private static readonly ILog log = LogManager.GetLogger(typeof(XmlParserBase));
		private const string ROOT_ELEMENT = "Root";
		/// <summary>
		/// _file and _doc form a one-entry cache; _file is set only after a document parsed.
		/// </summary>
		private string _file = string.Empty;
		private XmlDocument _doc = null;
		private List<TournamentStructure> _tournamentStructures = new List<TournamentStructure>();
		#endregion

		protected XmlParserBase()
		{
		}

		#region IParser Members
		public virtual string SiteID
		{
			get
			{ 
				return string.Empty; 
			}
		}

		public virtual List<TournamentStructure> TournamentStructures
		{
			get 
			{ 
				return _tournamentStructures;
			}
		}

		public virtual bool Parse( string file, ref List<Tournament> tournaments )
		{
			return false;
		}

		public virtual bool ParseSummaries( string file, ref List<TournamentSummary> tournamentSummaries )
		{
			return false;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// The document of the last successful load
		/// </summary>
		protected XmlDocument Document
		{
			get { return _doc; }
		}

        protected bool Load( string file )
        {
            // A repeated call with the same path returns the cached document without rereading the
            // file, even if the file changed since.
            if ( null == _doc || file != _file )
            {
                try
                {
                    using (StreamReader sr = new SafeFileReader( file ).Reader)
                    {
                        _doc = new XmlDocument();
                        // With no resolver the document does not fetch external resources such as
                        // DTDs while loading.
                        _doc.XmlResolver = null;
                        _doc.Load(sr);
                    }
                    
                    _file = file;
                }
                catch(Exception exc)
                {
                    // Errors are logged and reported through a false return rather than thrown,
                    // and both cache fields are reset so the next call retries.
                    log.Warn(exc.Message);
                    _doc = null;
                    _file = string.Empty;
                }
            }
            return ( null != _doc );
        }

        protected bool LoadWithoutRootElement( string file )
        {
            if ( null == _doc || file != _file )
            {
                try
                {
                    using (StreamReader sr = new SafeFileReader( file ).Reader)
                    {
                        // On an empty file ReadLine returns null and StartsWith throws, which the
                        // catch turns into a false return with the cache cleared.
                        string line = sr.ReadLine();

                        // A mismatch returns false without touching the cache, so a document
                        // cached for an earlier file stays in Document.
                        if ( false == line.StartsWith( "<description type=\"Holdem Tournament\" stakes=\"No Limit\"/>" ) )
                            return false;

                        // The description line is not copied; the rest is enclosed in one Root
                        // element so it parses as a single XML document.
                        using (StreamWriter sw = new StreamWriter(TempFileName))
                        {
                            sw.WriteLine( "<Root>");
                            
                            while ( null != (line = sr.ReadLine()) )
                            {
                                sw.WriteLine( line );
                            }

                            sw.WriteLine( "</Root>");
                        }
                    }

                    using (StreamReader sr = new SafeFileReader( TempFileName ).Reader)
                    {
                        _doc = new XmlDocument();
                        _doc.XmlResolver = null;
                        _doc.Load(sr);
                    }
                    
                    _file = file;
                }
                catch(Exception exc)
                {
                    log.Warn(exc.Message);
                    _doc = null;
                    _file = string.Empty;
                }
            }
            return ( null != _doc );
        }

		/// <summary>
		/// A fixed path, so each LoadWithoutRootElement call overwrites the same temp file.
		/// </summary>
		protected static string TempFileName
		{
			get
			{
                return Path.Combine(FileUtil.DataFolder, "TempHandHistoryFile.xml");
			}
		}
		#endregion
	}
}
