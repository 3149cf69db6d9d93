/*
 * Runs one macro at a time through shared static state. ExecuteAsync records the hotkey code and
 * macro and, for macros needing input, sends Ctrl+X or Ctrl+C and reads the clipboard. It then
 * subscribes OnMacroCompleted and starts the macro. On completion, text results are pasted back
 * via clipboard and Ctrl+V and popup results go to PopupForm; the state is then cleared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvino.Passer.Macro {
	public static class MacroExecuter {
		/// <summary>
		/// -1 means no macro is pending; otherwise it holds the running macro's hash code.
		/// </summary>
		private static int currentCode = -1;
		private static IMacro currentMacro = null;
		private delegate void PopupTextDelegate(string text);
		private static int keycode;

		public static void ExecuteAsync(int keycode, IMacro macro, params string[] args) {
			MacroExecuter.keycode = keycode;
			currentCode = macro.GetHashCode();
			currentMacro = macro;

			switch (macro.Type()) {
				// Cutting removes the selection, so the pasted result replaces it.
				case MacroType.CutOutText: {//入力テキスト必要、結果を入力先にペースト
					Program.SendMessage("${LControl+}${X}${LControl-}", keycode);
					string inputText = Clipboard.GetText();
					macro.OnMacroCompleted += new MacroEventHandler(OnMacroCompleted);
					currentMacro.ExecuteAsync(inputText, args);
					break;
				}
				case MacroType.OutText: {//入力テキストなし、結果を入力先にペースト
					macro.OnMacroCompleted += new MacroEventHandler(OnMacroCompleted);
					currentMacro.ExecuteAsync(null, args);
					break;
				}
				case MacroType.InOutPopup: {//入力テキスト必要、結果をポップアップで表示
					Program.SendMessage("${LControl+}${C}${LControl-}", keycode);
					string inputText = Clipboard.GetText();
					// With nothing copied no popup opens and the macro is not run; status returns
					// to Waiting.
					if (!string.IsNullOrEmpty(inputText)) {
						Program.PopupForm = new PopupForm();
						Point mousepos = Control.MousePosition;
						// Places the popup 2 px right of and 16 px below the cursor.
						mousepos.X += 2;
						mousepos.Y += 16;
						Program.PopupForm.Location = mousepos;
						Program.PopupForm.DoVisibleChange(true);

						macro.OnMacroCompleted += new MacroEventHandler(OnMacroCompleted);
						currentMacro.ExecuteAsync(inputText, args);
					} else {
						Program.Status = ProgramStatus.Waiting;
					}
					break;
				}
				default: {
					break;
				}
			}
		}

		public static void SetPopupText(string text) {
			Program.PopupForm.Loading = false;
			Program.PopupForm.Text = text;
		}

		public static void OnMacroCompleted(string result) {
			// A completion with nothing pending only resets the status.
			if (currentCode == -1) {
				Program.Status = ProgramStatus.Waiting;
				return;
			}

			switch (currentMacro.Type()) {
				case MacroType.InOutText:
				case MacroType.CutOutText:
				case MacroType.OutText: {
					if (!string.IsNullOrEmpty(result)) {
						Clipboard.SetText(result);
						Application.DoEvents();

						Program.SendMessage("${LControl+}${V}${LControl-}", Program.EnabledKeycode(keycode));
					}
					Program.Status = ProgramStatus.Waiting;
					break;
				}
				case MacroType.InOutPopup:
				case MacroType.OutPopup: {
					// If the popup was closed first, the result is dropped and the status is not
					// reset here.
					if (!Program.PopupForm.IsDisposed) {
						Program.PopupForm.RequestSetText(result);
					}
					break;
				}
				default: {
					break;
				}
			}

			// Unsubscribing matters because ExecuteAsync adds the handler again on every run.
			currentCode = -1;
			currentMacro.OnMacroCompleted -= OnMacroCompleted;
			currentMacro = null;
		}
	}
}
