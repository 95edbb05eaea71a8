/*
 * Keeps the list of hand history folders as a replaceable singleton whose folder list is read
 * lazily from a "HandHistoryFolders" XML options file on first access to Folders. Each child
 * element of the file's root supplies one folder through its inner text, and Save rebuilds the
 * file with one Folder element per entry. Copy replaces a target's list with the source's entries.
 * Load and save failures are only logged at debug level.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker.Data
{
    /// <summary>
    /// Hand history folder options singleton
    /// </summary>
    [XmlRoot(ElementName = "HandHistoryFolderOptions", IsNullable = false)]
    public class HandHistoryFolderOptions : GlobalizedObject, IFolderListOptions, IOptions
    {
        public static HandHistoryFolderOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new HandHistoryFolderOptions();
                }

                return _instance;
            }
            // Assigning an edited copy replaces the singleton; assigning null makes the next get
            // create a fresh instance.
            set { _instance = value; }
        }

        public HandHistoryFolderOptions()
        {
        }


        /// <summary>
        /// copy options from src HandHistoryFolderOptions instance to dest HandHistoryFolderOptions instance
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        public static void Copy(HandHistoryFolderOptions dest, HandHistoryFolderOptions src)
        {
            if (dest == src)
                return;

            // Reading dest.Folders on a new object first loads the file's folders, which Clear
            // then discards, so dest ends up holding exactly src's entries in order.
            dest.Folders.Clear();
            foreach (string folder in src.Folders)
                dest.Folders.Add(folder);
        }

        /// <summary>
        /// return a copy of this HandHistoryFolderOptions instance
        /// </summary>
        /// <returns></returns>
        public HandHistoryFolderOptions Copy()
        {
            // The copy has its own list, so edits to it leave this instance unchanged until they
            // are copied back or saved.
            HandHistoryFolderOptions options = new HandHistoryFolderOptions();
            HandHistoryFolderOptions.Copy(options, this);
            return options;
        }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Name_HandHistoryFolders"); }
        }

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return false; }
        }

        public List<String> Folders
        {
            get
            {
                // The list is created before the file is read, so a missing file gives an empty
                // list and a failure midway keeps the folders read so far; every later call
                // returns the same list without rereading.
                if (null == _folders)
                {
                    _folders = new List<String>();
                    try
                    {
                        string folderOptionsPath = FileUtil.GetOptionsFilePath("HandHistoryFolders");
                        if (System.IO.File.Exists(folderOptionsPath))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.Load(FileUtil.GetOptionsFilePath("HandHistoryFolders"));
                            XmlElement applicationElement = xmlDocument.DocumentElement;

                            // The foreach casts each child node to XmlElement, so a non-element
                            // child such as a comment throws and stops the load at that point.
                            foreach (XmlElement pathElement in applicationElement.ChildNodes)
                            {
                                _folders.Add(pathElement.InnerText);
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        log.Debug(exception.Message);
                        log.Debug(exception.StackTrace);
                    }
                }
                
                return _folders;
            }
        }

        List<string> _folders;

        /// <summary>
        /// save options to file
        /// </summary>
        public void Save()
        {
            try
            {
                XmlDocument xmlDocument = XmlUtil.CreateXmlDocument("HandHistoryFolders");
                XmlElement applicationElement = xmlDocument.DocumentElement;

                XmlElement folderElement;
                // Going through Folders loads the file first if the list was never read, so saving
                // an untouched instance writes back the same folders.
                foreach (string folderName in Folders)
                {
                    folderElement = xmlDocument.CreateElement("Folder");
                    folderElement.InnerText = folderName;
                    applicationElement.AppendChild(folderElement);
                }

                xmlDocument.Save(FileUtil.GetOptionsFilePath("HandHistoryFolders"));

            }
            catch (System.Exception exception)
            {
                log.Debug(exception.Message);
                log.Debug(exception.StackTrace);
            }
        }

        [Browsable(false)]
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(HandHistoryFolderOptions));
        // singleton
        [Browsable(false)]
        static HandHistoryFolderOptions _instance = null;
    }
}
