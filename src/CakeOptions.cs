namespace BradeBex.Poker
{
    /// <summary>
    /// Cake has no options page, so its site keeps these fixed values for the session.
    /// </summary>
    public class CakeOptions : IPokerSiteOptions
    {
        private bool _visible = true;
        private string _defaultTournamentStructure = "Full Table";
        private string _applicationFolder = string.Empty;

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public string DefaultTournamentStructure
        {
            get { return _defaultTournamentStructure; }
            set { _defaultTournamentStructure = value; }
        }

        public string ApplicationFolder
        {
            get { return _applicationFolder; }
            set { _applicationFolder = value; }
        }
    }
}
