/*
 * Holds the shared state and helpers of a keyboard-driven launcher. Static lists and dictionaries
 * hold search engines, commands, command history, sentence groups and macros, each read from and
 * written to XML files beside the executable or in folders named in the settings. Main checks the
 * OS and a named mutex, loads the settings and lists in a fixed order (macros before sentences,
 * sentences before the hotkey table built in ReadSetting), creates MainForm and SettingForm, and
 * runs the message loop without a main form. Text and keystrokes reach the focused window through
 * SendMessage, which turns ${Key}, ${Key+} and ${Key-} tokens into private characters via
 * ReplaceKeyCode and then emits WM_CHAR messages or SendInput events. Engine lookups share one
 * index space in which the built-in engines come before those read from EngineList.xml.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.WindowsAPICodePack.Shell;
using System.Drawing;
using System.Drawing.Imaging;
using Cyvino.Components;
using Cyvino.Passer.Macro;
using Cyvino.Utils;
using Cyvino.Components.IME;
using Cyvino.Passer.Properties;

namespace Cyvino.Passer
{
    public static class Program
    {
        #region Constant
        // Message
        public const int WM_APP_KHOOK = 0x8001;         // Keyboard Hook
        /// <summary>
        /// These ids, like the hook id above, sit at or above WM_APP (0x8000), the range Windows
        /// leaves for application-private messages, so they cannot clash with system messages.
        /// </summary>
        public const int WM_APP_MHOOK = 0x8002;         // Mouse Hook
        public const int WM_APP_KEYDOWN = 0x8100;       // キーダウン
        public const int WM_APP_KEYUP = 0x8101;         // キーアップ
        public const int WM_APP_CHAR = 0x8102;          // 文字
        public const int WM_APP_IME_START = 0x8103;     // 変換開始
        public const int WM_APP_IME_END = 0x8104;       // 変換終了
        public const int WM_APP_IME_COMP = 0x8105;      // 変換文字列
        public const int WM_APP_REC_START = 0x8106;     // キーレコーディング開始
        public const int WM_APP_REC_END = 0x8107;       // キーレコーディング終了
        public const int WM_APP_LBUTTONDOWN = 0x8110;   // 左クリック
        public const int WM_APP_LBUTTONUP = 0x8111;     // 左クリック解除
        public const int WM_APP_RBUTTONDOWN = 0x8112;   // 右クリック
        public const int WM_APP_RBUTTONUP = 0x8113;     // 右クリック解除
        public const int WM_APP_SHOWFORM = 0x8120;      // フォーム表示
        public const int WM_APP_SCROLLEND = 0x8121;     // スクロール終了
        /// <summary>
        /// The hotkey and suggest ids also stay inside the private WM_APP range but are kept apart
        /// from the 0x81xx block used for key, IME and mouse notifications.
        /// </summary>
        public const int WM_HOTKEY_EXECUTE = 0x9000;
        public const int WM_SUGGEST_END = 0x9100;
        #endregion

        #region Version
        /// <summary>
        /// Major and minor version joined as text and parsed back into a number, e.g. Version 6.1
        /// gives "6.1" and then 6.1, so versions can be compared with &lt; and &gt;.
        /// </summary>
        public static double OSVersion = double.Parse(Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor);
        #endregion

        #region Engine
        /// <summary>
        /// Engine icons are stored as files named by the engine Id in this folder; ReadEngineList
        /// loads them from here and WriteEngineList saves them here as PNG.
        /// </summary>
        public static readonly string EngineIconDir = Application.StartupPath + "\\engine";
        public static readonly string EngineIconTmpDir = Application.StartupPath + "\\engine\\tmp";
        public static readonly string EngineFileName = Application.StartupPath + "\\EngineList.xml";
        /// <summary>
        /// Alphabet for GetEngineID: ten digits plus lower and upper case letters, from which four
        /// characters are drawn per id.
        /// </summary>
        private static string chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// EngineList keeps the display order of user engines by Name, while EngineDic maps the
        /// same Name to its data; both are cleared and refilled together in ReadEngineList.
        /// </summary>
        public static List<string> EngineList = new List<string>();
        public static Dictionary<string, EngineInfo> EngineDic = new Dictionary<string, EngineInfo>();
        /// <summary>
        /// Built-in engines filled by SetDefaultEngineList; in every index-based lookup they occupy
        /// the lowest indices, ahead of EngineList.
        /// </summary>
        public static List<string> DefaultEngineList = new List<string>();
        public static Dictionary<string, EngineInfo> DefaultEngineDic = new Dictionary<string, EngineInfo>();
        /// <summary>
        /// Distinct Shortcut values of all engines, built-in first; GetEngineInfoFromHotKey checks
        /// it before scanning the engines.
        /// </summary>
        public static List<int> HotKeyEngineList = new List<int>();
        #endregion

        #region IME
        public static ImeLanguage Ime = new ImeLanguage();
        #endregion

        /// <summary>
        /// Global hook object; GetSentenceFormBaseRectangle asks it for the caret position when the
        /// GUI-thread query finds none.
        /// </summary>
        public static GlobalHook ghook = new GlobalHook();

        #region Macro
        /// <summary>
        /// Both dictionaries share the same MacroInfo objects: MacroDic is keyed by the macro Id,
        /// MacroNameDic by its Name, and being SortedDictionary they enumerate in key order.
        /// </summary>
        public static SortedDictionary<string, MacroInfo> MacroDic = new SortedDictionary<string, MacroInfo>();
        public static SortedDictionary<string, MacroInfo> MacroNameDic = new SortedDictionary<string, MacroInfo>();
        #endregion

        #region Mutex
        /// <summary>
        /// Kept in a static field so the named single-instance mutex taken in Main stays referenced
        /// for the life of the process.
        /// </summary>
        private static Mutex mutex;
        #endregion

        #region Status
        /// <summary>
        /// Starts as Loading and is set to Waiting in Main just before the message loop; the
        /// keycode overload of SendMessage moves it to SendMessageClosing.
        /// </summary>
        public static ProgramStatus Status = ProgramStatus.Loading;
        /// <summary>
        /// Reset to 0 by the keycode overload of SendMessage when it enters the closing state.
        /// </summary>
        public static int closingKeycode = 0;
        #endregion

        #region File
        /// <summary>
        /// Fixed paths under the startup folder. Reading commands, engines and sentences first
        /// tries a folder named in the settings and falls back to these; WriteCommandList and
        /// WriteEngineList write only to these fixed paths.
        /// </summary>
        public static readonly string SettingFileName = Application.StartupPath + "\\Passer.ini";
        public static readonly string CommandFileName = Application.StartupPath + "\\CommandList.xml";
        public static readonly string StringFileName = Application.StartupPath + "\\StringList.xml";
        public static readonly string SentenceFileName = Application.StartupPath + "\\SentenceList.xml";
        public static readonly string CommandHistoryFileName = Application.StartupPath + "\\CommandHistoryList.xml";
        public static readonly string MacroFileName = Application.StartupPath + "\\MacroList.xml";
        public static readonly string MacroDirectory = Application.StartupPath + "\\macro";
        #endregion

        #region Default
        /// <summary>
        /// Built from the file version of the running executable's main module, e.g. "Passer "
        /// followed by that version string.
        /// </summary>
        public static readonly string UserAgent = "Passer " + Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;
        public static readonly string DefaultCommand = "@default";
        #endregion

        #region Setting Param
        public static bool Main_FadeIn;
        public static bool Main_ShowBalloonWhileRecoding;
        public static bool Main_SendRecordToClipboard;
        public static bool Main_MemorizeEngine;

        public static int HotKey_Main;
        public static int HotKey_Clip;
        public static int HotKey_ClipPaste;
        public static int HotKey_KeyRecord;
        public static int HotKey_KeyPlay;

        public static int SentenceSelectedGroup;
        public static bool SentenceShowScriptToolTip;

        /// <summary>
        /// Stored as a fraction: ReadSetting divides the percent setting by 100, so 85 becomes
        /// 0.85.
        /// </summary>
        public static double FormOpacity;

        /// <summary>
        /// 0.18 when fade-in is enabled and 1.0 when it is not, as set in ReadSetting.
        /// </summary>
        public static double FadeInSpeed;
        #endregion

        #region Handle
        public static IntPtr HotKeyTextBoxHandle = IntPtr.Zero;
        public static IntPtr BallonWindowHandle = IntPtr.Zero;
        public static IntPtr MainFormHandle;
        #endregion

        #region Resource
        public static Icon DirectoryIcon;
        #endregion

        #region Param
        // Record 用
        public static int CommandHistoryIndex = 0;
        public static string KeyRecordString = null;
        public static List<KeyRecordInfo> KeyRecordList = new List<KeyRecordInfo>();

        // マクロ 辞書
        public static Dictionary<int, List<HotKeyProcess>> HotKeyProcessDic = new Dictionary<int, List<HotKeyProcess>>();
        // コマンド リスト
        public static List<string> CommandList = new List<string>();
        // コマンド 辞書
        public static Dictionary<string, CommandInfo> CommandDic = new Dictionary<string, CommandInfo>();
        // 文章 リスト
        public static List<SentenceInfo>[] SentenceGroupList = new List<SentenceInfo>[6];
        // 履歴 リスト
        public static List<string> CommandHistoryList = new List<string>();
        // ルートディレクトリ
        public static List<IconListBoxItem> RootDriveList = new List<IconListBoxItem>();
        // 拡張子アイコンキャッシュ
        public static Dictionary<string, Icon> ExtIconCacheDic = new Dictionary<string, Icon>();
        // エイリアス
        public static Dictionary<string, string> AliasDic = new Dictionary<string, string>();
        // ShellObject 用 アイコンキャッシュ
        public static Dictionary<string, Bitmap> ShellIconDic = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Names of the six sentence groups, parallel to SentenceGroupList; ReadSentenceList resets
        /// them to "0" to "5" and gives group 0 a fixed name.
        /// </summary>
        public static string[] sentenceGroupName = new string[6];
        /// <summary>
        /// Cap for group 0 of SentenceGroupList, enforced in AddClipboardList by dropping the last
        /// entry before inserting a new one at the front.
        /// </summary>
        public static int ClipboardMaxSize = 256;
        /// <summary>
        /// Cap for CommandHistoryList, enforced the same way in AddHistoryList.
        /// </summary>
        public static int CommandHistoryMaxSize = 256;
        public static bool ClipboardFirstTime = true;

        /// <summary>
        /// Delegate reused by every regex.Replace call in SendMessage, so the evaluator is not
        /// recreated per call.
        /// </summary>
        private static MatchEvaluator matchEvaluator = new MatchEvaluator(ReplaceKeyCode);
        /// <summary>
        /// Shared two-slot buffer for SendInput: slot 0 alone for a down or up event, both slots
        /// for a press (down then up).
        /// </summary>
        private static Win32.Input[] input = new Win32.Input[2];
        #endregion

        #region Form
        public static MainForm MainForm = null;
        public static SettingForm SettingForm = null;
        public static ToolTipForm ToolTipForm = null;
        public static SentenceForm SentenceForm = null;
        public static PopupForm PopupForm = null;
        #endregion

        #region SendKey
        /// <summary>
        /// Matches ${Name}, ${Name+} and ${Name-} with an alphanumeric Name; group 1 is the Name
        /// and group 2 the optional + or -.
        /// </summary>
        private static Regex regex = new Regex(@"\$\{([a-zA-Z0-9]+)(\+|\-)?\}");
        /// <summary>
        /// Copy of the string being replaced, set by SendMessage just before regex.Replace so
        /// ReplaceKeyCode can look at the character before each match.
        /// </summary>
        private static string replaceInput;
        #endregion

        #region Sentence アイコン
        /// <summary>
        /// Indexed by SentenceInfo.Type: 0 sentence, 1 script, 2 macro; ReadSentenceList picks the
        /// list icon with SentenceIcons[sentence.Type].
        /// </summary>
        public static Icon[] SentenceIcons = {
            Properties.Resources.IconSentence,
            Properties.Resources.IconScript,
            Properties.Resources.IconMacro
        };
        #endregion

        #region EngineIconDir 作成
        /// <summary>
        /// Nothing is done when the temp folder already exists; otherwise the engine folder is
        /// created first if needed and then its tmp subfolder. WriteEngineList deletes the tmp
        /// folder again after saving.
        /// </summary>
        public static void CreateEngineIconTmpDir()
        {
            if (Directory.Exists(EngineIconTmpDir))
            {
                return;
            }
            if (!Directory.Exists(EngineIconDir))
            {
                Directory.CreateDirectory(EngineIconDir);
            }
            if (!Directory.Exists(EngineIconTmpDir))
            {
                Directory.CreateDirectory(EngineIconTmpDir);
            }
        }
        #endregion

        #region ★ Engine
        /// <summary>
        /// Engine の配列添え字を取得する
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int GetEngineIndex(string name)
        {
            // Built-in engines take the first indices and user engines follow. With 2 built-in and
            // 3 user engines, the third user engine gets 2 + 2 = 4. A name found in neither list
            // gives -1; name must not be null because name.Equals is called on it.
            int i = 0;
            // Default
            foreach (string s in DefaultEngineList)
            {
                if (name.Equals(DefaultEngineDic[s].Name) == true)
                {
                    return i;
                }
                i++;
            }
            // 検索エンジン
            foreach (string s in EngineList)
            {
                if (name.Equals(EngineDic[s].Name) == true)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Engine の情報を取得する
        /// index は GetEngineIndex で確認した数値を設定する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static EngineInfo GetEngineInfo(int index)
        {
            // Inverse of GetEngineIndex. Below DefaultEngineList.Count the index selects a
            // built-in engine; otherwise the count is subtracted and the rest selects a user
            // engine. With 2 built-in engines, index 4 becomes 2 and returns EngineList[2].
            // Negative indices are not handled.
            if (index < DefaultEngineList.Count)
            {
                return DefaultEngineDic[DefaultEngineList[index]];
            }

            index -= DefaultEngineList.Count;
            if (index < EngineList.Count)
            {
                return EngineDic[EngineList[index]];
            }

            return null;
        }

        /// <summary>
        /// Returns the next engine after the one selected in MainForm whose Shortcut equals hotkey,
        /// so repeated presses of a hotkey shared by several engines step through them in order.
        /// MainForm must exist.
        /// </summary>
        public static EngineInfo GetEngineInfoFromHotKey(int hotkey)
        {
            if (HotKeyEngineList.Contains(hotkey) == false)
            {
                return null;
            }
            int selected = MainForm.SelectedEngineIndex;
            int defaultLength = DefaultEngineList.Count;
            int allLength = defaultLength + EngineList.Count;
            // The scan starts one after the selected index and wraps around, covering every other
            // engine once. With 5 engines and selection 3 it visits 4, 0, 1, 2; the selected
            // engine itself is not checked.
            for (int i = 1; i < allLength; i++)
            {
                int n = selected + i;
                if (n >= allLength)
                {
                    n -= allLength;
                }

                if (n < defaultLength)
                {
                    EngineInfo ei = DefaultEngineDic[DefaultEngineList[n]];
                    if (ei.Shortcut == hotkey)
                    {
                        return ei;
                    }
                }
                else
                {
                    n -= defaultLength;
                    EngineInfo ei = EngineDic[EngineList[n]];
                    if (ei.Shortcut == hotkey)
                    {
                        return ei;
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// エンジン ID を発行する
        /// </summary>
        /// <returns></returns>
        public static string GetEngineID()
        {
            // Draws four random characters from chars and retries until the id is unused by
            // built-in engines, user engines and the engines being edited in
            // SettingForm.EngineDicTmp, so SettingForm must already exist.
            string id;
            bool idInUse;
            Random r = new Random();
            do
            {
                id = "";
                for (int i = 0; i < 4; i++)
                {
                    id += chars[r.Next(0, chars.Length - 1)];
                }
                idInUse = false;
                foreach (var ei in DefaultEngineDic.Values)
                {
                    if (id.Equals(ei.Id))
                    {
                        idInUse = true;
                        break;
                    }
                }
                if (idInUse)
                {
                    // Inside a do-while, continue jumps to the while test; idInUse is true, so a
                    // new id is drawn without checking the remaining dictionaries.
                    continue;
                }
                foreach (var ei in EngineDic.Values)
                {
                    if (id.Equals(ei.Id))
                    {
                        idInUse = true;
                        break;
                    }
                }
                if (idInUse)
                {
                    continue;
                }
                foreach (var ei in SettingForm.EngineDicTmp.Values)
                {
                    if (id.Equals(ei.Id))
                    {
                        idInUse = true;
                        break;
                    }
                }
            } while (idInUse);
            return id;
        }

        #region EngineList の読み込み
        /// <summary>
        /// EngineList を読み込む
        /// </summary>
        /// <returns></returns>
        public static bool ReadEngineList()
        {
            // 既定値
            SetDefaultEngineList();

            // 設定ファイルからEngineList.xml のパスを取得
            string path = null;
            // A configured folder has one trailing backslash trimmed before the file name is
            // added, e.g. "D:\conf\" becomes "D:\conf\EngineList.xml". If that file does not
            // exist, the default path is used.
            if (Settings.ContainsKey("Passer.EngineList.Dir"))
            {
                path = Settings.Get("Passer.EngineList.Dir");
                if (path[path.Length - 1] == '\\')
                {
                    path = path.Substring(0, path.Length - 1);
                }
                path += "\\EngineList.xml";
                if (!File.Exists(path))
                {
                    path = null;
                }
            }

            // デフォルトのパスを設定
            if (path == null)
            {
                path = Program.EngineFileName;
            }

            // ファイルの存在を確認
            if (!File.Exists(path))
            {
                return false;
            }

            // The lists are cleared only after the file is known to exist, so a missing file
            // leaves the user engines as they were, while the built-in engines have already been
            // reset above.
            EngineInfo engine = new EngineInfo();
            EngineList.Clear();
            EngineDic.Clear();
            try
            {
                using (XmlTextReader reader = new XmlTextReader(path))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        // A non-empty start tag either starts a new engine or names a field.
                        // reader.Read() moves to the text node so reader.Value is the element
                        // content. Empty elements such as <Name/> are skipped and leave the field
                        // unchanged.
                        if (reader.IsStartElement() && !reader.IsEmptyElement)
                        {
                            if (reader.LocalName.Equals("Engine"))
                            {
                                engine = new EngineInfo();
                                continue;
                            }
                            if (reader.LocalName.Equals("Id"))
                            {
                                reader.Read();
                                engine.Id = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Name"))
                            {
                                reader.Read();
                                engine.Name = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Url"))
                            {
                                reader.Read();
                                engine.Url = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("SearchUrl"))
                            {
                                reader.Read();
                                engine.SearchUrl = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("SuggestUrl"))
                            {
                                reader.Read();
                                engine.SuggestUrl = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Encoding"))
                            {
                                reader.Read();
                                engine.Encoding = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Display"))
                            {
                                reader.Read();
                                engine.Display = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Shortcut"))
                            {
                                reader.Read();
                                engine.Shortcut = int.Parse(reader.Value);
                                continue;
                            }
                        }
                        else if (reader.LocalName.Equals("Engine"))
                        {
                            engine.Type = 2;    // 検索エンジン
                            // Reached on the end of an Engine element. The icon file named by the
                            // Id is copied into a new Bitmap so the bitmap built from the file can
                            // be disposed. A missing icon file, a duplicate Name in EngineDic or a
                            // non-numeric Shortcut throws and ends in the catch below.
                            using (Bitmap bm = new Bitmap(Program.EngineIconDir + "\\" + engine.Id))
                            {
                                engine.IconImage = new Bitmap(bm);
                            }
                            EngineList.Add(engine.Name);
                            EngineDic.Add(engine.Name, engine);
                            // Shortcut 0 means none; a value already in the list, for example one
                            // shared with a built-in engine, is not added twice.
                            if (engine.Shortcut > 0 && HotKeyEngineList.Contains(engine.Shortcut) == false)
                            {
                                HotKeyEngineList.Add(engine.Shortcut);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is shown as text and reported as false; engines read before the
                // failure stay in EngineList and EngineDic.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion

        #region EngineList の書き込み
        /// <summary>
        /// EngineList を保存 する
        /// </summary>
        public static void WriteEngineList()
        {
            // Writes every engine in EngineList order under a root element named after the
            // assembly, with a "Major.Minor" version attribute, and saves each icon as PNG in the
            // engine folder.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            using (XmlTextWriter writer = new XmlTextWriter(Program.EngineFileName, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // ルート
                writer.WriteStartElement(Assembly.GetExecutingAssembly().GetName().Name);
                writer.WriteAttributeString("version", ver.Major + "." + ver.Minor);

                // Engine リスト
                writer.WriteStartElement("EngineList");
                foreach (string name in EngineList)
                {
                    EngineInfo e = EngineDic[name];
                    // 削除
                    if (e.Removed)
                    {
                        // An engine marked Removed is not written: its icon file is deleted if
                        // present and its entry leaves EngineDic.
                        string path = EngineIconDir + "\\" + e.Id;
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        EngineDic.Remove(name);
                        continue;
                    }
                    // Engine
                    writer.WriteStartElement("Engine");

                    // Id
                    writer.WriteStartElement("Id");
                    writer.WriteString(e.Id);
                    writer.WriteEndElement();
                    // Name
                    writer.WriteStartElement("Name");
                    writer.WriteString(e.Name);
                    writer.WriteEndElement();
                    // Url
                    writer.WriteStartElement("Url");
                    writer.WriteString(e.Url);
                    writer.WriteEndElement();
                    // SearchUrl
                    writer.WriteStartElement("SearchUrl");
                    writer.WriteString(e.SearchUrl);
                    writer.WriteEndElement();
                    // SuggestUrl
                    writer.WriteStartElement("SuggestUrl");
                    writer.WriteString(e.SuggestUrl);
                    writer.WriteEndElement();
                    // Encoding
                    writer.WriteStartElement("Encoding");
                    writer.WriteString(e.Encoding);
                    writer.WriteEndElement();
                    // Display
                    writer.WriteStartElement("Display");
                    writer.WriteString(e.Display);
                    writer.WriteEndElement();
                    // Shortcut
                    writer.WriteStartElement("Shortcut");
                    writer.WriteString(e.Shortcut.ToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    // The icon is saved under the engine Id, the same name ReadEngineList uses to
                    // load it.
                    e.IconImage.Save(EngineIconDir + "\\" + e.Id, ImageFormat.Png);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }

            // 一時保存用ディレクトリを削除
            if (Directory.Exists(EngineIconTmpDir))
            {
                // The temporary icon folder from CreateEngineIconTmpDir is deleted with its
                // contents once the list has been saved.
                Directory.Delete(EngineIconTmpDir, true);
            }
        }
        #endregion

        #region ★ Engine List 既定値
        /// <summary>
        /// Engine List の 既定値 を読み込む
        /// </summary>
        private static void SetDefaultEngineList()
        {
            // Clears HotKeyEngineList as well, so ReadEngineList starts the hotkey list from the
            // built-in engines and then adds user shortcuts to it.
            DefaultEngineList.Clear();
            DefaultEngineDic.Clear();
            HotKeyEngineList.Clear();

            // コマンド ライン ランチャー
            EngineInfo e = new EngineInfo();
            e.Id = "0001";
            e.Name = "コマンドラインランチャー";
            // Type 0 marks the command launcher and type 1 the file search; engines read from
            // EngineList.xml get type 2.
            e.Type = 0;
            e.Shortcut = 0x105A;
            e.IconImage = Resources.EngineCommand.ToBitmap();
            e.Display = "コマンドを入力してください";
            DefaultEngineList.Add(e.Name);
            DefaultEngineDic.Add(e.Name, e);
            HotKeyEngineList.Add(e.Shortcut);

            // ファイル検索
            e = new EngineInfo();
            e.Id = "0002";
            e.Name = "ファイル検索";
            e.Type = 1;
            e.Shortcut = 0x1046;
            e.IconImage = Resources.EngineSearch.ToBitmap();
            e.Display = "ファイル名を入力してください";
            DefaultEngineList.Add(e.Name);
            DefaultEngineDic.Add(e.Name, e);
            HotKeyEngineList.Add(e.Shortcut);
        }
        #endregion

        #region ★ CaretRect
        /// <summary>
        /// キャレット座標を取得
        /// </summary>
        /// <returns></returns>
        public static Rectangle GetCaretRect()
        {
            // Returns an all-zero Rectangle when the caret is reported at (0, 0). Otherwise Width
            // and Height receive the caret's right and bottom edges, not sizes, so the result
            // holds four edge coordinates in screen space.
            Rectangle r = new Rectangle(0, 0, 0, 0);
            // 現在のウィンドウ
            IntPtr hWnd = Win32.GetForegroundWindow();
            Win32.RECT rect = new Win32.RECT();
            // 前面のウィンドウのスレッド
            Win32.GUITHREADINFO threadinfo = new Win32.GUITHREADINFO();

            // スレッドからキャレット情報を取得
            uint targetProcessId = 0;
            uint targetThreadId = Win32.GetWindowThreadProcessId(hWnd, ref targetProcessId);
            // GetGUIThreadInfo needs cbSize set to the structure size before the call.
            threadinfo.cbSize = (uint)Marshal.SizeOf(threadinfo);
            Win32.GetGUIThreadInfo(targetThreadId, ref threadinfo);

            // キャレット情報が取れなかった場合
            if (threadinfo.rcCaret.Left == 0 && threadinfo.rcCaret.Top == 0)
            {
                return r;
            }

            // キャレット情報を格納
            r.X = threadinfo.rcCaret.Left;
            r.Y = threadinfo.rcCaret.Top;
            // The caret rectangle is relative to the focused window; adding that window's top-left
            // below turns all four edges into screen coordinates, e.g. caret left 5 in a window at
            // x = 100 gives X = 105.
            r.Width = threadinfo.rcCaret.Right;
            r.Height = threadinfo.rcCaret.Bottom;

            // The same offset is added to Width and Height because they hold the right and bottom
            // edges, not sizes.
            Win32.GetWindowRect(threadinfo.hWndFocus, ref rect);
            r.X += rect.Left;
            r.Y += rect.Top;
            r.Width += rect.Left;
            r.Height += rect.Top;

            // 返却
            return r;
        }

        /// <summary>
        /// フォアグラウンドにする
        /// </summary>
        /// <param name="hWnd"></param>
        public static void ForceForegroundWindow(IntPtr hWnd)
        {
            // A zero handle is ignored. When the target window belongs to another thread than the
            // current foreground window, their input queues are attached just for the
            // BringWindowToTop call and then detached.
            if (hWnd == IntPtr.Zero)
            {
                return;
            }

            uint dummy = 0;
            // 目的のスレッド
            uint targetThreadId = Win32.GetWindowThreadProcessId(hWnd, ref dummy);
            // 前面のウィンドウのスレッド
            uint foregroundThreadId = Win32.GetWindowThreadProcessId(Win32.GetForegroundWindow(), ref dummy);

            if (targetThreadId == foregroundThreadId)
            {
                Win32.BringWindowToTop(hWnd);
            }
            else
            {
                // Attach, raise and detach must stay in this order; leaving the threads attached
                // would keep their input states joined.
                Win32.AttachThreadInput(targetThreadId, foregroundThreadId, true);
                Win32.BringWindowToTop(hWnd);
                Win32.AttachThreadInput(targetThreadId, foregroundThreadId, false);
            }
        }
        #endregion

        #region キーコードを置換する
        // キーコードの正規表現 ${code} の code のみを抽出し、
        // コード値に置換して返す。
        // この正規表現にマッチした文字列を第一引数として渡す
        public static string ReplaceKeyCode(Match m)
        {
            // Regex evaluator for SendMessage. A known key name becomes one char whose high byte
            // marks the action (0xA1 down for +, 0xA2 up for -, 0xA3 press) and whose low byte is
            // the key code; e.g. a key with code 0x41 and "+" gives 0xA141. An unknown name yields
            // an empty string, so the token is dropped.
            StringBuilder sb = new StringBuilder();
            string s = m.Groups[1].Value;

            // 正規表現を回避しない場合
            if (m.Captures[0].Index == 0 || replaceInput[m.Captures[0].Index - 1] != '$')
            {
                // Only names defined in the Keycode enum are turned into key chars; other names
                // fall through with nothing appended.
                if (Enum.IsDefined(typeof(Keycode), s))	// キー
                {
                    char c = (char)(Keycode)Enum.Parse(typeof(Keycode), s);
                    if ("+".Equals(m.Groups[2].Value))	// Down
                    {
                        // The bits are ORed onto the key code, so the code must fit in the low
                        // byte for SendMessage to read it back with c & 0x00FF.
                        c = (char)(c | 0xA100);
                    }
                    else if ("-".Equals(m.Groups[2].Value))	// Up
                    {
                        c = (char)(c | 0xA200);
                    }
                    else	// プレス
                    {
                        c = (char)(c | 0xA300);
                    }
                    sb.Append(c);
                }
            }
            // 正規表現を回避する
            else if (m.Captures[0].Index == 0 || replaceInput[m.Captures[0].Index - 1] == '$')
            {
                // A match preceded by '$' is escaped: the first '$' of the match is removed while
                // the preceding '$' stays in the output, so "$${Tab}" becomes the literal text
                // "${Tab}".
                sb.Append(m.Value.Substring(1));
            }
            else
            {
                sb.Append(m.Value);
            }

            return sb.ToString();
        }
        #endregion

        #region ★ IsExtendKey
        /// <summary>
        /// Keys that SendMessage sends with KEYEVENTF_EXTENDEDKEY; all other codes return false.
        /// </summary>
        public static bool IsExtendKey(Keycode code)
        {
            switch (code)
            {
                case Keycode.End:
                case Keycode.Home:
                case Keycode.Left:
                case Keycode.Up:
                case Keycode.Right:
                case Keycode.Down:
                case Keycode.Insert:
                case Keycode.Delete:
                case Keycode.NumLock:
                case Keycode.RShift:
                case Keycode.RControl:
                case Keycode.RAlt:
                    return true;
                default:
                    break;
            }
            return false;
        }
        #endregion

        #region ★ GetTargetHWnd
        /// <summary>
        /// GetFocus only reports focus for the calling thread's input queue, so when the foreground
        /// window belongs to another thread this thread attaches to it, reads the focus and
        /// detaches. If attaching fails, IntPtr.Zero is returned.
        /// </summary>
        public static IntPtr GetTargetHWnd()
        {
            IntPtr hWnd = IntPtr.Zero;
            uint pid = 0;
            // 前面のウィンドウのスレッド
            uint myThreadId = Win32.GetCurrentThreadId();
            // 目的のスレッド
            uint targetThreadId = Win32.GetWindowThreadProcessId(Win32.GetForegroundWindow(), ref pid);

            if (myThreadId == targetThreadId)
            {
                hWnd = Win32.GetFocus();
            }
            else
            {
                // 目的のスレッドにアタッチ
                if (Win32.AttachThreadInput(targetThreadId, myThreadId, true))
                {
                    // フォーカスを持つウィンドウを取得
                    hWnd = Win32.GetFocus();
                    // 目的のスレッドからデタッチ
                    Win32.AttachThreadInput(targetThreadId, myThreadId, false);
                }
            }

            return hWnd;
        }
        #endregion

        #region ★ SendMessage
        /// <summary>
        /// Null or empty input is ignored. Otherwise the target is the window focused in the
        /// foreground thread; key tokens are replaced first, and then each char is sent either as
        /// WM_CHAR messages or as SendInput key events.
        /// </summary>
        public static void SendMessage(string str)
        {
            if (str == null || str.Length == 0)
            {
                return;
            }

            IntPtr hWnd = GetTargetHWnd();

            // キーコードを変換する
            replaceInput = str;
            // replaceInput must be set before Replace because ReplaceKeyCode reads it to detect
            // escaped tokens.
            str = regex.Replace(str, matchEvaluator);

            // 送信
            Encoding enc = Encoding.GetEncoding("Shift_JIS");
            char[] buf = new char[1];
            // Carriage returns are dropped, so a CRLF line break is sent as a single LF character.
            str = str.Replace("\r", "");	// 余分
            foreach (char c in str)
            {
                // 文字コード 0～127(0x007F) は 1バイト文字
                if (c <= 0x007F)
                {
                    // ASCII characters go as one WM_CHAR each, straight to the target window.
                    Win32.SendMessage(hWnd, Win32.WM_CHAR, (IntPtr)c, IntPtr.Zero);
                }
                // 先頭 4 bit が 0xA000(1010) の場合のみ
                // 特殊キーコードが pass するので KeyCode に変換する
                else if (c >> 12 == 0xA)
                {
                    // Action nibble: 1 = down, 2 = up, 3 = down followed by up.
                    int action = (c >> 8) & 0x000F;
                    // The low byte is the key code and the action nibble picks the event. E.g.
                    // 0xA310 gives action 3 and key 0x10. Any real character from U+A000 to U+AFFF
                    // in str is handled here as well.
                    char key = (char)(c & 0x00FF);
                    bool extend = Program.IsExtendKey((Keycode)key);
                    switch (action)
                    {
                        case 1:
                        case 2:
                            input[0].type = Win32.INPUT_KEYBOARD;
                            input[0].ki.wVk = key;
                            input[0].ki.wScan = (ushort)Win32.MapVirtualKey(input[0].ki.wVk, 0);
                            input[0].ki.dwFlags = (action == 1) ? 0 : Win32.KEYEVENTF_KEYUP;
                            // Down events carry 8 and up events 9 in dwExtraInfo; the press case
                            // below uses the same two values.
                            input[0].ki.dwExtraInfo = (IntPtr)(((action == 1) ? 0 : 1) + 8);
                            if (extend)
                            {
                                input[0].ki.dwFlags |= Win32.KEYEVENTF_EXTENDEDKEY;
                            }
                            Win32.SendInput(1, input, Marshal.SizeOf(input[0]));
                            break;
                        // A press sends down and up in one SendInput call, using both slots of the
                        // shared input buffer.
                        case 3:
                            input[0].type = Win32.INPUT_KEYBOARD;
                            input[0].ki.wVk = key;
                            input[0].ki.wScan = (ushort)Win32.MapVirtualKey(input[0].ki.wVk, 0);
                            input[0].ki.dwFlags = 0;
                            input[0].ki.dwExtraInfo = (IntPtr)8;
                            input[1].type = Win32.INPUT_KEYBOARD;
                            input[1].ki.wVk = key;
                            input[1].ki.wScan = (ushort)Win32.MapVirtualKey(input[1].ki.wVk, 0);
                            input[1].ki.dwFlags = Win32.KEYEVENTF_KEYUP;
                            input[1].ki.dwExtraInfo = (IntPtr)9;
                            if (extend)
                            {
                                input[0].ki.dwFlags |= Win32.KEYEVENTF_EXTENDEDKEY;
                                input[1].ki.dwFlags |= Win32.KEYEVENTF_EXTENDEDKEY;
                            }
                            Win32.SendInput(2, input, Marshal.SizeOf(input[0]));
                            break;
                    }
                    // A short pause after each key event, 15 ms for Tab, Enter, Home, End, PageUp
                    // and PageDown and 10 ms for the rest, followed by DoEvents so this process
                    // keeps handling its messages between keys.
                    switch (key)
                    {
                        case (char)Keycode.Tab:
                        case (char)Keycode.Enter:
                        case (char)Keycode.Home:
                        case (char)Keycode.End:
                        case (char)Keycode.PageUp:
                        case (char)Keycode.PageDown:
                            Win32.Sleep(15);
                            break;
                        default:
                            Win32.Sleep(10);
                            break;
                    }
                    Application.DoEvents();
                    if (key == (char)Keycode.F2)
                    {
                        // After F2 the focused window is looked up again, so later characters go
                        // to whichever window holds the focus at that point.
                        hWnd = GetTargetHWnd();
                    }
                }
                // 文字コードを SendMessage に分割
                else
                {
                    buf[0] = c;
                    // Other characters are encoded to Shift_JIS; the one-byte and two-byte cases
                    // are handled below.
                    byte[] b = enc.GetBytes(buf);
                    // Other characters are converted to Shift_JIS. A one-byte character (half-width
                    // katakana) is sent as one WM_CHAR; two bytes are sent as two WM_CHAR
                    // messages with the lead byte first.
                    if (b.Length == 1)
                    {
                        Win32.SendMessage(hWnd, Win32.WM_CHAR, (IntPtr)b[0], IntPtr.Zero);
                        continue;
                    }
                    // The two bytes are packed and split again, lead byte first. E.g. bytes 0x82
                    // and 0xA0 give 0x82A0, sent as 0x82 and then 0xA0.
                    char wc = (char)((b[0] << 8) + b[1]);
                    Win32.SendMessage(hWnd, Win32.WM_CHAR, (IntPtr)(wc >> 8), (IntPtr)0);
                    Win32.SendMessage(hWnd, Win32.WM_CHAR, (IntPtr)(wc & 0x00FF), (IntPtr)0);
                }
                // Reached after each key token and two-byte character; the ASCII and one-byte
                // branches skip this DoEvents.
                Application.DoEvents();
            }
        }
        #endregion

        #region ★ EnabledKeycode
        /// <summary>
        /// 修飾キー補正
        /// </summary>
        /// <param name="keycode"></param>
        /// <returns></returns>
        public static int EnabledKeycode(int keycode)
        {
            // Modifier bits of a hotkey code are 0x2000 LControl, 0x1000 RControl, 0x0800 LAlt,
            // 0x0400 RAlt, 0x0200 LShift and 0x0100 RShift. Each bit whose key has KeyState 0 is
            // cleared. E.g. 0x2241 with LShift at 0 becomes 0x2041.
            if ((keycode & 0x2000) == 0x2000 && KeyboardHook.KeyState[(int)Keycode.LControl] == 0)
            {
                keycode &= 0xDFFF;
            }
            if ((keycode & 0x1000) == 0x1000 && KeyboardHook.KeyState[(int)Keycode.RControl] == 0)
            {
                keycode &= 0xEFFF;
            }
            if ((keycode & 0x0800) == 0x0800 && KeyboardHook.KeyState[(int)Keycode.LAlt] == 0)
            {
                keycode &= 0xF7FF;
            }
            if ((keycode & 0x0400) == 0x0400 && KeyboardHook.KeyState[(int)Keycode.RAlt] == 0)
            {
                keycode &= 0xFBFF;
            }
            if ((keycode & 0x0200) == 0x0200 && KeyboardHook.KeyState[(int)Keycode.LShift] == 0)
            {
                keycode &= 0xFDFF;
            }
            if ((keycode & 0x0100) == 0x0100 && KeyboardHook.KeyState[(int)Keycode.RShift] == 0)
            {
                keycode &= 0xFEFF;
            }
            return keycode;
        }
        #endregion

        #region ★ HotKeyLeaveStart
        /// <summary>
        /// ホットキー 開始時
        /// 押しっぱなし対象のキーを離した状態にする
        /// </summary>
        /// <param name="keycode"></param>
        public static void HotKeyLeaveStart(int keycode)
        {
            // For each modifier bit in keycode, sends a key-up for that key and sets its KeyState
            // to 1, which HotKeyLeaveEnd reads to decide what to press again. Same bit layout as
            // EnabledKeycode.
            if ((keycode & 0x2000) == 0x2000)
            {
                SendMessage("${LControl-}");
                KeyboardHook.KeyState[(int)Keycode.LControl] = 1;
            }
            if ((keycode & 0x1000) == 0x1000)
            {
                SendMessage("${RControl-}");
                KeyboardHook.KeyState[(int)Keycode.RControl] = 1;
            }
            if ((keycode & 0x0800) == 0x0800)
            {
                SendMessage("${LAlt-}");
                KeyboardHook.KeyState[(int)Keycode.LAlt] = 1;
            }
            if ((keycode & 0x0400) == 0x0400)
            {
                SendMessage("${RAlt-}");
                KeyboardHook.KeyState[(int)Keycode.RAlt] = 1;
            }
            if ((keycode & 0x0200) == 0x0200)
            {
                SendMessage("${LShift-}");
                KeyboardHook.KeyState[(int)Keycode.LShift] = 1;
            }
            if ((keycode & 0x0100) == 0x0100)
            {
                SendMessage("${RShift-}");
                KeyboardHook.KeyState[(int)Keycode.RShift] = 1;
            }
        }
        #endregion

        #region ★ HotKeyLeaveEnd
        /// <summary>
        /// Stops recording for keycode, then presses again only those modifiers that are in keycode
        /// and still have KeyState 1. A modifier whose state was changed from 1 in between is left
        /// released.
        /// </summary>
        public static void HotKeyLeaveEnd(int keycode)
        {
            KeyboardHook.RecodingStop(keycode);
            Application.DoEvents();
            // 押しっぱなし対象のキーを離した状態にしていた場合、
            // 元の状態に戻す
            if ((keycode & 0x2000) == 0x2000 && KeyboardHook.KeyState[(int)Keycode.LControl] == 1)
            {
                SendMessage("${LControl+}");
            }
            if ((keycode & 0x1000) == 0x1000 && KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
            {
                SendMessage("${RControl+}");
            }
            if ((keycode & 0x0800) == 0x0800 && KeyboardHook.KeyState[(int)Keycode.LAlt] == 1)
            {
                SendMessage("${LAlt+}");
            }
            if ((keycode & 0x0400) == 0x0400 && KeyboardHook.KeyState[(int)Keycode.RAlt] == 1)
            {
                SendMessage("${RAlt+}");
            }
            if ((keycode & 0x0200) == 0x0200 && KeyboardHook.KeyState[(int)Keycode.LShift] == 1)
            {
                SendMessage("${LShift+}");
            }
            if ((keycode & 0x0100) == 0x0100 && KeyboardHook.KeyState[(int)Keycode.RShift] == 1)
            {
                SendMessage("${RShift+}");
            }
        }
        #endregion

        #region SendMessage
        #region SendMessage Ex
        /// <summary>
        /// Sends str while the hotkey's modifiers are released. The order is: start recording,
        /// release modifiers, send, stop recording, enter the closing state, then press again the
        /// modifiers still marked 1. The inner calls use the one-argument overload, so
        /// "${LControl-}" becomes an 0xA2 key char and a single key-up SendInput event.
        /// </summary>
        public static void SendMessage(string str, int keycode)
        {
            // 送信記録開始
            KeyboardHook.RecodingStart();
            // 押しっぱなし対象のキーを離した状態にする
            if ((keycode & 0x2000) == 0x2000)
            {
                SendMessage("${LControl-}");
                KeyboardHook.KeyState[(int)Keycode.LControl] = 1;
            }
            if ((keycode & 0x1000) == 0x1000)
            {
                SendMessage("${RControl-}");
                KeyboardHook.KeyState[(int)Keycode.RControl] = 1;
            }
            if ((keycode & 0x0800) == 0x0800)
            {
                SendMessage("${LAlt-}");
                KeyboardHook.KeyState[(int)Keycode.LAlt] = 1;
            }
            if ((keycode & 0x0400) == 0x0400)
            {
                SendMessage("${RAlt-}");
                KeyboardHook.KeyState[(int)Keycode.RAlt] = 1;
            }
            if ((keycode & 0x0200) == 0x0200)
            {
                SendMessage("${LShift-}");
                KeyboardHook.KeyState[(int)Keycode.LShift] = 1;
            }
            if ((keycode & 0x0100) == 0x0100)
            {
                SendMessage("${RShift-}");
                KeyboardHook.KeyState[(int)Keycode.RShift] = 1;
            }
            // Lets the key-up events above be processed before the text goes out.
            Application.DoEvents();
            // 送信
            SendMessage(str);
            // 送信記録終了
            KeyboardHook.RecodingStop(keycode);
            // 終了処理中
            Status = ProgramStatus.SendMessageClosing;
            closingKeycode = 0;

            // Status and closingKeycode are set before this DoEvents, so messages handled during
            // it see the closing state.
            Application.DoEvents();
            // 押しっぱなし対象のキーを離した状態にしていた場合、
            // 元の状態に戻す
            if ((keycode & 0x2000) == 0x2000 && KeyboardHook.KeyState[(int)Keycode.LControl] == 1)
            {
                SendMessage("${LControl+}");
            }
            if ((keycode & 0x1000) == 0x1000 && KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
            {
                SendMessage("${RControl+}");
            }
            if ((keycode & 0x0800) == 0x0800 && KeyboardHook.KeyState[(int)Keycode.LAlt] == 1)
            {
                SendMessage("${LAlt+}");
            }
            if ((keycode & 0x0400) == 0x0400 && KeyboardHook.KeyState[(int)Keycode.RAlt] == 1)
            {
                SendMessage("${RAlt+}");
            }
            if ((keycode & 0x0200) == 0x0200 && KeyboardHook.KeyState[(int)Keycode.LShift] == 1)
            {
                SendMessage("${LShift+}");
            }
            if ((keycode & 0x0100) == 0x0100 && KeyboardHook.KeyState[(int)Keycode.RShift] == 1)
            {
                SendMessage("${RShift+}");
            }
            Application.DoEvents();
        }
        #endregion
        #endregion

        #region ★ AddCommand
        /// <summary>
        /// Adds to the global CommandDic and CommandList.
        /// </summary>
        public static void AddCommand(CommandInfo info)
        {
            AddCommand(CommandDic, CommandList, info);
        }

        /// <summary>
        /// An entry with the same Name is replaced. The small shell icon is fetched only when
        /// Target names an existing file or folder, so other targets get no new ApplicationIcon.
        /// </summary>
        public static void AddCommand(Dictionary<string, CommandInfo> commandDic,
            List<string> commandList, CommandInfo info)
        {
            // 同じ名前のコマンドがある場合
            if (commandDic.ContainsKey(info.Name))
            {
                // Removing first lets the Add below succeed for a duplicate Name; the newest info
                // wins.
                commandDic.Remove(info.Name);
            }
            // Icon 取得
            if (File.Exists(info.Target) || Directory.Exists(info.Target))
            {
                try
                {
                    // IconHandle 作成
                    Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
                    Win32.SHGetFileInfo(info.Target,
                        0,
                        ref shinfo,
                        Marshal.SizeOf(shinfo),
                        Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
                    // The icon wraps the handle returned by SHGetFileInfo into a
                    // System.Drawing.Icon.
                    info.ApplicationIcon = Icon.FromHandle(shinfo.hIcon);
                }
                catch (Exception ex)
                {
                    // Any failure while getting the icon is swallowed, and the command is added
                    // without a new icon.
                    ex.ToString();
                }
            }
            // ファイルを追加
            commandDic.Add(info.Name, info);
            // commandList may be null when only the dictionary is to be filled. A name that is
            // already listed keeps its place.
            if (commandList != null && !commandList.Contains(info.Name))
            {
                commandList.Add(info.Name);
            }
        }
        #endregion

        #region ★ AddHistoryList
        /// <summary>
        /// 履歴を追加
        /// </summary>
        /// <param name="str"></param>
        public static void AddHistoryList(string str)
        {
            // 履歴一覧が存在するかどうか確認する
            for (int i = 0; i < CommandHistoryList.Count; i++)
            {
                // Move-to-front history: an entry already present is moved to index 0 with no size
                // check. A new one is inserted at 0 after the last entry is dropped if the list is
                // at CommandHistoryMaxSize. With a cap of 256 and 256 entries, index 255 goes and
                // the count stays 256.
                if (str.Equals(CommandHistoryList[i]))
                {
                    CommandHistoryList.RemoveAt(i);
                    CommandHistoryList.Insert(0, str);
                    return;
                }
            }

            // 履歴の数が上限を超えた場合は最後の要素を削除
            if (CommandHistoryList.Count >= CommandHistoryMaxSize)
            {
                // Removes at CommandHistoryMaxSize - 1, which is the last element when the count
                // equals the cap.
                CommandHistoryList.RemoveAt(CommandHistoryMaxSize - 1);
            }

            // 新しい履歴を先頭に追加する
            CommandHistoryList.Insert(0, str);
        }
        #endregion

        #region ★ AddClipboardList
        /// <summary>
        /// ClipboardList を追加
        /// </summary>
        /// <param name="str"></param>
        public static void AddClipboardList(string str, int type)
        {
            // 既定の文字列数を超えた場合
            if (SentenceGroupList[0].Count >= ClipboardMaxSize)
            {
                // Group 0 is the clipboard group; ReadSentenceList must have created it. At the
                // cap, the oldest entry (last index) is dropped before the new one is inserted at
                // the front.
                SentenceGroupList[0].RemoveAt(ClipboardMaxSize - 1);
            }

            SentenceInfo ci = new SentenceInfo();
            ci.Name = Util.TrimCutText(str, 30);
            ci.Shortcut = 0;
            ci.Type = type;
            ci.Value = str;

            // アイテムリストに追加
            IconListBoxItem item = new IconListBoxItem();
            item.Name = ci.Name;
            item.Text = ci.Name;
            // Reading is taken from at most the first 30 characters of the shortened name.
            item.Romaji = Ime.GetRomaji(ci.Name.Substring(0, ci.Name.Length > 30 ? 30 : ci.Name.Length));
            // Type 0 gets the sentence icon and every other type the script icon.
            item.IconImage = (type == 0) ? Resources.IconSentence.ToBitmap() : Resources.IconScript.ToBitmap();
            item.ToolTipText = Util.CutText(str, 80, 20);
            item.Data = ci;
            ci.Item = item;

            // Newest first, so index 0 is always the latest clipboard entry.
            SentenceGroupList[0].Insert(0, ci);
        }

        public static void AddClipboardList(string str)
        {
            // Defaults to type 0, a plain sentence.
            AddClipboardList(str, 0);
        }
        #endregion

        #region ★ ShowToolTip
        /// <summary>
        /// ToolTip を表示
        /// </summary>
        /// <param name="text"></param>
        /// <param name="r"></param>
        /// <param name="duration"></param>
        /// <param name="top"></param>
        public static void ShowToolTip(string text, Rectangle r, int duration, bool top)
        {
            // ToolTip が無い場合
            if (ToolTipForm == null || !ToolTipForm.Alive)
            {
                // The form is reused unless it is null or no longer Alive; a new one starts fully
                // transparent, and its position is computed from its size and the reference
                // rectangle r.
                ToolTipForm = new ToolTipForm(top);
                ToolTipForm.Opacity = 0;
            }
            ToolTipForm.Text = text;
            Point location = Util.CalcWindowLocate(r, ToolTipForm.Size, Util.Locate.None);
            ToolTipForm.Show(location, duration, false);
        }
        #endregion

        #region ★ HideToolTip
        /// <summary>
        /// ToolTip を隠す
        /// </summary>
        [STAThread]
        public static void HideToolTip()
        {
            // Closing and nulling the field makes the next ShowToolTip create a fresh form.
            if (ToolTipForm != null)
            {
                ToolTipForm.Close();
                ToolTipForm = null;
            }
        }
        #endregion

        #region 設定の読み込み
        public static void ReadSetting()
        {
            // Copies settings into static fields and rebuilds HotKeyProcessDic, so
            // SentenceGroupList must already be loaded.
            Main_FadeIn = Settings.GetBool("Passer.Main.FadeIn");
            Main_ShowBalloonWhileRecoding = Settings.GetBool("Passer.Main.ShowBalloonWhileRecoding");
            Main_SendRecordToClipboard = Settings.GetBool("Passer.Main.SendRecordToClipboard");
            Main_MemorizeEngine = Settings.GetBool("Passer.Main.MemorizeEngine");
            HotKey_Main = Settings.GetInt("Passer.HotKey.Main");
            HotKey_Clip = Settings.GetInt("Passer.HotKey.Clip");
            HotKey_ClipPaste = Settings.GetInt("Passer.HotKey.ClipPaste");
            HotKey_KeyRecord = Settings.GetInt("Passer.HotKey.KeyRecord");
            HotKey_KeyPlay = Settings.GetInt("Passer.HotKey.KeyPlay");
            // The setting holds a percentage; e.g. 85 gives an opacity of 0.85.
            FormOpacity = Settings.GetDouble("Passer.Form.Opacity") / 100.0;
            SentenceSelectedGroup = Settings.GetInt("Passer.Sentence.SelectedGroup");
            SentenceShowScriptToolTip = Settings.GetBool("Passer.Sentence.ShowScriptToolTip");

            FadeInSpeed = Main_FadeIn ? 0.18 : 1.0;

            // HotKey辞書
            HotKeyProcessDic.Clear();
            HotKeyProcess hp;

            // Main
            if (HotKey_Main > 0)
            {
                hp = new HotKeyProcess();
                hp.ProcessType = HotKeyProcessType.OpenMainForm;
                hp.HotKey = HotKey_Main;
                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                ls.Add(hp);
                // Each of the five fixed hotkeys that is set (> 0) gets its own one-entry list;
                // Dictionary.Add requires their values to differ from one another.
                HotKeyProcessDic.Add(hp.HotKey, ls);
            }

            // Clip
            if (HotKey_Clip > 0)
            {
                hp = new HotKeyProcess();
                hp.ProcessType = HotKeyProcessType.OpenSentenceForm;
                hp.HotKey = HotKey_Clip;
                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                ls.Add(hp);
                HotKeyProcessDic.Add(hp.HotKey, ls);
            }

            // Clip Paste
            if (HotKey_ClipPaste > 0)
            {
                hp = new HotKeyProcess();
                hp.ProcessType = HotKeyProcessType.PasteClipboard;
                hp.HotKey = HotKey_ClipPaste;
                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                ls.Add(hp);
                HotKeyProcessDic.Add(hp.HotKey, ls);
            }

            // KeyRecord
            if (HotKey_KeyRecord > 0)
            {
                hp = new HotKeyProcess();
                hp.ProcessType = HotKeyProcessType.KeyRecord;
                hp.HotKey = HotKey_KeyRecord;
                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                ls.Add(hp);
                HotKeyProcessDic.Add(hp.HotKey, ls);
            }

            // KeyPlay
            if (HotKey_KeyPlay > 0)
            {
                hp = new HotKeyProcess();
                hp.ProcessType = HotKeyProcessType.KeyPlay;
                hp.HotKey = HotKey_KeyPlay;
                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                ls.Add(hp);
                HotKeyProcessDic.Add(hp.HotKey, ls);
            }

            // Sentence 読み込む
            foreach (List<SentenceInfo> gList in SentenceGroupList)
            {
                // Groups not yet created are skipped; only sentences with a non-zero Shortcut
                // become hotkey actions.
                if (gList != null)
                {
                    foreach (SentenceInfo si in gList)
                    {
                        if (si.Shortcut != 0)
                        {
                            hp = new HotKeyProcess();
                            hp.HotKey = si.Shortcut;
                            // Type 0 pastes the value, 1 runs it as a script and 2 runs a macro
                            // whose Id is copied across; any other type leaves ProcessType at its
                            // default.
                            switch (si.Type)
                            {
                                case 0:
                                    hp.ProcessType = HotKeyProcessType.PasteSentence;
                                    break;
                                case 1:
                                    hp.ProcessType = HotKeyProcessType.ExecScript;
                                    break;
                                case 2:
                                    hp.ProcessType = HotKeyProcessType.ExecMacro;
                                    hp.Id = si.Id;
                                    break;
                            }
                            hp.Value = si.Value;
                            hp.SentenceInfo = si;

                            // A sentence may share a hotkey with a fixed action or with other
                            // sentences; all of them are kept in that key's list, in load order.
                            if (HotKeyProcessDic.ContainsKey(hp.HotKey))
                            {
                                HotKeyProcessDic[hp.HotKey].Add(hp);
                            }
                            else
                            {
                                List<HotKeyProcess> ls = new List<HotKeyProcess>();
                                ls.Add(hp);
                                HotKeyProcessDic.Add(hp.HotKey, ls);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region CommandList XML の読み込み
        /// <summary>
        /// CommandList を読み込む
        /// </summary>
        /// <returns></returns>
        public static bool ReadCommandList()
        {
            // 設定ファイルから CommandList.xml のパスを取得
            string path = null;
            // Same folder override as ReadEngineList: a trailing backslash is trimmed and a
            // missing file falls back to the default path. Returns false when neither file exists,
            // leaving the current commands untouched.
            if (Settings.ContainsKey("Passer.CommandList.Dir"))
            {
                path = Settings.Get("Passer.CommandList.Dir");
                if (path[path.Length - 1] == '\\')
                {
                    path = path.Substring(0, path.Length - 1);
                }
                path += "\\CommandList.xml";
                if (!File.Exists(path))
                {
                    path = null;
                }
            }

            // デフォルトのパスを設定
            if (path == null)
            {
                path = Program.CommandFileName;
            }

            // ファイルの存在を確認
            if (!File.Exists(path))
            {
                return false;
            }

            // A Command start tag makes a new object, and field tags fill it from their text
            // nodes.
            CommandInfo command = new CommandInfo();
            CommandList.Clear();
            CommandDic.Clear();
            try
            {
                using (XmlTextReader reader = new XmlTextReader(path))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && !reader.IsEmptyElement)
                        {
                            if (reader.LocalName.Equals("Command"))
                            {
                                command = new CommandInfo();
                                continue;
                            }
                            if (reader.LocalName.Equals("Name"))
                            {
                                reader.Read();
                                command.Name = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Target"))
                            {
                                reader.Read();
                                command.Target = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Path"))
                            {
                                reader.Read();
                                command.Path = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Comment"))
                            {
                                reader.Read();
                                command.Comment = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Arguments"))
                            {
                                reader.Read();
                                command.Arguments = reader.Value;
                                continue;
                            }
                        }
                        else if (reader.LocalName.Equals("Command"))
                        {
                            // At the end of each Command element the object goes through
                            // AddCommand, so a later command with the same Name replaces an
                            // earlier one and keeps its original place in CommandList.
                            AddCommand(command);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion

        #region CommandHistoryList XML の読み込み
        /// <summary>
        /// CommandHistoryList を読み込む
        /// </summary>
        /// <returns></returns>
        public static bool ReadCommandHistoryList()
        {
            // 履歴ファイルの存在を確認
            if (!File.Exists(CommandHistoryFileName))
            {
                // Returns false when the file is missing, leaving the history as it was.
                return false;
            }

            CommandHistoryList.Clear();
            try
            {
                using (XmlTextReader reader = new XmlTextReader(CommandHistoryFileName))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && !reader.IsEmptyElement &&
                            reader.LocalName.Equals("Command"))
                        {
                            // Entries are added in file order; WriteCommandHistoryList writes
                            // newest first, so the order survives a save and reload.
                            reader.Read();
                            CommandHistoryList.Add(reader.Value);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion

        #region MacroList DLL の読み込み
        /// <summary>
        /// MacroList を読み込む
        /// </summary>
        /// <returns></returns>
        public static bool ReadMacroList()
        {
            // Both macro dictionaries are cleared first, so a failed load leaves them empty or
            // partly filled.
            MacroDic.Clear();
            MacroNameDic.Clear();

            string interfaceName = typeof(IMacro).FullName;
            // Every .exe in the folder that holds Passer.exe is loaded and scanned for IMacro
            // implementations. A macro is registered only if its Test() returns true.
            string[] pathList = Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "*.exe");

            try
            {
                foreach (string path in pathList)
                {
                    // Every .exe beside the running assembly is loaded. Any exception while
                    // loading or scanning, including LoadFrom on a file that is not a .NET
                    // assembly, ends in the catch, shows the warning and returns false, which
                    // makes Main exit.
                    Assembly assembly = Assembly.LoadFrom(path);

                    foreach (Type t in assembly.GetTypes())
                    {
                        // Types implementing IMacro are found by the interface's full name and
                        // created with their parameterless constructor.
                        if (t.GetInterface(interfaceName) != null)
                        {
                            IMacro m = (IMacro)assembly.CreateInstance(t.FullName);
                            // 問題がなければ
                            if (m.Test() == true)
                            {
                                MacroInfo info = new MacroInfo();
                                info.Item = new IconListBoxItem();
                                info.Macro = m;
                                info.Item.Name = m.Name();
                                info.Item.Text = m.Id();
                                // Text shows the Id and Name the macro name; a repeated Id or Name
                                // makes Add throw and ends in the catch above.
                                MacroDic.Add(m.Id(), info);
                                MacroNameDic.Add(m.Name(), info);
                            }
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("DLLがロードできません。ブロックの解除を行っていない場合、\nreadme.txt の手順に従ってブロックの解除を行ってください。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // MacroList.xml の読み込み
            if (!File.Exists(MacroFileName))
            {
                // A missing MacroList.xml still counts as success.
                return true;
            }
            string id = null;
            try
            {
                using (XmlTextReader reader = new XmlTextReader(MacroFileName))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && !reader.IsEmptyElement)
                        {
                            if (reader.LocalName.Equals("Id"))
                            {
                                reader.Read();
                                id = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Shortcut"))
                            {
                                reader.Read();
                                continue;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion

        #region SentenceList XML の読み込み
        /// <summary>
        /// SentenceList を読み込む
        /// </summary>
        /// <returns></returns>
        public static bool ReadSentenceList()
        {
            // 初期化
            for (int i = 0; i < SentenceGroupList.Length; i++)
            {
                // Resets all six groups: each name becomes its index as text, each list is created
                // or cleared, and group 0 then gets its fixed name. This happens before the file
                // check, so a missing file leaves empty groups and returns false.
                sentenceGroupName[i] = "" + i;

                if (SentenceGroupList[i] == null)
                {
                    SentenceGroupList[i] = new List<SentenceInfo>();
                }
                else
                {
                    SentenceGroupList[i].Clear();
                }
            }
            sentenceGroupName[0] = "クリップボード";

            // 設定ファイルから SentenceList.xml のパスを取得
            string path = null;
            // Same folder override as the other readers, with a fallback to the default path when
            // the configured file is missing.
            if (Settings.ContainsKey("Passer.SentenceList.Dir"))
            {
                path = Settings.Get("Passer.SentenceList.Dir");
                if (path[path.Length - 1] == '\\')
                {
                    path = path.Substring(0, path.Length - 1);
                }
                path += "\\SentenceList.xml";
                // 設定ファイルで指定されたファイルがない場合は
                // デフォルトから読み込む
                if (!File.Exists(path))
                {
                    path = null;
                }
            }

            // デフォルトのパスを設定
            if (path == null)
            {
                path = Program.SentenceFileName;
            }

            // ファイルの存在を確認
            if (!File.Exists(path))
            {
                return false;
            }

            // group starts at -1, so a Sentence that ends before any Group element would index out
            // of range and end in the catch.
            SentenceInfo sentence = new SentenceInfo();
            IconListBoxItem item = new IconListBoxItem();
            int group = -1;
            try
            {
                using (XmlTextReader reader = new XmlTextReader(path))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && !reader.IsEmptyElement)
                        {
                            if (reader.LocalName.Equals("Sentence"))
                            {
                                sentence = new SentenceInfo();
                                item = new IconListBoxItem();
                                // Value defaults to an empty string, so a sentence with no or an
                                // empty Value element does not hold null.
                                sentence.Value = "";
                                continue;
                            }
                            if (reader.LocalName.Equals("Name"))
                            {
                                reader.Read();
                                sentence.Name = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Id"))
                            {
                                reader.Read();
                                sentence.Id = reader.Value;
                                continue;
                            }
                            if (reader.LocalName.Equals("Type"))
                            {
                                reader.Read();
                                sentence.Type = int.Parse(reader.Value);
                                continue;
                            }
                            if (reader.LocalName.Equals("Shortcut"))
                            {
                                reader.Read();
                                sentence.Shortcut = int.Parse(reader.Value);
                                continue;
                            }
                            if (reader.LocalName.Equals("Value"))
                            {
                                reader.Read();
                                sentence.Value = reader.Value;
                                continue;
                            }
                            // Handles a Group element that has content. A non-numeric id falls
                            // back to group 0. The name attribute is stored under the group read
                            // last, so id must come before name, as WriteSentenceList writes it.
                            // Group 0 keeps its fixed name.
                            if (reader.Name.Equals("Group"))
                            {
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name.Equals("id"))
                                    {
                                        if (!int.TryParse(reader.Value, out group))
                                        {
                                            group = 0;
                                        }
                                        continue;
                                    }
                                    else if (reader.Name.Equals("name"))
                                    {
                                        // An id outside 0 to 5 makes this indexing, or the Add
                                        // into SentenceGroupList, throw; the catch then reports it
                                        // and returns false.
                                        if (group != 0)
                                        {
                                            sentenceGroupName[group] = reader.Value;
                                        }
                                        continue;
                                    }
                                }
                                continue;
                            }
                        }
                        else if (reader.IsStartElement() && reader.LocalName.Equals("Group"))
                        {
                            // Same attribute handling for an empty <Group/> element, which the
                            // branch above skips.
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name.Equals("id"))
                                {
                                    if (!int.TryParse(reader.Value, out group))
                                    {
                                        group = 0;
                                    }
                                    continue;
                                }
                                else if (reader.Name.Equals("name"))
                                {
                                    if (group != 0)
                                    {
                                        sentenceGroupName[group] = reader.Value;
                                    }
                                    continue;
                                }
                            }
                            continue;
                        }
                        else if (reader.LocalName.Equals("Sentence"))
                        {
                            // At the end of a Sentence element the list item is built.
                            // SentenceIcons[sentence.Type] requires Type 0, 1 or 2.
                            item.Name = sentence.Name;
                            item.Text = sentence.Name;
                            item.IconImage = SentenceIcons[sentence.Type].ToBitmap();
                            item.Data = sentence;
                            item.Romaji = Ime.GetRomaji(item.Name);
                            if (sentence.Type == 2)
                            {
                                // A macro tooltip shows the macro name, the argument (or a "none"
                                // text when empty) and the summary. The Id is looked up in
                                // MacroDic, so macros must be read first; an unknown Id leaves the
                                // tooltip unset.
                                if (MacroDic.ContainsKey(sentence.Id))
                                {
                                    IMacro m = MacroDic[sentence.Id].Macro;
                                    StringBuilder sb = new StringBuilder();
                                    sb.Append("マクロ ： ").Append(m.Name()).Append(Environment.NewLine);
                                    sb.Append(" 引 数 ： ").Append(string.IsNullOrEmpty(sentence.Value) ? "なし" : sentence.Value).Append(Environment.NewLine);
                                    sb.Append(Environment.NewLine);
                                    sb.Append(m.Summary());
                                    item.ToolTipText = Util.CutText(sb.ToString(), 80, 40);
                                }
                            }
                            else
                            {
                                item.ToolTipText = Util.CutText(sentence.Value, 80, 40);
                            }
                            // Sentences without a Name are dropped; all others join the current
                            // group.
                            if (!string.IsNullOrEmpty(sentence.Name))
                            {
                                sentence.Item = item;
                                SentenceGroupList[group].Add(sentence);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion

        #region CommandList の書き込み
        /// <summary>
        /// CommandList を保存 する
        /// </summary>
        public static void WriteCommandList()
        {
            // Writes CommandList in order to the fixed CommandFileName, one Command element per
            // name; Arguments is written before Comment, and the reader accepts any field order.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            using (XmlTextWriter writer = new XmlTextWriter(Program.CommandFileName, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // ルート
                writer.WriteStartElement(Assembly.GetExecutingAssembly().GetName().Name);
                writer.WriteAttributeString("version", ver.Major + "." + ver.Minor);

                // Command Map
                writer.WriteStartElement("CommandList");
                foreach (string name in CommandList)
                {
                    CommandInfo ci = CommandDic[name];
                    // Command
                    writer.WriteStartElement("Command");
                    // Name
                    writer.WriteStartElement("Name");
                    writer.WriteString(ci.Name);
                    writer.WriteEndElement();
                    // Target
                    writer.WriteStartElement("Target");
                    writer.WriteString(ci.Target);
                    writer.WriteEndElement();
                    // Path
                    writer.WriteStartElement("Path");
                    writer.WriteString(ci.Path);
                    writer.WriteEndElement();
                    // Arguments
                    writer.WriteStartElement("Arguments");
                    writer.WriteString(ci.Arguments);
                    writer.WriteEndElement();
                    // Comment
                    writer.WriteStartElement("Comment");
                    writer.WriteString(ci.Comment);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
        }
        #endregion

        #region CommandHistoryList の書き込み
        /// <summary>
        /// CommandHistoryList を保存 する
        /// </summary>
        public static void WriteCommandHistoryList()
        {
            // Writes history entries newest first, each as a Command inside a CommandHistory
            // element, which is the element ReadCommandHistoryList collects.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            using (XmlTextWriter writer = new XmlTextWriter(Program.CommandHistoryFileName, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // ルート
                writer.WriteStartElement(Assembly.GetExecutingAssembly().GetName().Name);
                writer.WriteAttributeString("version", ver.Major + "." + ver.Minor);

                // Command Map
                writer.WriteStartElement("CommandHistoryList");
                foreach (string name in CommandHistoryList)
                {
                    // CommandHistory
                    writer.WriteStartElement("CommandHistory");
                    // Command
                    writer.WriteStartElement("Command");
                    writer.WriteString(name);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
        }
        #endregion

        #region MacroList XML の書き込み
        /// <summary>
        /// MacroList を保存 する
        /// </summary>
        public static bool WriteMacroList()
        {
            // Writes one Macro element per entry in Id order, holding the Id and an empty Shortcut
            // element.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            using (XmlTextWriter writer = new XmlTextWriter(Program.MacroFileName, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // ルート
                writer.WriteStartElement(Assembly.GetExecutingAssembly().GetName().Name);
                writer.WriteAttributeString("version", ver.Major + "." + ver.Minor);

                // Macro リスト
                writer.WriteStartElement("MacroList");
                foreach (MacroInfo m in MacroDic.Values)
                {
                    writer.WriteStartElement("Macro");

                    // Id
                    writer.WriteStartElement("Id");
                    writer.WriteString(m.Macro.Id());
                    writer.WriteEndElement();
                    // Shortcut
                    writer.WriteStartElement("Shortcut");
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
            return true;
        }
        #endregion

        #region SentenceList XML の書き込み
        /// <summary>
        /// SentenceList を保存 する
        /// </summary>
        public static bool WriteSentenceList()
        {
            // The target path is chosen like in ReadSentenceList, but a configured folder is used
            // even when no file exists there yet.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            string path;
            if (Settings.ContainsKey("Passer.SentenceList.Dir"))
            {
                path = Settings.Get("Passer.SentenceList.Dir");
                if (path[path.Length - 1] == '\\')
                {
                    path = path.Substring(0, path.Length - 1);
                }
                path += "\\SentenceList.xml";
            }
            else
            {
                path = Program.SentenceFileName;
            }
            using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                // ルート
                writer.WriteStartElement(Assembly.GetExecutingAssembly().GetName().Name);
                writer.WriteAttributeString("version", ver.Major + "." + ver.Minor);

                // Sentence リスト
                writer.WriteStartElement("SentenceList");
                // All six groups are written, empty ones included, each with id then name
                // attributes so the reader gets the id before the name.
                for (int i = 0; i < SentenceGroupList.Length; i++)
                {
                    List<SentenceInfo> ls = SentenceGroupList[i];
                    writer.WriteStartElement("Group");
                    writer.WriteAttributeString("id", i.ToString());
                    writer.WriteAttributeString("name", sentenceGroupName[i]);
                    if (ls != null)
                    {
                        foreach (SentenceInfo s in ls)
                        {
                            writer.WriteStartElement("Sentence");
                            // Name
                            writer.WriteStartElement("Name");
                            writer.WriteString(s.Name);
                            writer.WriteEndElement();
                            // Id
                            writer.WriteStartElement("Id");
                            writer.WriteString(s.Id);
                            writer.WriteEndElement();
                            // Type
                            writer.WriteStartElement("Type");
                            writer.WriteString(s.Type.ToString());
                            writer.WriteEndElement();
                            // Shortcut
                            writer.WriteStartElement("Shortcut");
                            writer.WriteString(s.Shortcut.ToString());
                            writer.WriteEndElement();
                            // Value
                            writer.WriteStartElement("Value");
                            writer.WriteString(s.Value);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
            return true;
        }
        #endregion

        #region ★ ParseCommand
        /// <summary>
        /// str を空白で引数に分ける
        /// 末尾の空白は直前の引数に結合する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string[] ParseCommand(string str)
        {
            // Splitting on single spaces keeps inner empty pieces, e.g. "a  b" gives "a", "", "b".
            // An empty string gives one empty element.
            List<string> ls = new List<string>();

            foreach (string s in str.Split(' '))
            {
                ls.Add(s);
            }

            // Trailing blank pieces are folded back into the previous one. "cmd a  " splits into
            // cmd, a, "", ""; folding gives cmd, a, " " and then cmd, "a  ". The first element is
            // never folded away.
            while (ls.Count > 1)
            {
                // 最後尾からチェック
                // 最後尾が空文字ではない場合
                if (!"".Equals(ls[ls.Count - 1].Trim()))
                {
                    break;  // 終了
                }
                // string型の配列の最後の要素を取り出す
                string s0 = ls[ls.Count - 1];
                // 取り出した最後の要素を削除
                ls.RemoveAt(ls.Count - 1);
                // s0 の文字列を連結させる
                ls[ls.Count - 1] += " " + s0;
            }

            // 返却
            return ls.ToArray();
        }
        #endregion

        #region ★ ParseFile
        /// <summary>
        /// str を空白で引数に分ける
        /// 空白を含むパスは結合する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string[] ParseFile(string str)
        {
            // Like ParseCommand, but a piece that looks like a drive path ("X:\...") absorbs the
            // following pieces while the joined path still matches file system entries, so paths
            // containing spaces stay in one element.
            List<string> ls = new List<string>();

            string[] spFile = str.Split(' ');
            // パス
            for (int i = 0; i < spFile.Length; i++)
            {
                string st = spFile[i];
                // A drive path is recognised by ":\" right after its first character, e.g.
                // "C:\Program".
                if (st.Length > 1 && st.Substring(1).StartsWith(@":\"))
                {
                    int pos = st.LastIndexOf('\\') + 1;
                    int childLen = 0;
                    string dir = st.Substring(0, pos);
                    string name = st.Substring(pos);
                    try
                    {
                        // Counts entries in the folder part whose names start with the last
                        // segment; errors leave the count at 0, and the piece is kept as it is.
                        childLen = Directory.GetFileSystemEntries(dir, name + "*").Length;
                    }
                    catch
                    {

                    }
                    // ディレクトリ or ファイルが無かった
                    if (childLen == 0)
                    {
                        ls.Add(st);
                        continue;
                    }
                    else
                    {
                        int j;
                        // Grows the path one piece at a time. E.g. "C:\Program" then "Files\x"
                        // tests folder "C:\Program Files\" for entries starting with "x".
                        for (j = 1; spFile.Length > i + j; j++)
                        {
                            // 次のパスの開始
                            if (spFile[i + j].Length > 1 && spFile[i + j].Substring(1).StartsWith(@":\"))
                            {
                                // A new drive path ends the join; j is stepped back so that piece
                                // is handled by the outer loop.
                                j--;
                                break;
                            }
                            string s = st + " " + spFile[i + j];
                            pos = s.LastIndexOf('\\') + 1;
                            dir = s.Substring(0, pos);
                            name = s.Substring(pos);
                            st = s;
                            try
                            {
                                // 見付からなければ終了
                                if (!Directory.Exists(dir)
                                    || Directory.GetFileSystemEntries(dir, name + "*").Length == 0)
                                {
                                    // When the grown path stops matching, the join ends; the piece
                                    // just added is already part of st and is skipped by i += j.
                                    break;
                                }
                            }
                            catch
                            {
                                j--;
                                break;
                            }
                        }
                        ls.Add(st);
                        // Skips the pieces joined into st.
                        i += j;
                    }
                }
                else
                {
                    ls.Add(st);
                }
            }

            // Trailing blank pieces are folded into the last element, as in ParseCommand.
            while (ls.Count > 1)
            {
                // 最後尾からチェック
                // 最後尾が空文字ではない場合
                if (!"".Equals(ls[ls.Count - 1].Trim()))
                {
                    break;  // 終了
                }
                // string型の配列の最後の要素を取り出す
                string s0 = ls[ls.Count - 1];
                // 取り出した最後の要素を削除
                ls.RemoveAt(ls.Count - 1);
                // s0 の文字列を連結させる
                ls[ls.Count - 1] += " " + s0;
            }

            // 返却
            return ls.ToArray();
        }
        #endregion

        #region ★ GetSentenceFormBaseRectangle
        /// <summary>
        /// Tries three sources in turn: the GUI-thread caret from GetCaretRect, the hook's caret
        /// point, then the mouse position. The result follows the edge convention of GetCaretRect;
        /// e.g. a point at (100, 200) gives (100, 200, 102, 216), a box 2 wide and 16 tall.
        /// </summary>
        public static Rectangle GetSentenceFormBaseRectangle()
        {
            // 表示位置を取得する座標
            Rectangle r = Program.GetCaretRect();

            if (r.Top == 0)
            {
                Point caretPoint = new Point();
                // フックでキャレット位置を問い合わせる
                ghook.GetCaretPoint(ref caretPoint);

                // 取得に成功したら
                if (caretPoint.X != 0 && caretPoint.Y != 0)
                {
                    // The hook's point counts only when both coordinates are non-zero; otherwise
                    // the mouse position is used.
                    r.Location = caretPoint;
                    r.Width = r.Left + 2;
                    r.Height = r.Top + 16;
                }
                // 問い合わせでも無理なら
                else
                {
                    r.Location = Control.MousePosition;
                    r.Width = r.Left + 2;
                    r.Height = r.Top + 16;
                }
            }
            return r;
        }
        #endregion

        #region ★ GetBitmap
        /// <summary>
        /// Cached by ParsingName, so each shell item is converted once and the same Bitmap instance
        /// is returned to every later caller; disposing it would affect later calls.
        /// </summary>
        public static Bitmap GetBitmap(ShellObject o)
        {
            if (ShellIconDic.ContainsKey(o.ParsingName))
            {
                return ShellIconDic[o.ParsingName];
            }

            System.Drawing.Bitmap bitmap;
            // The WPF thumbnail is encoded as PNG into memory and decoded again with
            // System.Drawing to cross from WPF imaging to GDI+.
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            using (Stream stream = new System.IO.MemoryStream())
            {
                encoder.Frames.Add(BitmapFrame.Create(o.Thumbnail.SmallBitmapSource));
                encoder.Save(stream);
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                {
                    // Image.FromStream needs its stream while the image lives, so the image is
                    // copied into a new Bitmap before the stream is disposed.
                    bitmap = new System.Drawing.Bitmap(image);
                }
            }
            ShellIconDic.Add(o.ParsingName, bitmap);

            return bitmap;
        }
        #endregion

        #region ★ GetShellLibrary
        /// <summary>
        /// Four Japanese display names are mapped to the standard library names Documents,
        /// Pictures, Videos and Music. Any other name is loaded as given, and a failure there
        /// returns null; failures on the four mapped names are not caught.
        /// </summary>
        public static ShellLibrary GetShellLibrary(string name)
        {
            if ("ドキュメント".Equals(name))
            {
                return ShellLibrary.Load("Documents", false);
            }
            if ("ピクチャ".Equals(name))
            {
                return ShellLibrary.Load("Pictures", false);
            }
            if ("ビデオ".Equals(name))
            {
                return ShellLibrary.Load("Videos", false);
            }
            if ("ミュージック".Equals(name))
            {
                return ShellLibrary.Load("Music", false);
            }
            try
            {
                return ShellLibrary.Load(name, false);
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region Main
        /// <summary>
        /// Startup. Exits early on an unsupported platform, on a major OS version below 5, or when
        /// another instance holds the mutex. It then loads settings and lists, creates the forms
        /// and runs the message loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // プラットフォームが Windows 以外
            if (Environment.OSVersion.Platform != PlatformID.Win32NT && Environment.OSVersion.Platform != PlatformID.Unix)
            {
                MessageBox.Show("動作対象外のOSです", "Passer");
                Application.Exit();
                return;
            }
            // Windows 2000 より前の OS
            if (Environment.OSVersion.Version.Major < 5)
            {
                // Major version 5 is the lowest accepted.
                MessageBox.Show("動作対象外のOSです", "Passer");
                Application.Exit();
                return;
            }
            // 多重起動制御
            mutex = new Mutex(false, "Cyvino.Passer");
            // WaitOne(0) tests the named mutex without blocking; failing means another instance
            // owns it.
            if (!mutex.WaitOne(0, false))
            {
                // 警告を出して終了
                MessageBox.Show("既に起動しています", "Passer");
                Application.Exit();
                return;
            }
            #region 読み込み
            // ルートディレクトリアイコン取得
            Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
            // The icon of the system directory becomes the shared folder icon.
            Win32.SHGetFileInfo(Environment.SystemDirectory,
                0,
                ref shinfo,
                Marshal.SizeOf(shinfo),
                Win32.SHGFI_ICON);
            DirectoryIcon = Icon.FromHandle(shinfo.hIcon);

            // 使われないスタイルや廃止された機能を使わないことによって得られる結果と同じ結果がプログラムで得られる。
            Application.EnableVisualStyles();

            // UseCompatibleTextRendering プロパティの値を指定します。
            // 今後の互換性のために true を指定することをお勧めします。
            Application.SetCompatibleTextRenderingDefault(false);

            // Settings must be loaded before the readers below, since they read the list folder
            // settings.
            Settings.Load(SettingFileName);

            ReadCommandList();
            ReadCommandHistoryList();
            // Macros are loaded before sentences because ReadSentenceList looks up macro Ids; a
            // failure here ends the program.
            if (!ReadMacroList())
            {
                Application.Exit();
                return;
            }
            // ReadSetting runs after ReadSentenceList and ReadEngineList because it builds the
            // hotkey table from the loaded sentences.
            ReadSentenceList();
            ReadEngineList();
            ReadSetting();
            #endregion

            // MainForm 生成
            MainForm = new MainForm();
            // Reading Handle forces the main window handle to be created before the form is shown,
            // and it is kept in MainFormHandle.
            MainFormHandle = MainForm.Handle;
            // 読み込んだ設定を適用
            MainForm.ReadSetting();
            MainForm.ReadCommandList();

            // SettingForm 生成
            SettingForm = new SettingForm();

            // メインループ開始
            Status = ProgramStatus.Waiting;
            // Run without a form keeps the message loop going until Application.Exit is called,
            // even when a form closes.
            Application.Run();
        }
        #endregion
    }
}
