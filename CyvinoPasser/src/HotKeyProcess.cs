using System.Windows.Forms;

namespace Cyvino.Passer
{
	/// <summary>
	/// ホットキー入力チェック後の処理情報
	/// </summary>
	public class HotKeyProcess
	{
		/// <summary>
		/// 処理タイプ
		/// </summary>
		public HotKeyProcessType ProcessType;
		/// <summary>
		/// 入力したキー
		/// </summary>
		public int HotKey;
		/// <summary>
		/// マクロの識別子
		/// </summary>
		public string Id;
		/// <summary>
		/// 貼り付ける文章、スクリプト、またはマクロの引数
		/// </summary>
		public string Value;
		/// <summary>
		/// 文章情報
		/// </summary>
		public SentenceInfo SentenceInfo;
	}
}
