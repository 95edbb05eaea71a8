/*
 * Specializes the generic site for PokerStars: it finds the installed application folder and reads
 * and rewrites per-player notes kept in a Notes.txt file inside that folder. The notes file is
 * split into sections, each opened by a line starting "[username=" and holding the name followed
 * by "]". GetPlayerNotes collects one section's body, and SetPlayerNotes streams the whole file
 * into a temporary copy with that body replaced and then copies it back. Both first need
 * PlayerNotesFile, and so AppFolder, to resolve.
 */
using System;
using System.Text;
using BradeBex.Poker.Parsers;
using System.IO;
using BradeBex.General;

namespace BradeBex.Poker
{
    class PokerStarsSite : PokerSite
    {
        string _appFolder;

        public PokerStarsSite(IParser parser, string appFolder)
            : base(PokerSiteID.PokerStars, parser, PokerStarsOptions.Instance)
        {
            _appFolder = appFolder;
        }
        /// <summary>
        /// Lookup order: the options folder wins whenever it exists and is remembered in
        /// _appFolder. Otherwise the remembered folder is used if it still exists. Otherwise
        /// Program Files\PokerStars is tried and remembered when found.
        /// </summary>
        public override string AppFolder
        {
            get
            {
                string folder = string.Empty;

                try
                {
                    if (Directory.Exists(PokerStarsOptions.Instance.ApplicationFolder))
                        _appFolder = PokerStarsOptions.Instance.ApplicationFolder;
                    // A null _appFolder from the constructor also lands here, because
                    // Directory.Exists returns false for null.
                    if (string.Empty == _appFolder || false == Directory.Exists(_appFolder))
                    {
                        // search the local drive
                        string drv = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        string top = Path.Combine(drv, "PokerStars") + Path.DirectorySeparatorChar;
                        if (Directory.Exists(top))
                        {
                            folder = top;
                            _appFolder = top;
                        }
                    }
                    else
                        folder = _appFolder;

                }
                catch (Exception) { }

                // add trailing slash
                if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    folder += Path.DirectorySeparatorChar;

                // Because the separator is appended unconditionally, a failed lookup yields a lone
                // separator rather than an empty string.
                return folder;
            }
        }
        public override string ProcessName
        {
            get { return "PokerStars"; }
        }
        public override string AppIcon
        {
            get { return "pokerstars"; }
        }
        public override string PlayerNotesFile
        {
            get
            {
                // AppFolder already ends with a separator, so the name is appended directly.
                return AppFolder + "Notes.txt";
            }
        }
        public override bool CanEditPlayerNotes
        {
            get
            {
                // The result is cached in the base-class fields after the first probe, so a notes
                // file created later is not noticed by this instance.
                if (_searchedForPlayerNotesFile)
                    return _canEditPlayerNotes;

                try
                {
                    // This only proves the file can be opened for reading. It does not prove it
                    // can be written.
                    StreamReader reader = new StreamReader(PlayerNotesFile);
                    reader.Close();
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
        public override string GetPlayerNotes(string playerName)
        {
            if (false == CanEditPlayerNotes)
                return string.Empty;

            // Notes for a player whose section is not found come back empty, as do notes when
            // reading fails part way.
            StringBuilder notes = new StringBuilder(1000);
            StreamReader reader = null;

            try
            {
                reader = new StreamReader(PlayerNotesFile);
                string line = string.Empty;
                bool foundStart = false;
                // Example: lines "[username=Bob]", "a", "b", "[username=Al]" with playerName "Bob"
                // give "a\r\nb". The next header ends the section.
                while (null != (line = reader.ReadLine()))
                {
                    if (foundStart)
                    {
                        // check for end of notes
                        if (line.StartsWith("[username="))
                        {
                            break;
                        }
                        else
                        {
                            if (0 < notes.Length)
                                notes.Append("\r\n");
                            notes.Append(line);
                        }
                    }
                    else
                    {
                        // check for begining of notes
                        if (line.StartsWith("[username=") && line.Contains("=" + playerName + "]"))
                            foundStart = true;
                    }
                }
                reader.Close();
            }
            catch (Exception) { }
            finally
            {
                if (null != reader)
                    reader.Close();
            }

            return notes.ToString();
        }
        public override void SetPlayerNotes(string playerName, string notes)
        {
            StreamReader reader = null;
            StreamWriter writer = null;
            try
            {
                string tmpFilename = FileUtil.DataFolder + "TempNotes.txt";
                reader = new StreamReader(PlayerNotesFile);
                writer = new StreamWriter(tmpFilename);
                string line = string.Empty;
                bool foundStart = false;
                bool foundPlayer = false;
                while (null != (line = reader.ReadLine()))
                {
                    // While inside the matched section, old body lines are skipped, which drops
                    // the previous notes. The next header is copied and ends the skipping.
                    if (foundStart)
                    {
                        // check for end of notes
                        if (line.StartsWith("[username="))
                        {
                            writer.WriteLine(line);
                            foundStart = false;
                        }
                    }
                    else
                    {
                        // check for player's beginning
                        if (line.StartsWith("[username=") && line.Contains("=" + playerName + "]"))
                        {
                            // The new notes are written immediately after the header, in place of
                            // the old body.
                            writer.WriteLine(line);
                            writer.WriteLine(notes);
                            foundStart = true;
                            foundPlayer = true;
                        }
                        else
                            writer.WriteLine(line);
                    }
                }
                // A player with no existing section gets a new section appended at the end of the
                // file.
                if (false == foundPlayer)
                {
                    writer.WriteLine("[username=" + playerName + "]");
                    writer.WriteLine(notes);
                }

                // Both streams are closed before the copy so the notes file is no longer held open
                // when it is overwritten.
                writer.Close();
                reader.Close();

                // Overwrites the real notes file with the temporary copy. The temporary file is
                // deleted only if the copy succeeds.
                File.Copy(tmpFilename, PlayerNotesFile, true);
                File.Delete(tmpFilename);
            }
            finally
            {
                // a failure reaches the caller, with both files closed
                if (null != writer)
                    writer.Close();
                if (null != reader)
                    reader.Close();
            }
        }
    }
}
