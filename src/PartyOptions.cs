using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Resources;
using System.Xml.Serialization;
using log4net;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
	[XmlRoot(ElementName="PartyOptions", IsNullable=false)]
	public class PartyOptions : GlobalizedObject, IOptions, IPokerSiteOptions
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(PartyOptions));

		// static members
		private static PartyOptions _instance = null;
        public static PartyOptions Instance
		{
			get
			{
				if(null == _instance)
				{
					try
					{
						string filename = FileUtil.GetOptionsFilePath(typeof(PartyOptions).Name);
						if(File.Exists(filename))
						{
							using(StreamReader reader = new StreamReader(filename))
							{
								XmlSerializer serializer = new XmlSerializer(typeof(PartyOptions));
								_instance = (PartyOptions)serializer.Deserialize(reader);
								log.DebugFormat("Load PartyOptions");
								log.DebugFormat("Visible={0}", _instance.Visible);
								log.DebugFormat("DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure);
								log.DebugFormat("ApplicationFolder={0}", _instance.ApplicationFolder);
							}
						}
					}
					catch(Exception) {}

					if(null == _instance)
						_instance = new PartyOptions();
				}

				return _instance;
			}
		}
		
		// members
		private bool _visible = true;
		public PartyOptions()
		{
		}

        // properties
        [Browsable(false)]
        public string DisplayName
        {
            get
            {
                return Resources.GetString("Options_Category_Party");
            }
        }
        /// <summary>
        /// Determines if this object should be checked
        /// for browsable properties in propertygrids.
        /// 
        /// If this property returns false, then the object
        /// will not be checked for browsable properties, even
        /// if it really has some.
        /// </summary>
        [Browsable(false)]
        public bool HasBrowsableProperties
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Saves the current options to the options file
        /// </summary>
        public void Save()
        {
            try
            {
                // copy the options data into the singleton object
                PartyOptions.Copy(PartyOptions.Instance, this);

                // and save them
                using(StreamWriter writer = new StreamWriter(FileUtil.GetOptionsFilePath("PartyOptions")))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PartyOptions));
                    serializer.Serialize(writer, this);
                }
                log.DebugFormat("Save PartyOptions");
                log.DebugFormat("Visible={0}", Visible);
                log.DebugFormat("DefaultTournamentStructure={0}", DefaultTournamentStructure);
                log.DebugFormat("ApplicationFolder={0}", ApplicationFolder);
            }
            catch(Exception ex)
            {
                log.Warn(ex.Message);
            }
        }
        /// <summary>
        /// Copy PartyOptions
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        public static void Copy(PartyOptions dest, PartyOptions src)
        {
            if(dest == src) return;

            // copy all of the values in the object
            dest.Visible = src.Visible;
            dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
            dest.ApplicationFolder = src.ApplicationFolder;
        }
        /// <summary>
        /// Makes a copy of this object
        /// </summary>
        /// <returns></returns>
        public PartyOptions Copy()
        {
            PartyOptions newObj = new PartyOptions();
            PartyOptions.Copy(newObj, this);
            return newObj;
        }
        /// <summary>
        /// Determines if this site should be visible in the user interface
        /// </summary>
        [DefaultValue(true)]
        [PropertyOrder(10)]
        [GlobalizedProperty("Options_Name_Visible", Description="Options_Description_Visible")]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        string _defaultTournamentStructure = "Full Table";
        /// <summary>
        /// Default Tournament Structure to apply when viewing a new tournament
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(20)]
        [TypeConverter(typeof(PartyPokerTournamentStructureConverter))]
        [GlobalizedProperty("Options_Name_DefaultTournamentStructure", Description="Options_Description_DefaultTournamentStructure")]
        [DefaultValue("Full Table")]
        public string DefaultTournamentStructure
        {
            get{return _defaultTournamentStructure;}
            set{_defaultTournamentStructure = value;}
        }

        string _applicationFolder = string.Empty;
        /// <summary>
        /// Folder where the site's application is installed
        /// </summary>
        [DefaultValue("")]
        [GlobalizedProperty("Options_Name_ApplicationFolder", Description="Options_Description_ApplicationFolder")]
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [PropertyOrder(30)]
        public string ApplicationFolder
        {
            get{return _applicationFolder;}
            set{_applicationFolder = value;}
        }
	}

    public class PartyPokerTournamentStructureConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList names = new ArrayList();
            IPokerSite site = PokerSiteManager.Instance.GetPokerSite(PokerSiteID.Party.ToString());
            foreach(TournamentStructure ts in site.TournamentStructures)
                names.Add(ts.Name);
            return new StandardValuesCollection(names.ToArray(typeof(string)) as String[]);
        }
    }
}
