/*
 * Holds the three edge settings of the push/fold analysis as a lazily loaded singleton backed by
 * an XML options file. Instance deserializes the file on its first read and falls back to built-in
 * defaults when the file is missing or unreadable. Editors work on a detached Copy() and call
 * Save, which pushes the values into the singleton before writing the file. Copy(dest, src) is the
 * one place that lists the fields, so a new setting must be added there as well as to the
 * properties.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using log4net;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// How much better than folding a push must be before it is recommended: the hero's edge is
    /// EdgeScale / 10000 per big blind of effective stack and per opponent, kept between
    /// MinimumEdge and MaximumEdge percent of the prize pool.
    /// </summary>
    [XmlRoot(
        ElementName = "AnalysisOptions",
        IsNullable = false
        )]
    public class AnalysisOptions : GlobalizedObject, IOptions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AnalysisOptions));

        private double _edgeScale = 1.0;
        private double _minimumEdge = 0.0;
        private double _maximumEdge = 1.0;
        private static AnalysisOptions _instance = null;

        public static AnalysisOptions Instance
        {
            get
            {
                if (null == _instance)
                {
                    // Every exception while reading, such as malformed XML or an unreachable
                    // folder, is swallowed by the empty catch below, so a bad file does not make
                    // Instance throw.
                    try
                    {
                        string path = FileUtil.GetOptionsFilePath(typeof(AnalysisOptions).Name);
                        if (File.Exists(path))
                        {
                            using (StreamReader fs = new StreamReader(path))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(AnalysisOptions));
                                _instance = xs.Deserialize(fs) as AnalysisOptions;

                                log.DebugFormat("Load AnalysisOptions");
                                log.DebugFormat("EdgeScale={0}", _instance.EdgeScale);
                                log.DebugFormat("MinimumEdge={0}", _instance.MinimumEdge);
                                log.DebugFormat("MaximumEdge={0}", _instance.MaximumEdge);
                            }
                        }
                    }
                    catch (Exception) { }

                    // Reached with null when the file is absent or reading it threw; the defaults
                    // are then EdgeScale 1.0, MinimumEdge 0.0 and MaximumEdge 1.0 from the field
                    // initializers.
                    if (null == _instance)
                        _instance = new AnalysisOptions();
                }
                return _instance;
            }
        }

        public AnalysisOptions()
        {
        }

        #region IOptions Members

        [Browsable(false)]
        public string DisplayName
        {
            get { return Resources.GetString("Options_Category_Analysis"); }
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
                // The singleton takes this object's values first, so the running analysis sees
                // them even if writing the file below fails; when this object is the singleton,
                // Copy returns at once. Reading Instance here may itself load the file before
                // being overwritten.
                Copy(Instance, this);
                using (StreamWriter fs = new StreamWriter(FileUtil.GetOptionsFilePath(typeof(AnalysisOptions).Name)))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(AnalysisOptions));
                    xs.Serialize(fs, this);
                }
                log.DebugFormat("Save AnalysisOptions");
                log.DebugFormat("EdgeScale={0}", EdgeScale);
                log.DebugFormat("MinimumEdge={0}", MinimumEdge);
                log.DebugFormat("MaximumEdge={0}", MaximumEdge);
            }
            catch (Exception ex)
            {
                // A failed write is only logged as a warning and not rethrown, so the caller can't
                // tell that the file was not saved.
                log.Warn(ex.Message);
            }
        }
        #endregion

        public static void Copy(AnalysisOptions dest, AnalysisOptions src)
        {
            // Returns early when both are the same object, which happens when Save is called on
            // the singleton itself.
            if (dest == src)
                return;

            dest.EdgeScale = src.EdgeScale;
            dest.MinimumEdge = src.MinimumEdge;
            dest.MaximumEdge = src.MaximumEdge;
        }

        public AnalysisOptions Copy()
        {
            // A detached copy for editing: changes to it reach Instance only through Save.
            AnalysisOptions result = new AnalysisOptions();
            AnalysisOptions.Copy(result, this);
            return result;
        }

        /// <summary>
        /// XmlSerializer leaves out a value equal to its DefaultValue, and a missing element keeps
        /// the field initializer, so each initializer must equal its DefaultValue or a saved value
        /// would reload as something else.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_EdgeScale", Description = "Options_Description_EdgeScale")]
        [PropertyOrder(10)]
        [DefaultValue(1.0)]
        public double EdgeScale
        {
            get { return _edgeScale; }
            set { _edgeScale = value; }
        }

        /// <summary>
        /// In percent of the prize pool.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_MinimumEdge", Description = "Options_Description_MinimumEdge")]
        [PropertyOrder(20)]
        [DefaultValue(0.0)]
        public double MinimumEdge
        {
            get { return _minimumEdge; }
            set { _minimumEdge = value; }
        }

        /// <summary>
        /// In percent of the prize pool.
        /// </summary>
        [GlobalizedPropertyAttribute("Options_Name_MaximumEdge", Description = "Options_Description_MaximumEdge")]
        [PropertyOrder(30)]
        [DefaultValue(1.0)]
        public double MaximumEdge
        {
            get { return _maximumEdge; }
            set { _maximumEdge = value; }
        }
    }
}
