/*
 * Keeps the opponent-modelling options as one shared instance, read lazily from an XML options
 * file with XmlSerializer. If the file is missing or cannot be read, a fresh object is used
 * instead. Editing works on copies: Save pushes the edited object's values into the shared
 * instance and then writes them to the file. The properties carry localized names, categories and
 * a drop-down of model names for a property grid. The range options are stored as fractions and
 * shown as percentages.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

using log4net;

using BradeBex.Localization;
using BradeBex.General;
using BradeBex.OpponentModel;

namespace BradeBex.Poker
{
	[XmlRootAttribute("AnalysisOpponentOptions", IsNullable=false)]
	public class AnalysisOpponentOptions : GlobalizedObject, IOptions
	{
		static readonly ILog log = LogManager.GetLogger(typeof(AnalysisOpponentOptions));
		
		/// <summary>
		/// Offers the names known to OpponentModelManager as a drop-down. Because the list is
		/// exclusive, only those names can be chosen in the grid.
		/// </summary>
		public class OpponentModelConverter : StringConverter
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
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				foreach (string name in OpponentModelManager.Instance.OpponentModelNames)
					list.Add(name);

				return new StandardValuesCollection(list.ToArray(typeof(String)));
			}
		}

		private static AnalysisOpponentOptions _instance = null;
		/// <summary>
		/// Loads once, on first use. Any exception while locating, opening or parsing the file is
		/// swallowed and leaves a new object, whose fields start at their DefaultValue.
		/// </summary>
		public static AnalysisOpponentOptions Instance
		{
			get
			{
				if (null == _instance)
				{
					try
					{
						string filePath = FileUtil.GetOptionsFilePath(typeof(AnalysisOpponentOptions).Name);
						if (File.Exists(filePath))
						{
							using (StreamReader reader = new StreamReader(filePath))
							{
								// When writing, XmlSerializer leaves out any property whose value
								// equals its DefaultValue. On reading, such a property keeps
								// whatever the constructor set.
								XmlSerializer serializer = new XmlSerializer(typeof(AnalysisOpponentOptions));
								_instance = (AnalysisOpponentOptions) serializer.Deserialize(reader);
					
								log.DebugFormat("Load AnalysisOpponentOptions");
								log.DebugFormat("EmpiricalOpponentModel={0}", _instance.EmpiricalOpponentModel);
                                log.DebugFormat("OpponentLooseness={0}", _instance.OpponentLooseness);
                                log.DebugFormat("DefaultOpponentModelName={0}", _instance.DefaultOpponentModelName);
                                log.DebugFormat("OpponentOpenRangeMin={0}", _instance.OpponentOpenRangeMin);
                                log.DebugFormat("OpponentOpenRangeMax={0}", _instance.OpponentOpenRangeMax);
                                log.DebugFormat("OpponentCall1RangeMin={0}", _instance.OpponentCall1RangeMin);
                                log.DebugFormat("OpponentCall1RangeMax={0}", _instance.OpponentCall1RangeMax);
                                log.DebugFormat("OpponentCall2RangeMin={0}", _instance.OpponentCall2RangeMin);
                                log.DebugFormat("OpponentCall2RangeMax={0}", _instance.OpponentCall2RangeMax);

							}
						}
					}
					catch (Exception)
					{
					}

					if (null == _instance)
						_instance = new AnalysisOpponentOptions();

				}

				return _instance;
			}
		}

		/// <summary>
		/// Backing fields of the first three options. The range fields are declared beside their
		/// properties.
		/// </summary>
		bool _empiricalOpponentModel = true;
		double _opponentLooseness = 1.0;
		string _defaultOpponentModelName = "Average";

		public AnalysisOpponentOptions()
		{
		}

		/// <summary>
		/// Browsable(false) keeps this and HasBrowsableProperties out of the grid. DisplayName is
		/// the localized category title.
		/// </summary>
		[Browsable(false)]
		public string DisplayName
		{
			get { return Resources.GetString("Options_Category_AnalysisOpponents"); }
		}

		[Browsable(false)]
		public bool HasBrowsableProperties
		{
			get { return true; }
		}


		/// <summary>
		/// Copies this object's values into the shared instance first, loading that instance if
		/// needed, and then serializes this object. The shared instance is updated even if the
		/// write fails, and failures are only logged as warnings. When called on the shared
		/// instance itself, the copy step returns at once.
		/// </summary>
		public void Save()
		{
			try
			{
				Copy(Instance, this);
				using (StreamWriter writer = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(AnalysisOpponentOptions).Name)))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(AnalysisOpponentOptions));
					serializer.Serialize(writer, this);
				}

				log.DebugFormat("Save AnalysisOpponentOptions");
				log.DebugFormat("EmpiricalOpponentModel={0}", EmpiricalOpponentModel);
                log.DebugFormat("OpponentLooseness={0}", OpponentLooseness);
                log.DebugFormat("DefaultOpponentModelName={0}", DefaultOpponentModelName);
                log.DebugFormat("OpponentOpenRangeMin={0}", OpponentOpenRangeMin);
                log.DebugFormat("OpponentOpenRangeMax={0}", OpponentOpenRangeMax);
                log.DebugFormat("OpponentCall1RangeMin={0}", OpponentCall1RangeMin);
                log.DebugFormat("OpponentCall1RangeMax={0}", OpponentCall1RangeMax);
                log.DebugFormat("OpponentCall2RangeMin={0}", OpponentCall2RangeMin);
                log.DebugFormat("OpponentCall2RangeMax={0}", OpponentCall2RangeMax);

			}
			catch (Exception e)
			{
				log.Warn(e.Message);
			}
		}

		/// <summary>
		/// Copies all nine options through their public properties, and returns at once when both
		/// arguments are the same object. Range values pass through the percent getters and setters
		/// on the way.
		/// </summary>
		public static void Copy(AnalysisOpponentOptions dest, AnalysisOpponentOptions src)
		{
			if (dest == src) // can't copy to self
				return;

			dest.EmpiricalOpponentModel = src.EmpiricalOpponentModel;
			dest.OpponentLooseness = src.OpponentLooseness;
			dest.DefaultOpponentModelName = src.DefaultOpponentModelName;
            dest.OpponentOpenRangeMin = src.OpponentOpenRangeMin;
            dest.OpponentOpenRangeMax = src.OpponentOpenRangeMax;
            dest.OpponentCall1RangeMin = src.OpponentCall1RangeMin;
            dest.OpponentCall1RangeMax = src.OpponentCall1RangeMax;
            dest.OpponentCall2RangeMin = src.OpponentCall2RangeMin;
            dest.OpponentCall2RangeMax = src.OpponentCall2RangeMax;
        }

		/// <summary>
		/// Returns a separate object with the same values, which Save can later copy back into the
		/// shared instance.
		/// </summary>
		public AnalysisOpponentOptions Copy()
		{
			AnalysisOpponentOptions newObject = new AnalysisOpponentOptions();
			Copy(newObject, this);
			return newObject;
		}

        [Browsable(true)]
        [DefaultValue(true)]
		[Category("Options_Category_Opponents")]
		[GlobalizedPropertyAttribute("Options_Name_EmpiricalOpponentModel", Description="Options_Description_EmpiricalOpponentModel")]
		[PropertyOrder(10)]
		public bool EmpiricalOpponentModel
		{
			get { return _empiricalOpponentModel; }
			set { _empiricalOpponentModel = value; }
		}

        [Browsable(true)]
        [DefaultValue(1.0)]
		[Category("Options_Category_Opponents")]
		[GlobalizedPropertyAttribute("Options_Name_OpponentLooseness", Description="Options_Description_OpponentLooseness")]
		[PropertyOrder(20)]
		public double OpponentLooseness
		{
			get { return _opponentLooseness; }
			set { _opponentLooseness = value; }
		}

		/// <summary>
		/// The converter limits the value to the model names that OpponentModelManager reports when
		/// the list is requested.
		/// </summary>
		[Category("Options_Category_Opponents")]
		[GlobalizedPropertyAttribute("Options_Name_DefaultOpponentModelName", Description="Options_Description_DefaultOpponentModelName")]
        [TypeConverter(typeof(OpponentModelConverter))]
        [DefaultValue("Average")]
		[PropertyOrder(30)]
		public string DefaultOpponentModelName
		{
			get { return _defaultOpponentModelName; }
			set { _defaultOpponentModelName = value; }
		}

        /// <summary>
        /// The field holds a fraction and the property shows a percentage: setting 25 stores 0.25,
        /// and reading it returns 25.
        /// </summary>
        private double _opponentOpenRangeMin = 0.0;
        [Browsable(true)]
        [DefaultValue(0.0)]
        [Category("Options_Category_Opponents")]
        [GlobalizedPropertyAttribute("Options_Name_OpponentOpenRangeMin", Description = "Options_Description_OpponentOpenRangeMin")]
        [PropertyOrder(40)]
        public double OpponentOpenRangeMin
        {
            get { return (100.0* _opponentOpenRangeMin); }
            set { _opponentOpenRangeMin =(0.01* value); }
        }

        /// <summary>
        /// The initial fraction 1.0 reads as 100, which matches the DefaultValue.
        /// </summary>
        private double _opponentOpenRangeMax = 1.0;
        [Browsable(true)]
        [DefaultValue(100.0)]
        [Category("Options_Category_Opponents")]
        [GlobalizedPropertyAttribute("Options_Name_OpponentOpenRangeMax", Description = "Options_Description_OpponentOpenRangeMax")]
        [PropertyOrder(50)]
        public double OpponentOpenRangeMax
        {
            get { return (100.0*_opponentOpenRangeMax); }
            set { _opponentOpenRangeMax =(0.01*value); }
        }

        /// <summary>
        /// The call ranges below use the same percent scaling, with minimums starting at 0 and
        /// maximums at 100.
        /// </summary>
        private double _opponentCall1RangeMin = 0.0;
        [Browsable(true)]
        [DefaultValue(0.0)]
        [Category("Options_Category_Opponents")]
        [GlobalizedPropertyAttribute("Options_Name_OpponentCall1RangeMin", Description = "Options_Description_OpponentCall1RangeMin")]
        [PropertyOrder(60)]
        public double OpponentCall1RangeMin
        {
            get { return (100.0 * _opponentCall1RangeMin); }
            set { _opponentCall1RangeMin = (0.01 * value); }
        }

        private double _opponentCall1RangeMax = 1.0;
        [Browsable(true)]
        [DefaultValue(100.0)]
        [Category("Options_Category_Opponents")]
        [GlobalizedPropertyAttribute("Options_Name_OpponentCall1RangeMax", Description = "Options_Description_OpponentCall1RangeMax")]
        [PropertyOrder(70)]
        public double OpponentCall1RangeMax
        {
            get { return (100.0 * _opponentCall1RangeMax); }
            set { _opponentCall1RangeMax = (0.01 * value); }
        }

        private double _opponentCall2RangeMin = 0.0;
        [Browsable(true)]
        [DefaultValue(0.0)]
        [Category("Options_Category_Opponents")]
        [GlobalizedPropertyAttribute("Options_Name_OpponentCall2RangeMin", Description = "Options_Description_OpponentCall2RangeMin")]
        [PropertyOrder(80)]
        public double OpponentCall2RangeMin
        {
            get { return (100.0 * _opponentCall2RangeMin); }
            set { _opponentCall2RangeMin = (0.01 * value); }
        }

        private double _opponentCall2RangeMax = 1.0;
        [Browsable(true)]
        [DefaultValue(100.0)]
        [GlobalizedPropertyAttribute("Options_Name_OpponentCall2RangeMax", Description = "Options_Description_OpponentCall2RangeMax")]
        [PropertyOrder(90)]
        public double OpponentCall2RangeMax
        {
            get { return (100.0 * _opponentCall2RangeMax); }
            set { _opponentCall2RangeMax = (0.01 * value); }
        }

	}
}
