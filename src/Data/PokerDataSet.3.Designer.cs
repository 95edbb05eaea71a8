// The typed tables, rows and events of PokerDataSet that PokerDataSet.Designer.cs and
// PokerDataSet.2.Designer.cs name, in the shape of the DataSet designer's code.
namespace BradeBex.Poker.Data {
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    public partial class PokerDataSet : DataSet {

        private import_fileDataTable tableimport_file;

        private import_gameDataTable tableimport_game;

        private import_game_actionDataTable tableimport_game_action;

        private import_game_playerDataTable tableimport_game_player;

        private import_hand_historyDataTable tableimport_hand_history;

        private import_playerDataTable tableimport_player;

        private import_tournamentDataTable tableimport_tournament;

        private DataRelation relationimport_tournament_import_game;

        private DataRelation relationimport_hand_history_import_game;

        public PokerDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        public import_fileDataTable import_file {
            get {
                return this.tableimport_file;
            }
        }

        public import_gameDataTable import_game {
            get {
                return this.tableimport_game;
            }
        }

        public import_game_actionDataTable import_game_action {
            get {
                return this.tableimport_game_action;
            }
        }

        public import_game_playerDataTable import_game_player {
            get {
                return this.tableimport_game_player;
            }
        }

        public import_hand_historyDataTable import_hand_history {
            get {
                return this.tableimport_hand_history;
            }
        }

        public import_playerDataTable import_player {
            get {
                return this.tableimport_player;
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
            this.tableimport_file = ((import_fileDataTable)(base.Tables["import_file"]));
            if ((this.tableimport_file != null)) {
                this.tableimport_file.InitVars();
            }
            this.tableimport_game = ((import_gameDataTable)(base.Tables["import_game"]));
            if ((this.tableimport_game != null)) {
                this.tableimport_game.InitVars();
            }
            this.tableimport_game_action = ((import_game_actionDataTable)(base.Tables["import_game_action"]));
            if ((this.tableimport_game_action != null)) {
                this.tableimport_game_action.InitVars();
            }
            this.tableimport_game_player = ((import_game_playerDataTable)(base.Tables["import_game_player"]));
            if ((this.tableimport_game_player != null)) {
                this.tableimport_game_player.InitVars();
            }
            this.tableimport_hand_history = ((import_hand_historyDataTable)(base.Tables["import_hand_history"]));
            if ((this.tableimport_hand_history != null)) {
                this.tableimport_hand_history.InitVars();
            }
            this.tableimport_player = ((import_playerDataTable)(base.Tables["import_player"]));
            if ((this.tableimport_player != null)) {
                this.tableimport_player.InitVars();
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
            this.tableimport_file = new import_fileDataTable();
            base.Tables.Add(this.tableimport_file);
            this.tableimport_game = new import_gameDataTable();
            base.Tables.Add(this.tableimport_game);
            this.tableimport_game_action = new import_game_actionDataTable();
            base.Tables.Add(this.tableimport_game_action);
            this.tableimport_game_player = new import_game_playerDataTable();
            base.Tables.Add(this.tableimport_game_player);
            this.tableimport_hand_history = new import_hand_historyDataTable();
            base.Tables.Add(this.tableimport_hand_history);
            this.tableimport_player = new import_playerDataTable();
            base.Tables.Add(this.tableimport_player);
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

        public partial class import_fileDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columnid;

            private DataColumn columnpath;

            private DataColumn columnlast_write_time;

            public import_fileDataTable() {
                this.TableName = "import_file";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_fileDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn idColumn {
                get { return this.columnid; }
            }

            public DataColumn pathColumn {
                get { return this.columnpath; }
            }

            public DataColumn last_write_timeColumn {
                get { return this.columnlast_write_time; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_fileRow this[int index] {
                get {
                    return ((import_fileRow)(this.Rows[index]));
                }
            }

            public event import_fileRowChangeEventHandler import_fileRowChanging;

            public event import_fileRowChangeEventHandler import_fileRowChanged;

            public event import_fileRowChangeEventHandler import_fileRowDeleting;

            public event import_fileRowChangeEventHandler import_fileRowDeleted;

            public void Addimport_fileRow(import_fileRow row) {
                this.Rows.Add(row);
            }

            public import_fileRow Addimport_fileRow(int id, string path, int last_write_time) {
                import_fileRow rowimport_fileRow = ((import_fileRow)(this.NewRow()));
                rowimport_fileRow.ItemArray = new object[] {
                        id,
                        path,
                        last_write_time};
                this.Rows.Add(rowimport_fileRow);
                return rowimport_fileRow;
            }

            public import_fileRow FindByid(int id) {
                return ((import_fileRow)(this.Rows.Find(new object[] {
                            id})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_fileDataTable cln = ((import_fileDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_fileDataTable();
            }

            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnpath = base.Columns["path"];
                this.columnlast_write_time = base.Columns["last_write_time"];
            }

            private void InitClass() {
                this.columnid = new DataColumn("id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnpath = new DataColumn("path", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnpath);
                this.columnlast_write_time = new DataColumn("last_write_time", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnlast_write_time);
                this.Constraints.Add(new UniqueConstraint("import_file_primary_key", new DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }

            public import_fileRow Newimport_fileRow() {
                return ((import_fileRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_fileRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_fileRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_fileRowChanged != null)) {
                    this.import_fileRowChanged(this, new import_fileRowChangeEvent(((import_fileRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_fileRowChanging != null)) {
                    this.import_fileRowChanging(this, new import_fileRowChangeEvent(((import_fileRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_fileRowDeleted != null)) {
                    this.import_fileRowDeleted(this, new import_fileRowChangeEvent(((import_fileRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_fileRowDeleting != null)) {
                    this.import_fileRowDeleting(this, new import_fileRowChangeEvent(((import_fileRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_fileRow(import_fileRow row) {
                this.Rows.Remove(row);
            }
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
                if ((this.s != null)) {
                    this.s(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.r != null)) {
                    this.r(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.u != null)) {
                    this.u(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.t != null)) {
                    this.t(this, new import_gameRowChangeEvent(((import_gameRow)(e.Row)), e.Action));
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

        public partial class import_game_actionDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columngame_id;

            private DataColumn columnplayer_id;

            private DataColumn columnstreet_index;

            private DataColumn columnaction_index;

            private DataColumn columnaction_type_id;

            private DataColumn columnamount;

            public import_game_actionDataTable() {
                this.TableName = "import_game_action";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_game_actionDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn game_idColumn {
                get { return this.columngame_id; }
            }

            public DataColumn player_idColumn {
                get { return this.columnplayer_id; }
            }

            public DataColumn street_indexColumn {
                get { return this.columnstreet_index; }
            }

            public DataColumn action_indexColumn {
                get { return this.columnaction_index; }
            }

            public DataColumn action_type_idColumn {
                get { return this.columnaction_type_id; }
            }

            public DataColumn amountColumn {
                get { return this.columnamount; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_game_actionRow this[int index] {
                get {
                    return ((import_game_actionRow)(this.Rows[index]));
                }
            }

            public event import_game_actionRowChangeEventHandler import_game_actionRowChanging;

            public event import_game_actionRowChangeEventHandler import_game_actionRowChanged;

            public event import_game_actionRowChangeEventHandler import_game_actionRowDeleting;

            public event import_game_actionRowChangeEventHandler import_game_actionRowDeleted;

            public void Addimport_game_actionRow(import_game_actionRow row) {
                this.Rows.Add(row);
            }

            public import_game_actionRow Addimport_game_actionRow(int game_id, int player_id, int street_index, int action_index, int action_type_id, int amount) {
                import_game_actionRow rowimport_game_actionRow = ((import_game_actionRow)(this.NewRow()));
                rowimport_game_actionRow.ItemArray = new object[] {
                        game_id,
                        player_id,
                        street_index,
                        action_index,
                        action_type_id,
                        amount};
                this.Rows.Add(rowimport_game_actionRow);
                return rowimport_game_actionRow;
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_game_actionDataTable cln = ((import_game_actionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_game_actionDataTable();
            }

            internal void InitVars() {
                this.columngame_id = base.Columns["game_id"];
                this.columnplayer_id = base.Columns["player_id"];
                this.columnstreet_index = base.Columns["street_index"];
                this.columnaction_index = base.Columns["action_index"];
                this.columnaction_type_id = base.Columns["action_type_id"];
                this.columnamount = base.Columns["amount"];
            }

            private void InitClass() {
                this.columngame_id = new DataColumn("game_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columngame_id);
                this.columnplayer_id = new DataColumn("player_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnplayer_id);
                this.columnstreet_index = new DataColumn("street_index", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnstreet_index);
                this.columnaction_index = new DataColumn("action_index", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnaction_index);
                this.columnaction_type_id = new DataColumn("action_type_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnaction_type_id);
                this.columnamount = new DataColumn("amount", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnamount);
            }

            public import_game_actionRow Newimport_game_actionRow() {
                return ((import_game_actionRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_game_actionRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_game_actionRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_game_actionRowChanged != null)) {
                    this.import_game_actionRowChanged(this, new import_game_actionRowChangeEvent(((import_game_actionRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_game_actionRowChanging != null)) {
                    this.import_game_actionRowChanging(this, new import_game_actionRowChangeEvent(((import_game_actionRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_game_actionRowDeleted != null)) {
                    this.import_game_actionRowDeleted(this, new import_game_actionRowChangeEvent(((import_game_actionRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_game_actionRowDeleting != null)) {
                    this.import_game_actionRowDeleting(this, new import_game_actionRowChangeEvent(((import_game_actionRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_game_actionRow(import_game_actionRow row) {
                this.Rows.Remove(row);
            }
        }

        public partial class import_game_playerDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columngame_id;

            private DataColumn columnplayer_id;

            private DataColumn columnseat;

            private DataColumn columnstack;

            private DataColumn columnhole_cards_id;

            private DataColumn columnhole_card_0;

            private DataColumn columnhole_card_1;

            private DataColumn columnamount_won;

            public import_game_playerDataTable() {
                this.TableName = "import_game_player";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_game_playerDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn game_idColumn {
                get { return this.columngame_id; }
            }

            public DataColumn player_idColumn {
                get { return this.columnplayer_id; }
            }

            public DataColumn seatColumn {
                get { return this.columnseat; }
            }

            public DataColumn stackColumn {
                get { return this.columnstack; }
            }

            public DataColumn hole_cards_idColumn {
                get { return this.columnhole_cards_id; }
            }

            public DataColumn hole_card_0Column {
                get { return this.columnhole_card_0; }
            }

            public DataColumn hole_card_1Column {
                get { return this.columnhole_card_1; }
            }

            public DataColumn amount_wonColumn {
                get { return this.columnamount_won; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_game_playerRow this[int index] {
                get {
                    return ((import_game_playerRow)(this.Rows[index]));
                }
            }

            public event import_game_playerRowChangeEventHandler import_game_playerRowChanging;

            public event import_game_playerRowChangeEventHandler import_game_playerRowChanged;

            public event import_game_playerRowChangeEventHandler import_game_playerRowDeleting;

            public event import_game_playerRowChangeEventHandler import_game_playerRowDeleted;

            public void Addimport_game_playerRow(import_game_playerRow row) {
                this.Rows.Add(row);
            }

            public import_game_playerRow Addimport_game_playerRow(int game_id, int player_id, int seat, int stack, int hole_cards_id, string hole_card_0, string hole_card_1, int amount_won) {
                import_game_playerRow rowimport_game_playerRow = ((import_game_playerRow)(this.NewRow()));
                rowimport_game_playerRow.ItemArray = new object[] {
                        game_id,
                        player_id,
                        seat,
                        stack,
                        hole_cards_id,
                        hole_card_0,
                        hole_card_1,
                        amount_won};
                this.Rows.Add(rowimport_game_playerRow);
                return rowimport_game_playerRow;
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_game_playerDataTable cln = ((import_game_playerDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_game_playerDataTable();
            }

            internal void InitVars() {
                this.columngame_id = base.Columns["game_id"];
                this.columnplayer_id = base.Columns["player_id"];
                this.columnseat = base.Columns["seat"];
                this.columnstack = base.Columns["stack"];
                this.columnhole_cards_id = base.Columns["hole_cards_id"];
                this.columnhole_card_0 = base.Columns["hole_card_0"];
                this.columnhole_card_1 = base.Columns["hole_card_1"];
                this.columnamount_won = base.Columns["amount_won"];
            }

            private void InitClass() {
                this.columngame_id = new DataColumn("game_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columngame_id);
                this.columnplayer_id = new DataColumn("player_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnplayer_id);
                this.columnseat = new DataColumn("seat", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnseat);
                this.columnstack = new DataColumn("stack", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnstack);
                this.columnhole_cards_id = new DataColumn("hole_cards_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnhole_cards_id);
                this.columnhole_card_0 = new DataColumn("hole_card_0", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnhole_card_0);
                this.columnhole_card_1 = new DataColumn("hole_card_1", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnhole_card_1);
                this.columnamount_won = new DataColumn("amount_won", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnamount_won);
            }

            public import_game_playerRow Newimport_game_playerRow() {
                return ((import_game_playerRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_game_playerRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_game_playerRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_game_playerRowChanged != null)) {
                    this.import_game_playerRowChanged(this, new import_game_playerRowChangeEvent(((import_game_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_game_playerRowChanging != null)) {
                    this.import_game_playerRowChanging(this, new import_game_playerRowChangeEvent(((import_game_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_game_playerRowDeleted != null)) {
                    this.import_game_playerRowDeleted(this, new import_game_playerRowChangeEvent(((import_game_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_game_playerRowDeleting != null)) {
                    this.import_game_playerRowDeleting(this, new import_game_playerRowChangeEvent(((import_game_playerRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_game_playerRow(import_game_playerRow row) {
                this.Rows.Remove(row);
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

        public partial class import_playerDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columnid;

            private DataColumn columnname;

            private DataColumn columnlower_name;

            private DataColumn columnsite_id;

            private DataColumn columnflags;

            public import_playerDataTable() {
                this.TableName = "import_player";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal import_playerDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn idColumn {
                get { return this.columnid; }
            }

            public DataColumn nameColumn {
                get { return this.columnname; }
            }

            public DataColumn lower_nameColumn {
                get { return this.columnlower_name; }
            }

            public DataColumn site_idColumn {
                get { return this.columnsite_id; }
            }

            public DataColumn flagsColumn {
                get { return this.columnflags; }
            }

            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public import_playerRow this[int index] {
                get {
                    return ((import_playerRow)(this.Rows[index]));
                }
            }

            public event import_playerRowChangeEventHandler import_playerRowChanging;

            public event import_playerRowChangeEventHandler import_playerRowChanged;

            public event import_playerRowChangeEventHandler import_playerRowDeleting;

            public event import_playerRowChangeEventHandler import_playerRowDeleted;

            public void Addimport_playerRow(import_playerRow row) {
                this.Rows.Add(row);
            }

            public import_playerRow Addimport_playerRow(int id, string name, string lower_name, int site_id, int flags) {
                import_playerRow rowimport_playerRow = ((import_playerRow)(this.NewRow()));
                rowimport_playerRow.ItemArray = new object[] {
                        id,
                        name,
                        lower_name,
                        site_id,
                        flags};
                this.Rows.Add(rowimport_playerRow);
                return rowimport_playerRow;
            }

            public import_playerRow FindByid(int id) {
                return ((import_playerRow)(this.Rows.Find(new object[] {
                            id})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                import_playerDataTable cln = ((import_playerDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new import_playerDataTable();
            }

            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnname = base.Columns["name"];
                this.columnlower_name = base.Columns["lower_name"];
                this.columnsite_id = base.Columns["site_id"];
                this.columnflags = base.Columns["flags"];
            }

            private void InitClass() {
                this.columnid = new DataColumn("id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnname = new DataColumn("name", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnlower_name = new DataColumn("lower_name", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnlower_name);
                this.columnsite_id = new DataColumn("site_id", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnsite_id);
                this.columnflags = new DataColumn("flags", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnflags);
                this.Constraints.Add(new UniqueConstraint("import_player_primary_key", new DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }

            public import_playerRow Newimport_playerRow() {
                return ((import_playerRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new import_playerRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(import_playerRow);
            }

            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_playerRowChanged != null)) {
                    this.import_playerRowChanged(this, new import_playerRowChangeEvent(((import_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_playerRowChanging != null)) {
                    this.import_playerRowChanging(this, new import_playerRowChangeEvent(((import_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_playerRowDeleted != null)) {
                    this.import_playerRowDeleted(this, new import_playerRowChangeEvent(((import_playerRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_playerRowDeleting != null)) {
                    this.import_playerRowDeleting(this, new import_playerRowChangeEvent(((import_playerRow)(e.Row)), e.Action));
                }
            }

            public void Removeimport_playerRow(import_playerRow row) {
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

            private import_tournamentRowChangeEventHandler n;

            private import_tournamentRowChangeEventHandler o;

            private import_tournamentRowChangeEventHandler p;

            private import_tournamentRowChangeEventHandler q;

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
                    this.n += value;
                }
                remove {
                    this.n -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowChanged {
                add {
                    this.o += value;
                }
                remove {
                    this.o -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowDeleting {
                add {
                    this.p += value;
                }
                remove {
                    this.p -= value;
                }
            }

            public event import_tournamentRowChangeEventHandler import_tournamentRowDeleted {
                add {
                    this.q += value;
                }
                remove {
                    this.q -= value;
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

        public partial class import_fileRow : DataRow {

            private import_fileDataTable tableimport_file;

            internal import_fileRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_file = ((import_fileDataTable)(this.Table));
            }

            public int id {
                get { return ((int)(this[this.tableimport_file.idColumn])); }
                set { this[this.tableimport_file.idColumn] = value; }
            }

            public string path {
                get { return ((string)(this[this.tableimport_file.pathColumn])); }
                set { this[this.tableimport_file.pathColumn] = value; }
            }

            public int last_write_time {
                get { return ((int)(this[this.tableimport_file.last_write_timeColumn])); }
                set { this[this.tableimport_file.last_write_timeColumn] = value; }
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

        public partial class import_game_actionRow : DataRow {

            private import_game_actionDataTable tableimport_game_action;

            internal import_game_actionRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_game_action = ((import_game_actionDataTable)(this.Table));
            }

            public int game_id {
                get { return ((int)(this[this.tableimport_game_action.game_idColumn])); }
                set { this[this.tableimport_game_action.game_idColumn] = value; }
            }

            public int player_id {
                get { return ((int)(this[this.tableimport_game_action.player_idColumn])); }
                set { this[this.tableimport_game_action.player_idColumn] = value; }
            }

            public int street_index {
                get { return ((int)(this[this.tableimport_game_action.street_indexColumn])); }
                set { this[this.tableimport_game_action.street_indexColumn] = value; }
            }

            public int action_index {
                get { return ((int)(this[this.tableimport_game_action.action_indexColumn])); }
                set { this[this.tableimport_game_action.action_indexColumn] = value; }
            }

            public int action_type_id {
                get { return ((int)(this[this.tableimport_game_action.action_type_idColumn])); }
                set { this[this.tableimport_game_action.action_type_idColumn] = value; }
            }

            public int amount {
                get { return ((int)(this[this.tableimport_game_action.amountColumn])); }
                set { this[this.tableimport_game_action.amountColumn] = value; }
            }
        }

        public partial class import_game_playerRow : DataRow {

            private import_game_playerDataTable tableimport_game_player;

            internal import_game_playerRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_game_player = ((import_game_playerDataTable)(this.Table));
            }

            public int game_id {
                get { return ((int)(this[this.tableimport_game_player.game_idColumn])); }
                set { this[this.tableimport_game_player.game_idColumn] = value; }
            }

            public int player_id {
                get { return ((int)(this[this.tableimport_game_player.player_idColumn])); }
                set { this[this.tableimport_game_player.player_idColumn] = value; }
            }

            public int seat {
                get { return ((int)(this[this.tableimport_game_player.seatColumn])); }
                set { this[this.tableimport_game_player.seatColumn] = value; }
            }

            public int stack {
                get { return ((int)(this[this.tableimport_game_player.stackColumn])); }
                set { this[this.tableimport_game_player.stackColumn] = value; }
            }

            public int hole_cards_id {
                get { return ((int)(this[this.tableimport_game_player.hole_cards_idColumn])); }
                set { this[this.tableimport_game_player.hole_cards_idColumn] = value; }
            }

            public string hole_card_0 {
                get { return ((string)(this[this.tableimport_game_player.hole_card_0Column])); }
                set { this[this.tableimport_game_player.hole_card_0Column] = value; }
            }

            public string hole_card_1 {
                get { return ((string)(this[this.tableimport_game_player.hole_card_1Column])); }
                set { this[this.tableimport_game_player.hole_card_1Column] = value; }
            }

            public int amount_won {
                get { return ((int)(this[this.tableimport_game_player.amount_wonColumn])); }
                set { this[this.tableimport_game_player.amount_wonColumn] = value; }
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

        public partial class import_playerRow : DataRow {

            private import_playerDataTable tableimport_player;

            internal import_playerRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tableimport_player = ((import_playerDataTable)(this.Table));
            }

            public int id {
                get { return ((int)(this[this.tableimport_player.idColumn])); }
                set { this[this.tableimport_player.idColumn] = value; }
            }

            public string name {
                get { return ((string)(this[this.tableimport_player.nameColumn])); }
                set { this[this.tableimport_player.nameColumn] = value; }
            }

            public string lower_name {
                get { return ((string)(this[this.tableimport_player.lower_nameColumn])); }
                set { this[this.tableimport_player.lower_nameColumn] = value; }
            }

            public int site_id {
                get { return ((int)(this[this.tableimport_player.site_idColumn])); }
                set { this[this.tableimport_player.site_idColumn] = value; }
            }

            public int flags {
                get { return ((int)(this[this.tableimport_player.flagsColumn])); }
                set { this[this.tableimport_player.flagsColumn] = value; }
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

        public class import_fileRowChangeEvent : EventArgs {

            private import_fileRow eventRow;

            private DataRowAction eventAction;

            public import_fileRowChangeEvent(import_fileRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_fileRow Row {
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

        public class import_game_actionRowChangeEvent : EventArgs {

            private import_game_actionRow eventRow;

            private DataRowAction eventAction;

            public import_game_actionRowChangeEvent(import_game_actionRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_game_actionRow Row {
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

        public class import_game_playerRowChangeEvent : EventArgs {

            private import_game_playerRow eventRow;

            private DataRowAction eventAction;

            public import_game_playerRowChangeEvent(import_game_playerRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_game_playerRow Row {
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

        public class import_playerRowChangeEvent : EventArgs {

            private import_playerRow eventRow;

            private DataRowAction eventAction;

            public import_playerRowChangeEvent(import_playerRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public import_playerRow Row {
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
