// The typed tables, rows and events of PokerDataSet that PokerDataSet.Designer.cs and
// PokerDataSet.RowChangeEvents.Designer.cs name, in the shape of the DataSet designer's code.
namespace BradeBex.Poker.Data {
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    public partial class PokerDataSet : DataSet {

        private import_gameDataTable tableimport_game;

        private import_hand_historyDataTable tableimport_hand_history;

        private import_tournamentDataTable tableimport_tournament;

        private DataRelation relationimport_tournament_import_game;

        private DataRelation relationimport_hand_history_import_game;

        public PokerDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        public import_gameDataTable import_game {
            get {
                return this.tableimport_game;
            }
        }

        public import_hand_historyDataTable import_hand_history {
            get {
                return this.tableimport_hand_history;
            }
        }

        public import_tournamentDataTable import_tournament {
            get {
                return this.tableimport_tournament;
            }
        }

        public override DataSet Clone() {
            PokerDataSet cln = ((PokerDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        protected override XmlSchema GetSchemaSerializable() {
            MemoryStream stream = new MemoryStream();
            this.WriteXmlSchema(new XmlTextWriter(stream, null));
            stream.Position = 0;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        internal void InitVars() {
            this.tableimport_game = ((import_gameDataTable)(base.Tables["import_game"]));
            if ((this.tableimport_game != null)) {
                this.tableimport_game.InitVars();
            }
            this.tableimport_hand_history = ((import_hand_historyDataTable)(base.Tables["import_hand_history"]));
            if ((this.tableimport_hand_history != null)) {
                this.tableimport_hand_history.InitVars();
            }
            this.tableimport_tournament = ((import_tournamentDataTable)(base.Tables["import_tournament"]));
            if ((this.tableimport_tournament != null)) {
                this.tableimport_tournament.InitVars();
            }
            this.relationimport_tournament_import_game = this.Relations["import_tournament_import_game"];
            this.relationimport_hand_history_import_game = this.Relations["import_hand_history_import_game"];
        }

        private void InitClass() {
            this.DataSetName = "PokerDataSet";
            this.Prefix = "";
            this.EnforceConstraints = true;
            this.tableimport_game = new import_gameDataTable();
            base.Tables.Add(this.tableimport_game);
            this.tableimport_hand_history = new import_hand_historyDataTable();
            base.Tables.Add(this.tableimport_hand_history);
            this.tableimport_tournament = new import_tournamentDataTable();
            base.Tables.Add(this.tableimport_tournament);
            this.relationimport_tournament_import_game = new DataRelation("import_tournament_import_game", new DataColumn[] {
                        this.tableimport_tournament.idColumn}, new DataColumn[] {
                        this.tableimport_game.tournament_idColumn}, false);
            this.Relations.Add(this.relationimport_tournament_import_game);
            this.relationimport_hand_history_import_game = new DataRelation("import_hand_history_import_game", new DataColumn[] {
                        this.tableimport_hand_history.idColumn}, new DataColumn[] {
                        this.tableimport_game.hand_history_idColumn}, false);
            this.Relations.Add(this.relationimport_hand_history_import_game);
        }

        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs) {
            PokerDataSet ds = new PokerDataSet();
            XmlSchemaComplexType type = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            XmlSchemaAny any = new XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (!xs.Contains(dsSchema.TargetNamespace)) {
                xs.Add(dsSchema);
            }
            return type;
        }

        public partial class import_gameDataTable : DataTable, System.Collections.IEnumerable {

            private void InitClass() {
                this.columnid = new DataColumn("id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columntournament_id = new DataColumn("tournament_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columntournament_id);
                this.columnsort_index = new DataColumn("sort_index", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnsort_index);
                this.columnname = new DataColumn("name", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnhand_history_id = new DataColumn("hand_history_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnhand_history_id);
                this.columnhero_id = new DataColumn("hero_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnhero_id);
                this.columnsmall_blind_player_id = new DataColumn("small_blind_player_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnsmall_blind_player_id);
                this.columnbig_blind_player_id = new DataColumn("big_blind_player_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnbig_blind_player_id);
                this.columnsmall_blind = new DataColumn("small_blind", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnsmall_blind);
                this.columnbig_blind = new DataColumn("big_blind", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnbig_blind);
                this.columnante = new DataColumn("ante", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnante);
                this.columnplayer_count = new DataColumn("player_count", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnplayer_count);
                this.columnhero_stack = new DataColumn("hero_stack", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnhero_stack);
                this.columnstart_time = new DataColumn("start_time", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnstart_time);
                this.columnhero_position = new DataColumn("hero_position", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnhero_position);
                this.columnhero_hole_cards_id = new DataColumn("hero_hole_cards_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnhero_hole_cards_id);
                this.columnprevious_action_id = new DataColumn("previous_action_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnprevious_action_id);
                this.columnhero_action_id = new DataColumn("hero_action_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnhero_action_id);
                this.columnstatus_id = new DataColumn("status_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnstatus_id);
                this.columnboard_card_0_id = new DataColumn("board_card_0_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnboard_card_0_id);
                this.columnboard_card_1_id = new DataColumn("board_card_1_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnboard_card_1_id);
                this.columnboard_card_2_id = new DataColumn("board_card_2_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnboard_card_2_id);
                this.columnboard_card_3_id = new DataColumn("board_card_3_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnboard_card_3_id);
                this.columnboard_card_4_id = new DataColumn("board_card_4_id", typeof(short), null, MappingType.Element);
                base.Columns.Add(this.columnboard_card_4_id);
                this.Constraints.Add(new UniqueConstraint("import_game_primary_key", new DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }

            public import_gameRow Newimport_gameRow() {
                return ((import_gameRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_gameRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_gameRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_gameRowChangedHandler != null)) {
                    this.import_gameRowChangedHandler(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_gameRowChangingHandler != null)) {
                    this.import_gameRowChangingHandler(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_gameRowDeletedHandler != null)) {
                    this.import_gameRowDeletedHandler(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_gameRowDeletingHandler != null)) {
                    this.import_gameRowDeletingHandler(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_gameRow(import_gameRow row) {
                this.Rows.Remove(row);
            }

            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                PokerDataSet ds = new PokerDataSet();
                XmlSchemaAny any = new XmlSchemaAny();
                any.Namespace = ds.Namespace;
                sequence.Items.Add(any);
                XmlSchemaAttribute attribute = new XmlSchemaAttribute();
                attribute.Name = "tableTypeName";
                attribute.FixedValue = "import_gameDataTable";
                type.Attributes.Add(attribute);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (!xs.Contains(dsSchema.TargetNamespace)) {
                    xs.Add(dsSchema);
                }
                return type;
            }
        }

        public partial class import_hand_historyDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columnid;

            private DataColumn columnfile_id;

            private DataColumn columnfile_offset;

            public import_hand_historyDataTable() {
                this.TableName = "import_hand_history";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_hand_historyDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn idColumn {
                get { return this.columnid; }
            }

            public DataColumn file_idColumn {
                get { return this.columnfile_id; }
            }

            public DataColumn file_offsetColumn {
                get { return this.columnfile_offset; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_hand_historyRow this[int index] {
                get {
                    return ((import_hand_historyRow)(this.Rows[index]));
                }
            }

            public event import_hand_historyRowChangeEventHandler import_hand_historyRowChanging;

            public event import_hand_historyRowChangeEventHandler import_hand_historyRowChanged;

            public event import_hand_historyRowChangeEventHandler import_hand_historyRowDeleting;

            public event import_hand_historyRowChangeEventHandler import_hand_historyRowDeleted;

            public void Addimport_hand_historyRow(import_hand_historyRow row) {
                this.Rows.Add(row);
            }

            public import_hand_historyRow Addimport_hand_historyRow(int id, int file_id, int file_offset) {
                import_hand_historyRow rowimport_hand_historyRow = ((import_hand_historyRow)(this.NewRow()));
                rowimport_hand_historyRow.ItemArray = new object[] {
                        id,
                        file_id,
                        file_offset};
                this.Rows.Add(rowimport_hand_historyRow);
                return rowimport_hand_historyRow;
            }

            public import_hand_historyRow FindByid(int id) {
                return ((import_hand_historyRow)(this.Rows.Find(new object[] {
                            id})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_hand_historyDataTable cln = ((import_hand_historyDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_hand_historyDataTable();
            }

            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnfile_id = base.Columns["file_id"];
                this.columnfile_offset = base.Columns["file_offset"];
            }

            private void InitClass() {
                this.columnid = new DataColumn("id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnfile_id = new DataColumn("file_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnfile_id);
                this.columnfile_offset = new DataColumn("file_offset", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnfile_offset);
                this.Constraints.Add(new UniqueConstraint("import_hand_history_primary_key", new DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }

            public import_hand_historyRow Newimport_hand_historyRow() {
                return ((import_hand_historyRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_hand_historyRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_hand_historyRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_hand_historyRowChanged != null)) {
                    this.import_hand_historyRowChanged(this, new import_hand_historyRowChangeEvent(((import_hand_historyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_hand_historyRowChanging != null)) {
                    this.import_hand_historyRowChanging(this, new import_hand_historyRowChangeEvent(((import_hand_historyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_hand_historyRowDeleted != null)) {
                    this.import_hand_historyRowDeleted(this, new import_hand_historyRowChangeEvent(((import_hand_historyRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_hand_historyRowDeleting != null)) {
                    this.import_hand_historyRowDeleting(this, new import_hand_historyRowChangeEvent(((import_hand_historyRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_hand_historyRow(import_hand_historyRow row) {
                this.Rows.Remove(row);
            }
        }

        public partial class import_tournamentDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columnid;

            private DataColumn columnsource_id;

            private DataColumn columnsite_id;

            private DataColumn columnname;

            private DataColumn columnhero_id;

            private DataColumn columnstructure_id;

            private DataColumn columnentry_fee_id;

            private DataColumn columnkeyword_id;

            private DataColumn columnflags;

            private DataColumn columnamount_won;

            private DataColumn columnplayer_count;

            private DataColumn columnfinish;

            private DataColumn columnstart_date;

            private DataColumn columnstart_time;

            private DataColumn columnduration;

            private import_tournamentRowChangeEventHandler import_tournamentRowChangingHandler;

            private import_tournamentRowChangeEventHandler import_tournamentRowChangedHandler;

            private import_tournamentRowChangeEventHandler import_tournamentRowDeletingHandler;

            private import_tournamentRowChangeEventHandler import_tournamentRowDeletedHandler;

            public import_tournamentDataTable() {
                this.TableName = "import_tournament";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_tournamentDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn idColumn {
                get { return this.columnid; }
            }

            public DataColumn source_idColumn {
                get { return this.columnsource_id; }
            }

            public DataColumn site_idColumn {
                get { return this.columnsite_id; }
            }

            public DataColumn nameColumn {
                get { return this.columnname; }
            }

            public DataColumn hero_idColumn {
                get { return this.columnhero_id; }
            }

            public DataColumn structure_idColumn {
                get { return this.columnstructure_id; }
            }

            public DataColumn entry_fee_idColumn {
                get { return this.columnentry_fee_id; }
            }

            public DataColumn keyword_idColumn {
                get { return this.columnkeyword_id; }
            }

            public DataColumn flagsColumn {
                get { return this.columnflags; }
            }

            public DataColumn amount_wonColumn {
                get { return this.columnamount_won; }
            }

            public DataColumn player_countColumn {
                get { return this.columnplayer_count; }
            }

            public DataColumn finishColumn {
                get { return this.columnfinish; }
            }

            public DataColumn start_dateColumn {
                get { return this.columnstart_date; }
            }

            public DataColumn start_timeColumn {
                get { return this.columnstart_time; }
            }

            public DataColumn durationColumn {
                get { return this.columnduration; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_tournamentRow this[int index] {
                get {
                    return ((import_tournamentRow)(this.Rows[index]));
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowChanging {
                add {
                    this.import_tournamentRowChangingHandler += value;
                }
                remove {
                    this.import_tournamentRowChangingHandler -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowChanged {
                add {
                    this.import_tournamentRowChangedHandler += value;
                }
                remove {
                    this.import_tournamentRowChangedHandler -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowDeleting {
                add {
                    this.import_tournamentRowDeletingHandler += value;
                }
                remove {
                    this.import_tournamentRowDeletingHandler -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowDeleted {
                add {
                    this.import_tournamentRowDeletedHandler += value;
                }
                remove {
                    this.import_tournamentRowDeletedHandler -= value;
                }
            }

            public void Addimport_tournamentRow(import_tournamentRow row) {
                this.Rows.Add(row);
            }

            public import_tournamentRow Addimport_tournamentRow(int id, short source_id, short site_id, string name, int hero_id, short structure_id, short entry_fee_id, short keyword_id, int flags, int amount_won, int player_count, int finish, int start_date, int start_time, int duration) {
                import_tournamentRow rowimport_tournamentRow = ((import_tournamentRow)(this.NewRow()));
                rowimport_tournamentRow.ItemArray = new object[] {
                        id,
                        source_id,
                        site_id,
                        name,
                        hero_id,
                        structure_id,
                        entry_fee_id,
                        keyword_id,
                        flags,
                        amount_won,
                        player_count,
                        finish,
                        start_date,
                        start_time,
                        duration};
                this.Rows.Add(rowimport_tournamentRow);
                return rowimport_tournamentRow;
            }

            public import_tournamentRow FindByid(int id) {
                return ((import_tournamentRow)(this.Rows.Find(new object[] {
                            id})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_tournamentDataTable cln = ((import_tournamentDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_tournamentDataTable();
            }

            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnsource_id = base.Columns["source_id"];
                this.columnsite_id = base.Columns["site_id"];
                this.columnname = base.Columns["name"];
                this.columnhero_id = base.Columns["hero_id"];
                this.columnstructure_id = base.Columns["structure_id"];
                this.columnentry_fee_id = base.Columns["entry_fee_id"];
                this.columnkeyword_id = base.Columns["keyword_id"];
                this.columnflags = base.Columns["flags"];
                this.columnamount_won = base.Columns["amount_won"];
                this.columnplayer_count = base.Columns["player_count"];
                this.columnfinish = base.Columns["finish"];
                this.columnstart_date = base.Columns["start_date"];
                this.columnstart_time = base.Columns["start_time"];
                this.columnduration = base.Columns["duration"];
            }
        }

        public partial class import_gameRow : DataRow {

            private import_gameDataTable tableimport_game;

            internal import_gameRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_game = ((import_gameDataTable)(this.Table));
            }

            public int id {
                get { return ((int)(this[this.tableimport_game.idColumn])); }
                set { this[this.tableimport_game.idColumn] = value; }
            }

            public int tournament_id {
                get { return ((int)(this[this.tableimport_game.tournament_idColumn])); }
                set { this[this.tableimport_game.tournament_idColumn] = value; }
            }

            public int sort_index {
                get { return ((int)(this[this.tableimport_game.sort_indexColumn])); }
                set { this[this.tableimport_game.sort_indexColumn] = value; }
            }

            public string name {
                get { return ((string)(this[this.tableimport_game.nameColumn])); }
                set { this[this.tableimport_game.nameColumn] = value; }
            }

            public int hand_history_id {
                get { return ((int)(this[this.tableimport_game.hand_history_idColumn])); }
                set { this[this.tableimport_game.hand_history_idColumn] = value; }
            }

            public int hero_id {
                get { return ((int)(this[this.tableimport_game.hero_idColumn])); }
                set { this[this.tableimport_game.hero_idColumn] = value; }
            }

            public int small_blind_player_id {
                get { return ((int)(this[this.tableimport_game.small_blind_player_idColumn])); }
                set { this[this.tableimport_game.small_blind_player_idColumn] = value; }
            }

            public int big_blind_player_id {
                get { return ((int)(this[this.tableimport_game.big_blind_player_idColumn])); }
                set { this[this.tableimport_game.big_blind_player_idColumn] = value; }
            }

            public int small_blind {
                get { return ((int)(this[this.tableimport_game.small_blindColumn])); }
                set { this[this.tableimport_game.small_blindColumn] = value; }
            }

            public int big_blind {
                get { return ((int)(this[this.tableimport_game.big_blindColumn])); }
                set { this[this.tableimport_game.big_blindColumn] = value; }
            }

            public int ante {
                get { return ((int)(this[this.tableimport_game.anteColumn])); }
                set { this[this.tableimport_game.anteColumn] = value; }
            }

            public short player_count {
                get { return ((short)(this[this.tableimport_game.player_countColumn])); }
                set { this[this.tableimport_game.player_countColumn] = value; }
            }

            public int hero_stack {
                get { return ((int)(this[this.tableimport_game.hero_stackColumn])); }
                set { this[this.tableimport_game.hero_stackColumn] = value; }
            }

            public int start_time {
                get { return ((int)(this[this.tableimport_game.start_timeColumn])); }
                set { this[this.tableimport_game.start_timeColumn] = value; }
            }

            public short hero_position {
                get { return ((short)(this[this.tableimport_game.hero_positionColumn])); }
                set { this[this.tableimport_game.hero_positionColumn] = value; }
            }

            public short hero_hole_cards_id {
                get { return ((short)(this[this.tableimport_game.hero_hole_cards_idColumn])); }
                set { this[this.tableimport_game.hero_hole_cards_idColumn] = value; }
            }

            public int previous_action_id {
                get { return ((int)(this[this.tableimport_game.previous_action_idColumn])); }
                set { this[this.tableimport_game.previous_action_idColumn] = value; }
            }

            public int hero_action_id {
                get { return ((int)(this[this.tableimport_game.hero_action_idColumn])); }
                set { this[this.tableimport_game.hero_action_idColumn] = value; }
            }

            public short status_id {
                get { return ((short)(this[this.tableimport_game.status_idColumn])); }
                set { this[this.tableimport_game.status_idColumn] = value; }
            }

            public short board_card_0_id {
                get { return ((short)(this[this.tableimport_game.board_card_0_idColumn])); }
                set { this[this.tableimport_game.board_card_0_idColumn] = value; }
            }

            public short board_card_1_id {
                get { return ((short)(this[this.tableimport_game.board_card_1_idColumn])); }
                set { this[this.tableimport_game.board_card_1_idColumn] = value; }
            }

            public short board_card_2_id {
                get { return ((short)(this[this.tableimport_game.board_card_2_idColumn])); }
                set { this[this.tableimport_game.board_card_2_idColumn] = value; }
            }

            public short board_card_3_id {
                get { return ((short)(this[this.tableimport_game.board_card_3_idColumn])); }
                set { this[this.tableimport_game.board_card_3_idColumn] = value; }
            }

            public short board_card_4_id {
                get { return ((short)(this[this.tableimport_game.board_card_4_idColumn])); }
                set { this[this.tableimport_game.board_card_4_idColumn] = value; }
            }

            public import_tournamentRow import_tournamentRow {
                get {
                    return ((import_tournamentRow)(this.GetParentRow(this.Table.ParentRelations["import_tournament_import_game"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["import_tournament_import_game"]);
                }
            }

            public import_hand_historyRow import_hand_historyRow {
                get {
                    return ((import_hand_historyRow)(this.GetParentRow(this.Table.ParentRelations["import_hand_history_import_game"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["import_hand_history_import_game"]);
                }
            }
        }

        public partial class import_hand_historyRow : DataRow {

            private import_hand_historyDataTable tableimport_hand_history;

            internal import_hand_historyRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_hand_history = ((import_hand_historyDataTable)(this.Table));
            }

            public int id {
                get { return ((int)(this[this.tableimport_hand_history.idColumn])); }
                set { this[this.tableimport_hand_history.idColumn] = value; }
            }

            public int file_id {
                get { return ((int)(this[this.tableimport_hand_history.file_idColumn])); }
                set { this[this.tableimport_hand_history.file_idColumn] = value; }
            }

            public int file_offset {
                get { return ((int)(this[this.tableimport_hand_history.file_offsetColumn])); }
                set { this[this.tableimport_hand_history.file_offsetColumn] = value; }
            }

            public import_gameRow[] Getimport_gameRows() {
                return ((import_gameRow[])(base.GetChildRows(this.Table.ChildRelations["import_hand_history_import_game"])));
            }
        }

        public partial class import_tournamentRow : DataRow {

            private import_tournamentDataTable tableimport_tournament;

            internal import_tournamentRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_tournament = ((import_tournamentDataTable)(this.Table));
            }

            public int id {
                get { return ((int)(this[this.tableimport_tournament.idColumn])); }
                set { this[this.tableimport_tournament.idColumn] = value; }
            }

            public short source_id {
                get { return ((short)(this[this.tableimport_tournament.source_idColumn])); }
                set { this[this.tableimport_tournament.source_idColumn] = value; }
            }

            public short site_id {
                get { return ((short)(this[this.tableimport_tournament.site_idColumn])); }
                set { this[this.tableimport_tournament.site_idColumn] = value; }
            }

            public string name {
                get { return ((string)(this[this.tableimport_tournament.nameColumn])); }
                set { this[this.tableimport_tournament.nameColumn] = value; }
            }

            public int hero_id {
                get { return ((int)(this[this.tableimport_tournament.hero_idColumn])); }
                set { this[this.tableimport_tournament.hero_idColumn] = value; }
            }

            public short structure_id {
                get { return ((short)(this[this.tableimport_tournament.structure_idColumn])); }
                set { this[this.tableimport_tournament.structure_idColumn] = value; }
            }

            public short entry_fee_id {
                get { return ((short)(this[this.tableimport_tournament.entry_fee_idColumn])); }
                set { this[this.tableimport_tournament.entry_fee_idColumn] = value; }
            }

            public short keyword_id {
                get { return ((short)(this[this.tableimport_tournament.keyword_idColumn])); }
                set { this[this.tableimport_tournament.keyword_idColumn] = value; }
            }

            public int flags {
                get { return ((int)(this[this.tableimport_tournament.flagsColumn])); }
                set { this[this.tableimport_tournament.flagsColumn] = value; }
            }

            public int amount_won {
                get { return ((int)(this[this.tableimport_tournament.amount_wonColumn])); }
                set { this[this.tableimport_tournament.amount_wonColumn] = value; }
            }

            public int player_count {
                get { return ((int)(this[this.tableimport_tournament.player_countColumn])); }
                set { this[this.tableimport_tournament.player_countColumn] = value; }
            }

            public int finish {
                get { return ((int)(this[this.tableimport_tournament.finishColumn])); }
                set { this[this.tableimport_tournament.finishColumn] = value; }
            }

            public int start_date {
                get { return ((int)(this[this.tableimport_tournament.start_dateColumn])); }
                set { this[this.tableimport_tournament.start_dateColumn] = value; }
            }

            public int start_time {
                get { return ((int)(this[this.tableimport_tournament.start_timeColumn])); }
                set { this[this.tableimport_tournament.start_timeColumn] = value; }
            }

            public int duration {
                get { return ((int)(this[this.tableimport_tournament.durationColumn])); }
                set { this[this.tableimport_tournament.durationColumn] = value; }
            }

            public import_gameRow[] Getimport_gameRows() {
                return ((import_gameRow[])(base.GetChildRows(this.Table.ChildRelations["import_tournament_import_game"])));
            }
        }

        public class import_gameRowChangeEvent : EventArgs {

            private import_gameRow eventRow;

            private DataRowAction eventAction;

            public import_gameRowChangeEvent(import_gameRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_gameRow Row {
                get {
                    return this.eventRow;
                }
            }

            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        public class import_tournamentRowChangeEvent : EventArgs {

            private import_tournamentRow eventRow;

            private DataRowAction eventAction;

            public import_tournamentRowChangeEvent(import_tournamentRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_tournamentRow Row {
                get {
                    return this.eventRow;
                }
            }

            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
