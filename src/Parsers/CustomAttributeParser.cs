using System.Collections.Generic;

namespace BradeBex.Poker.Parsers
{
    /// <summary>
    /// Turns a site-specific captured value (a "Custom.*" key) into other values of the table; null
    /// adds nothing.
    /// </summary>
    public delegate Dictionary<string, string> CustomAttributeParser(string key, Dictionary<string, string> valueTable);
}
