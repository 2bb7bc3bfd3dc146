/*
 * Integer image index constants, grouped loosely by comments and regions. Many names share one
 * value, either by referring to another constant, as Remove refers to Delete, or by repeating a
 * literal, as Open and FolderOut both hold 22, so a value cannot be mapped back to a single name.
 * An alias follows its target when that changes; a repeated literal does not. Because these are
 * const fields, other assemblies keep the old numbers until they are rebuilt.
 */
namespace LORVEBEX
{
  public static class ImageIndexes
  {
    /// <summary>
    /// -1 is shared by every member written as -1 below, including BringToFront, pdTask,
    /// HelpSearch, DatabaseBackup, Uninstall and psStrategy, so a test against Empty matches all of
    /// them.
    /// </summary>
    public const int Empty = -1;//   = $FFFF;

    public const int BringToFront = -1;//  = $FFFF;
    public const int SendToBack = -1;//     = $FFFF;

    /// <summary>
    /// Selection to Shield mostly run from 0 to 31 in order; Open and Revert are the exceptions,
    /// repeating FolderOut's 22 and DocumentRefresh's 114.
    /// </summary>
    public const int Selection = 0;
    public const int Blank = 1;
    public const int DocumentNew = 2;
    public const int Open = 22;
    public const int Revert = 114;
    public const int Save = 3;
    public const int DocumentError = 4;
    public const int Printer = 5;
    public const int PrinterView = 6;
    public const int Mail = 7;
    public const int MailNew = 8;
    public const int MailForward = 9;
    public const int Font = 10;
    public const int Cut = 11;
    public const int Copy = 12;
    public const int Paste = 13;
    public const int DownRedArrow = 14;
    public const int RigthRedArrow = 15;
    public const int LeftArrow = 16;
    public const int UpArrow = 17;
    public const int DownArrow = 18;
    public const int RigthArrow = 19;

    public const int Folder = 20;

    public const int FolderClosed = 21;

    public const int FolderOut = 22;
    public const int FolderInto = 23;
    public const int FolderNew = 24;
    public const int FolderAdd = 25;
    public const int FolderDelete = 26;
    public const int Folders = 27;
    public const int FolderGear = 28;
    public const int Flash = 29;
    public const int Flashes = 30;
    public const int Shield = 31;

    /// <summary>
    /// The pd entries reuse general values as literals: pdProcess is FolderGear's 28, and
    /// pdCustomEvent, pdOtherEvent and pdCatchEvent are Flash, Flashes and Shield's 29 to 31.
    /// </summary>
    public const int pdProcess = 28;

    /// <summary>
    /// pdStartupEvent, pdDone and pdError repeat 109, 107 and 110 as literals, the values of Start,
    /// Check and Error.
    /// </summary>
    public const int pdStartupEvent = 109;
    /// <summary>
    /// pdCleanupEvent and pdWait refer to Stop and Pause, which are declared further down;
    /// constants may refer forward as long as no cycle forms.
    /// </summary>
    public const int pdCleanupEvent = Stop;//76;
    public const int pdCustomEvent = 29;
    public const int pdOtherEvent = 30;
    public const int pdCatchEvent = 31;
    public const int pdDone = 107;
    public const int pdWait = Pause;//153;
    public const int pdError = 110;

    public const int pdTask = -1;

    /// <summary>
    /// pdNot to pdFunctionComparison take 35 to 40 in order.
    /// </summary>
    public const int pdNot = 35;
    public const int pdAnd = 36;
    public const int pdOr = 37;
    public const int pdXor = 38;
    public const int pdConstantComparison = 39;
    public const int pdFunctionComparison = 40;

    public const int Node = 45;

    public const int Scaner = 50;

    public const int SignPost = 53;

    public const int Project = 57;

    /// <summary>
    /// pdLink and Link both hold the literal 54.
    /// </summary>
    public const int pdLink = 54;

    public const int pdProcessDefinition = 63;

    public const int Question = 98;
    public const int Disconnect = 99;

    public const int HelpContext = -1;

