/*
 * Describes the Full Tilt site to the shared poker-site base: its process name, its icon key and
 * the folder where the client is installed.
 */
using System;
using System.IO;

namespace BradeBex.Poker
{
	class FullTiltPokerSite : PokerSite
	{
		string _appFolder;

		public FullTiltPokerSite(Parsers.IParser parser, string appFolder)
			: base(PokerSiteID.FullTilt, parser, FullTiltOptions.Instance)
		{
			_appFolder = appFolder;
		}

		/// <summary>
		/// Uses the options' folder, else the given one, if it exists, otherwise the FullTiltPoker
		/// folder under Program Files, and remembers that one. Errors are ignored and a trailing
		/// separator is always added, so finding neither folder returns just the separator.
		/// </summary>
		public override string AppFolder
		{
			get
			{
				string appFolder = String.Empty;

				try
				{
					if (Directory.Exists(FullTiltOptions.Instance.ApplicationFolder))
						_appFolder = FullTiltOptions.Instance.ApplicationFolder;
					if (String.Empty != _appFolder && Directory.Exists(_appFolder))
						appFolder = _appFolder;
					else
					{
						string tempFolder = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "FullTiltPoker") + Path.DirectorySeparatorChar;
						if (Directory.Exists(tempFolder))
						{
							appFolder = tempFolder;
							_appFolder = tempFolder;
						}
					}
				}
				catch (Exception)
				{
				}

				if (!appFolder.EndsWith(Path.DirectorySeparatorChar.ToString())) appFolder += Path.DirectorySeparatorChar;
				return appFolder;
			}
		}

		public override string AppIcon
		{
			get { return "fulltilt"; }
		}

		public override string ProcessName
		{
			get { return "FullTiltPoker"; }
		}
	}
} //namespace Poker
