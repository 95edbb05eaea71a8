/*
 * Exercises the poker site layer through shared singletons. PokerSiteManager.Instance hands out
 * IPokerSite objects, and their behaviour depends on per-site option singletons such as
 * PokerStarsOptions.Instance and BodogOptions.Instance. Each test points those options at
 * throw-away temporary folders or changes them in place, then restores the saved values in a
 * finally block so later tests see the original state. The tests cover player notes files, the
 * site list and user-defined tournament structures, structure levels, payouts and XML round trips,
 * hand history folder discovery, option persistence with property-grid metadata, and quiz
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BradeBex.General;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// Returns a new, empty folder under the temp path; the GUID suffix keeps repeated or
        /// parallel runs from sharing files, and callers delete it recursively when done.
        /// </summary>
        private static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "BradeBexSiteTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ReadsAndWritesPlayerNotesInTheSiteFolder()
        {
            // The option singletons are process-wide, so their folders are captured here and put
            // back in the finally block.
            string starsFolder = PokerStarsOptions.Instance.ApplicationFolder;
            string partyFolder = PartyOptions.Instance.ApplicationFolder;
            List<string> folders = new List<string>();
            try
            {
                foreach (string name in new string[] { "PokerStars", "Party" })
                {
                    string folder = MakeFolder();
                    folders.Add(folder);
                    // The asserts below expect each bracketed name line to open a note that runs
                    // to the next name line, so Bob's note is "loose caller" and Ann's is "tight".
                    File.WriteAllText(Path.Combine(folder, "Notes.txt"), "[username=Bob]\nloose caller\n[username=Ann]\ntight\n");
                    // Both sites are pointed at the same folder on every pass, so whichever site
                    // the current name selects finds the notes file just written.
                    PokerStarsOptions.Instance.ApplicationFolder = folder;
                    PartyOptions.Instance.ApplicationFolder = folder;

                    IPokerSite site = PokerSiteManager.Instance.GetPokerSite(name);
                    Assert.True(site.CanEditPlayerNotes);
                    Assert.Equal("loose caller", site.GetPlayerNotes("Bob"));
                    site.SetPlayerNotes("Bob", "shoves any ace");
                    // Eve has no entry yet, so this checks that setting a note for an unknown
                    // player adds one while leaving Ann's untouched.
                    site.SetPlayerNotes("Eve", "new");
                    Assert.Equal("shoves any ace", site.GetPlayerNotes("Bob"));
                    Assert.Equal("tight", site.GetPlayerNotes("Ann"));
                    Assert.Equal("new", site.GetPlayerNotes("Eve"));
                    File.Delete(Path.Combine(folder, "Notes.txt"));
                    // With the notes file gone, saving is expected to throw an IOException or any
                    // subtype of it.
                    Assert.ThrowsAny<IOException>(() => site.SetPlayerNotes("Bob", "not saved"));
                }
                // FullTilt is the negative case: its site reports that notes cannot be edited.
                Assert.False(PokerSiteManager.Instance.GetPokerSite("FullTilt").CanEditPlayerNotes);
            }
            finally
            {
                PokerStarsOptions.Instance.ApplicationFolder = starsFolder;
                PartyOptions.Instance.ApplicationFolder = partyFolder;
                // Folders are added to the list as each is made, so cleanup removes exactly those
                // created, even if an assert failed partway through the loop.
                foreach (string folder in folders)
                    Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ListsSitesAndEditsTheirTournamentStructures()
        {
            PokerSiteManager manager = PokerSiteManager.Instance;
            List<string> names = new List<IPokerSite>(manager.PokerSites).ConvertAll(s => s.Name);
            // The full sequence is compared, so the manager's order matters, not just which sites
            // exist.
            Assert.Equal(new[] { "PokerStars", "Party", "FullTilt", "Bodog", "Cereus", "Microgaming", "Cake" }, names.ToArray());
            Assert.Equal("Full Tilt Poker", PokerSiteManager.PokerSiteDisplayName("FullTilt"));
            Assert.Equal("Six Max", PokerSiteManager.TournamentStructureDisplayName("Six Max"));
            // An unknown site name gives null rather than an exception.
            Assert.Null(manager.GetPokerSite("Nowhere"));

            IPokerSite bodog = manager.GetPokerSite("Bodog");
            PokerSite stars = (PokerSite)manager.GetPokerSite("PokerStars");
            // Baseline count across all sites, compared after the two adds below.
            int count = manager.TournamentStructures.Count;
            try
            {
                BodogOptions.Instance.Visible = false;
                Assert.DoesNotContain(bodog, manager.VisiblePokerSites);

                // The copy constructor is used so that renaming does not alter the built-in Full
                // Table structure.
                TournamentStructure turbo = new TournamentStructure(stars.GetTournamentStructure("Full Table"));
                turbo.Name = "Turbo";
                turbo.UserDefined = true;
                stars.AddTournamentStructure(turbo);
                // shortTurbo is copied from turbo, so it also carries the name Turbo and
                // UserDefined = true; adding it replaces turbo, which is why the total grows by
                // only one and the single user-defined entry is shortTurbo.
                TournamentStructure shortTurbo = new TournamentStructure(turbo);
                shortTurbo.PlayerCount = 6;
                stars.AddTournamentStructure(shortTurbo);
                Assert.Equal(count + 1, manager.TournamentStructures.Count);
                Assert.Same(shortTurbo, Assert.Single(stars.UserDefinedTournamentStructures));
                // The expected list is alphabetical with payouts shown as percentages; Turbo still
                // shows Full Table's 50,30,20 and appears even though its PlayerCount is 6.
                Assert.Equal(new[] { "Full Table (50,30,20)", "Heads Up (100)", "Six Max (65,35)", "Turbo (50,30,20)" },
                    stars.GetFilteredTournamentStructures().ConvertAll(t => t.ToString()).ToArray());

                stars.DeleteTournamentStructure("Turbo");
                Assert.Null(stars.GetTournamentStructure("Turbo"));
            }
            finally
            {
                BodogOptions.Instance.Visible = true;
                // Deleting again after the try block already did so is expected to be harmless,
                // and it also cleans up if an assert failed before the first delete.
                stars.DeleteTournamentStructure("Turbo");
            }
            // Checked after the finally block to confirm that restoring Visible brings Bodog back
            // into the visible list.
            Assert.Contains(bodog, manager.VisiblePokerSites);
        }

        [Fact]
        public void TournamentStructureLevelsPayoutsAndXmlRoundTrip()
        {
            TournamentStructure fullTable = PokerSiteManager.Instance.GetPokerSite("PokerStars").GetTournamentStructure("Full Table");
            // A level is looked up by its "small/big" blind text.
            Assert.Equal(100, fullTable.GetLevel("50/100").BigBlind);
            Assert.Equal("1000/2000", fullTable.GetLevel("1000/2000").ToString());

            // PlayerCount and ChipCount are left unset, so the asserts after the round trip check
            // their defaults of 9 and 1000.
            TournamentStructure structure = new TournamentStructure();
            structure.Name = "Double or Nothing";
            structure.SiteName = "PokerStars";
            structure.ChipPayout = 0.1;
            structure.MatchTable["10/20"] = "25/50";
            structure.AddPayout(0.6);
            structure.AddPayout(0.4);
            structure.AddPayout(0.2);
            // Deletes by index: the payouts are 0.6, 0.4 and 0.2, so index 2 drops 0.2 and leaves
            // "60,40".
            structure.DeletePayout(2);
            structure.AddLevel(10, 20, 0);
            structure.AddLevel(15, 30, 0);
            structure.AddLevel(25, 50, 5);
            // Removes the 15/30 level at index 1, leaving 10/20 and 25/50 with ante 5; the text
            // form omits a zero ante, giving "10/20" and "25/50/5".
            structure.DeleteLevel(1);

            // The round trip goes through a copy first, so the copy constructor, ToElement and the
            // element constructor must all keep every field.
            XmlElement element = new TournamentStructure(structure).ToElement(new XmlDocument());
            TournamentStructure read = new TournamentStructure(element);
            Assert.Equal("Double or Nothing", read.Name);
            Assert.Equal("PokerStars", read.SiteName);
            Assert.Equal(9, read.PlayerCount);
            Assert.Equal(1000, read.ChipCount);
            // Compared to 6 decimal places because the double passes through XML text.
            Assert.Equal(0.1, read.ChipPayout, 6);
            Assert.Equal("25/50", read.MatchTable["10/20"]);
            Assert.Equal("60,40", read.PayoutsToString());
            Assert.Equal(new[] { "10/20", "25/50/5" }, Array.ConvertAll(read.Levels, l => l.ToString()));
        }

        [Fact]
        public void FindsHandHistoryFoldersAndUserIDs()
        {
            string root = MakeFolder();
            string bodogFolder = BodogOptions.Instance.ApplicationFolder;
            try
            {
                // Layout built below: HandHistory/Hero holds 20080504 and 20080505, with one file
                // in 20080505, while HandHistory/Villain is empty.
                string history = Path.Combine(root, "HandHistory");
                string hero = Path.Combine(history, "Hero");
                Directory.CreateDirectory(Path.Combine(hero, "20080504"));
                Directory.CreateDirectory(Path.Combine(hero, "20080505"));
                Directory.CreateDirectory(Path.Combine(history, "Villain"));
                File.WriteAllText(Path.Combine(Path.Combine(hero, "20080505"), "hh.txt"), "");
                // Write times are set after hh.txt is created, because creating it would otherwise
                // update the 20080505 time; the expected order 20080505, 20080504, Hero matches
                // these times from newest to oldest.
                Directory.SetLastWriteTime(hero, new DateTime(2008, 5, 1));
                Directory.SetLastWriteTime(Path.Combine(hero, "20080504"), new DateTime(2008, 5, 4));
                Directory.SetLastWriteTime(Path.Combine(hero, "20080505"), new DateTime(2008, 5, 5));
                BodogOptions.Instance.ApplicationFolder = root;

                IPokerSite site = PokerSiteManager.Instance.GetPokerSite("Bodog");
                // The reported folder ends with a directory separator.
                Assert.Equal(history + Path.DirectorySeparatorChar, site.HandHistoryFolder);
                List<string> ids = new List<string>(site.HandHistoryUserIDs);
                ids.Sort();
                Assert.Equal(new[] { "Hero", "Villain" }, ids.ToArray());
                Assert.Equal(new[] { "20080505", "20080504", "Hero" }, site.GetHandHistoryFolderIDs("Hero"));
                Assert.Equal(Path.Combine(hero, "20080505"), site.GetHandHistoryFolders("Hero")[0]);
                // An unknown user ID gives an empty list rather than null or an exception.
                Assert.Empty(site.GetHandHistoryFolders("Nobody"));
                Assert.True(site.HasHandHistories("Hero"));
                // Villain's folder exists but holds no files, so it has no hand histories.
                Assert.False(site.HasHandHistories("Villain"));
                Assert.True(site.HasHandHistories());
            }
            finally
            {
                BodogOptions.Instance.ApplicationFolder = bodogFolder;
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SiteOptionsSaveReloadAndShowInThePropertyGrid()
        {
            // The real options file is backed up as text, or as null if it is absent, so the
            // finally block can restore or remove it.
            string file = FileUtil.GetOptionsFilePath("PokerStarsOptions");
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            // Snapshot of the singleton's values, copied back in the finally block.
            PokerStarsOptions original = PokerStarsOptions.Instance.Copy();
            XmlSerializer serializer = new XmlSerializer(typeof(PokerStarsOptions));
            try
            {
                PokerStarsOptions options = PokerStarsOptions.Instance.Copy();
                options.Visible = false;
                options.DefaultTournamentStructure = "Six Max";
                options.ApplicationFolder = "/opt/PokerStars";
                // Saving a copy also updates Instance, as the next assert checks.
                options.Save();
                Assert.Equal("Six Max", PokerStarsOptions.Instance.DefaultTournamentStructure);
                PokerStarsOptions reloaded;
                // The file is read with a separate XmlSerializer, so the check does not depend on
                // the options' own loading code.
                using (StreamReader reader = new StreamReader(file))
                    reloaded = (PokerStarsOptions)serializer.Deserialize(reader);
                Assert.False(reloaded.Visible);
                Assert.Equal("Six Max", reloaded.DefaultTournamentStructure);
                Assert.Equal("/opt/PokerStars", reloaded.ApplicationFolder);

                // values equal to their DefaultValue are left out of the file
                options = new PokerStarsOptions();
                // A fresh instance holds only default values.
                options.Save();
                using (StreamReader reader = new StreamReader(file))
                    reloaded = (PokerStarsOptions)serializer.Deserialize(reader);
                Assert.True(reloaded.Visible);
                Assert.Equal("Full Table", reloaded.DefaultTournamentStructure);
                Assert.Equal("", reloaded.ApplicationFolder);

                // TypeDescriptor supplies what a PropertyGrid shows; only browsable properties are
                // collected, by their DisplayName.
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(reloaded);
                List<string> shown = new List<string>();
                foreach (PropertyDescriptor property in properties)
                {
                    if (property.IsBrowsable)
                        shown.Add(property.DisplayName);
                }
                Assert.Equal(new[] { "Visible", "Default Tournament Structure", "Application Folder" }, shown.ToArray());
                List<string> structures = new List<string>();
                // The converter's standard values feed the drop-down list, and their order differs
                // from the alphabetical structure list.
                foreach (object value in properties["DefaultTournamentStructure"].Converter.GetStandardValues(null))
                    structures.Add((string)value);
                Assert.Equal(new[] { "Full Table", "Six Max", "Heads Up" }, structures.ToArray());
            }
            finally
            {
                // The static Copy writes the snapshot's values back into the singleton.
                PokerStarsOptions.Copy(PokerStarsOptions.Instance, original);
                if (null == saved)
                    File.Delete(file);
                else
                    File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void QuizDefaultsNameAStructureOfTheSite()
        {
            // A fresh QuizOptions must name an existing site and a structure of that site, and the
            // site's own default structure must exist too.
            QuizOptions quiz = new QuizOptions();
            IPokerSite site = PokerSiteManager.Instance.GetPokerSite(quiz.PokerSiteName);
            Assert.NotNull(site.GetTournamentStructure(quiz.TournamentStructureName));
            Assert.NotNull(site.GetTournamentStructure(site.DefaultTournamentStructure));
        }
    }
}