    /// <summary>
    /// HelpIndex refers to Question and follows it; About's 121 equals InfoMessage only as a
    /// literal.
    /// </summary>
    public const int HelpIndex = Question;//98;
    public const int HelpSearch = -1;
    public const int About = 121;

    /// <summary>
    /// Normal to Underline take 41 to 44 and Icq to Fax take 46 to 49, with Node's 45 between them.
    /// </summary>
    public const int Normal = 41;
    public const int Bold = 42;
    public const int Italic = 43;
    public const int Underline = 44;

    public const int Icq = 46;
    public const int Sms = 47;
    public const int Phone = 48;
    public const int Fax = 49;

    public const int SortAscending = 51;
    public const int SortDescending = 52;

    public const int Link = 54;

    public const int Table = 56;
    //compound document
    public const int YellowStar = 59;
    public const int Product = 60;
    public const int DocumentDelete = 62;

    public const int NavigateLeft  = 65;
    public const int NavigateRight = 66;
    /// <summary>
    /// NavigateTop and NavigateBottom are 262 and 263, well apart from NavigateLeft and
    /// NavigateRight at 65 and 66.
    /// </summary>
    public const int NavigateTop   = 262;
    public const int NavigateBottom= 263;

    public const int Home = 67;
    public const int Music = 68;

    #region account images
      /// <summary>
      /// Account images take 70 to 72 and server images 73 to 75, consecutively.
      /// </summary>
      public const int Account = 70;
      public const int AccountNew = 71;
      public const int AccountDelete = 72;
    #endregion

    #region server images
      public const int ServerCient = 73;
      public const int ServerCientConnect = 74;
      public const int ServerCientDisconnect = 75;
    #endregion

    public const int Stop = 76;
    public const int Step = 77;

    public const int Key = 78;
    public const int Keys = 79;

    public const int ProductNew = 80;

    public const int Download = 82;
    public const int Upload = 83;

    public const int StopAll = 84;

    public const int CustomTask = 85;

    public const int Notebook = 86;
    public const int Note = 87;
    public const int NoteNew = 88;
    public const int NoteModify = 89;
    public const int NoteDelete = 90;
    public const int NoteDeleteAll = 91;
    public const int NoteMoveUp = 92;
    public const int NoteMoveDown = 93;

    public const int DeleteAll = 94;
    public const int Close = 95;
    public const int Warning = 97;

    /// <summary>
    /// New to Check cover 101 to 107, with Properties (105) declared before Delete (104); Remove
    /// refers to Delete.
    /// </summary>
    public const int New = 101;
    public const int Add = 102;
    public const int Modify = 103;
    public const int Properties = 105;
    public const int Delete = 104;
    public const int Remove = Delete;//104;
    public const int Refresh = 106;
    public const int Check = 107;

    public const int Preferences = 108;

    #region media
      /// <summary>
      /// MediaStart and MediaStop refer to Start and Stop; MediaPause and MediaContinue both
      /// resolve to Pause, so they share 153.
      /// </summary>
      public const int MediaStart   = Start;//109;
      public const int MediaStop    = Stop;//76
      public const int MediaEnd     = 150;
      public const int MediaFastBackward = 151;
      public const int MediaStepBackward = 152;
      public const int Pause  = 153;
      public const int MediaPause  = Pause;//153
      public const int MediaContinue  = Pause;//153
      public const int MediaStepForward = 154;
      public const int MediaFastForward = 155;
    #endregion

    /// <summary>
    /// Run refers to Start; pdStartupEvent and MediaStart also equal 109.
    /// </summary>
    public const int Start = 109;
    public const int Run = Start;//109;
    public const int Error = 110;
    public const int GreenBug = 111;
    public const int Undo = 112;
    public const int Redo = 113;
    public const int DocumentRefresh = 114;

    public const int Butterfly = 117;

    public const int Exit = 118;

    public const int Information = 120;
    public const int InfoMessage = 121;
    public const int SaveAs = 122;
    public const int SaveAll = 123;
    public const int Monitor = 124;

