/*
 * Holds the PokerStars settings (visibility, default tournament structure, application folder),
 * stored as XML through XmlSerializer. Instance loads the saved file on first access and falls
 * back to defaults when it is missing or unreadable. Save copies the edited object's values into
 * that shared instance before writing, so callers can edit a Copy and then commit it. The
 * converter supplies the PokerStars site's structure names as a fixed drop-down list for
 * DefaultTournamentStructure in a property grid.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using log4net;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
	/// <summary>
	/// Summary description for PokerStarsOptions.
	/// </summary>
    [XmlRoot(ElementName="PokerStarsOptions", IsNullable=false)]
    public class PokerStarsOptions: GlobalizedObject, IOptions, IPokerSiteOptions
	{
		#region Declarations
		private static readonly ILog log = LogManager.GetLogger(typeof(PokerStarsOptions));
		/// <summary>
		/// Shared instance, created on the first Instance access and kept for the life of the
		/// process.
		/// </summary>
		private static PokerStarsOptions _instance = null;
		private bool _visible = true;
		/// <summary>
		/// Matches the DefaultValue attribute on the property, which XmlSerializer uses to decide
		/// whether to write the value.
		/// </summary>
		private string _defaultTournamentStructure = "Full Table";
		private string _applicationFolder = string.Empty;
		#endregion

		#region Construction/Destruction
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor; it gives field defaults and
		/// does not read the saved file.
		/// </summary>
		public PokerStarsOptions()
		{
		}
		#endregion

		#region Singleton
		public static PokerStarsOptions Instance
		{
			get 
			{
				if (null == _instance)
				{
					// try to load
                    try
                    {
                        string filePath = FileUtil.GetOptionsFilePath("PokerStarsOptions");
                        // A missing file is not an error; the defaults created below are used.
                        if (File.Exists(filePath))
                        {
                            using (StreamReader sr = new StreamReader(filePath))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(PokerStarsOptions));
                                // XmlSerializer builds the object through the parameterless
                                // constructor, so settings absent from the XML keep their
                                // initializer defaults.
                                _instance = (PokerStarsOptions)xs.Deserialize(sr);
								log.DebugFormat( "Load PokerStarsOptions" );
								log.DebugFormat( "Visible={0}", _instance.Visible );
								log.DebugFormat( "DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure );
								log.DebugFormat( "ApplicationFolder={0}", _instance.ApplicationFolder );
							}
						}
					}
                    catch(Exception exc)
                    {
                        // A malformed file is logged and replaced by defaults; since _instance is
                        // then set, the file is not read again in this process.
                        log.Warn(exc.Message);
                    }

					// just new one
					if ( null == _instance )
						_instance = new PokerStarsOptions();
				}
                
				return _instance;
			}
		}
		#endregion

		#region Basic Properties
		/// <summary>
		/// Browsable(false) keeps these interface members out of the property grid so only the
		/// settings appear there.
		/// </summary>
		[Browsable(false)]
		public string DisplayName
		{
			get
			{
				// Resolved from the localization resources on every access, not cached.
				return Resources.GetString("Options_Category_PokerStars");
			}
		}

		[Browsable(false)]
		public bool HasBrowsableProperties
		{
			get	
			{
				return true;
			}
		}
		#endregion

		#region Methods
		public void Save()
		{
            try
            {
				// Pushes this object's values into the shared Instance first, so the program sees
				// them even if the write below fails; when this is the Instance, Copy returns at
				// once.
				PokerStarsOptions.Copy( PokerStarsOptions.Instance, this );
                using (StreamWriter file = new StreamWriter(FileUtil.GetOptionsFilePath("PokerStarsOptions")))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PokerStarsOptions));
                    // Values equal to their DefaultValue attribute are left out of the file and
                    // come back from the field initializers on load.
                    serializer.Serialize(file, this);
                }
				log.DebugFormat( "Save PokerStarsOptions" );
				log.DebugFormat( "Visible={0}", Visible );
				log.DebugFormat( "DefaultTournamentStructure={0}", DefaultTournamentStructure );
				log.DebugFormat( "ApplicationFolder={0}", ApplicationFolder );
            }
            catch(Exception exc)
            {
                // Write failures are only logged; the in-memory Instance keeps the new values.
                log.Warn(exc.Message);
            }
		}

		public static void Copy( PokerStarsOptions dest, PokerStarsOptions src )
		{
			// Reference equality makes copying an object onto itself a no-op.
			if ( dest == src )
				return;

			dest.Visible = src.Visible;
			dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
			dest.ApplicationFolder = src.ApplicationFolder;
		}

		/// <summary>
		/// The fields are a bool and two immutable strings, so the copy shares no mutable state
		/// with the original.
		/// </summary>
		public PokerStarsOptions Copy()
		{
			PokerStarsOptions options = new PokerStarsOptions();
			Copy( options, this );
			return options;
		}
		#endregion

		#region Public Properties
		[PropertyOrder(10)]
		[DefaultValue(true)]
        [GlobalizedProperty("Options_Name_Visible", Description = "Options_Description_Visible")]
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		[Browsable(true)]
		[TypeConverter(typeof(PokerStarsTournamentStructureConverter))]
		[DefaultValue("Full Table")]
		[PropertyOrder(20)]
        [GlobalizedProperty("Options_Name_DefaultTournamentStructure", Description = "Options_Description_DefaultTournamentStructure")]
        public string DefaultTournamentStructure
		{
			get { return _defaultTournamentStructure; }
			set { _defaultTournamentStructure = value; }
		}

        [GlobalizedProperty("Options_Name_ApplicationFolder", Description = "Options_Description_ApplicationFolder")]
		[DefaultValue("")]
		[PropertyOrder(30)]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		public string ApplicationFolder
		{
			get { return _applicationFolder; }
			set { _applicationFolder = value; }
		}

		#endregion
	}

	#region Other Classes
    public class PokerStarsTournamentStructureConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			// true means show a combobox
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			// true will limit to list. false will show the list, 
			// but allow free-form entry
			return true;
		}

		/// <summary>
		/// The list is rebuilt on each call from the site's current structures, looked up by the
		/// enum name string.
		/// </summary>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			ArrayList list = new ArrayList();

            IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(PokerSiteID.PokerStars.ToString());
            foreach( TournamentStructure eachStructure in pokerSite.TournamentStructures )
                list.Add( eachStructure.Name );

            // ToArray(typeof(string)) makes a typed string array, which the cast needs; an empty
            // structure list gives an empty drop-down.
            return new StandardValuesCollection( (string[])list.ToArray( typeof(string) ) );
		}
	}
	#endregion
}
