/*
 * Ties the Party site to its application folder and to the per-player notes kept in Notes.txt
 * inside that folder. The notes file is a run of sections, each opened by a line starting with
 * [username= and followed by that player's note lines. GetPlayerNotes and SetPlayerNotes both
 * reach the file through PlayerNotesFile, which depends on AppFolder. CanEditPlayerNotes decides
 * once whether the file can be read.
 */
using System;
using System.Text;
using System.IO;
using BradeBex.General;
using BradeBex.Poker.Parsers;

namespace BradeBex.Poker
{
    class PartySite : PokerSite
    {
        private string _appFolder;

        public PartySite(IParser parser, string appFolder)
            : base(PokerSiteID.Party, parser, PartyOptions.Instance)
        {
            _appFolder = appFolder;
        }

        /// <summary>
        /// Folders are tried in order: the one set in PartyOptions, which also replaces the stored
        /// one, then the stored folder, then PartyGaming\Party under Program Files. A folder found
        /// this way is remembered in _appFolder, and any error is swallowed.
        /// </summary>
        public override string AppFolder
        {
            get 
            {
                string appFolder = string.Empty;
                try
                {
                    if (Directory.Exists(PartyOptions.Instance.ApplicationFolder))
                        _appFolder = PartyOptions.Instance.ApplicationFolder;
                    if (string.Empty != _appFolder && Directory.Exists(_appFolder))
                        appFolder = _appFolder;
                    else
                    {
                        string autoSearchFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Path.Combine("PartyGaming", "Party")) + Path.DirectorySeparatorChar;
                        if (Directory.Exists(autoSearchFolder))
                        {
                            appFolder = autoSearchFolder;
                            _appFolder = autoSearchFolder;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The result always ends with a separator; when no folder is found, it is a lone
                // separator.
                if (!appFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    appFolder += Path.DirectorySeparatorChar;
                return appFolder;
            }
        }

        public override string AppIcon
        {
            get { return "partypoker"; }
        }

        public override string PlayerNotesFile
        {
            get { return AppFolder + "Notes.txt"; }
        }

        /// <summary>
        /// Tries to open the notes file once and caches the outcome, so a file created or removed
        /// later does not change the answer.
        /// </summary>
        public override bool CanEditPlayerNotes
        {
            get
            {
                if (_searchedForPlayerNotesFile)
                    return _canEditPlayerNotes;
                else
                {
                    try
                    {
                        StreamReader sr = new StreamReader(PlayerNotesFile);
                        sr.Close();
                        _canEditPlayerNotes = true;
                    }
                    catch (Exception)
                    {
                        _canEditPlayerNotes = false;
                    }
                    _searchedForPlayerNotesFile = true;
                    return _canEditPlayerNotes;
                }
            }
        }

        /// <summary>
        /// Collects the lines after the first header containing =name], up to the next header,
        /// joined with CR LF. Example: for Bob, the header [username=Bob] matches and the lines
        /// under it are returned. An unknown player gives an empty string, and a read error returns
        /// whatever was gathered so far.
        /// </summary>
        public override string GetPlayerNotes(string playerName)
        {
            if (!CanEditPlayerNotes)
                return string.Empty;
            StringBuilder builder = new StringBuilder(1000);
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(PlayerNotesFile);
                string line = string.Empty;
                bool foundStart = false;
                while (null != (line = sr.ReadLine()))
                {
                    if (foundStart)
                    {
                        if (line.StartsWith("[username="))
                        {
                            break;
                        }
                        else
                        {
                            if (0 < builder.Length)
                                builder.Append("\r\n");
                            builder.Append(line);
                        }
                    }
                    else if (line.StartsWith("[username=") && line.Contains("=" + playerName + "]"))
                        foundStart = true;
                }
                sr.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (null != sr)
                    sr.Close();
            }
            return builder.ToString();
        }

        /// <summary>
        /// Writes a rewritten copy to TempNotes.txt in the data folder, then copies it over the
        /// notes file. The body under a matching header is replaced by the new notes, skipping old
        /// lines until the next header, which is kept. A player with no section gets a new one at
        /// the end.
        /// </summary>
        public override void SetPlayerNotes(string playerName, string notes)
        {
            StreamReader sr = null;
            StreamWriter sw = null;
            try
            {
                string fileName = FileUtil.DataFolder + "TempNotes.txt";
                sr = new StreamReader(PlayerNotesFile);
                sw = new StreamWriter(fileName);
                string line = string.Empty;
                bool found = false;
                bool written = false;
                while (null != (line = sr.ReadLine()))
                {
                    if (found)
                    {
                        if (line.StartsWith("[username="))
                        {
                            sw.WriteLine(line);
                            found = false;
                        }
                    }
                    else if (line.StartsWith("[username=") && line.Contains("=" + playerName + "]"))
                    {
                        sw.WriteLine(line);
                        sw.WriteLine(notes);
                        found = true;
                        written = true;
                    }
                    else
                        sw.WriteLine(line);
                }

                if (!written)
                {
                    sw.WriteLine("[username=" + playerName + "]");
                    sw.WriteLine(notes);
                }

                // Both streams are closed before the copy, so the temporary file is complete and
                // the notes file is free to be overwritten.
                sw.Close();
                sr.Close();
                File.Copy(fileName, PlayerNotesFile, true);
                File.Delete(fileName);
            }
            finally
            {
                // a failure reaches the caller, with both files closed
                if (null != sw)
                    sw.Close();
                if (null != sr)
                    sr.Close();
            }
        }
    }
}
