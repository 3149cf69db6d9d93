namespace Cyvino.Passer
{
	/// <summary>
	/// プログラムの状態を表す列挙型です。
	/// </summary>
	public enum ProgramStatus
	{
		/// <summary>プログラム起動中</summary>
		Loading,
		/// <summary>ホットキー待受け状態</summary>
		Waiting,
		/// <summary>ホットキーをキャッチしアクティブウィンドウハンドル取得中</summary>
		SendMessaging,
		/// <summary>アクティブウィンドウハンドルを取得し、プログラムを終了中</summary>
		SendMessageClosing,
		/// <summary>メインフォーム起動中</summary>
		MainFormOpen,
		/// <summary>検索エンジン選択中</summary>
		SelectingSearchEngine,
		/// <summary>設定フォーム起動中</summary>
		SettingFormOpen,
		/// <summary>短文フォーム起動中</summary>
		SentenceFormOpen,
		/// <summary>下線部検索ボタン起動中</summary>
		PopupFormOpen,
		/// <summary>ソフト情報フォーム起動中</summary>
		VersionFormOpen,
		/// <summary>スクリプト実行中</summary>
		Executing,
		/// <summary>キー記録中</summary>
		KeyRecoding,
		/// <summary>ホットキーテキストボックスにフォーカスがある</summary>
		HotKeyTextBoxFocus
	}
}
