/*
 * Runs a background thread that keeps importing new or changed files from the hand-history folders
 * through PokerDataManager. At thread start it loads the import_file table into a map of path to
 * last write time. Each pass compares every file's current write time with that map, and after an
 * import attempt it updates both the map and the table. Initialize starts the thread. KillThread
 * sets a flag under _locker, wakes the waiting thread and joins it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Data.SqlClient;
using BradeBex.Data;
using log4net;

namespace BradeBex.Poker.Data
{
	public class ImportManager
	{
		#region Member Variables
        private static readonly ILog log = LogManager.GetLogger(typeof(ImportManager));
		/// <summary>
		/// Milliseconds the worker waits between passes, unless KillThread pulses it sooner.
		/// </summary>
		private const int IMPORT_INTERVAL = 5000;
		private static object _locker = new object();
		private Thread _thread = null;
		// Last write time of each file imported, as DatabaseUtil.ToDatabaseDateTime
		private Dictionary<string, int> _importedFiles = new Dictionary<string, int>();
		#endregion

		#region Constructor and Singleton Instance
		static ImportManager _instance = null;
		private bool _killThread = false;

		/// <summary>
		/// Get the import manager singleton
		/// </summary>
		public static ImportManager Instance
		{
			get 
			{
				if(null == _instance)
					_instance = new ImportManager();

				return _instance;
			}
		}

		private ImportManager()
		{
		} 
		#endregion

		#region Start and Stop
		/// <summary>
		/// Start the import thread.
		/// </summary>
		public void Initialize()
		{
			_killThread = false;
			Thread thread = new Thread(new ThreadStart(DoWork));
			_thread = thread;
			thread.Start();
        }

        /// <summary>
        /// Stops the import thread and waits for it to end.
        /// </summary>
        public void KillThread()
        {
            lock (_locker)
            {
                _killThread = true;
                Monitor.PulseAll(_locker);
            }
            if (null != _thread)
                _thread.Join();
        }
		#endregion

		#region DoWork
		/// <summary>
		/// Runs on the import thread until it is told to stop. 
		/// </summary>
		private void DoWork()
		{
			try
			{
				QueryImportedFiles();

				// An exception thrown anywhere in the loop ends the thread after logging; nothing
				// restarts it.
				while(!_killThread)
				{
					ImportFiles();
					lock (_locker)
					{
						// The flag is checked inside the lock because KillThread may already have
						// set it and pulsed while ImportFiles ran. Waiting here then would delay
						// the stop by a full interval.
						if (!_killThread)
							Monitor.Wait(_locker, IMPORT_INTERVAL);
					}
				}
			}
            catch (Exception ex)
            {
                log.Error(ex.Message);
                log.Error(ex.StackTrace);
            }
            finally
            {
                log.Debug("ImportManager thread stopped");
            }
		}  
		#endregion

		#region QueryImportedFiles
		private void QueryImportedFiles()
		{
			_importedFiles.Clear();
			DataTable table = DatabaseOptions.Instance.DatabaseManager.QueryTable("SELECT path,last_write_time FROM import_file;");
			foreach (DataRow row in table.Rows)
				_importedFiles[(string)row["path"]] = (int)row["last_write_time"];
		}

		/// <summary>
		/// Imports the files of the hand-history folders that are new or changed since their import.
		/// </summary>
		private void ImportFiles()
		{
			foreach (string folder in HandHistoryFolderOptions.Instance.Folders.ToArray())
			{
				if (!Directory.Exists(folder))
					continue;
				foreach (string file in Directory.GetFiles(folder))
				{
					int lastWriteTime = DatabaseUtil.ToDatabaseDateTime(File.GetLastWriteTime(file));
					int importedWriteTime;
					// A file is skipped when its recorded time is at least its current one. For
					// example, recorded 100 and current 100 is skipped, while current 105 is
					// imported again.
					if (_importedFiles.TryGetValue(file, out importedWriteTime) && importedWriteTime >= lastWriteTime)
						continue;
					if (_killThread)
						return;

					try
					{
						log.DebugFormat("import {0}, result={1}", file, PokerDataManager.Instance.ImportFile(file));
					}
					catch (Exception ex)
					{
						log.Warn(ex.Message);
					}
					// The time is recorded even when the import threw, so a failing file is
					// retried only after its write time changes.
					_importedFiles[file] = lastWriteTime;
					// Replaces the row for this path. The new id is the table's largest id plus
					// one, or 1 when the table is empty.
					DatabaseOptions.Instance.DatabaseManager.Execute(
						"DELETE FROM import_file WHERE path=@p0;" +
						"INSERT INTO import_file VALUES ((SELECT COALESCE(MAX(id),0)+1 FROM import_file),@p0,@p1);",
						file, lastWriteTime);
				}
			}
		}
		#endregion
	}
}
