/*
 * Plain data holders, each with public fields and an empty constructor, that carry commands,
 * stored sentences, search engines, recorded key or mouse input and macros between other parts of
 * the program. SentenceForm reads SentenceInfo the most: it shows each entry's Item in its list,
 * recovers the SentenceInfo from the selected item's Data, and then picks an action from Type,
 * Value and Id. MacroInfo pairs a macro with the list item that stands for it. No class here
 * checks or validates its fields.
 */
using System;
using System.Drawing;
using Cyvino.Passer.Macro;
using Cyvino.Components;
using Cyvino.Utils;

namespace Cyvino.Passer
{
    /// <summary>
    /// コマンドの情報を格納するクラス
    /// </summary>
    public class CommandInfo
    {
        public string Name;
        public string Target;
        public string Path;
        public string Arguments;
        public string Comment;
        public Icon ApplicationIcon;
        /// <summary>
        /// コマンドの情報を格納するクラスのコンストラクタ
        /// </summary>
        public CommandInfo()
        {
        }
    }
    /// <summary>
    /// 文章の情報を格納するクラス
    /// </summary>
    public class SentenceInfo
    {
        public string Name;
        /// <summary>
        /// For a macro sentence (Type 2), SentenceForm uses this as the key into Program.MacroDic
        /// to find the macro to run.
        /// </summary>
        public string Id;
        public int Group;
        public int Shortcut;
        /// <summary>
        /// SentenceForm.SendText treats 0 as text pasted through the clipboard, 1 as a script
        /// passed to Program.SendMessage and 2 as a macro. Any other value does nothing when sent.
        /// </summary>
        public int Type;
        /// <summary>
        /// Holds the text, the script, or the macro arguments separated by single spaces, depending
        /// on Type.
        /// </summary>
        public string Value;
        /// <summary>
        /// SentenceForm adds this item to its list and casts the selected item's Data back to
        /// SentenceInfo, so Data must hold a SentenceInfo or that cast throws.
        /// </summary>
        public IconListBoxItem Item;
        /// <summary>
        /// 文章の情報を格納するクラスのコンストラクタ
        /// </summary>
        public SentenceInfo()
        {
        }
    }
    /// <summary>
    /// 検索エンジンの情報を格納するクラス
    /// </summary>
    public class EngineInfo
    {
        /// <summary>
        /// 4 文字の ID。アイコンのファイル名 (engine\Id) にもなる
        /// </summary>
        public string Id;
        public string Name;
        public string Url;
        /// <summary>
        /// %s を検索語に置き換える
        /// </summary>
        public string SearchUrl;
        public string SuggestUrl;
        /// <summary>
        /// UTF-8, Shift_JIS, EUC-JP
        /// </summary>
        public string Encoding;
        public string Display;
        public int Shortcut;
        /// <summary>
        /// 0 はコマンドランチャー、1 はファイル検索、2 は Web 検索
        /// </summary>
        public int Type;
        public Image IconImage;
        public bool IconChanged;
        public bool Removed;
        /// <summary>
        /// 検索エンジンの情報を格納するクラスのコンストラクタ
        /// </summary>
        public EngineInfo()
        {
        }
    }
    /// <summary>
    /// キー押下などの情報を格納するクラス
    /// </summary>
    public class KeyRecordInfo
    {
        public int Message;
        public int Keycode;
        public int VkCode;
        public String Str;
        public void DebugPrint()
        {
            switch (this.Message)
            {
                case (int)Win32.WMessages.WM_KEYDOWN:
                    break;
                case (int)Win32.WMessages.WM_LBUTTONDOWN:
                    break;
                case (int)Win32.WMessages.WM_RBUTTONDOWN:
                    break;
                case (int)Win32.WMessages.WM_KEYUP:
                    break;
                case (int)Win32.WMessages.WM_LBUTTONUP:
                    break;
                case (int)Win32.WMessages.WM_RBUTTONUP:
                    break;
            }
        }
    }
    /// <summary>
    /// マクロの情報を格納するクラス
    /// </summary>
    public class MacroInfo
    {
        public IMacro Macro;
        public IconListBoxItem Item;
        /// <summary>
        /// マクロの情報を格納するクラスのスのコンストラクタ
        /// </summary>
        public MacroInfo() 
        {
        }
    }
}