    public const int Cad = 129;
    public const int Gbp = 130;
    public const int Jpy = 131;
    public const int Chf = 132;
    public const int Eur = 133;
    public const int Aud = 134;

    public const int Events = 136;

    public const int Profit = 144;
    /// <summary>
    /// Offsets from Profit: 144 plus 1 to 4 gives 145 to 148, so changing Profit shifts all four.
    /// </summary>
    public const int ProfitManager = Profit+1;//145;
    public const int ProfitServer  = Profit+2;//146;
    public const int ProfitStudio  = Profit+3;//147;
    public const int ProfitClient  = Profit+4;//148;

    public const int Categorized = 161;

    #region plugins
      public const int Plugin = 162;

      public const int PluginsManagement = 163;

      public const int PluginNew = 164;
    #endregion

    #region servers
      public const int Connection = 165;

      public const int ConnectionNew = 166;

      public const int ConnectionPreferred = 167;

      public const int Serevers = 168;

      public const int Serever = 169;
      public const int SereverNew = 170;

      /// <summary>
      /// The four server state indexes run from 174 to 177.
      /// </summary>
      public const int SereverRunning = 174;//!!
      public const int SereverError   = 175;//!!
      public const int SereverPaused  = 176;//!!
      public const int SereverStoped  = 177;//!!
    #endregion

    public const int GrayScript    = 178;
    public const int ColoredScript = 179;
    public const int VBScript      = 180;
    public const int CPP           = 181;
    public const int CSharp        = 182;
    public const int JScript       = 183;

    public const int LayoutCenter = 185;
    public const int LayoutHorizontal = 187;
    public const int LayoutFill = 196;

    public const int ServiceWarning = 197;

    public const int Services = 198;
      public const int Service = 204;
      public const int ServiceInformation = 205;
      public const int ServiceAdd = 206;
      public const int ServiceRemove = 207;

      /// <summary>
      /// ServiceChecked and ServiceError both hold 209, so a stored 209 reads as either name.
      /// </summary>
      public const int ServiceChecked = 209;
      public const int ServiceError = 209;
      public const int ServiceSuspended = 210;

      public const int ServiceRun = 212;
      public const int ServiceStopped = 213;

    public const int DatabasePackage = 214;

    public const int DatabaseNew = 215;

    public const int DatabaseDetach = 216;
    public const int DatabaseQuery = 217;

    //programmer menu
    public const int pmDataBases = 218;
      /// <summary>
      /// The pmDataBases_ and pmPlugins_ entries mostly refer to general constants and follow them.
      /// pmDataBases_Management, pmPlugins_Models and pmUsers_Management instead repeat 229, 237
      /// and 247, the values of DatabaseManagement, Model and UsersManagement.
      /// </summary>
      public const int pmDataBases_Servers = Serevers;
      public const int pmDataBases_Connections = Connection;
      public const int pmDataBases_Packages = DatabasePackage;
      public const int pmDataBases_Queries = DatabaseQuery;
      public const int pmDataBases_Management = 229;
    public const int pmPlugins = Plugin;//162;
      public const int pmPlugins_Management = PluginsManagement;//163
      public const int pmPlugins_Services = Services;//198
      public const int pmPlugins_Models = 237 ;
    public const int pmUsers = 245;
      public const int pmUsers_Management = 247;


    public const int YellowCube = 230;
    public const int GreenCube = 231;

    public const int ColoredCubes = 236;

    public const int Model = 237;

    public const int Package = 241;
    public const int PackageNew = 242;
    public const int PackageOk = 243;

    public const int UsersManagement = 247;

    #region charts
      public const int Chart = 250;

      public const int ColumnChart = 251;
      public const int DotChart = 252;
      public const int LineChart = 253;
    #endregion


    /// <summary>
    /// Backup and restore, like Uninstall and Repair below, are -1, the Empty value.
    /// </summary>
    public const int DatabaseBackup = -1;
    public const int DatabaseRestore = -1;
    public const int DatabaseAttach = 223;
    public const int DatabaseManagement = 229;

    public const int Install = 256;
    public const int InstallNew = 257;

