using System.Xml;

namespace BradeBex.General
{
    public static class XmlUtil
    {
        /// <summary>
        /// Element names; written into XML as they are, so keep the case.
        /// </summary>
        public enum Elem
        {
            Tournament,
            structure,
            payouts,
            amount,
            levels,
            level,
            Action,
            Outcome,
            Player
        }

        /// <summary>
        /// Attribute names; written into XML as they are, so keep the case.
        /// </summary>
        public enum Attr
        {
            name,
            Name,
            label,
            siteName,
            netContext,
            playerCount,
            chipCount,
            matchTable,
            smallBlind,
            bigBlind,
            ante,
            amount,
            type,
            Index,
            Seat,
            Stack,
            Posted,
            WinnerName,
            SidePotWinner,
            Probability,
            Equity,
            Path
        }

        /// <summary>
        /// A document with an XML declaration and an empty root element.
        /// </summary>
        public static XmlDocument CreateXmlDocument(string rootName)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(document.CreateElement(rootName));
            return document;
        }
    }
}
