/*
 * Adds a custom attribute handler to the regex-based hand parser. The constructor registers it,
 * and it splits one sixteen-character identifier into a tournament name and a game name.
 */
using System;
using System.Collections.Generic;
using BradeBex.Poker.Properties;
using BradeBex.General;
using log4net;

namespace BradeBex.Poker.Parsers
{
    public class CakeParser : RegexParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CakeParser));

        public CakeParser()
            : base(Resources.CakeParser)
        {
            this.ParseCustomAttribute += new CustomAttributeParser(CakeParser_ParseCustomAttribute);
        }

        Dictionary<string, string> CakeParser_ParseCustomAttribute(string key, Dictionary<string, string> valueTable)
        {
            string id = string.Empty;
            // Any other key, or a missing, empty or wrong-length value, returns null so nothing is
            // added.
            if ("Custom.CakeID" != key ||
                !valueTable.TryGetValue(key, out id) ||
                string.IsNullOrEmpty(id) ||
                16 != id.Length)
            {
                return null;
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Characters 4 to 9 are read as hex. In "ABCD00012F123456" they are "00012F", giving
            // tournament "303" and game "ABCD-123456". A non-hex character throws FormatException.
            int tourney = Convert.ToInt32(id.Substring(4, 6), 16);
            dic["Tournament.Name"] = tourney.ToString();
            dic["Game.Name"] = id.Substring(0, 4) + "-" + id.Substring(10);
            return dic;
        }
    }
}
