/*
 * Keeps the choice of database engine and its connection settings as a lazily loaded singleton
 * backed by an XML options file. It follows the same load, copy and save pattern as
 * AnalysisOptions. Instance reads the file on first use and falls back to the defaults on any
 * error, and Save copies an edited object into the singleton and then writes it. SQLitePath fills
 * in a default file in the data folder when it is empty, and DatabaseManager hands out the
 * connection held by PokerDatabase without being saved.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using log4net;
using BradeBex.General;
using BradeBex.Localization;
using BradeBex.Poker;

namespace BradeBex.Data
{
    /// <summary>
    /// Which database PokerDatabase opens: a SQLite file, or a PostgreSQL server.
    /// </summary>
    [XmlRoot(
        ElementName = "DatabaseOptions",
        IsNullable = false
        )]
    public class DatabaseOptions : GlobalizedObject, IOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseOptions));

        private DatabaseType _databaseType = DatabaseType.SQLite;
        private string _sqlitePath = string.Empty;
        private string _postgreSQLServer = "localhost";
        private string _postgreSQLUserID = "bradebex";
        private string _postgreSQLPassword = string.Empty;
        private static DatabaseOptions _instance = null;

        public static DatabaseOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    // A missing file, or any exception while deserializing, leaves _instance null,
                    // so the check below installs an object holding the field initializers.
                    try
                    {
                        string path = FileUtil.GetOptionsFilePath(typeof(DatabaseOptions).Name);
                        if (File.Exists(path))
                        {
                            using (StreamReader fs = new StreamReader(path))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(DatabaseOptions));
                                _instance = xs.Deserialize(fs) as DatabaseOptions;
                                log.DebugFormat("Load DatabaseOptions, DatabaseType={0}", _instance.DatabaseType);
                            }
                        }
                    }
                    catch (Exception) { }

                    if (null == _instance)
                        _instance = new DatabaseOptions();
                }
                return _instance;
            }
        }

        public DatabaseOptions()
        {
        }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Database"); }
        }

        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get { return true; }
        }

        public void Save()
        {
            try
            {
                // The singleton takes the edited values before the file is written, so a write
                // failure still leaves them in effect for this run; when this object is the
                // singleton, Copy does nothing.
                Copy(Instance, this);
                using (StreamWriter fs = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(DatabaseOptions).Name)))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(DatabaseOptions));
                    xs.Serialize(fs, this);
                }
                log.DebugFormat("Save DatabaseOptions, DatabaseType={0}", DatabaseType);
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message);
            }
        }
        #endregion

        public static void Copy(DatabaseOptions dest, DatabaseOptions src)
        {
            if (dest == src)
                return;

            dest.DatabaseType = src.DatabaseType;
            // SQLitePath is read through its getter, so the copy holds the resolved default path
            // rather than an empty string.
            dest.SQLitePath = src.SQLitePath;
            dest.PostgreSQLServer = src.PostgreSQLServer;
            dest.PostgreSQLUserID = src.PostgreSQLUserID;
            dest.PostgreSQLPassword = src.PostgreSQLPassword;
        }

        public DatabaseOptions Copy()
        {
            DatabaseOptions result = new DatabaseOptions();
            DatabaseOptions.Copy(result, this);
            return result;
        }

        /// <summary>
        /// XmlSerializer omits a value equal to its DefaultValue, so these attributes must match
        /// the field initializers for a saved default to reload unchanged; SQLitePath has none and
        /// is always written, as its resolved path.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_DatabaseType", Description = "Options_Description_DatabaseType")]
        [PropertyOrder(10)]
        [DefaultValue(DatabaseType.SQLite)]
        public DatabaseType DatabaseType
        {
            get { return _databaseType; }
            set { _databaseType = value; }
        }

        /// <summary>
        /// The SQLite file; by default PokerDatabase.db in the data folder.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_SQLitePath", Description = "Options_Description_SQLitePath")]
        [PropertyOrder(20)]
        public string SQLitePath
        {
            get
            {
                // The default is stored on first read, so later reads return the same path; the
                // file name is appended to the data folder with no separator added. A null value
                // is returned as null, not replaced, while setting it back to empty brings the
                // default again on the next read.
                if (string.Empty == _sqlitePath)
                    _sqlitePath = FileUtil.DataFolder + "PokerDatabase.db";
                return _sqlitePath;
            }
            set { _sqlitePath = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_PostgreSQLServer", Description = "Options_Description_PostgreSQLServer")]
        [PropertyOrder(30)]
        [DefaultValue("localhost")]
        public string PostgreSQLServer
        {
            get { return _postgreSQLServer; }
            set { _postgreSQLServer = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_PostgreSQLUserID", Description = "Options_Description_PostgreSQLUserID")]
        [PropertyOrder(40)]
        [DefaultValue("bradebex")]
        public string PostgreSQLUserID
        {
            get { return _postgreSQLUserID; }
            set { _postgreSQLUserID = value; }
        }

        [GlobalizedPropertyAttribute("Options_Name_PostgreSQLPassword", Description = "Options_Description_PostgreSQLPassword")]
        [PropertyOrder(50)]
        [PasswordPropertyText(true)]
        [DefaultValue("")]
        public string PostgreSQLPassword
        {
            get { return _postgreSQLPassword; }
            set { _postgreSQLPassword = value; }
        }

        /// <summary>
        /// The open connection of PokerDatabase, opened on first use; PokerDataManager works on it.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IDatabaseConnection DatabaseManager
        {
            // This property is not part of Copy, so a copy and the singleton both reach the same
            // connection.
            get { return PokerDatabase.Instance.Database; }
        }
    }
}
