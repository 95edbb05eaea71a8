using System;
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
		private static object _locker = new object();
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
			Thread thread = new Thread(new ThreadStart(DoWork));
			thread.Start();
        }

        public void KillThread()
        {
            lock (_locker)
            {
                _killThread = true;
            }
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

				while(!_killThread)
				{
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
		}
		#endregion
	}
}
