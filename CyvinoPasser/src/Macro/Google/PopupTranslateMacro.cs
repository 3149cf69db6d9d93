/*
 * Sends the target text to a web translation service and hands the translated text back through
 * OnMacroCompleted, not through a return value. ExecuteAsync stores the text and language pair in
 * fields and starts the request stream. It then blocks on allDone until WriteCallBack has written
 * the form body from those fields. Next it starts the response read and returns. ReadCallBack
 * later cuts the translatedText value out of the JSON by string search and raises the event with
 * it, or with an exception message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Cyvino.Passer.Macro;

namespace Cyvino.Passer.Macro.Google
{
	/// <summary>
	/// Google翻訳の結果をポップアップ表示するマクロです。
	/// </summary>
	public class PopupTranslateMacro : IMacro
	{
		#region IMacro メンバ

		/// <summary>
		/// マクロIDを返します。
		/// </summary>
		/// <returns>マクロID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Google.Popup.Translate";
		}
		
		/// <summary>
		/// マクロタイプを返します。
		/// </summary>
		/// <returns>マクロタイプ</returns>
		public MacroType Type()
		{
			return MacroType.InOutPopup;
		}

		/// <summary>
		/// マクロの初期化を行います。
		/// </summary>
		public bool Init()
		{
			return true;
		}
		
		/// <summary>
		/// マクロ名を返します。
		/// </summary>
		public string Name()
		{
			return "PopupTranslate";
		}
		
		/// <summary>
		///  概要を返します。
		/// </summary>
		public string Summary()
		{
			return "Google翻訳結果をポップアップ表示します";
		}
		
		/// <summary>
		/// 説明を返します。
		/// </summary>
		public string Description()
		{
			return new StringBuilder()
				.Append("引数：2個").Append(System.Environment.NewLine)
				.Append("").Append(System.Environment.NewLine)
				.Append("クリップボード、または選択されたテキストの").Append(System.Environment.NewLine)
				.Append("翻訳結果をポップアップで表示します").Append(System.Environment.NewLine)
				.Append("").Append(System.Environment.NewLine)
				.Append("en ja　⇒　英→日").Append(System.Environment.NewLine)
				.Append("ja en　⇒　日→英").Append(System.Environment.NewLine)
				.ToString();
		}
		
		/// <summary>
		/// マクロを実行します。
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <param name="args">引数配列</param>
		/// <returns>実行結果文字列</returns>
		public string Execute(string str, params string[] args)
		{
			return null;
		}
		
		/// <summary>
		/// テストマクロを返します。
		/// </summary>
		public bool Test()
		{
			return true;
		}
		
		#endregion

		/// <summary>
		/// Raised by ReadCallBack with the translation, with an empty string when no translatedText
		/// tag is found, or with an exception message; it runs on the thread that completes the
		/// response, not the caller's.
		/// </summary>
		public event MacroEventHandler OnMacroCompleted;

		/// <summary>
		/// マクロを実行します。
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <param name="args">引数配列</param>
		public void ExecuteAsync(string str, params string[] args)
		{
			try {
				//入力文の格納
				this.str = str;

				//翻訳言語ペア取得
				if (args == null || args.Length == 0) {
					//引数がなければ、英日翻訳
					pair = "en%7Cja";
				} else if (args.Length == 1) {
					//引数が1つしかなければ、指定言語を日本語に翻訳
					pair = args[0] + "%7Cja";
				} else {
					// Only the first two arguments are used, so {"ja","en"} gives "ja%7Cen"; the
					// pair goes into the body as is, without further encoding.
					pair = args[0] + "%7C" + args[1];
				}

				//Webリクエスト取得
				// 送信先は Passer.ini の Passer.Macro.Translate.Url (無い場合は既定の URL)
				WebRequest req = WebRequest.Create (Settings.ContainsKey("Passer.Macro.Translate.Url")
					? Settings.Get("Passer.Macro.Translate.Url") : "http://ajax.googleapis.com/ajax/services/language/translate");

				//メソッドをPOSTに設定
				req.Method = "POST";

				//ContentTypeに値を設定
				req.ContentType = "application/x-www-form-urlencoded";

				//非同期 Stream 書き込み開始
				AsyncCallback writeCallback = new AsyncCallback(WriteCallBack);

				// Stream 書き込みが完了するまで待機
				req.BeginGetRequestStream(writeCallback, req);	
				// Waits until WriteCallBack sets allDone, either after the body is written or when
				// the request stream can't be obtained, so the response is only requested once the
				// body is done.
				allDone.WaitOne();

				// 非同期 Stream読み込み開始
				AsyncCallback readCallback = new AsyncCallback(ReadCallBack);

				// Stream 読み込みが完了するまで待機
				req.BeginGetResponse(readCallback, req);				
				// A ManualResetEvent stays signaled after WaitOne returns, so it is reset here so
				// that the next call waits for its own body.
				allDone.Reset();
				
			} catch (Exception ex) {
				// Errors while building or starting the request are shown in a message box, and
				// OnMacroCompleted is not raised for them.
				MessageBox.Show(ex.Message);
			}
		}
		
		/// <summary>
		/// Webレスポンス読み込みコールバック
		/// </summary>
		private void ReadCallBack(IAsyncResult ar)
		{
			string ret = "";
			
			try {
				//Asyncを HttpWebRequest にキャスト
				HttpWebRequest req = (HttpWebRequest)ar.AsyncState;

				// Webレスポンス取得
				HttpWebResponse res = (HttpWebResponse)req.EndGetResponse(ar);

				// GoogleAPIから返されたJSを取得
				StreamReader sr = new StreamReader(res.GetResponseStream());
				string json = sr.ReadToEnd();

				//Jsを閉じる
				sr.Close();

				//JsonからTranslatedTextを取得
				string strTag = "\"translatedText\"";
				// Example: in {"translatedText":"Hola"} the index past the tag points at the
				// colon, the next quote opens Hola and the following one closes it.
				int tagIndex = json.IndexOf(strTag);

				if (tagIndex != -1) {

					//先頭のタグを削除
					tagIndex += strTag.Length;

					//翻訳文の先頭文字探索開始位置を取得
					int openQuote = json.IndexOf('"', tagIndex);

					//翻訳文の終了文字を取得
					int closeQuote = json.IndexOf('"', openQuote + 1);

					//翻訳文を取得
					ret = json.Substring(openQuote + 1, closeQuote - openQuote - 1);

					//Unicode変換
					ret = ret.Replace("\\u003d", "=").Replace("\\u0026", "&");

					//HTMLデコード
					ret = HttpUtility.HtmlDecode(ret);
				}
			} catch (Exception ex) {
				ret = ex.Message;
				if (OnMacroCompleted != null) {
					OnMacroCompleted(ret);
				}
				return;
			}

			if (OnMacroCompleted != null) {
				OnMacroCompleted(ret);
			}
		}
		
		/// <summary>
		/// Webリクエストデータ書き込みコールバック
		/// </summary>
		private void WriteCallBack(IAsyncResult ar)
		{
			//Asyncを HttpWebRequest にキャスト
			HttpWebRequest req = (HttpWebRequest)ar.AsyncState;

			Stream stream;
			try {
				stream = req.EndGetRequestStream(ar);
			} catch (WebException) {
				// 接続できない場合は、同じ例外が応答の読み込み (ReadCallBack) で結果として報告される
				allDone.Set();
				return;
			}

			// Webリクエストに書き込む
			StreamWriter sw = new StreamWriter(stream);

			// POST文字作成
			string postStr;
			postStr = @"v=1.0&langpair={0}&q={1}";
			// Example: pair "en%7Cja" and text "a b" give "v=1.0&langpair=en%7Cja&q=a+b"; only the
			// text is URL-encoded.
			postStr = String.Format(postStr, pair, HttpUtility.UrlEncode(str));

			// POSTする文字を書き込む
			sw.Write(postStr);

			// 書き込むストリーム後始末
			sw.Close();

			// 非同期終了シグナルをオン
			allDone.Set();
		}

		/// <summary>
		/// Starts unsignaled; WriteCallBack sets it and ExecuteAsync resets it after waiting.
		/// </summary>
		private ManualResetEvent allDone = new ManualResetEvent(false);

		/// <summary>
		/// Written by ExecuteAsync and read by WriteCallBack on another thread before allDone is
		/// set.
		/// </summary>
		private string str;
		private string pair;
	}
}
