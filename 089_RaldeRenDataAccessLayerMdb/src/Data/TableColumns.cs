namespace RaldeRen.DataAccessLayerMdb.Data {
    
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TalaTypesColumns {
        /// <summary>Interne Nr. des Alarmtyps.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Nr. des Alarmtype (überschreibenbar durch Vorbelegung)</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Type = 1,
        /// <summary>Bezeichnung des Alarmtyps.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 2,
        /// <summary>Beschreibung des Alarmtyps.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 3,
        /// <summary>Vorbelegung eine AlarmVariablen (Piggyback)</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        DefaultValue = 4,
        /// <summary>Zurücksetzmodus.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ResetMode = 5,
        /// <summary>Priorität.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PriorityMode = 6,
        /// <summary>Modus des 1. Parameters.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Param1Mode = 7,
        /// <summary>Modus des 2. Parameters.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Param2Mode = 8,
        /// <summary>Quittierungsmodus.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        AckVarMode = 9,
        /// <summary>Liveereignis-Modus.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        StateVarMode = 10,
        /// <summary>Text-Modus des Alarmereignisses.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextMode = 11,
        /// <summary>Art des Textes (TidxTexts.ID).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 12,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 13,
        /// <summary>Alarm-Klasse Modus.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        AlarmClassMode = 14,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 15,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgBinaryColumns {
        /// <summary>Interne Nr. des ConfigBin-Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interne Nr. des übergeordneten ConfigBin-Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ParentID = 1,
        /// <summary>Name der Sektion.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Section = 2,
        /// <summary>Name des Attributs in der Sektion.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Entry = 3,
        /// <summary>Nutzdaten.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.LongVarBinary)]
        Value = 4,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgLanguagesColumns {
        /// <summary>Sprach-ID (LanguageCode-ID).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        LCID = 0,
        /// <summary>Länderkennung der Tastatur.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        KBLayout = 1,
        /// <summary>Zeichensatz zur Ausgabe von Zeichen an lokaler Hardware.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=100)]
        Font = 2,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 3,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 4,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgPlugInDependenciesColumns {
        /// <summary>Interne Nr. des Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Der Projektname der Abhängigkeit.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProjectName = 1,
        /// <summary>Die eindeutige Projekt GUID der Abhängigkeit.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProjectGUID = 2,
        /// <summary>Der Projektversion der Abhängigkeit.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProjectVersion = 3,
        /// <summary>Die Projektart.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProjectType = 4,
        /// <summary>Zeitpunkt der letzten Veränderung im Sourceprojekt</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Date)]
        ProjectLastModified = 5,
        /// <summary>Die Zeit zu der das Sourceprojekt letztes Mal synchronisiert wurde</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Date)]
        SynchronizationTime = 6,
        /// <summary>RaldeRen Version</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        RaldeRenVersion = 7,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgPlugInPlaceHoldersColumns {
        /// <summary>Interne Nr. des Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Bezeichnung des Platzhalters.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Name = 1,
        /// <summary>Platzhalterinformation mit dem der Datenbankinhalt spezifiziert wird.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        PlaceHolder = 2,
        /// <summary>Bemerkung für diesen Platzhalter.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 3,
        /// <summary>Flag, ob der Platzhalter in den Systemtabellen verwendet wird.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        IsSystem = 4,
        /// <summary>Vorbelegung des Platzhalters</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        DefaultValue = 5,
        /// <summary>Mögliche Werte, die von einem Platzhalter angenommen werden können. Unterschiedliche Werte sind durch Semikolon zu trennen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.LongVarWChar)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        PossibleValues = 6,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgPlugInSourceProjectsColumns {
        /// <summary>Eindeutige ID des PlugIn-Sourceprojekts.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Id des PlugIn-Sourceprojekt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ProjectID = 1,
        /// <summary>Der zum Projekt gehörige Projektname.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProjectName = 2,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgServerProjectsColumns {
        /// <summary>Interner Identifier.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Logischer Name der Servereigenschaften.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=128)]
        Name = 1,
        /// <summary>Bei dynamischer Konfiguration der Name der Serverlaufzeit-Datenbank, standardmäßig EGLfwserv. Bei einfachem Serverprojekt der Name der Serverprojektdatenbank, standardmäßig EGLfw.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ServerProject = 2,
        /// <summary>Name des Rechners auf der die Server-RT-Datenbank liegt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ServerComputerName = 3,
        /// <summary>Zugeordnete Portnummer</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ServerPort = 4,
        /// <summary>Zeit, nach der ein RPC-Aufruf vom VWServer abgebrochen wird. (0 = kein Timeout)</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        RPCTimeOut = 5,
        /// <summary>Zeit, nach der ein HTTP-Aufruf vom VWServer abgebrochen wird. (0 = Timeout nach 30 Sekunden)</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ConnectionTimeout = 6,
        /// <summary>Anzahl der maximal nacheinander durchzuführenden Kontaktanwahlversuche</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ConnectionAttempts = 7,
        /// <summary>Anzahl der maximalen Rücksetzungen, danach keine weitere Verbindung mehr.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        MaxReconnect = 8,
        /// <summary>Verbindungsparameter des Redundanz-Servers: Name des Rechners auf der die Backup-Laufzeit-Datenbank liegt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        SlaveComputerName = 9,
        /// <summary>Verbindungsparameter des Redundanz-Servers: Portnummer, über die die Verbindung zum Slave aufgebaut wird.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        SlaveServerPort = 10,
        /// <summary>Flag, ob der Server beim Start die Verbindung zum Slave aufbauen soll.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        ConnectSlaveAtStartUp = 11,
        /// <summary>Zeitliche Verzögerung in Sekunden (0-60 - in Schritten von 1 Sekunde) zum Herabsetzen der Slavelast nach dem Serverstart</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        SlaveConnectDelay = 12,
        /// <summary>Zeitliche Verzögerung in Sekunden (0-120 - in Schritten von 1 Sekunde) zur Initialisierung der Servervariablen</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VariableInitializationDelay = 13,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TcfgSystemColumns {
        /// <summary>Interne Nr. des Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interne Nr. des übergeordneten Eintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ParentID = 1,
        /// <summary>Name der Sektion.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Section = 2,
        /// <summary>Name des Attributs in der Sektion.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Entry = 3,
        /// <summary>Datentyp des Attributs</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        DataType = 4,
        /// <summary>Werte als Projektdatenbank-Platzhalter speichern.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Value = 5,
        /// <summary>Wert gibt als Projektdatenbank-Platzhalter gesetzt werden.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Minimum = 6,
        /// <summary>Wert gibt als Projektdatenbank-Platzhalter gesetzt werden.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Maximum = 7,
        /// <summary>Der Standardwert als Projektbank-Platzhalter gespeichert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Default = 8,
        /// <summary>Globale ID für Hilfedatei Indexeintrag.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        HelpContextID = 9,
        /// <summary>Beschreibung im Eigenschaftenbrowser in Deutsch.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Description1031 = 10,
        /// <summary>Beschreibung im Eigenschaftenbrowser in Englisch.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Description1033 = 11,
        /// <summary>Position des Eintrags in seiner Sektion.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Pos = 12,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TchrArchivesColumns {
        /// <summary>Interne Nr. des Archivs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Name des Archivs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 1,
        /// <summary>Art des Archivs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Type = 2,
        /// <summary>Art des Textes (TidxTexts.ID).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 3,
        /// <summary>Name des Datenträgerarchivs (inklusive Endung).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        FileName = 4,
        /// <summary>Grund des Speicherns (Intervall/Trend).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        SampleMode = 5,
        /// <summary>Trigger (bei SaveMode = 1).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Trigger = 6,
        /// <summary>Scan-Interval (bei SaveMode = 0).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ScanTime = 7,
        /// <summary>Maximale Anzahl der Samples im Speicher.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        MaxSamples = 8,
        /// <summary>Reset-Variable für NewFile-Trigger (-1 = kein Reset).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        NewFile = 9,
        /// <summary>Für Ausgabe in den FAB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        XVar = 10,
        /// <summary>Optionale Variable für Start/Stop-Aufzeichnung (-1 = kein Start/Stop).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        StartStop = 11,
        /// <summary>Reset-Trigger für alle internen Flags (True = Reset).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Reset = 12,
        /// <summary>Berechtigungsstufe für Zugriff.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        AuthorizationLevel = 13,
        /// <summary>Bemerkung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 14,
        /// <summary>Parameternamen</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ParamNames = 15,
        /// <summary>Absoluter Pfad des Datenträgerarchivs* Wichtig: In RT Aktueller Pfad wird nicht mehr verwendet!</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        FilePath = 16,
        /// <summary>Absoluter Pfad des redundanten Datenträgerarchivs.* Wichtig: In RT Aktueller Pfad wird nicht mehr verwendet!</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        RedundancyFilePath = 17,
        /// <summary>Cachegröße der Datenträgerdatei in KB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        CacheSize = 18,
        /// <summary>Anzahl der Datenträgerdateien in einer Archivgruppe.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        MaxFiles = 19,
        /// <summary>Maximale Dateigröße einer Datenträgerdatei in KB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        MaxSizeKb = 20,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 21,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 22,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TchrTrendsColumns {
        /// <summary>Interner Identifier.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interner Identifier des Archivs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ArchiveID = 1,
        /// <summary>Texteintrag Identifier (TidxTexts.ID) für Variablennamen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 2,
        /// <summary>Name der Trendvariablen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        TrendVar = 3,
        /// <summary>Maximaler Variablenwert in der RT-Datenbank.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Maximum = 4,
        /// <summary>Minimaler Variablenwert in der RT-Datenbank.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Minimum = 5,
        /// <summary>Maximaler Variablenwert für skalierte Werte (0% - 100%).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        SurrogateMax = 6,
        /// <summary>Minimaler Variablenwert für skalierte Werte (0% - 100%).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        SurrogateMin = 7,
        /// <summary>Wert der Trendvariablen bei Fehler in der Verbindung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ErrorValue = 8,
        /// <summary>Hysterese (-1 = 1% vom Maximum).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Hysteresis = 9,
        /// <summary>Berücksichtigung der Hysterese (xor = xor-abhängig).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        HysteresisMode = 10,
        /// <summary>Faktor für den Variablenwert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        Factor = 11,
        /// <summary>Offset für den Variablenwert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        Offset = 12,
        /// <summary>Flag, ob Daten nach bestimmten Algorithmus filtern werden sollen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Filter = 13,
        /// <summary>Anzahl der zu berücksichtigende Samples bei der Filterung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        FilterDepth = 14,
        /// <summary>Einheit für den Wert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Unit = 15,
        /// <summary>Obere Begrenzung des Wertebereichs im FAB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        VMax = 16,
        /// <summary>Untere Begrenzung des Wertebereichs im FAB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        VMin = 17,
        /// <summary>Wert der oberen Grenzlinie im FAB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        VUpper = 18,
        /// <summary>Wert der unteren Grenzlinie im FAB.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Double)]
        VLower = 19,
        /// <summary>Farbe der Trendkurve (RGB-Kodierung).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VLineColor = 20,
        /// <summary>Linienbreite der Trendkurve (-1 = unsichtbar).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VLineWidth = 21,
        /// <summary>Linientyp der Trendkurve.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VLineStyle = 22,
        /// <summary>Farbe der oberen Grenzlinie (RGB-Kodierung).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VUpperColor = 23,
        /// <summary>Farbe der unteren Grenzlinie (RGB-Kodierung).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VLowerColor = 24,
        /// <summary>Interne Konfigurationsinformation.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VConfig = 25,
        /// <summary>Zeichenmodus der Trendkurve.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VDrawMode = 26,
        /// <summary>Anzahl der im FAB anzuzeigenden Trendsamples.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VMaxSamples = 27,
        /// <summary>Projektdatenbank-Platzhalter, der die Einheit enthält.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        VUnitID = 28,
        /// <summary>für Kommentare, Dokumentation u.ä.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 29,
        /// <summary>Name der Trendvariablen in der Struktur der Laufzeitschicht</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 30,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 31,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 32,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxConnectionsColumns {
        /// <summary>Zweigname der Verweisdatei über ID des Texteintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 0,
        /// <summary>Nr. des Steuerelementtypensatzes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ControlID = 1,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxControlsColumns {
        /// <summary>Interne Nr. des Steuerelementtypensatzes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interne Nr. des übergeordneten Typsatzes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ParentID = 1,
        /// <summary>Bezeichnung des Typsatzes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 2,
        /// <summary>Breite des Formulars in Controlkoordinaten.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ClientWidth = 3,
        /// <summary>Höhe des Formulars in Controlkoordinaten.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ClientHeight = 4,
        /// <summary>VIS-VIEW-Fontdaten.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        FontInformation = 5,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxFontClassesColumns {
        /// <summary>Interne Nr. der Schriftartklasse.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Bezeichnung der Schriftartklasse.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 1,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 2,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 3,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxFontsColumns {
        /// <summary>Interne Nr. des Schriftartintervall.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Name des Schriftartintervall.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        FontName = 1,
        /// <summary>Größe des Schriftartintervall.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Currency)]
        Size = 2,
        /// <summary>Zeichensatz.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        CharSet = 3,
        /// <summary>Schriftlage.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Italic = 4,
        /// <summary>Unterstreichung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Underline = 5,
        /// <summary>Durchstreichung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Strikethrough = 6,
        /// <summary>Die Strichstärke des Schriftartintervall.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Weight = 7,
        /// <summary>Name auf den die Schriftart festgelegt ist (=wie im Schriftenfenster-Windows angezeigt).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Name = 8,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 9,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 10,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxFormsColumns {
        /// <summary>Interne Nr. der Formulardatei.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Bezeichnung der Formulardatei.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 1,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxGroupsColumns {
        /// <summary>Interne Nr. des Gruppenpunkt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interne Nr. des übergeordneten Gruppenpunktes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ParentID = 1,
        /// <summary>Bezeichnung des Gruppenpunktes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        Name = 2,
        /// <summary>Typ des Gruppenpunktes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Type = 3,
        /// <summary>Menübefehl "Löschen" verfügbar.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Delete = 4,
        /// <summary>Menübefehl "Umbenennen" verfügbar.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Rename = 5,
        /// <summary>Für externe DLLs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Parameter = 6,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 7,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 8,
        /// <summary>Gruppenpunkt geschützt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        IsProtected = 9,
        /// <summary>Anzeige des Gruppenpunktes geschützt.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        IsAnzProtected = 10,
        /// <summary>Anzahl der Stellen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        NumberDigits = 11,
        /// <summary>Übersetzungskennung des Gruppenpunktes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TRANSLATEFLAG = 12,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxTextFlagsColumns {
        /// <summary>Interne Texteintrag Nr. (Fremdschlüssel zu TidxTexts).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 0,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 1,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 2,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TidxTextsColumns {
        /// <summary>Interne Nr. des Texteintrags.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Interne Nr. des übergeordneten Gruppenpunktes.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ParentID = 1,
        /// <summary>Bezeichnung im VIS-Explorer.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Name = 2,
        /// <summary>Texteintragabhängige Parameternamen (Dialogsprache einsehbar).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.LongVarWChar)]
        ParamNames = 3,
        /// <summary>Dokumentation des Texteintragsnamens.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Description = 4,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 5,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 6,
        /// <summary>Anzahl der Verweise auf den Texteintrag.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        RefCount = 7,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TlogCategoriesColumns {
        /// <summary>Kategorie-Identifker.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        CatID = 0,
        /// <summary>Name des Prozessereignis.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Name = 1,
        /// <summary>Text-Identifker in der Textdatei.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 2,
        /// <summary>Aktivieren oder deaktivieren.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Enabled = 3,
        /// <summary>Bemerkung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 4,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 5,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 6,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TlogEventsColumns {
        /// <summary>Identifikation des Ereignis.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.WhereClauseAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Event = 0,
        /// <summary>Kategorie-Identifker.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.WhereClauseAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        CatID = 1,
        /// <summary>Export-Name des Prozessereignis.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Name = 2,
        /// <summary>Text-Identifker in der Textdatei.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TextID = 3,
        /// <summary>Aktivieren oder deaktivieren.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Enabled = 4,
        /// <summary>Bemerkung.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 5,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 6,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 7,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TpdbConnectionsColumns {
        /// <summary>Zweigname über Projektdatenbank-Zweignummer.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.WhereClauseAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        GroupID = 0,
        /// <summary>Element-Nr.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.WhereClauseAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ItemID = 1,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TpdbDevicesColumns {
        /// <summary>Interne Nr. des OPC-Servers.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>ProgID des OPC-Servers</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=128)]
        ProgID = 1,
        /// <summary>Sprechender Name des Servers (keine abweichende Benennung des Servers zulässig).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=128)]
        Name = 2,
        /// <summary>Flag, ob Items von der RT-DB bereitgestellt werden müssen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        CreateItems = 3,
        /// <summary>Bitcodierter Parameter zum Blob-Support.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        BlobMode = 4,
        /// <summary>Flag, ob nur einzelne Arrayelemente geschrieben werden sollen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        WriteSingleFieldElements = 5,
        /// <summary>Server aktiv.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Enabled = 6,
        /// <summary>Anwenderkommentar.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 7,
        /// <summary>Zeichen zur Trennung der Variablenstruktur.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=1)]
        HierarchBrowseSeparator = 8,
        /// <summary>Kurzbeschreibung des OPC-Servers,&lt;br/&gt;auch bei Unterstützung der OPCServerStatus-Schnittstelle verfügbar im Falle z.B. von OPC-Serverabbruch etc.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ShortDescriptor = 9,
        /// <summary>ProgID des assoziierten Konfigurationstools.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ProgIDConfigTool = 10,
        /// <summary>Flag, ob das Projekt durch den Server-Projekt-Browser aufgefrischt wurde. (Bitflag: Bit 0 gesetzt -&gt; OK)</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        IsBrowsed = 11,
        /// <summary>Spezifische Driverkonfiguration im XML-Format.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.LongVarWChar)]
        DriverConfiguration = 12,
        /// <summary>Flag, ob Projekte auf dem Server verschlüsselt abgelegt werden sollen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Encryption = 13,
        /// <summary>Flag, ob ein Rollenkonzept bei DA3.0-Servern unterstützt wird.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        Security = 14,
        /// <summary>Sicherheitseinstellungen der Datenverbindung unter DCOM.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        SecurityAndEncryptionOptions = 15,
        /// <summary>Zertifikat des Servers: für den Server vorgesehene Zertifikatsdatei.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        ServerCertificate = 16,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 17,
        /// <summary>Flag ob der Server als virtueller Server, das heißt, ohne eigentliches Treiber-PlugIn agiert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        IsVirtual = 18,
        /// <summary>Verknüpfungsnamespace für Verknüpfung zwischen Client-Variablen und Server-Variablen, die als Gruppen im Zweig des Servers angelegt sind. "" = keine Verknüpfung oder keine Gruppenanlage.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=50)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        BrowserStructurePrefix = 19,
        /// <summary>Für IX.Net nutzbar. Servernamen mit Pfad auf dem Netzwerk. Dabei kann der Servername ein Pfad mit Ordner und Servernamen beinhalten, getrennt durch Backslash.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.0")]
        DefaultAccessPath = 20,
        /// <summary>Flag zur Angabe ob der Server als Default-Channel eingestellt ist</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.2")]
        IsDefaultChannel = 21,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 22,
        /// <summary>Flag, ob der Server vom Anwender angelegt wurde.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        IsUserDefined = 23,
    }
    
    /// <summary>Indexernamen des Systems.</summary>
    public enum TpdbGroupsColumns {
        /// <summary>Interne Nr. des Zweigs.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.AutoIncrementAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.PrimaryKeyAttribute()]
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ID = 0,
        /// <summary>Sprechender Zweigname (Name der OPCGroup).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=128)]
        Name = 1,
        /// <summary>Gruppe aktiv.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        ActiveMode = 2,
        /// <summary>Gruppe werden durch RaldeRen aktiviert.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=128)]
        Activation = 3,
        /// <summary>Flag, ob Lesevorgänge durch den Server asynchron oder synchron bearbeitet werden sollen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        AsyncRead = 4,
        /// <summary>Flag, ob Schreibvorgänge durch den Server asynchron bearbeitet werden sollen.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        AsyncWrite = 5,
        /// <summary>Prozentualer Wert der maximalen Schwankung (0-100%).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Single)]
        PercentDeadband = 6,
        /// <summary>Offset zwischen der internen Zeitbasis des OPC-Servers und der in RaldeRen angezeigten Zeitstempel (in Stunden).</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        TimeBias = 7,
        /// <summary>Datenwechselzeitzyklus in ms</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        UpdateRate = 8,
        /// <summary>Zweig aktiv.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Boolean)]
        Enabled = 9,
        /// <summary>Anwenderkommentar.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
        Comment = 10,
        /// <summary>Option-Feld für PlugIns.</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        PlugInOptions = 11,
        /// <summary>ID des PlugIn-Sourceprojecte .</summary>
        [RaldeRen.DataAccessLayerMdb.Data.OleDbColumnTypeAttribute(Type=System.Data.OleDb.OleDbType.Integer)]
        [RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersionAttribute("7.3.0.3")]
        PlugInSourceProjectID = 12,
    }
}
