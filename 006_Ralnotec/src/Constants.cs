/*
 * Holds application-wide constants and lazily resolved settings. Version strings come from one XML
 * configuration file, read on first demand. The major part feeds sVersion, which names the
 * per-version data folders under Documents and Public Documents; an OpenChecks folder beside the
 * assembly takes precedence for the public one. Other paths append fixed subfolder or file names
 * to those roots. The static constructor fills the case-insensitive keyword list and the NAD code
 * table, and picks the application kind from the product name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Ralnotec
{
    public static class Constants
    {
        public const int DataFileVersion = 170005;
        /// <summary>
        /// Field initializers run in order before the static constructor, so reading
        /// AppVersionMajor here triggers the configuration read. If that read fails, sVersion is
        /// null and folder names end in "DesignForms_" with nothing after.
        /// </summary>
        public static string sVersion = AppVersionMajor;

        /// <summary>
        /// Spacing and marker size used by the schema layout in WHILE.GetSchemaSize and DrawSchema.
        /// </summary>
        public const float SchemaMargin = 3f;
        public const float SchemaIFSize = 20f;

        #region STRINGS

        /// <summary>
        /// WM_USER (0x0400) plus one, the first application-defined window message number.
        /// </summary>
        public const int WM_USER_EditorSelectionChanged = 0x0400 + 1;

        public const string DormebexTORTETRA = "Dormebex TORTETRA";
        public const string Untitled = "Untitled";

        // ESA
        public const string ESAID_MemberData = "MemberData";
        public const string ESAID_Setup = "Setup";
        
        // Logging
        public const string ReadValsFromIO = "Reading values from IO: {";

        /// <summary>
        /// Backing fields for the lazy properties. Null or empty means not yet resolved, so the
        /// getter tries again.
        /// </summary>
        private static string _PublicDataFolder = null;
        private static string _ApplicationVersion = null;
        private static string _ApplicationVersionNoTarget = null;
        private static string _AppVersionMajor = null;
        private static string _AppVersionMinor = null;
        private const string _AppConstantsXMLFile = "Configuration/ApplicationConstants.xml";
        private const string _PresentationVersionKeyValue = "Application_Version_Presentation";
        private const string _VersionElementName = "property";
        private const string _VersionKeyName = "name";
        /// <summary>
        /// The configuration lookup takes the first "property" element whose "name" attribute
        /// equals this key and reads its "value" attribute.
        /// </summary>
        private const string _VersionKeyValue = _PresentationVersionKeyValue;
        private const string _VersionValueName = "value";
        private static string _UserDataFolderRegister = null;

        public const string ResultGroupsNode = "ResultGroups";
        public const string ResultTablesNode = "ResultTables";
        public const string DrawingGroupsNode = "DrawingGroups";
        
        public const string IsStandalone = "IsStandalone";
        public const string IsDrawing = "IsDrawing";
        public const string IsExternCLC = "IsExternCLC";
        public const string IsNewMember = "IsNewMember";

        public const string IsFirstPlace = "IsFirstPlace";
        public const string IsLastPlace = "IsLastPlace";
        public const string IsFirstCombi = "IsFirstCombi";
        public const string IsLastCombi = "IsLastCombi";
        public const string LayoutIndex = "LayoutIndex";

        public const string Trace_ExternCLC = "@ExternCLC";
        public const string Trace_Function = "@Function";

        #endregion

        #region Application Type

        public static eApplication App;

        #endregion

        #region Directory Methods

        /// <summary>
        /// Not cached: each access rebuilds the path under the user's Documents folder and creates
        /// the directory when it is missing. The result ends with a backslash, so the file names
        /// appended below need no separator.
        /// </summary>
        public static string UserDataFolder
        {
            get
            {
                // Get Folder
                string sPublicDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                                            + "\\DesignForms_" + sVersion + "\\";

                // Create if it doesn't exist
                if (!System.IO.Directory.Exists(sPublicDataFolder))
                    System.IO.Directory.CreateDirectory(sPublicDataFolder);

                return sPublicDataFolder;
            }
        }


        public static string PublicDataFolder
        {
            get
            {
                // Resolved once. An OpenChecks folder next to the executing assembly takes
                // precedence; otherwise the versioned folder under Public Documents is used and
                // created if needed. Both results end with a backslash.
                if (string.IsNullOrEmpty(_PublicDataFolder))
                {
                    if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OpenChecks"))
                    {
                        _PublicDataFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OpenChecks\\";
                    }
                    else
                    {
                        // Get Folder
                        string sPublicDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments)
                                                    + "\\DesignForms_" + sVersion + "\\";

                        // Create if it doesn't exist
                        if (!System.IO.Directory.Exists(sPublicDataFolder))
                            System.IO.Directory.CreateDirectory(sPublicDataFolder);

                        _PublicDataFolder = sPublicDataFolder;
                    }
                }

                return _PublicDataFolder;
            }
        }

        public static string ApplicationVersion
        {
            get
            {
                // All four version getters share one reader. If the file is missing or unreadable
                // the fields stay null, and each later access reads the file again.
                if (string.IsNullOrEmpty(_ApplicationVersion))
                {
                    TryReadApplicationVersionFromConfig();
                }

                return _ApplicationVersion;
            }
        }

         public static string ApplicationVersionNoTarget
        {
            get
            {
                if (string.IsNullOrEmpty(_ApplicationVersionNoTarget))
                {
                    TryReadApplicationVersionFromConfig();
                }

                return _ApplicationVersionNoTarget;
            }
        }

        public static string AppVersionMajor
        {
            get
            {
                if (string.IsNullOrEmpty(_AppVersionMajor))
                {
                    TryReadApplicationVersionFromConfig();
                }

                return _AppVersionMajor;
            }
        }

        public static string AppVersionMinor
        {
            get
            {
                if (string.IsNullOrEmpty(_AppVersionMinor))
                {
                    TryReadApplicationVersionFromConfig();
                }

                return _AppVersionMinor;
            }
        }

        private static void TryReadApplicationVersionFromConfig()
        {
            try
            {
                // Resolved against the AppDomain base directory, not the assembly location used by
                // the folder properties.
                var configPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _AppConstantsXMLFile);
                if (System.IO.File.Exists(configPath))
                {
                    var xmlDoc = System.Xml.Linq.XDocument.Load(configPath);
                    var versionString = xmlDoc.Descendants(_VersionElementName)
                        .FirstOrDefault(e => (string)e.Attribute(_VersionKeyName) == _VersionKeyValue)?
                        .Attribute(_VersionValueName)?.Value;

                    if (versionString != null)
                    {
                        _ApplicationVersion = versionString; //string
                        var versionParts = versionString.Split('.');
                        _AppVersionMajor = versionParts[0];
                        _AppVersionMinor = versionParts[1];
                        _ApplicationVersionNoTarget = $"{versionParts[0]}.{versionParts[1]}.{versionParts[2]}";
                    }
                }
            }
            catch
            {
                // ignore and leave null strings
            }
        }

        public static string UserDataFolderRegister
        {
            get
            {
                // Filled automatically only when the OpenChecks folder exists; otherwise it stays
                // null until the setter assigns a path.
                if (string.IsNullOrEmpty(_UserDataFolderRegister) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OpenChecks"))
                {
                    _UserDataFolderRegister = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OpenChecks\\";
                }

                return _UserDataFolderRegister;
            }
            set { _UserDataFolderRegister = value; }
        }


        public static string TemplatesFolder
        {
            // Appends to PublicDataFolder, which already ends with a backslash, so its
            // OpenChecks-or-Public-Documents choice applies to every derived public path.
            get { return PublicDataFolder + @"Forms\"; }
        }

        public static string PackagesFolder
        {
            get { return PublicDataFolder + @"FormsMenu\"; }
        }

        public static string UserMenuDefinition
        {
            get { return UserDataFolder + @"UserMenuDefinition.xml"; }
        }

        public static string PublicMenuDefinition
        {
            get { return PackagesFolder + @"UserMenuDefinition.xml"; }
        }

        public static string CustomLibraryFolder
        {
            get { return PublicDataFolder + @"CustomLibrary\"; }
        }

        public static string EWNFilesFolder
        {
            get { return PublicDataFolder + @"EWN\"; }
        }

        public static string GetEWNFilesFolder(eCheckType type)
        {
            // Check and Internal_check use the EWN folder under the public data root; every other
            // type uses the plugin folder.
            return type == eCheckType.Check || type == eCheckType.Internal_check ? EWNFilesFolder : PluginNameFilesFolder;
        }

        public static string PluginNameFilesFolder
        {
            // When the register folder is null, concatenation yields just "ExtPlugins\", which is
            // a relative path.
            get { return UserDataFolderRegister + @"ExtPlugins\"; }
        }

        public static string CalcEditorLayoutFile
        {
            get { return UserDataFolder + @"\SDFBuilder_DockLayout2.xml"; }
        }

        public static string DefaultStylesFile
        {
            get { return UserDataFolder + "DefaultStyles.styles"; }
        }

        public static string EMD_PredefinedMembers
        {
            get { return PublicDataFolder + @"EMD_PredefinedMembers\"; }
        }

        public static string UserCodeSnippets
        {
            get { return UserDataFolder + @"CodeSnippets.xml"; }
        }

        #endregion

        #region CSharp

        public static bool IsTortetraDeveloper { get { return true; } }

        /// <summary>
        /// Keys compare case-insensitively, so "null" and "Null" are the same entry.
        /// </summary>
        public static Dictionary<string, string> FunctionList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Languages

        public static Dictionary<string, string> NAD_Codes = new Dictionary<string, string>(); // NAD, full language name

        /// <summary>
        /// Index 0 must stay "en-US": WinCodeToCultureCode falls back to it, and DefinedLanguages
        /// always lists it first.
        /// </summary>
        public static List<string> KnownLanguages = new List<string>()
            { "en-US", "be-BY", "bg-BG", "cs-CZ", "da-DK", "de-AT", "de-DE", "de-CH",
              "el-GR", "en-AU", "en-GB", "es-ES", "et-EE", "fi-FI", "fr-BE", "fr-CA",
              "fr-FR", "fr-CH", "hr-HR", "hu-HU", "it-CH", "it-IT", "ja-JP", "kk-KZ", 
              "ko-KR", "lt-LT", "lv-LV", "nl-BE", "nl-NL", "pl-PL", "pt-PT", "pt-BR",
              "ro-RO", "ru-RU", "sk-SK", "sl-SI", "sv-SE", "tr-TR", "uk-UA",
              "zh-CN", "zh-TW" };
        /// <summary>
        /// Parallel to KnownLanguages: entry i is the three-letter Windows language name of culture
        /// i. An index found in one list therefore selects the matching entry in the other.
        /// </summary>
        public static List<string> KnownLanguagesWinCodes = KnownLanguages.Select(S => new System.Globalization.CultureInfo(S).ThreeLetterWindowsLanguageName).ToList();

        private static List<string> _DefinedLanguages = null;

        public static string WinCodeToCultureCode(string Code)
        {
            // IndexOf returns the first match, or -1 for an unknown code. Math.Max clamps -1 to 0,
            // so unknown codes map to "en-US".
            return KnownLanguages[Math.Max(0, KnownLanguagesWinCodes.IndexOf(Code))];
        }

        public static List<string> DefinedLanguages
        {
            get
            {
                // Built once per process. en-US comes first, then each subfolder of the
                // executable's directory whose name is a known culture code, in enumeration order.
                // Folders added later are not seen.
                if (_DefinedLanguages == null)
                {
                    _DefinedLanguages = new List<string>();
                    _DefinedLanguages.Add(KnownLanguages[0]);

                    foreach (var Folder in new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(Application.ExecutablePath)).GetDirectories())
                    {
                        if (KnownLanguages.Contains(Folder.Name) && (!_DefinedLanguages.Contains(Folder.Name)))
                        {
                            _DefinedLanguages.Add(Folder.Name);
                        }
                    }
                }

                return _DefinedLanguages;
            }
        }
        #endregion

        /// <summary>
        /// Runs once, after all field initializers. The fixed entries use Add, which throws on a
        /// duplicate key compared case-insensitively. Each key includes the text that follows the
        /// word, such as "(" or " {", and maps to the bare name.
        /// </summary>
        static Constants()
        {
            // Properties
            FunctionList.Add("region", "region");
            FunctionList.Add("endregion", "endregion");
            FunctionList.Add("private", "private");
            FunctionList.Add("public", "public");
            FunctionList.Add("set {", "set");
            FunctionList.Add("get {", "get");
            FunctionList.Add("null", "null");
            FunctionList.Add("double", "double");
            FunctionList.Add("string", "string");
            FunctionList.Add("bool", "bool");
            FunctionList.Add("struct", "struct");
            FunctionList.Add("object", "object");

            // Multi C#
            FunctionList.Add("Break", "Break");
            FunctionList.Add("Exit", "Exit");
            FunctionList.Add("Continue", "Continue");
            FunctionList.Add("Restart(", "Restart");
            FunctionList.Add("return", "return");

            // Subskripty
            FunctionList.Add("PAGEBREAK(", "PAGEBREAK");
            FunctionList.Add("BOOKMARK(", "BOOKMARK");

            // SystemFunctions class
            foreach (MethodInfo method in typeof(SystemFunctions).GetMethods())
            {
                // The indexer is used so that overloads, which share a name, overwrite one entry
                // instead of throwing. A method whose key matches an earlier fixed entry also
                // replaces it.
                FunctionList[$"{method.Name}("] = method.Name;
            }

            #region NAD

            // Maps each NAD code to its display name. Unlike FunctionList, these keys are
            // case-sensitive.
            NAD_Codes.Add("STD", "Standard EN");
            NAD_Codes.Add("BS", "British BS-EN");
            NAD_Codes.Add("CSN", "Czech CSN-EN");
            NAD_Codes.Add("DIN", "German DIN-EN");
            NAD_Codes.Add("NF", "French NF-EN");
            NAD_Codes.Add("NEN", "Dutch NEN-EN");
            NAD_Codes.Add("ONORM", "Austrian ÖNORM-EN");
            NAD_Codes.Add("PN", "Polish PN-EN");
            NAD_Codes.Add("STN", "Slovak STN-EN");
            NAD_Codes.Add("NBN", "Belgian NBN-EN");
            NAD_Codes.Add("SFS", "Finnish SFS-EN");
            NAD_Codes.Add("IS", "Irish IS-EN");
            NAD_Codes.Add("SIST", "Slovenia SIST-EN");
            NAD_Codes.Add("ELOT", "Greek ELOT-EN");
            NAD_Codes.Add("SR", "Romanian SR-EN");
            NAD_Codes.Add("LU", "Luxembourgian LU-EN");
            NAD_Codes.Add("SIS", "Swedish SIS-EN");
            
            #endregion
            
            // Product names other than the two listed give eApplication.Other.
            switch (Application.ProductName)
            {
                case "Design Forms Builder":
                    App = eApplication.Builder;
                    break;
                case "Design Forms User":
                    App = eApplication.User;
                    break;
                default:
                    App = eApplication.Other;
                    break;
            }
        }
    }
}
