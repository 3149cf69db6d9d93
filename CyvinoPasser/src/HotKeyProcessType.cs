namespace Cyvino.Passer
{
	/// <summary>
	/// ホットキー対応プロセスの種類を表す列挙型
	/// </summary>
	public enum HotKeyProcessType
	{
		/// <summary>メインフォーム起動プロセス</summary>
		OpenMainForm,
		/// <summary>短文フォーム起動プロセス</summary>
		OpenSentenceForm,
		/// <summary>短文貼り付けプロセス</summary>
		PasteSentence,
		/// <summary>貼り付けプロセス</summary>
		PasteClipboard,
		/// <summary>スクリプト実行プロセス</summary>
		ExecScript,
		/// <summary>マクロ実行プロセス</summary>
		ExecMacro,
		/// <summary>キー記録プロセス</summary>
		KeyRecord,
		/// <summary>キー再生プロセス</summary>
		KeyPlay,
	}

}
