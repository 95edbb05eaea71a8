/*
 * Wraps a Tournament as a read-only row for data binding. It passes the ID and name through and
 * splits the start time into a short date and a short time, both formatted by the current culture.
 */
using System.ComponentModel;
using BradeBex.Poker;

namespace BradeBex
{
    public class TournamentData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every property reads through this reference on each get, so changes to the tournament
        /// show up on the next read.
        /// </summary>
        private Tournament _tournament;

        public TournamentData(Tournament tournament)
        {
            _tournament = tournament;
        }

        public int ID
        {
            get { return _tournament.ID; }
        }

        public string Name
        {
            get { return _tournament.Name; }
        }
        public string Date
        {
            get { return _tournament.StartTime.ToShortDateString(); }
        }

        public string Start
        {
            get { return _tournament.StartTime.ToShortTimeString(); }
        }
        private void RaisePropertyChanged(string name)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
