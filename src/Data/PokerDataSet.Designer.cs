namespace BradeBex.Poker.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PokerDataSet : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class import_gameDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columntournament_id;
            
            private global::System.Data.DataColumn columnsort_index;
            
            private global::System.Data.DataColumn columnname;
            
            private global::System.Data.DataColumn columnhand_history_id;
            
            private global::System.Data.DataColumn columnhero_id;
            
            private global::System.Data.DataColumn columnsmall_blind_player_id;
            
            private global::System.Data.DataColumn columnbig_blind_player_id;
            
            private global::System.Data.DataColumn columnsmall_blind;
            
            private global::System.Data.DataColumn columnbig_blind;
            
            private global::System.Data.DataColumn columnante;
            
            private global::System.Data.DataColumn columnplayer_count;
            
            private global::System.Data.DataColumn columnhero_stack;
            
            private global::System.Data.DataColumn columnstart_time;
            
            private global::System.Data.DataColumn columnhero_position;
            
            private global::System.Data.DataColumn columnhero_hole_cards_id;
            
            private global::System.Data.DataColumn columnprevious_action_id;
            
            private global::System.Data.DataColumn columnhero_action_id;
            
            private global::System.Data.DataColumn columnstatus_id;
            
            private global::System.Data.DataColumn columnboard_card_0_id;
            
            private global::System.Data.DataColumn columnboard_card_1_id;
            
            private global::System.Data.DataColumn columnboard_card_2_id;
            
            private global::System.Data.DataColumn columnboard_card_3_id;
            
            private global::System.Data.DataColumn columnboard_card_4_id;
            
            private import_gameRowChangeEventHandler import_gameRowChangingHandler;
            
            private import_gameRowChangeEventHandler import_gameRowChangedHandler;
            
            private import_gameRowChangeEventHandler import_gameRowDeletingHandler;
            
            private import_gameRowChangeEventHandler import_gameRowDeletedHandler;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public import_gameDataTable() {
                this.TableName = "import_game";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal import_gameDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected import_gameDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn tournament_idColumn {
                get {
                    return this.columntournament_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn sort_indexColumn {
                get {
                    return this.columnsort_index;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hand_history_idColumn {
                get {
                    return this.columnhand_history_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hero_idColumn {
                get {
                    return this.columnhero_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn small_blind_player_idColumn {
                get {
                    return this.columnsmall_blind_player_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn big_blind_player_idColumn {
                get {
                    return this.columnbig_blind_player_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn small_blindColumn {
                get {
                    return this.columnsmall_blind;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn big_blindColumn {
                get {
                    return this.columnbig_blind;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn anteColumn {
                get {
                    return this.columnante;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn player_countColumn {
                get {
                    return this.columnplayer_count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hero_stackColumn {
                get {
                    return this.columnhero_stack;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn start_timeColumn {
                get {
                    return this.columnstart_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hero_positionColumn {
                get {
                    return this.columnhero_position;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hero_hole_cards_idColumn {
                get {
                    return this.columnhero_hole_cards_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn previous_action_idColumn {
                get {
                    return this.columnprevious_action_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn hero_action_idColumn {
                get {
                    return this.columnhero_action_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn status_idColumn {
                get {
                    return this.columnstatus_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn board_card_0_idColumn {
                get {
                    return this.columnboard_card_0_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn board_card_1_idColumn {
                get {
                    return this.columnboard_card_1_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn board_card_2_idColumn {
                get {
                    return this.columnboard_card_2_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn board_card_3_idColumn {
                get {
                    return this.columnboard_card_3_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn board_card_4_idColumn {
                get {
                    return this.columnboard_card_4_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public import_gameRow this[int index] {
                get {
                    return ((import_gameRow)(this.Rows[index]));
                }
            }
            
            public event import_gameRowChangeEventHandler import_gameRowChanging {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.import_gameRowChangingHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.import_gameRowChangingHandler -= value;
                }
            }
            
            public event import_gameRowChangeEventHandler import_gameRowChanged {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.import_gameRowChangedHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.import_gameRowChangedHandler -= value;
                }
            }
            
            public event import_gameRowChangeEventHandler import_gameRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.import_gameRowDeletingHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.import_gameRowDeletingHandler -= value;
                }
            }
            
            public event import_gameRowChangeEventHandler import_gameRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.import_gameRowDeletedHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.import_gameRowDeletedHandler -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Addimport_gameRow(import_gameRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public import_gameRow Addimport_gameRow(int id, import_tournamentRow parentimport_tournamentRowByimport_tournament_import_game, int sort_index, string name, import_hand_historyRow parentimport_hand_historyRowByimport_hand_history_import_game, int hero_id, int small_blind_player_id, int big_blind_player_id, int small_blind, int big_blind, int ante, short player_count, int hero_stack, int start_time, short hero_position, short hero_hole_cards_id, int previous_action_id, int hero_action_id, short status_id, short board_card_0_id, short board_card_1_id, short board_card_2_id, short board_card_3_id, short board_card_4_id) {
                import_gameRow rowimport_gameRow = ((import_gameRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        id,
                        null,
                        sort_index,
                        name,
                        null,
                        hero_id,
                        small_blind_player_id,
                        big_blind_player_id,
                        small_blind,
                        big_blind,
                        ante,
                        player_count,
                        hero_stack,
                        start_time,
                        hero_position,
                        hero_hole_cards_id,
                        previous_action_id,
                        hero_action_id,
                        status_id,
                        board_card_0_id,
                        board_card_1_id,
                        board_card_2_id,
                        board_card_3_id,
                        board_card_4_id};
                if ((parentimport_tournamentRowByimport_tournament_import_game != null)) {
                    columnValuesArray[1] = parentimport_tournamentRowByimport_tournament_import_game[0];
                }
                if ((parentimport_hand_historyRowByimport_hand_history_import_game != null)) {
                    columnValuesArray[4] = parentimport_hand_historyRowByimport_hand_history_import_game[0];
                }
                rowimport_gameRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowimport_gameRow);
                return rowimport_gameRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public import_gameRow FindByid(int id) {
                return ((import_gameRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                import_gameDataTable cln = ((import_gameDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new import_gameDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columntournament_id = base.Columns["tournament_id"];
                this.columnsort_index = base.Columns["sort_index"];
                this.columnname = base.Columns["name"];
                this.columnhand_history_id = base.Columns["hand_history_id"];
                this.columnhero_id = base.Columns["hero_id"];
                this.columnsmall_blind_player_id = base.Columns["small_blind_player_id"];
                this.columnbig_blind_player_id = base.Columns["big_blind_player_id"];
                this.columnsmall_blind = base.Columns["small_blind"];
                this.columnbig_blind = base.Columns["big_blind"];
                this.columnante = base.Columns["ante"];
                this.columnplayer_count = base.Columns["player_count"];
                this.columnhero_stack = base.Columns["hero_stack"];
                this.columnstart_time = base.Columns["start_time"];
                this.columnhero_position = base.Columns["hero_position"];
                this.columnhero_hole_cards_id = base.Columns["hero_hole_cards_id"];
                this.columnprevious_action_id = base.Columns["previous_action_id"];
                this.columnhero_action_id = base.Columns["hero_action_id"];
                this.columnstatus_id = base.Columns["status_id"];
                this.columnboard_card_0_id = base.Columns["board_card_0_id"];
                this.columnboard_card_1_id = base.Columns["board_card_1_id"];
                this.columnboard_card_2_id = base.Columns["board_card_2_id"];
                this.columnboard_card_3_id = base.Columns["board_card_3_id"];
                this.columnboard_card_4_id = base.Columns["board_card_4_id"];
            }
        }
        
        public partial class import_tournamentDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnsource_id = new global::System.Data.DataColumn("source_id", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsource_id);
                this.columnsite_id = new global::System.Data.DataColumn("site_id", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsite_id);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnhero_id = new global::System.Data.DataColumn("hero_id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhero_id);
                this.columnstructure_id = new global::System.Data.DataColumn("structure_id", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstructure_id);
                this.columnentry_fee_id = new global::System.Data.DataColumn("entry_fee_id", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnentry_fee_id);
                this.columnkeyword_id = new global::System.Data.DataColumn("keyword_id", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnkeyword_id);
                this.columnflags = new global::System.Data.DataColumn("flags", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnflags);
                this.columnamount_won = new global::System.Data.DataColumn("amount_won", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnamount_won);
                this.columnplayer_count = new global::System.Data.DataColumn("player_count", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnplayer_count);
                this.columnfinish = new global::System.Data.DataColumn("finish", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfinish);
                this.columnstart_date = new global::System.Data.DataColumn("start_date", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstart_date);
                this.columnstart_time = new global::System.Data.DataColumn("start_time", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstart_time);
                this.columnduration = new global::System.Data.DataColumn("duration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnduration);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("import_tournament_primary_key", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public import_tournamentRow Newimport_tournamentRow() {
                return ((import_tournamentRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new import_tournamentRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(import_tournamentRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.import_tournamentRowChangedHandler != null)) {
                    this.import_tournamentRowChangedHandler(this, new import_tournamentRowChangeEvent(((import_tournamentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.import_tournamentRowChangingHandler != null)) {
                    this.import_tournamentRowChangingHandler(this, new import_tournamentRowChangeEvent(((import_tournamentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.import_tournamentRowDeletedHandler != null)) {
                    this.import_tournamentRowDeletedHandler(this, new import_tournamentRowChangeEvent(((import_tournamentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.import_tournamentRowDeletingHandler != null)) {
                    this.import_tournamentRowDeletingHandler(this, new import_tournamentRowChangeEvent(((import_tournamentRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Removeimport_tournamentRow(import_tournamentRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PokerDataSet ds = new PokerDataSet();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "import_tournamentDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
    }
}