    /// <summary>
    /// FitToSize to Move, 267 to 272, are the targets of the og aliases at the end of the class.
    /// </summary>
    public const int FitToSize = 267;//!!
    public const int Zoom = 268;
    public const int ZoomIn = 269;
    public const int ZoomOut = 270;
    public const int Recycle = 271;
    public const int Move = 272;

    public const int Compile = 265;
    public const int Build = 266;

    public const int Uninstall = -1;
    public const int Repair = -1;

    public const int Pointer = 298;
    public const int Components = 303;
    public const int Branch = 304;
    public const int Element = 305;

    //strategy screen
    public const int psCrosshair = 285;
    public const int psFrame = 286;
    public const int psLayer = 287;
    public const int psCandleSet = 288;
    public const int psGrid = 289;
    public const int psBarChart = 290;
    public const int psCandlesticks = 291;
    public const int psLineChart = 292;
    public const int psVolumeChart = 293;
    public const int psCustomChart = 294;
    public const int psHorizontalLine = 295;
    public const int psVerticalLine = 296;
    public const int psTrendLine = 297;

    public const int psMarketSystem = 299;
    /// <summary>
    /// psLongTrade and psShortTrade repeat 17 and 14, the values of UpArrow and DownRedArrow;
    /// fxEnterLongTrade and fxEnterShortTrade repeat the same pair.
    /// </summary>
    public const int psLongTrade = 17;
    public const int psShortTrade = 14;
    public const int psProccess = 301;
    public const int psSMA = 302;
    /// <summary>
    /// psChartItem repeats LineChart's 253.
    /// </summary>
    public const int psChartItem = 253;

    /// <summary>
    /// psProgrammability, psReferences and psReference repeat 303 to 305, the values of Components,
    /// Branch and Element; psModelItems repeats Node's 45.
    /// </summary>
    public const int psProgrammability = 303;
    public const int psReferences = 304;
    public const int psReference = 305;
    public const int psMoneyManager = 61;
    public const int psModelItems = 45;

    public const int psStrategy = -1;
    public const int psDrawItems = -1;
    public const int psDrawItem = -1;

    /// <summary>
    /// psEntryTasks to psLinkTasks take 32 to 34; psLinkCondition repeats pdAnd's 36.
    /// </summary>
    public const int psEntryTasks = 32;
    public const int psLeaveTasks = 33;
    public const int psLinkTasks = 34;
    public const int psLinkCondition = 36;

    public const int Brain = 306;

    //FXThunderStudio
    public const int fxEnterLongOrder = 92;
    public const int fxEnterShortOrder = 93;
    public const int fxEnterLongTrade = 17;
    public const int fxEnterShortTrade = 14;
    public const int fxCloseTrade = 104;
    public const int fxCloseAllTrades = 94;

    /// <summary>
    /// 89 to 91 equal NoteModify, NoteDelete and NoteDeleteAll.
    /// </summary>
    public const int fxEditOrder = 89;
    public const int fxCloseOrder = 90;
    public const int fxCloseAllOrders = 91;

#region OhloStudio
  /// <summary>
  /// The og aliases refer to FitToSize, ZoomOut, ZoomIn, Zoom, Recycle and Move and follow them;
  /// ogRotate resolves to Recycle's 271.
  /// </summary>
  public const int ogFitToSize = FitToSize;
  public const int ogZoomOut = ZoomOut;
  public const int ogZoomIn = ZoomIn;
  public const int ogZoom = Zoom;
  public const int ogRotate = Recycle;
  public const int ogMove = Move;
  /// <summary>
  /// ogShowCarcass to ogIsometry are consecutive literals from 273 to 284.
  /// </summary>
  public const int ogShowCarcass = 273;
  public const int ogShowInvisible = 274;
  public const int ogHideInvisible = 275;
  public const int ogColored = 276;
  public const int ogShowShadow = 277;
  public const int ogFront = 278;
  public const int ogRear = 279;
  public const int ogLeft = 280;
  public const int ogRight = 281;
  public const int ogTop = 282;
  public const int ogBottom = 283;
  public const int ogIsometry = 284;
#endregion
  }
}
