/*
 * A topmost popup list of stored sentences that never takes focus; it is driven mostly by hooked
 * key messages rather than by its own input. SetData() fills it from the current sentence group
 * and allows Left/Right group cycling, while SetData(list) fills it from hotkey processes and
 * blocks group cycling. Enter, Tab or a double-click calls SendText, and Ctrl+C calls CopyText.
 * Both paths close the form through DoVisibleChange(false), which saves the size and returns
 * Program.Status to Waiting. A tooltip follows the selection, and timer1 fades the opacity up to
 * Program.FormOpacity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Passer.Macro;
using Cyvino.Passer.Macro.Text;
using Cyvino.Utils;

namespace Cyvino.Passer
{
    public partial class SentenceForm : Form
    {
        /// <summary>
        /// Flags and the insert-after handle passed to SetWindowPos in CreateHandle.
        /// </summary>
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOACTIVATE = 0x0010;
        private const int HWND_TOPMOST = -1;
        private const int GWL_EXSTYLE = -20;
        /// <summary>
        /// Compared with the low word of WM_VSCROLL's wParam in WndProc.
        /// </summary>
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_THUMBTRACK = 5;
        /// <summary>
        /// When true, IsProcessKey lets Left, Right and digit keys pass through instead of claiming
        /// them.
        /// </summary>
        private bool fixData = false;
        public bool FixData
        {
            get { return this.fixData; }
            set { this.fixData = value; }
        }
        /// <summary>
        /// Starts at the group last stored in Program. The Left/Right wrap logic keeps it in the
        /// range 0 to 5.
        /// </summary>
        private int group = Program.SentenceSelectedGroup;
        /// <summary>
        /// Set only by the group-based SetData. Left/Right group cycling in WndProc works only
        /// while it is true.
        /// </summary>
        private bool groupMove = false;
        /// <summary>
        /// The last thumb position seen during SB_THUMBTRACK, so the tooltip is refreshed only when
        /// the thumb actually moves.
        /// </summary>
        private int scrollPos = 0;
        /// <summary>
        /// Holds the negated cursor offset inside the label at the moment of the press.
        /// </summary>
        private System.Drawing.Point mousePoint;
        private bool windowMoveFlag = false;
        /// <summary>
        /// The thickness of the frame and caption: the outer size minus the client size.
        /// </summary>
        private Size borderSize;
        public SentenceForm()
        {
            this.InitializeComponent();
            // Measured after InitializeComponent, so the designer's size and border style are
            // already applied.
            this.borderSize = this.Size - this.ClientSize;
            // Sets the minimum height to hold the frame, the label and three list rows. For
            // example, with an 18px label and 18px rows, it is the border height plus 18 + 55 =
            // 73.
            this.MinimumSize =
                new System.Drawing.Size(this.MinimumSize.Width, this.borderSize.Height + this.label_groupName.Height +
                    (3 * this.iconListBox.ItemHeight + 1));
        }
        /// <summary>
        /// フォームにデータを格納する
        /// </summary>
        public void SetData()
        {
            // The chosen group is stored both in Program and in Settings before the list is
            // rebuilt.
            Program.SentenceSelectedGroup = this.group;
            Settings.Set("Passer.Sentence.SelectedGroup", this.group);
            Program.HideToolTip();
            // Both group lists are indexed by group, so each must have an entry for every index 0
            // to 5.
            this.label_groupName.Text = Program.sentenceGroupName[group];
            this.iconListBox.Items.Clear();
            foreach (SentenceInfo si in Program.SentenceGroupList[group])
            {
                this.iconListBox.Items.Add(si.Item);
            }
            // An empty group leaves no selection. CopyText then does nothing, and SendText only
            // closes the form.
            if (this.iconListBox.Items.Count > 0)
            {
                this.iconListBox.Focus();
                this.iconListBox.SelectedIndex = 0;
            }
            this.groupMove = true;
        }
        /// <summary>
        /// フォームにデータを格納する
        /// </summary>
        /// <param name="processList">キーに対応する処理</param>
        public void SetData(List<HotKeyProcess> processList)
        {
            Program.HideToolTip();
            // 先頭にグループ名
            this.label_groupName.Text = HotKeyTextBox.GetKeyText(processList[0].HotKey);
            this.iconListBox.Items.Clear();
            foreach (HotKeyProcess process in processList)
            {
                this.iconListBox.Items.Add(process.SentenceInfo.Item);
            }
            if (this.iconListBox.Items.Count > 0)
            {
                this.iconListBox.Focus();
                this.iconListBox.SelectedIndex = 0;
            }
            // Turning groupMove off stops Left/Right from replacing this hotkey list with a
            // sentence group.
            this.groupMove = false;
        }
        /// <summary>
        /// テキストをコピーする
        /// </summary>
        private void CopyText()
        {
            // With no selection there is nothing to copy, and the form stays open.
            if (this.iconListBox.SelectedIndex == -1)
            {
                return;
            }
            SentenceInfo si = (SentenceInfo)((IconListBoxItem)this.iconListBox.SelectedItem).Data;
            // マクロには適用できない
            if (si.Type == 2)
            {
                return;
            }
            // Executing is set before the clipboard write, then SentenceFormOpen just before
            // hiding, so other code sees the right state at each step. An empty text is not
            // copied (the clipboard takes no empty text), but the list still closes.
            Program.Status = ProgramStatus.Executing;
            if (!string.IsNullOrEmpty(si.Value))
            {
                Clipboard.SetText(si.Value);
            }
            // ツールチップを消す
            Program.Status = ProgramStatus.SentenceFormOpen;
            Program.HideToolTip();
            this.DoVisibleChange(false);
            Program.Status = ProgramStatus.Waiting;
        }
        /// <summary>
        /// テキストを送信する
        /// </summary>
        private void SendText()
        {
            // The form is closed first; the selection still held by the list is read afterwards.
            Program.HideToolTip();
            this.DoVisibleChange(false);
            if (this.iconListBox.SelectedIndex >= 0)
            {
                SentenceInfo si = (SentenceInfo)((IconListBoxItem)this.iconListBox.SelectedItem).Data;
                switch (si.Type)
                {
                    case 0:
                        // テキスト
                        if (!string.IsNullOrEmpty(si.Value))
                        {
                            // SendMessaging covers the clipboard write and the Ctrl+V key sequence
                            // that pastes it.
                            Program.Status = ProgramStatus.SendMessaging;
                            Clipboard.SetText(si.Value);
                            Program.SendMessage("${LControl+}${V}${LControl-}");
                        }
                        // Reached even when Value is empty, so the status always ends at Waiting
                        // for text entries.
                        Program.Status = ProgramStatus.Waiting;
                        break;
                    case 1:
                        // スクリプト
                        Program.SendMessage(si.Value);
                        break;
                    case 2:
                        // マクロ
                        Program.Status = ProgramStatus.Executing;
                        IMacro macro = Program.MacroDic[si.Id].Macro;
                        // The arguments come from splitting on single spaces, so "a b" gives
                        // ["a","b"] and an empty Value gives one empty argument.
                        MacroExecuter.ExecuteAsync(0, macro, si.Value.Split(' '));
                        break;
                }
            }
        }
        /// <summary>
        /// フォームの表示状態を変更する
        /// </summary>
        public void DoVisibleChange(bool visible)
        {
            if (visible)
            {
                Program.Status = ProgramStatus.SentenceFormOpen;
                this.Invalidate();
                // The selection moves back to the first row only when the form turns visible, not
                // when it is already shown.
                if (!this.Visible)
                {
                    this.Visible = true;
                    if (this.iconListBox.Items.Count > 0)
                    {
                        this.iconListBox.SelectedIndex = 0;
                    }
                }
                // Restarting the timer resumes the fade-in from the current opacity.
                this.timer1.Start();
                this.ShowToolTip();
            }
            else
            {
                // The current outer size is written to Settings before the form closes.
                Settings.Set("Passer.Form.Sentence.Width", Size.Width);
                Settings.Set("Passer.Form.Sentence.Height", Size.Height);
                Program.Status = ProgramStatus.Waiting;
                Program.HideToolTip();
                this.Close();
            }
        }
        /// <summary>
        /// キー押下時において処理する
        /// </summary>
        private void SentenceForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Casting KeyChar works because the control characters match the key codes: Escape is
            // 27 and Return is 13 in both.
            switch ((Keys)e.KeyChar)
            {
                case Keys.Escape:
                    this.DoVisibleChange(false);
                    break;
                case Keys.Return:
                    this.SendText();
                    break;
            }
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Tab is handled here because a dialog key would otherwise move focus. Returning true
            // stops the base class from processing it.
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                this.SendText();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        private void SentenceForm_Resize(object sender, EventArgs e)
        {
            Size size = new Size();
            // Any height over MaximumSize is clamped back to it.
            if (this.Size.Height > this.MaximumSize.Height)
            {
                this.Size = new Size(this.Size.Width, this.MaximumSize.Height);
            }
            // The label spans the client width minus 2 and stays 18px high; the list takes the
            // rest. For example, a 192x142 client gives a 190x18 label and a 190x124 list.
            size.Width = this.ClientSize.Width - 2;
            size.Height = 18;
            this.label_groupName.Size = size;
            size.Height = this.ClientSize.Height - this.label_groupName.Size.Height;
            this.iconListBox.Size = size;
        }
        protected override void CreateHandle()
        {
            // The handle must exist before SetWindowPos can use it. The call moves the window to
            // the topmost band without moving, resizing or activating it.
            base.CreateHandle();
            //ウインドウを常に最前面に表示するSW_NOACTIVATE
            Win32.SetWindowPos(
                new HandleRef(this, this.Handle),
                (IntPtr)HWND_TOPMOST,
                0,
                0,
                0,
                0,
                (SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE)
            );
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                //ウィンドウにWS_EX_TOOLWINDOWを追加すると
                //Altキー＋PrintScreenキーで
                //コピーできなくなる。原因不明。
                cp.Style =
                (int)(Win32.WindowStyles.WS_POPUP | Win32.WindowStyles.WS_THICKFRAME);
                // WS_EX_NOACTIVATE keeps clicks on the form from taking activation away from the
                // window that had it.
                cp.ExStyle |= (int)
                    (Win32.ExWindowStyles.WS_EX_NOACTIVATE);
                return cp;
            }
        }
        protected override bool ShowWithoutActivation
        {
            get
            {
                // Show displays the form without activating it.
                return true;
            }
        }
        /// <summary>
        /// 指定したキーコードの処理をインターセプトする
        /// </summary>
        /// <param name="code">キーコード</param>
        /// <returns></returns>
        public bool IsProcessKey(int code)
        {
            // Only the low 8 bits are matched as the key code. Higher bits matter only in the C
            // case.
            switch (code & 0xFF)
            {
                case (int)Keys.Tab:
                case (int)Keys.Enter:
                case (int)Keys.Escape:
                case (int)Keys.PageUp:
                case (int)Keys.PageDown:
                case (int)Keys.End:
                case (int)Keys.Home:
                case (int)Keys.Up:
                case (int)Keys.Down:
                    return true;
                case (int)Keys.Left:
                case (int)Keys.Right:
                case (int)Keys.D0:
                case (int)Keys.D1:
                case (int)Keys.D2:
                case (int)Keys.D3:
                case (int)Keys.D4:
                case (int)Keys.D5:
                case (int)Keys.D6:
                case (int)Keys.D7:
                case (int)Keys.D8:
                case (int)Keys.D9:
                case (int)Keys.NumPad0:  //テンキー[0]
                case (int)Keys.NumPad1:  //テンキー[1]
                case (int)Keys.NumPad2:  //テンキー[2]
                case (int)Keys.NumPad3:  //テンキー[3]
                case (int)Keys.NumPad4:  //テンキー[4]
                case (int)Keys.NumPad5:  //テンキー[5]
                case (int)Keys.NumPad6:  //テンキー[6]
                case (int)Keys.NumPad7:  //テンキー[7]
                case (int)Keys.NumPad8:  //テンキー[8]
                case (int)Keys.NumPad9:  //テンキー[9]
                    // Left, Right and digits are claimed only while fixData is false. WndProc acts
                    // on digits 0 to 5 only when Ctrl is held.
                    return !this.fixData;
                case (int)Keys.C:  //[C]のCtrlキーが押されていた場合
                    // C is claimed only when a bit of the 0x3000 mask is set in code.
                    if ((code & 0x3000) != 0)
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }
        protected override void WndProc(ref Message m)
        {
            int scrollCode, thumbPos;
            Rectangle rect, r;
            int listHeight;

            // Every message, handled or not, still reaches base.WndProc at the end.
            switch (m.Msg)
            {
                case (int)Win32.WMessages.WM_NCLBUTTONDOWN:
                case (int)Win32.WMessages.WM_LBUTTONDOWN:
                    // Any left click, in the client or the non-client area, hides the tooltip.
                    Program.HideToolTip();
                    break;
                case (int)Win32.WMessages.WM_VSCROLL:
                    // The low word of wParam holds the scroll code, and the high word holds the
                    // thumb position.
                    scrollCode = (int)m.WParam & 0xFFFF;
                    thumbPos = (int)m.WParam >> 16;
                    switch (scrollCode)
                    {
                        case SB_LINEUP:
                        case SB_LINEDOWN:
                            // Calling the selection handler repositions the tooltip after the list
                            // scrolls.
                            this.iconListBox_SelectedIndexChanged(null, null);
                            break;
                        case SB_THUMBTRACK:
                            if (this.scrollPos != thumbPos)
                            {
                                this.iconListBox_SelectedIndexChanged(null, null);
                                this.scrollPos = thumbPos;
                            }
                            break;
                    }
                    break;
                case (int)Win32.WMessages.WM_SIZING:
                    // lParam points to a Win32 RECT. Marshaled as Rectangle, X and Y hold left and
                    // top, but Width and Height hold right and bottom, so rect.Height - rect.Y is
                    // the real height.
                    rect = (Rectangle)Marshal.PtrToStructure(m.LParam, typeof(Rectangle));
                    r = this.Bounds;

                    // The list height is rounded down to whole rows. For example, a 200px height
                    // with an 18px label, a 10px frame and 18px rows gives 172 / 18 = 9 rows, so
                    // listHeight = 162.
                    listHeight = (rect.Height - rect.Y - this.label_groupName.Height - this.borderSize.Height) / this.iconListBox.ItemHeight * this.iconListBox.ItemHeight;
                    // If the top edge moved, the top is recomputed so that the bottom stays put;
                    // otherwise the bottom is snapped. For example, top 100, bottom 330, a 10px
                    // frame and 18px rows give 202 / 18 = 11 rows, a listHeight of 198, and a
                    // bottom of 100 + 198 + 18 + 10 + 1 = 327.
                    if (rect.Y != r.Y)
                    {
                        rect.Y = rect.Height - listHeight - this.label_groupName.Height - this.borderSize.Height - 1;
                    }
                    else
                    {
                        rect.Height = rect.Y + listHeight + this.label_groupName.Height + this.borderSize.Height + 1;
                    }
                    // A height over MaximumSize is cut by moving the bottom edge.
                    if (this.MaximumSize.Height < (rect.Height - rect.Y))
                    {
                        rect.Height = rect.Y + this.MaximumSize.Height;
                    }
                    // Writing the rectangle back makes Windows use the snapped edges during the
                    // drag.
                    Marshal.StructureToPtr(rect, m.LParam, true);
                    r = rect;
                    // Converts right and bottom back into a width and height before applying
                    // Bounds.
                    r.Width -= r.X;
                    r.Height -= r.Y;
                    this.Bounds = r;
                    break;
                case (int)Win32.WMessages.WM_CHAR:
                    // Typed characters drive the list's incremental search, but only when there
                    // are items.
                    if (this.iconListBox.Items.Count > 0)
                    {
                        this.iconListBox.SearchItem((char)(int)m.WParam);
                    }
                    break;
                #region WM_USER_KEYDOWN
                case (int)Win32.WMessages.WM_USER_KEYDOWN:
                    // In this custom message, wParam carries the original message kind and the low
                    // byte of lParam carries the key code. Only key-down and system-key-down act.
                    if ((int)m.WParam == (int)Win32.WMessages.WM_KEYDOWN || (int)m.WParam == (int)Win32.WMessages.WM_SYSKEYDOWN)
                    {
                        // ショートカットキー[C]のCtrlキーが押されていた場合コピー
                        switch ((int)m.LParam & 0xFF)
                        {
                            case (int)Keys.C:
                                // A Control key counts as held when its KeyboardHook.KeyState
                                // entry is 1, for either the left or the right key.
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.CopyText();
                                }
                                break;
                            case (int)Keys.Tab:
                            case (int)Keys.Enter:
                                this.SendText();
                                break;
                            case (int)Keys.NumPad0:
                            case (int)Keys.D0:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    // Ctrl+0 to Ctrl+5 jump straight to a group. SetData also
                                    // stores it and turns groupMove on, even when the list came
                                    // from hotkeys.
                                    this.group = 0;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.NumPad1:
                            case (int)Keys.D1:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.group = 1;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.NumPad2:
                            case (int)Keys.D2:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.group = 2;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.NumPad3:
                            case (int)Keys.D3:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.group = 3;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.NumPad4:
                            case (int)Keys.D4:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.group = 4;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.NumPad5:
                            case (int)Keys.D5:
                                if (KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1)
                                {
                                    this.group = 5;
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.Left:
                                if (this.groupMove)
                                {
                                    // Left wraps from group 0 to group 5.
                                    if (this.group == 0)
                                    {
                                        this.group = 5;
                                    }
                                    else
                                    {
                                        this.group--;
                                    }
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.Right:
                                if (this.groupMove)
                                {
                                    // Right wraps from group 5 to group 0.
                                    if (this.group == 5)
                                    {
                                        this.group = 0;
                                    }
                                    else
                                    {
                                        this.group++;
                                    }
                                    this.SetData();
                                }
                                break;
                            case (int)Keys.Escape:  // キーエスケープキーが押されていた場合は
                                this.DoVisibleChange(false);
                                break;
                            case (int)Keys.Up:
                                // Up stops at the first row and does not wrap.
                                if (this.iconListBox.SelectedIndex > 0)
                                {
                                    this.iconListBox.SelectedIndex = this.iconListBox.SelectedIndex - 1;
                                }
                                break;
                            case (int)Keys.Down:
                                // Down requires a selection and stops at the last row.
                                if (this.iconListBox.SelectedIndex >= 0 && this.iconListBox.Items.Count - 1 > this.iconListBox.SelectedIndex)
                                {
                                    this.iconListBox.SelectedIndex = this.iconListBox.SelectedIndex + 1;
                                }
                                break;
                            case (int)Keys.PageUp:
                                if (this.iconListBox.SelectedIndex >= 0)
                                {
                                    // Moves back by one row less than a page, clamped at 0. For
                                    // example, with 6 rows shown, index 10 goes to 5 and index 3
                                    // goes to 0.
                                    if (this.iconListBox.SelectedIndex - (this.iconListBox.ShowItemCount - 1) > 0)
                                    {
                                        this.iconListBox.SelectedIndex = this.iconListBox.SelectedIndex - (this.iconListBox.ShowItemCount - 1);
                                    }
                                    else
                                    {
                                        this.iconListBox.SelectedIndex = 0;
                                    }
                                }
                                break;
                            case (int)Keys.PageDown:
                                if (this.iconListBox.SelectedIndex >= 0)
                                {
                                    // The test uses a full page while the step uses a page minus
                                    // one. For example, with 20 items and 6 rows shown, index 10
                                    // goes to 15, while index 15 (15 + 6 = 21) goes to 19.
                                    if (this.iconListBox.SelectedIndex + this.iconListBox.ShowItemCount < this.iconListBox.Items.Count)
                                    {
                                        this.iconListBox.SelectedIndex = this.iconListBox.SelectedIndex + (this.iconListBox.ShowItemCount - 1);
                                    }
                                    else
                                    {
                                        this.iconListBox.SelectedIndex = this.iconListBox.Items.Count - 1;
                                    }
                                }
                                break;
                            case (int)Keys.Home:
                                // Home and End act only with Ctrl held and an existing selection.
                                if ((KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1) && this.iconListBox.SelectedIndex >= 0)
                                {
                                    this.iconListBox.SelectedIndex = 0;
                                }
                                break;
                            case (int)Keys.End:
                                if ((KeyboardHook.KeyState[(int)Keycode.LControl] == 1 || KeyboardHook.KeyState[(int)Keycode.RControl] == 1))
                                {
                                    if (this.iconListBox.SelectedIndex >= 0)
                                    {
                                        this.iconListBox.SelectedIndex = this.iconListBox.Items.Count - 1;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                #endregion
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// ダブルクリック時に送信する
        /// </summary>
        private void iconListBox_DoubleClick(object sender, EventArgs e)
        {
            this.SendText();
        }
        /// <summary>
        /// リスト選択時
        /// </summary>
        private void iconListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While hidden, selection changes show no tooltip.
            if (this.Visible)
            {
                this.ShowToolTip();
            }
        }
        /// <summary>
        /// ツールチップを表示する
        /// </summary>
        public void ShowToolTip()
        {
            // Any old tooltip is hidden first, so each early return below leaves none shown.
            Program.HideToolTip();
            IconListBox ilb = this.iconListBox;
            if (ilb.SelectedIndex < 0 || ((IconListBoxItem)ilb.Items[ilb.SelectedIndex]).ToolTipText == null)
            {
                return;
            }
            Rectangle r = ilb.ClientRectangle;
            // The tooltip is shown only when the selected row is fully on screen. For example,
            // TopIndex 4 with 6 visible rows covers indexes 4 to 9.
            int visibleRows = r.Height / ilb.ItemHeight;
            if (ilb.TopIndex > ilb.SelectedIndex || ilb.TopIndex + visibleRows <= ilb.SelectedIndex)
            {
                return;
            }
            // When this setting is off and the SentenceInfo taken from the list box's Data has
            // Type 1, no tooltip is shown.
            if (!Settings.GetBool("Passer.Sentence.ShowScriptToolTip"))
            {
                SentenceInfo si = (SentenceInfo)ilb.Data;
                if (si.Type == 1)
                {
                    return;
                }
            }
            Rectangle formBounds = this.Bounds;
            Rectangle rectangle = this.RectangleToScreen(ilb.Bounds);
            // The tooltip uses the form's bounds, with Y moved to the screen top of the selected
            // row.
            formBounds.Y = rectangle.Y + ilb.GetItemRectangle(ilb.SelectedIndex).Y;
            String message = ((IconListBoxItem)this.iconListBox.Items[this.iconListBox.SelectedIndex]).ToolTipText;
            Program.ShowToolTip(message, formBounds, 12000, true);
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Each 50ms tick adds FadeInSpeed until the next step would reach FormOpacity; the
                // timer then sets it exactly and stops. For example, with a speed of 0.2 and a
                // target of 0.9, the opacity goes 0.2, 0.4, 0.6, 0.8, then 0.9.
                if (this.Opacity + Program.FadeInSpeed < Program.FormOpacity)
                {
                    this.Opacity += Program.FadeInSpeed;
                }
                else
                {
                    this.Opacity = Program.FormOpacity;
                    this.timer1.Stop();
                }
            }
        }
        private void SentenceForm_Load(object sender, EventArgs e)
        {
        }
        private void iconListBox_MouseUp(object sender, MouseEventArgs e)
        {
            // A click can change the selection, so the tooltip is refreshed on mouse up.
            this.iconListBox_SelectedIndexChanged(null, null);
        }
        #region Bug Fix
        /// <summary>
        /// タイトルバーをクリック中にマウスが動いた時に線が残る
        /// と言うバグを修正
        /// </summary>
        private void label_groupName_MouseDown(object sender, MouseEventArgs e)
        {
            windowMoveFlag = true;
            // Storing the negated press offset lets MouseMove add the current offset. Pressing at
            // (10,5) and moving to (14,5) shifts the form 4px right.
            mousePoint = new Point(-e.X, -e.Y);
        }
        private void label_groupName_MouseUp(object sender, MouseEventArgs e)
        {
            windowMoveFlag = false;
        }
        private void label_groupName_MouseMove(object sender, MouseEventArgs e)
        {
            // The form moves only after a press on the label and while the left button is held.
            if (windowMoveFlag && e.Button.HasFlag(MouseButtons.Left))
            {
                this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
            }
        }
        #endregion
    }
}
