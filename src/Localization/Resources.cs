/*
 * Looks up localized strings by name in the Strings resources of this assembly; the Key enum names
 * the entries the code asks for. A missing resource file is logged, and like an unknown or null
 * key it yields the key with a leading underscore.
 */
using System;
using System.Resources;
using log4net;

namespace BradeBex.Localization
{
    /// <summary>
    /// Localized strings, read from Strings.resx.
    /// </summary>
    public static class Resources
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Resources));

        /// <summary>
        /// The member names are the resource names, since GetString(Key) passes key.ToString();
        /// renaming a member breaks its lookup.
        /// </summary>
        public enum Key
        {
            HandRank_Fold,
            HandRank_Check,
            HandRank_Call,
            HandRank_Raise,
            HandRank_Push,
            TournamentStructure_LevelAutoSelect,
            _OtherNone,
            ActionGroup_wins,
            ActionGroup_winsWithSidePot
        }

        private static readonly ResourceManager _resourceManager =
            new ResourceManager("BradeBex.Localization.Strings", typeof(Resources).Assembly);

        /// <summary>
        /// The text for key, or "_" + key when there is none.
        /// </summary>
        public static string GetString(string key)
        {
            string text = null;
            if (null != key)
            {
                try
                {
                    text = _resourceManager.GetString(key);
                }
                catch (MissingManifestResourceException ex)
                {
                    log.Warn(ex.Message);
                }
            }

            // An unknown key "Foo" comes back as "_Foo". A null key gives just "_", because null
            // concatenates as empty.
            if (null == text)
                return "_" + key;
            return text;
        }

        public static string GetString(Key key)
        {
            return GetString(key.ToString());
        }
    }
}
