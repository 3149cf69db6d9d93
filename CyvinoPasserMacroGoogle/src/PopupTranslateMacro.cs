/*
 * Sends text to a web translation service and reports the translated text through the
 * macro-completed event. ExecuteAsync stores the text and a language pair in fields, then starts a
 * POST. WriteCallBack reads those fields to write the form body, and signals allDone. Only after
 * that signal does ExecuteAsync ask for the response. ReadCallBack then pulls the translatedText
 * value out of the reply and raises the event, with the error message if something fails.
 */
using System;
using System.Text;

using System.Windows.Forms;

using System.Net;
using System.Web;
using System.IO;
using System.Threading;


namespace Cyvino.Passer.Macro.Google
{
    public class PopupTranslateMacro : IMacro
    {
      
        /// <summary>
        /// Set by ExecuteAsync before the request starts and read by WriteCallBack when it builds
        /// the POST body.
        /// </summary>
        private string str;
        private string pair;

        #region [IMacro]

        #region [変数]

        /// <summary>
        /// The only way a result leaves this macro, because Execute returns null.
        /// </summary>
        private MacroEventHandler macroCompletedEvent;
        event MacroEventHandler IMacro.OnMacroCompleted
        {
            add { macroCompletedEvent += value; }
            remove { macroCompletedEvent -= value; }
        }


        #endregion

        #region [メソッド]

        #region [Id / Type / Init]

        public string Id()
        {
            return "Cyvino.Passer.Macro.Google.Popup.Translate";
        }

        public MacroType Type()
        {
            return MacroType.Async;
        }

        public bool Init()
        {
            return true;
        }

        #endregion

        #region [Name / Summary / Description]

        public string Name()
        {
            return "PopupTranslate";
        }

        public string Summary()
        {
            return "Google翻訳結果をポップアップ表示します";
        }

        public string Description()
        {


            StringBuilder sb = new StringBuilder();
            // Documents a source and target language code given as two arguments.
            sb.Append("引数：2個").Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("クリップボード、または選択されたテキストの").Append(Environment.NewLine)
                .Append("翻訳結果をポップアップで表示します").Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("en ja　⇒　英→日").Append(Environment.NewLine)
                .Append("ja en　⇒　日→英").Append(Environment.NewLine)
                
                ;

            return sb.ToString();
        }


        #endregion

        #region [Execute / ExecuteAsync]

        /// <summary>
        /// Always returns null here; results come from ExecuteAsync through the completed event.
        /// </summary>
        public string Execute(string str, string[] args)
        {
            return null;
        }

        #endregion

        #endregion

        #endregion

        #region [ExecuteAsync]

        public void ExecuteAsync(string str, string[] args)
        {
            try
            {
                this.str = str;
                
                // Missing arguments default to English to Japanese, "%7C" being the URL-encoded
                // '|' separator. For example, args ["fr"] gives "fr%7Cja".
                if (args == null || args.Length == 0)
                {
                    pair = "en%7Cja";
                }
                else if (args.Length == 1)
                {
                    pair = args[0] + "%7Cja";
                }
                else
                {
                    // With two or more arguments only the first two are used, so ["ja","en"] gives
                    // "ja%7Cen".
                    pair = args[0] + "%7C" + args[1];
                }
                

                WebRequest req = WebRequest.Create("http://ajax.googleapis.com/ajax/services/language/translate");


                //メソッドにPOSTを指定
                req.Method = "POST";
                //ContentTypeを"application/x-www-form-urlencoded"にする
                req.ContentType = "application/x-www-form-urlencoded";


                //非同期POSTリクエストのストリームを取得
                AsyncCallback writeCallback = new AsyncCallback(this.WriteCallBack);
                req.BeginGetRequestStream(writeCallback, req);
                // Blocks this thread until WriteCallBack has written and closed the request body;
                // calling BeginGetResponse before the body is complete would break the request.
                // WriteCallBack sets it on failure too, and the reset re-arms it for the next call.
                allDone.WaitOne();
                allDone.Reset();


                //非同期受信(HTTPヘッダと本文)
                AsyncCallback readCallback = new AsyncCallback(this.ReadCallBack);
                req.BeginGetResponse(readCallback, req);
            }
            catch (Exception e)
            {
                // Errors thrown while the request is being set up are shown in a message box, and
                // the completed event is not raised.
                MessageBox.Show(e.Message);
            }
        }
        #endregion

        #region [ReadCallBack]

        private void ReadCallBack(IAsyncResult ar)
        {
            string buf = "";

            try
            {

                HttpWebRequest req = (HttpWebRequest)ar.AsyncState;
           
                // Network or HTTP errors surface here as exceptions, including a connection
                // failure that WriteCallBack let pass.
                HttpWebResponse res = (HttpWebResponse)req.EndGetResponse(ar);


                StreamReader sr = new StreamReader(res.GetResponseStream());
                string json = sr.ReadToEnd();
                sr.Close();


                // Scans the reply for the text instead of parsing the JSON.
                int tagIndex = json.IndexOf("\"translatedText\"");
                if (tagIndex != -1)
                {
                    // Skips the 16-character quoted key. In {"translatedText":"Hola"} the next
                    // quote opens the value, and the substring between the quotes is "Hola".
                    tagIndex += "\"translatedText\"".Length;
                    int openQuote = json.IndexOf('"', tagIndex);
                    int closeQuote = json.IndexOf('"', openQuote + 1);
                    buf = json.Substring(openQuote + 1, closeQuote - openQuote - 1);


                    // Unicode補正
                    buf = buf.Replace(@"\u003d", "=").Replace(@"\u0026", "&");
                    // Turns HTML entities in the translated text back into characters.
                    buf = HttpUtility.HtmlDecode(buf);
                }
            }
            catch (Exception e)
            {
                // The exception message is passed to listeners in place of a translation.
                buf = e.Message;

                if (macroCompletedEvent != null)
                {
                    macroCompletedEvent(buf);
                }

                return;
            }

            // If the key is not found, listeners receive an empty string.
            if (macroCompletedEvent != null)
            {
                macroCompletedEvent(buf);
            }
        }



        #endregion

        #region [WriteCallBack]

        /// <summary>
        /// Runs on a callback thread while ExecuteAsync waits on allDone. Every path must call Set,
        /// or that wait never ends.
        /// </summary>
        private void WriteCallBack(IAsyncResult ar)
        {
            //非同期の受け取り
            HttpWebRequest req = (HttpWebRequest)ar.AsyncState;
        
            //ストリームを取得
            Stream stream;
            try
            {
                stream = req.EndGetRequestStream(ar);
            }
            catch (WebException)
            {
                // 接続できない場合は、同じ例外が応答の読み込み (ReadCallBack) で結果として報告される
                allDone.Set();
                return;
            }
            // The body is built from fields set before the request began. The text is URL-encoded,
            // but the pair is sent as given.
            StreamWriter sw = new StreamWriter(stream);
            //POSTデータを作成
            string postData = "v=1.0&langpair=" + pair + "&q=" + HttpUtility.UrlEncode(str);

            //ストリームに書き込む
            sw.Write(postData);
            //ストリームを閉じる（書き込み終了）
            sw.Close();
            //書き込み終了を通知
            allDone.Set();
        }

        /// <summary>
        /// Created unsignaled and reset after each wait, so it gates every call.
        /// </summary>
        private ManualResetEvent allDone = new ManualResetEvent(false);


        #endregion




        /// <summary>
        /// Always reports success.
        /// </summary>
        public bool Test()
        {
            return true;
        }
    }


}
