/*
 * Holds the element names shared by the XML project-file readers and writers, and the set of
 * section readers used when parsing a project. XMLConst groups the names by section: item system,
 * language switching, logging, alarms with their archive, recipes with their recipe file, and
 * trends. ProjectReaderCollection registers five readers and indexes each by the root element name
 * it reports. A caller can then fetch the reader for the section element the parser has reached.
 */
namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
  //
  // Hintergrundvariablensystem und alle zugehörigen Lesefunktionen
  //
  //
  // Konstanten für die XML-Strukturen (gemeinsam für Lesen und Erzeugen)
  //
  internal class XMLConst
  {
    //
    // Gemeinsame Zeichenketten
    //
    public const string XMLPROJECTDIR = "#ProjectDir#";

    //
    // Hintergrundvariablensystem
    //
    public const string XMLITEMSYSTEMSYSTEM = "ItemSystem";

    //
    // Sprachumschaltung
    //
    public const string XMLLANGUAGESWITCHINGSYSTEM = "LanguageSwitching";

    //
    // Protokollierungssysytem
    //
    public const string XMLLOGGINGSYSTEMSYSTEM = "LoggingSystem";

    //
    // Alarmsystem
    //
    public const string XMLALARMSYSTEM = "AlarmSystem";   // Wurzel
    /// <summary>
    /// "Settings" is also the value of XMLRECIPECONFIG and XMLTRENDCONFIG, so a reader can tell
    /// these apart only by which section root it is inside.
    /// </summary>
    public const string XMLALARMCONFIG = "Settings";      // Projekteinstellungen
    public const string XMLCLASSES = "Classes";           // Meldungsklassen
    public const string XMLCLASS = "Class";
    public const string XMLGROUPS = "Groups";             // Meldunggruppen
    public const string XMLGROUP = "Group";
    public const string XMLALARMS = "Alarms";
    public const string XMLALARM = "Alarm";
    public const string XMLALARMTYPES = "Types";          // Meldungstypen
    public const string XMLALARMTYPE = "Type";
    public const string XMLVALUEALARMS = "ValueAlarms";
    public const string XMLALARMVALUES = "Values";
    public const string XMLALARMVALUE = "Value";
    public const string XMLALARMBITS = "Bits";            // mehrere Blockmeldungen
    public const string XMLALARMBIT = "Bit";             // Blockmeldung
    public const string XMLBITBLOCKALARMS = "BitBlockAlarms";

        //
        // Alarmarchiv
        //
        public const string XMLALARMARCHIVE_HEADLINE = "MelveLorAlarmarchive";
        /// <summary>
        /// Has the same text as XMLALARMS, and "Values" appears three times (alarm values, recipe
        /// file values, value alarm lists), so parsing code must rely on the enclosing element
        /// rather than the name alone.
        /// </summary>
        public const string XMLALARMARCHIVE_ALARMS = "Alarms";
        public const string XMLALARMARCHIVE_INFO = "Info";
    
    //
    // Rezeptursystem
    //
    public const string XMLRECIPESYSTEM = "RecipeSystem";  // Wurzel

    public const string XMLRECIPES = "Recipes";
    public const string XMLRECIPE = "Recipe";
    public const string XMLSUBRECIPES = "SubRecipes";
    public const string XMLSUBRECIPE = "SubRecipe";

    public const string XMLRECIPECONFIG = "Settings";

    public const string XMLRECIPEITEMS = "Items";
    public const string XMLRECIPEITEM = "Item";

        //
        // Rezpturdatei
        //
        public const string XMLRECIPEFILE_HEADLINE = "MelveLorRecipefile";
        public const string XMLRECIPEFILE_VALUES = "Values";
        public const string XMLRECIPEFILE_VALUE = "Value";
        public const string XMLRECIPEFILE_NOTES = "Notes";
        public const string XMLRECIPEFILE_NOTE = "Note";
        public const string XMLRECIPEFILE_CHANGES = "Changes";
        public const string XMLRECIPEFILE_CHANGE = "Change";
        public const string XMLRECIPEFILE_SUBRECIPES = "SubRecipes";

    //
    // Trendsystem
    //
    public const string XMLTRENDSYSTEM = "ArchiveSystem";  // Wurzel

    public const string XMLTRENDCONFIG = "Settings";      // Projekteinstellungen

    /// <summary>
    /// Archives and trends sit under the trend section root, whose element name is "ArchiveSystem",
    /// not "TrendSystem".
    /// </summary>
    public const string XMLARCHIVES = "Archives";
    public const string XMLARCHIVE = "Archive";
    public const string XMLTRENDS = "Trends";
    public const string XMLTREND = "Trend";
  }



  // Collects the readers that can be used in this task.
  internal class ProjectReaderCollection : System.Collections.ObjectModel.KeyedCollection<string, IProjectReader>
  {
      /// <summary>
      /// KeyedCollection rejects a second item whose key already exists. Two readers reporting the
      /// same RootElementName would make this constructor throw ArgumentException.
      /// </summary>
      internal ProjectReaderCollection()
          : base()
      {
          // Add the readers that are used in this task.
          // All other projekt branches are suppressed.
          this.Add(new ProjectReaderDataAccess());
          this.Add(new ProjectReaderAlarm());
          this.Add(new ProjectReaderLanguage());
          this.Add(new ProjectReaderRecipe());
          this.Add(new ProjectReaderTrend());
      }

      /// <summary>
      /// The key is supplied by each reader. For example, ProjectReaderAlarm reports "AlarmSystem",
      /// so indexing the collection with "AlarmSystem" returns that reader.
      /// </summary>
      protected override string GetKeyForItem(IProjectReader item)
      {
          return item.RootElementName;
      }
  }
}
