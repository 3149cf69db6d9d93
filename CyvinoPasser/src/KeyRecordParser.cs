/*
 * Turns a recorded sequence of KeyRecordInfo keyboard events into one macro text string. Parse
 * stores the caller's list in RecordList and runs six passes over it in a fixed order. Each pass
 * removes, rewrites or retags records in place, so the caller's list and its records are changed
 * as well. The early passes drop IME composition records, resolve generic Shift/Ctrl/Alt codes to
 * a left or right code, strip the keys of the hotkeys that started and stopped recording, and thin
 * out repeated modifier records. Parse_5 then gives each kept record a Str token and reuses VkCode
 * as a category tag, which Parse_6 reads to drop or merge modifier tokens. The result is the
 * remaining Str values joined in list order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Cyvino.Components;

namespace Cyvino.Passer
{
    public class KeyRecordParser
    {
        /// <summary>
        /// Message codes compared against KeyRecordInfo.Message by every pass; in Parse_5, records
        /// whose message is none of the handled ones are removed.
        /// </summary>
        private const int MSG_KEYDOWN = 0x8100;
        private const int MSG_KEYUP = 0x8101;
        private const int MSG_CHAR = 0x8102;
        private const int MSG_IME_STARTCOMPOSITION = 0x8103;
        private const int MSG_IME_ENDCOMPOSITION = 0x8104;
        private const int MSG_IME_RESULT = 0x8105;

        /// <summary>
        /// Modifier bits of a hotkey value, all in its upper byte, which is why Parse_3 masks the
        /// hotkey with 0xFF00. KEY_FLG_WIN covers two bits, so it is cleared as a whole and tested
        /// by comparing the masked value against the full constant.
        /// </summary>
        private const int KEY_FLG_WIN = 0xC000;
        private const int KEY_FLG_L_CONTROL = 0x2000;
        private const int KEY_FLG_R_CONTROL = 0x1000;
        private const int KEY_FLG_L_ALT = 0x0800;
        private const int KEY_FLG_R_ALT = 0x0400;
        private const int KEY_FLG_L_SHIFT = 0x0200;
        private const int KEY_FLG_R_SHIFT = 0x0100;

        /// <summary>
        /// Hotkey value given to the latest Parse call.
        /// </summary>
        private int HotKey;
        /// <summary>
        /// The list every pass edits; it is the same object the caller passed to Parse, not a copy,
        /// so the caller sees all removals and rewrites.
        /// </summary>
        private List<KeyRecordInfo> RecordList;

        /// <summary>
        /// Set by Parse_2 when a generic Shift, Control or Alt record cannot be assigned to a side;
        /// Parse does not reset it between calls.
        /// </summary>
        public string ErrorString = null;

        /// <summary>
        /// Returns the macro string built from recordList; only the modifier bits of hotKey are
        /// used, by Parse_3, to trim the start of the recording.
        /// </summary>
        public string Parse(List<KeyRecordInfo> recordList, int hotKey)
        {
            StringBuilder ret = new StringBuilder();

            HotKey = hotKey;
            RecordList = recordList;

            // The order matters. Parse_2 reads VkCode as raw key data, so it must run before
            // Parse_5 overwrites VkCode with tags. Parse_3 and Parse_4 match left/right modifier
            // codes that only Parse_2 produces, and Parse_6 acts on the tags Parse_5 sets. The
            // boolean results of the passes do not stop the chain.
            Parse_1();    // IME入力の修正
            Parse_2();    // 左右キー間違いの修正
            Parse_3(hotKey);    // ホットキー入力の修正
            Parse_4();    // 修飾キーの整理
            Parse_5();    // 解析しやすいようにキーマクロに置換
            Parse_6();    // 不要なキー操作を削除

            // Records that end with no Str add nothing, such as the up record left in place after
            // its down record became a named key token.
            foreach(KeyRecordInfo info in RecordList)
            {
                if(null != info.Str
                && info.Str.Length > 0)
                {
                    ret.Append(info.Str);
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// IME入力の修正
        /// </summary>
        /// <returns></returns>
        private bool Parse_1()
        {
            // Advances index only when the current record is kept, so each record is examined once
            // while the list shrinks. Between a start and an end composition marker, every record
            // except MSG_IME_RESULT is dropped. The markers themselves, KEYDOWN of
            // Keys.ProcessKey, and KEYUP of codes 0xF3 or 0xF4 are dropped anywhere. Returns false
            // if the list ends while a composition is still open.
            int index = 0;
            bool isIme = false;

            while(index < RecordList.Count)
            {
                KeyRecordInfo info = RecordList[index];

                switch(info.Message)
                {
                    case MSG_IME_STARTCOMPOSITION:
                        isIme = true;
                        RecordList.RemoveAt(index);
                        break;

                    case MSG_IME_ENDCOMPOSITION:
                        isIme = false;
                        RecordList.RemoveAt(index);

                        // A KEYUP of Enter directly after the end marker is removed too; the guard
                        // keeps this lookahead inside the list.
                        if(RecordList.Count > index)
                        {
                            info = RecordList[index];

                            if(info.Message == MSG_KEYUP
                            && info.Keycode == (int)Keys.Enter)
                            {
                                RecordList.RemoveAt(index);
                            }
                        }

                        break;

                    default:
                        if(isIme && info.Message != MSG_IME_RESULT)
                        {
                            RecordList.RemoveAt(index);
                        }

                        else if(info.Message == MSG_KEYDOWN
                             && info.Keycode == (int)Keys.ProcessKey)
                        {
                            RecordList.RemoveAt(index);
                        }

                        else if(info.Message == MSG_KEYUP
                             && (info.Keycode == 0xF3
                              || info.Keycode == 0xF4))
                        {
                            RecordList.RemoveAt(index);
                        }

                        else
                        {
                            index++;
                        }

                        break;
                }
            }

            return ! isIme;
        }

        /// <summary>
        /// 左右キー間違いの修正
        /// </summary>
        /// <returns></returns>
        private bool Parse_2()
        {
            // Rewrites generic ShiftKey, ControlKey and Menu codes on down and up records into a
            // left or right code. A side is chosen when all bits of its mask are set in VkCode;
            // other records are untouched. On the first record that matches neither mask, it sets
            // ErrorString and returns false. Earlier records stay rewritten and later ones stay
            // generic.
            foreach(KeyRecordInfo info in RecordList)
            {
                if(info.Message == MSG_KEYDOWN
                || info.Message == MSG_KEYUP)
                {
                    switch(info.Keycode)
                    {
                        case (int)Keys.ShiftKey:
                            if((info.VkCode & 0x2A0001) == 0x2A0001)
                            {
                                info.Keycode = (int)Keys.LShiftKey;
                            }

                            else if((info.VkCode & 0x360001) == 0x360001)
                            {
                                info.Keycode = (int)Keys.RShiftKey;
                            }

                            else
                            {
                                ErrorString = "Shiftキーの値が異常(key:" + info.Keycode + ", vk=" + info.VkCode.ToString("X");
                                return false;
                            }

                            break;

                        case (int)Keys.ControlKey:
                            // The right-hand mask is tested first because its bits include every
                            // bit of the left-hand mask 0x1D0001, so a right value would also pass
                            // the left test.
                            if((info.VkCode & 0x11D0001) == 0x11D0001)
                            {
                                info.Keycode = (int)Keys.RControlKey;
                            }

                            else if((info.VkCode & 0x1D0001) == 0x1D0001)
                            {
                                info.Keycode = (int)Keys.LControlKey;
                            }

                            else
                            {
                                ErrorString = "Controlキーの値が異常(key:" + info.Keycode + ", vk=" + info.VkCode.ToString("X");
                                return false;
                            }

                            break;

                        case (int)Keys.Menu:
                            // Same order as for Control: 0x1380001 contains all bits of 0x380001.
                            if((info.VkCode & 0x1380001) == 0x1380001)
                            {
                                info.Keycode = (int)Keys.RMenu;
                            }

                            else if((info.VkCode & 0x380001) == 0x380001)
                            {
                                info.Keycode = (int)Keys.LMenu;
                            }

                            else
                            {
                                ErrorString = "Altキーの値が異常(key:" + info.Keycode + ", vk=" + info.VkCode.ToString("X");
                                return false;
                            }

                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// ホットキー入力の修正
        /// </summary>
        /// <returns></returns>
        private bool Parse_3(int hotKey)
        {
            // Removes the keystrokes of the hotkey that started recording and of the one that
            // stopped it. It makes each Shift up match the Shift down it releases, and appends up
            // records for modifiers still held at the end. Returns true if any records remain.
            int heldShiftKeycode = 0;

            // 先頭の無駄な WIN/Ctrl/Alt を削除
            hotKey &= 0xFF00;
            // Records are taken off the front until a KEYUP has been seen for each modifier flag
            // in the hotkey; the record whose up clears the last flag is removed too. Example:
            // with Ctrl and Alt flags set, the list is trimmed through whichever of the Ctrl or
            // Alt ups comes second. With no modifier bits nothing is removed; if the list runs out
            // first, it is emptied.
            while(RecordList.Count > 0 && hotKey != 0)
            {
                KeyRecordInfo info = RecordList[0];

                if(info.Message == MSG_KEYUP)
                {
                    switch(info.Keycode)
                    {
                        case (int)Keys.LWin:     hotKey &= ~KEY_FLG_WIN & 0xFFFF; break;
                        case (int)Keys.LControlKey:  case (int)Keys.RControlKey:  hotKey &= ~(KEY_FLG_L_CONTROL | KEY_FLG_R_CONTROL) & 0xFFFF; break;
                        case (int)Keys.LMenu:  case (int)Keys.RMenu:  hotKey &= ~(KEY_FLG_L_ALT     | KEY_FLG_R_ALT) & 0xFFFF; break;
                        case (int)Keys.LShiftKey:   case (int)Keys.RShiftKey:    hotKey &= ~(KEY_FLG_L_SHIFT | KEY_FLG_R_SHIFT) & 0xFFFF; break;
                    }
                }

                RecordList.RemoveAt(0);
            }

            // 末尾の無駄な Ctrl/Alt を削除
            while(RecordList.Count > 0)
            {
                // Modifier downs at the end of the list are removed from the back until a record
                // of another kind is reached.
                KeyRecordInfo info = RecordList[RecordList.Count - 1];

                if(info.Message == MSG_KEYDOWN
                && HotKeyTextBox.IsControlKey(info.Keycode))
                {
                    RecordList.RemoveAt(RecordList.Count - 1);
                }

                else
                {
                    break;
                }
            }

            // L/Rキーを適切に置換
            hotKey = 0;

            for(int i = 0; i < RecordList.Count; i++)
            {
                KeyRecordInfo info = RecordList[i];

                switch(info.Message)
                {
                    case MSG_KEYDOWN:
                        if(info.Keycode == (int)Keys.LShiftKey
                        || info.Keycode == (int)Keys.RShiftKey)
                        {
                            // A Shift down while one is already held is removed, and i is stepped
                            // back so the record that moves into slot i is still checked.
                            if(hotKey > 0)
                            {
                                RecordList.RemoveAt(i);
                                i--;
                            }

                            else
                            {
                                hotKey |= HotKeyTextBox.GetControlKeycode(info.Keycode);
                                heldShiftKeycode = info.Keycode;
                            }
                        }
                        break;

                    case MSG_KEYUP:
                        if(info.Keycode == (int)Keys.LShiftKey
                        || info.Keycode == (int)Keys.RShiftKey)
                        {
                            // Each Shift up is rewritten to the side of the held Shift down, then
                            // the held state is reset. Example: LShift down, RShift down, RShift
                            // up becomes LShift down, LShift up.
                            info.Keycode = heldShiftKeycode;
                            heldShiftKeycode = 0;
                            hotKey = 0;
                        }
                        break;
                }
            }

            hotKey = 0;

            // ホットキー入力の途中で入力終了した場合は、押下したままのキー分について UP を追加する
            for(int i = 0; i < RecordList.Count; i++)
            {
                // Replays the trimmed list to find the modifier bits still down at its end: a down
                // sets a key's bits and its up clears them.
                KeyRecordInfo info = RecordList[i];

                if(HotKeyTextBox.IsControlKey(info.Keycode))
                {
                    switch(info.Message)
                    {
                        case MSG_KEYDOWN:
                            hotKey |= HotKeyTextBox.GetControlKeycode(info.Keycode);
                            break;

                        case MSG_KEYUP:
                            hotKey &= ~HotKeyTextBox.GetControlKeycode(info.Keycode) & 0xFFFF;
                            break;
                    }
                }
            }

            // Up records are appended in the fixed order Win, left and right Control, left and
            // right Alt, then left and right Shift, so the recording does not end with a modifier
            // held. They carry only Message and Keycode.
            if(hotKey > 0)
            {
                KeyRecordInfo info;

                if((hotKey & KEY_FLG_WIN) == KEY_FLG_WIN)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.LWin;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_L_CONTROL) == KEY_FLG_L_CONTROL)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.LControlKey;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_R_CONTROL) == KEY_FLG_R_CONTROL)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.RControlKey;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_L_ALT) == KEY_FLG_L_ALT)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.LMenu;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_R_ALT) == KEY_FLG_R_ALT)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.RMenu;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_L_SHIFT) == KEY_FLG_L_SHIFT)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.LShiftKey;

                    RecordList.Add(info);
                }

                if((hotKey & KEY_FLG_R_SHIFT) == KEY_FLG_R_SHIFT)
                {
                    info = new KeyRecordInfo();
                    info.Message = MSG_KEYUP;
                    info.Keycode = (int)Keys.RShiftKey;

                    RecordList.Add(info);
                }
            }

            return RecordList.Count > 0;
        }

        /// <summary>
        /// 修飾キーの整理
        /// </summary>
        /// <returns></returns>
        private bool Parse_4()
        {
            // Removes redundant modifier records in two passes and always returns true.
            int index = 0;
            int hotKey = 0;

            // 押下中のキーを優先する
            while(RecordList.Count > index)
            {
                KeyRecordInfo info = RecordList[index];

                // A down record whose HotKeyTextBox.GetControlKeycode bits overlap the held set is
                // dropped, which removes repeated downs of a held modifier; otherwise its bits are
                // added. A modifier up clears its bits, and ups of other keys leave the set
                // unchanged.
                if(info.Message == MSG_KEYUP
                && HotKeyTextBox.IsControlKey(info.Keycode))
                {
                    hotKey &= (~HotKeyTextBox.GetControlKeycode(info.Keycode) & 0xFFFF);
                }

                else if(info.Message == MSG_KEYDOWN)
                {
                    if((hotKey & HotKeyTextBox.GetControlKeycode(info.Keycode)) != 0)
                    {
                        RecordList.RemoveAt(index);
                        continue;
                    }

                    // キー押下情報を足す
                    hotKey |= HotKeyTextBox.GetControlKeycode(info.Keycode);
                }

                index++;
            }

            index = 0;
            hotKey = 0;

            while(RecordList.Count > index)
            {
                // In the second pass, hotKey holds the Keycode of the previous up, not flag bits.
                // An up with the same Keycode as the up directly before it is removed, and any
                // non-up record resets the comparison. Example: up A, up A becomes up A; up A, up
                // B, up A is unchanged.
                KeyRecordInfo info = RecordList[index];

                if(info.Message == MSG_KEYUP)
                {
                    if(info.Keycode == hotKey)
                    {
                        RecordList.RemoveAt(index);
                        continue;
                    }

                    hotKey = info.Keycode;
                }

                else
                {
                    hotKey = 0;
                }

                index++;
            }

            return true;
        }

        /// <summary>
        /// 解析しやすいようにキーマクロに置換
        /// </summary>
        private void Parse_5()
        {
            // Gives each kept record its Str token and reuses VkCode as a tag. Tags 2 and 3 mark
            // down and up of LWin, LMenu and RMenu, tags 8 and 9 mark down and up of other
            // modifiers, tag 1 marks a named key token, and tag 0 marks plain text. hotKey tracks
            // held modifier flags only for the Alt test. A record is removed at the bottom of the
            // loop whenever no case moved on with continue.
            int index = 0;
            int hotKey = 0;

            while(RecordList.Count > index)
            {
                KeyRecordInfo info = RecordList[index];

                switch(info.Message)
                {
                    case MSG_KEYDOWN:   // キーを押す
                        if(HotKeyTextBox.IsControlKey(info.Keycode))
                        {
                            switch(info.Keycode)
                            {
                                case (int)Keys.LWin: case (int)Keys.RMenu: case (int)Keys.LMenu:
                                    info.VkCode = 2;
                                    break;

                                default:
                                    info.VkCode = 8;
                                    break;
                            }

                            // Modifier downs become "${name+}" using
                            // HotKeyTextBox.GetControlKeyText, and the key's flags join the held
                            // set.
                            info.Str = "${" + HotKeyTextBox.GetControlKeyText(info.Keycode) + "+}";

                            hotKey |= HotKeyTextBox.GetControlKeycode(info.Keycode);
                            index++;
                            continue;
                        }

                        else if(RecordList.Count > index + 1)
                        {
                            // A non-modifier down followed by a char record is removed and the
                            // char record takes the token. After the removal the char record sits
                            // at index, so index++ steps past it.
                            KeyRecordInfo next = RecordList[index + 1];

                            if(next.Message == MSG_CHAR)
                            {
                                    // Tab, Enter and BackSpace need the char record to carry the
                                    // same code as the key; Space is matched on the key alone.
                                    if(info.Keycode == (int)Keys.Tab && next.Keycode == (int)Keys.Tab)
                                {
                                    next.VkCode = 1;
                                    next.Str = "${Tab}";

                                    RecordList.RemoveAt(index);
                                    index++;

                                    continue;
                                }

                                else if(info.Keycode == (int)Keys.Return && next.Keycode == (int)Keys.Return)
                                {
                                    next.VkCode = 1;
                                    next.Str = "${Enter}";

                                    RecordList.RemoveAt(index);
                                    index++;

                                    continue;
                                }

                                else if(info.Keycode == (int)Keys.Back && next.Keycode == (int)Keys.Back)
                                {
                                    next.VkCode = 1;
                                    next.Str = "${BackSpace}";

                                    RecordList.RemoveAt(index);
                                    index++;

                                    continue;
                                }

                                else if(info.Keycode == (int)Keys.Space)
                                {
                                    next.VkCode = 1;
                                    next.Str = "${Space}";

                                    RecordList.RemoveAt(index);
                                    index++;

                                    continue;
                                }

                                else if(next.Keycode >= 1 && next.Keycode <= 26)
                                {
                                    next.VkCode = 1;
                                    next.Str = "${" + (char)(65 + next.Keycode - 1) + "}";

                                    RecordList.RemoveAt(index);
                                    index++;

                                    continue;
                                }

                                else if(next.Keycode == 36)
                                {
                                    next.Str = "$$";
                                }

                                else
                                {
                                    // Any other char code becomes that character as plain text
                                    // with tag 0.
                                    next.Str = ((char)next.Keycode).ToString();
                                }

                                next.VkCode = 0;

                                RecordList.RemoveAt(index);
                                index++;

                                continue;
                            }

                            else if(next.Message == MSG_KEYUP
                            && info.Keycode == next.Keycode)
                            {
                                // A down directly followed by the up of the same key, with no char
                                // record between, becomes a token named by the Keycode enum. index
                                // += 2 leaves the up record in place with no Str.
                                info.VkCode = 1;
                                info.Str = "${" + ((Keycode)info.Keycode) + "}";

                                index += 2;
                                continue;
                            }
                        }

                        break;

                    case MSG_KEYUP:
                        if(HotKeyTextBox.IsControlKey(info.Keycode))
                        {
                            switch(info.Keycode)
                            {
                                case (int)Keys.LWin: case (int)Keys.RMenu: case (int)Keys.LMenu:
                                    info.VkCode = 3;
                                    break;

                                default:
                                    info.VkCode = 9;
                                    break;
                            }

                            // Modifier ups become "${name-}" and clear the key's flags.
                            info.Str = "${" + HotKeyTextBox.GetControlKeyText(info.Keycode) + "-}";

                            hotKey &= ~HotKeyTextBox.GetControlKeycode(info.Keycode) & 0xFFFF;

                            index++;
                            continue;
                        }

                        else if((hotKey & (KEY_FLG_L_ALT | KEY_FLG_R_ALT)) > 0)
                        {
                            // While left or right Alt is held, an up of another key is kept as a
                            // named token with tag 1.
                            info.VkCode = 1;
                            info.Str = string.Concat("${", (Keycode)info.Keycode, "}");

                            index++;
                            continue;
                        }

                        break;

                    case MSG_IME_RESULT:
                        // IME result records are kept unchanged.
                        index++;
                        continue;
                }

                // Every record that reaches here is removed; index stays put, so the next record,
                // now at index, is read next.
                RecordList.RemoveAt(index);
            }
        }

        /// <summary>
        /// 不要なキー操作を削除
        /// 「${Shift+}$${Shift-}」のような無駄な変換、「TextInput出力」を削除する。
        /// </summary>
        private void Parse_6()
        {
            // Scans for tag 8 and lets Parse_6_1 decide whether the pair starting there is
            // dropped, continuing from the index it returns. Tags 2 and 3 are left for Parse_6_2,
            // which runs after the scan.
            int index = 0;

            while(RecordList.Count > index)
            {
                if(RecordList[index].VkCode == 8)
                {
                    index = Parse_6_1(index);
                }
                else
                {
                    index++;
                }
            }

            Parse_6_2();
        }

        /// <summary>
        /// Starts at a modifier-down record at start and looks for its matching up (VkCode 9, same
        /// key). Nested modifier-downs are handled recursively. If everything between the pair is
        /// text (VkCode 0) or a nested pair that was removed, both records are removed. Returns the
        /// index to resume from, which is never below start.
        /// </summary>
        private int Parse_6_1(int start)
        {
            int index = start + 1;
            // Only a later record tagged 9 with this same Keycode closes the pair.
            int key = RecordList[start].Keycode;
            bool textinput = true;

            while(RecordList.Count > index)
            {
                KeyRecordInfo info = RecordList[index];

                // A nested modifier-down is resolved first, and scanning goes on from the index it
                // returns. A nested pair that is kept is not text, so this pair is kept too.
                if(8 == info.VkCode)
                {
                    int count = RecordList.Count;
                    index = Parse_6_1(index);
                    if(RecordList.Count == count) textinput = false;
                }

                else if(info.Keycode == key && 9 == info.VkCode)
                {
                    // 見つかったよ
                    break;
                }

                else
                {
                    // Any record other than plain text, such as a named key token or a Win or Alt
                    // token, means the pair is kept.
                    if(info.VkCode != 0)
                    {
                        textinput = false;
                    }

                    index++;
                }
            }

            if(! textinput)
            {
                // For a kept pair, scanning resumes after the closing up. If no up was found, this
                // gives Count + 1, which still ends the callers' loops.
                index ++;
            }

            else if(RecordList.Count > index)
            {
                // The up is removed before the down so that the down's removal cannot shift it.
                // Example: with Shift down, 'a', Shift up at 0, 1, 2, both go, index becomes 0,
                // and 'a' is read next. With nothing between them, index would be -1, so start is
                // returned instead.
                RecordList.RemoveAt(index);
                RecordList.RemoveAt(start);
                index -= 2;
            }

            if(index < start)
            {
                return start;
            }

            return index;
        }

        /// <summary>
        /// A Win or Alt down (tag 2) directly followed by the up of the same key (tag 3) becomes
        /// one "${name}" token, and the up is removed. The loop bound is checked again after each
        /// removal, so index + 1 stays inside the list.
        /// </summary>
        private void Parse_6_2()
        {
            for(int index = 0; RecordList.Count > index + 1; index++)
            {
                KeyRecordInfo info = RecordList[index];
                if(info.VkCode == 2)
                {
                    KeyRecordInfo next = RecordList[index + 1];
                    if(next.VkCode == 3 && info.Keycode == next.Keycode)
                    {
                        info.Str = string.Concat("${", (Keycode)info.Keycode, "}");
                        RecordList.RemoveAt(index + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Prints every record in list order through KeyRecordInfo.DebugPrint.
        /// </summary>
        private void DebugPrint(string str)
        {
            for(int index = 0; index < RecordList.Count; index++)
            {
                RecordList[index].DebugPrint();
            }
        }
    }
}
