/*
 * Holds the Full Tilt site settings, stored as XML in an options file and edited in a property
 * grid with localized names and descriptions. Instance loads the file lazily on first access and
 * falls back to defaults when the file is missing or unreadable. Save pushes the edited values
 * into the shared instance and then writes them out. The converter fills the structure drop-down
 * with the Full Tilt site's tournament structure names.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using log4net;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
  [XmlRoot(ElementName="FullTiltOptions", IsNullable=false)]
  public class FullTiltOptions : GlobalizedObject, IOptions, IPokerSiteOptions
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(FullTiltOptions));

    private static FullTiltOptions _instance = null;
    public static FullTiltOptions Instance
    {
      get
      {
        // Loaded once; any read or deserialize error is swallowed and leaves defaults from the
        // constructor.
        if (null == _instance)
        {
          try
          {
            string optionsFilePath =
              FileUtil.GetOptionsFilePath(typeof(FullTiltOptions).Name);
            if (File.Exists(optionsFilePath))
            {
              using (StreamReader streamReader = new StreamReader(optionsFilePath))
              {
                XmlSerializer ser = new XmlSerializer(typeof(FullTiltOptions));
                _instance = (FullTiltOptions)ser.Deserialize(streamReader);

                log.DebugFormat("Load FullTiltOptions");
                log.DebugFormat("Visible={0}", _instance.Visible);
                log.DebugFormat("DefaultTournamentStructure={0}", _instance.DefaultTournamentStructure);
                log.DebugFormat("ApplicationFolder={0}", _instance.ApplicationFolder);
              }
            }
          }
          catch (Exception)
          { }
          if (null == _instance) _instance = new FullTiltOptions();
        }
        return _instance;
      }
    }

    private bool _visible = true;
    /// <summary>
    /// Field initializers must match the DefaultValue attributes. XmlSerializer omits values equal
    /// to the default, and on load a missing element keeps the initializer's value.
    /// </summary>
    private string _defaultTournamentStructure = "Full Table";
    private string _applicationFolder = string.Empty;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor.
    /// </summary>
    public FullTiltOptions()
    { }

    /// <summary>
    /// Hidden from the property grid; only the settings below are shown.
    /// </summary>
    [Browsable(false)]
    public string DisplayName { get { return Resources.GetString("Options_Category_FullTilt"); } }
    [Browsable(false)]
    public bool HasBrowsableProperties { get { return true; } }

    public void Save()
    {
      try
      {
        // When this is an edited copy, its values become the shared instance's; when it is the
        // instance itself, Copy returns at once.
        Copy(Instance, this);
        using (StreamWriter streamWriter = new StreamWriter(FileUtil.GetOptionsFilePath("FullTiltOptions")))
        {
          XmlSerializer ser = new XmlSerializer(typeof(FullTiltOptions));
          ser.Serialize(streamWriter, this);
        }

        log.DebugFormat("Save FullTiltOptions");
        log.DebugFormat("Visible={0}", Visible);
        log.DebugFormat("DefaultTournamentStructure={0}", DefaultTournamentStructure);
        log.DebugFormat("ApplicationFolder={0}", ApplicationFolder);
      }
      catch (Exception x)
      {
        log.Warn(x.Message);
      }
    }
    /// <summary>
    /// Copies the three settings; copying an object onto itself does nothing.
    /// </summary>
    public static void Copy(FullTiltOptions dest, FullTiltOptions src)
    {
      if (dest == src)
        return;
      dest.Visible = src.Visible;
      dest.DefaultTournamentStructure = src.DefaultTournamentStructure;
      dest.ApplicationFolder = src.ApplicationFolder;
    }
    /// <summary>
    /// Gives a detached copy that can be edited and then saved without touching Instance until
    /// Save.
    /// </summary>
    public FullTiltOptions Copy()
    {
      FullTiltOptions retOptions = new FullTiltOptions();
      Copy(retOptions, this);
      return retOptions;
    }

    [GlobalizedPropertyAttribute("Options_Name_Visible", Description = "Options_Description_Visible"), PropertyOrderAttribute(10), DefaultValue(true)]
    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    [GlobalizedPropertyAttribute("Options_Name_DefaultTournamentStructure", Description = "Options_Description_DefaultTournamentStructure"), Browsable(true)]
    [TypeConverter(typeof(FullTiltTournamentStructureConverter))]
    [DefaultValue("Full Table")]
    [PropertyOrderAttribute(20)]
    public string DefaultTournamentStructure
    {
      get { return _defaultTournamentStructure; }
      set { _defaultTournamentStructure = value; }
    }

    [GlobalizedPropertyAttribute("Options_Name_ApplicationFolder", Description = "Options_Description_ApplicationFolder"), PropertyOrderAttribute(30), DefaultValue("")]
    [Editor(typeof(FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string ApplicationFolder
    {
      get { return _applicationFolder; }
      set { _applicationFolder = value; }
    }
  }

  /// <summary>
  /// Turns the structure setting into a fixed drop-down list; entries outside the list cannot be
  /// typed.
  /// </summary>
  public class FullTiltTournamentStructureConverter : StringConverter
  {
    //true means show a combobox
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
    {
      return true;
    }

    //true will limit to list. false will show the list, but allow free-form entry
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }

    public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      ArrayList objStrings = new ArrayList();

      // The site is looked up by the enum member's name.
      IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(PokerSiteID.FullTilt.ToString());
      foreach (TournamentStructure ts in pokerSite.TournamentStructures)
        objStrings.Add(ts.Name);

      return new System.ComponentModel.TypeConverter.StandardValuesCollection(objStrings.ToArray(typeof(string)) as string []);
    }
  }

}
