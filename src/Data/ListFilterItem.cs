namespace BradeBex.Data
{
    /// <summary>
    /// One entry of a filter list: a database id, the text shown and whether it is checked.
    /// </summary>
    public class ListFilterItem
    {
        private int _id;
        private string _name;
        private bool _selected;

        public ListFilterItem(int id, string name, bool selected)
        {
            _id = id;
            _name = name;
            _selected = selected;
        }

        public int ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
    }
}
