/*
 * Converts text into lowercase romaji for incremental search. GetYomi asks the IME for a reading
 * by reverse conversion; GetRomaji turns katakana into hiragana and full-width ASCII into
 * half-width, then walks the result kana by kana with ReadKana. ReadKana looks each kana up in a
 * table built once from two parallel strings and merges it with a following small kana. Long vowel
 * marks are dropped, small tsu doubles the next consonant, and any other character is kept
 * lowercased.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Cyvino.Utils;

namespace Cyvino.Components.IME
{
	/// <summary>
	/// IME を使った読みとローマ字の変換
	/// </summary>
	public class ImeLanguage
	{
		#region ローマ字表
		// かな 1 文字とローマ字 (同じ順番)
		private const string KANA =
			"あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわゐゑをん" +
			"がぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽゔぁぃぅぇぉゃゅょゎっ";
		private const string ROMAJI =
			"a i u e o ka ki ku ke ko sa shi su se so ta chi tsu te to na ni nu ne no ha hi fu he ho " +
			"ma mi mu me mo ya yu yo ra ri ru re ro wa wi we wo n " +
			"ga gi gu ge go za ji zu ze zo da di du de do ba bi bu be bo pa pi pu pe po vu " +
			"xa xi xu xe xo xya xyu xyo xwa xtu";

		// 拗音 (きゃ等) の小さい文字と母音
		private const string SMALL_Y = "ゃゅょ";
		private const string SMALL_Y_VOWEL = "auo";
		// ふぁ、しぇ等の小さい文字と母音
		private const string SMALL_V = "ぁぃぅぇぉ";
		private const string SMALL_V_VOWEL = "aiueo";

		private static readonly Dictionary<char, string> romajiDic = new Dictionary<char, string>();

		static ImeLanguage()
		{
			// Each kana at position i pairs with the i-th space-separated word, so a new kana
			// needs a word at the same position; a missing word throws IndexOutOfRangeException
			// and a repeated kana throws from Add.
			string[] romaji = ROMAJI.Split(' ');
			for (int i = 0; i < KANA.Length; i++)
			{
				romajiDic.Add(KANA[i], romaji[i]);
			}
		}
		#endregion

		/// <summary>
		/// IME の逆変換で読みを取得する
		/// </summary>
		/// <param name="text">文字列</param>
		/// <returns>読み (取得できない場合は元の文字列)</returns>
		public string GetYomi(string text)
		{
			IntPtr hKL = Win32.GetKeyboardLayout(0);
			IntPtr hIMC = Win32.ImmGetContext(IntPtr.Zero);
			try
			{
				// A zero-sized call returns the buffer size in bytes the list needs.
				int size = Win32.ImmGetConversionList(hKL, hIMC, text, IntPtr.Zero, 0, Win32.GCL_REVERSECONVERSION);
				if (size <= 0)
				{
					return text;
				}
				IntPtr buffer = Marshal.AllocHGlobal(size);
				try
				{
					// CANDIDATELIST { dwSize, dwStyle, dwCount, dwSelection, dwPageStart, dwPageSize, dwOffset[] }
					if (Win32.ImmGetConversionList(hKL, hIMC, text, buffer, size, Win32.GCL_REVERSECONVERSION) <= 0
						|| Marshal.ReadInt32(buffer, 8) <= 0)
					{
						return text;
					}
					// Offset 24 holds dwOffset[0], the first candidate's byte offset from the
					// start of the list.
					string yomi = Marshal.PtrToStringUni(IntPtr.Add(buffer, Marshal.ReadInt32(buffer, 24)));
					return string.IsNullOrEmpty(yomi) ? text : yomi;
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			finally
			{
				Win32.ImmReleaseContext(IntPtr.Zero, hIMC);
			}
		}

		/// <summary>
		/// キーボードで入力するローマ字を取得する (インクリメンタル検索用)
		/// </summary>
		/// <param name="text">文字列</param>
		/// <returns>小文字のローマ字 (かな以外の文字はそのまま小文字にする)</returns>
		public string GetRomaji(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			// カタカナをひらがなに、全角英数を半角に
			StringBuilder kana = new StringBuilder();
			foreach (char c in this.GetYomi(text))
			{
				if (c >= 'ァ' && c <= 'ヶ')
				{
					// Katakana 0x30A1-0x30F6 moves back 0x60 into hiragana, e.g. カ 0x30AB becomes
					// か 0x304B.
					kana.Append((char)(c - 0x60));
				}
				else if (c >= '！' && c <= '～')
				{
					// Full-width 0xFF01-0xFF5E moves back 0xFEE0 to ASCII, e.g. Ａ 0xFF21 becomes A
					// 0x41.
					kana.Append((char)(c - 0xFEE0));
				}
				else
				{
					kana.Append(c);
				}
			}
			string s = kana.ToString();
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < s.Length)
			{
				// 長音は入力しない
				if (s[i] == 'ー')
				{
					i++;
					continue;
				}
				// 促音は次の子音を重ねる
				if (s[i] == 'っ')
				{
					int next = i + 1;
					string r = ReadKana(s, ref next);
					// Only a consonant start is doubled, e.g. っか gives "kka" and っちゃ "ccha";
					// before vowels, n-rows, x-spelled small kana or non-kana, っ falls through and
					// is read alone as "xtu".
					if (r != null && "aiueonx".IndexOf(r[0]) < 0)
					{
						sb.Append(r[0]).Append(r);
						i = next;
						continue;
					}
				}
				int end = i;
				string romaji = ReadKana(s, ref end);
				if (romaji != null)
				{
					sb.Append(romaji);
					i = end;
				}
				else
				{
					// Non-kana characters are copied lowercased one at a time.
					sb.Append(char.ToLowerInvariant(s[i]));
					i++;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// 位置 index のかな (拗音等は 2 文字) をローマ字にし、index を進める
		/// </summary>
		/// <returns>ローマ字 (かなでない場合は null)</returns>
		private static string ReadKana(string s, ref int index)
		{
			string r;
			if (index >= s.Length || !romajiDic.TryGetValue(s[index], out r))
			{
				return null;
			}
			index++;
			if (index < s.Length)
			{
				// The two small-kana sets share no character, so at most one merge applies.
				int y = SMALL_Y.IndexOf(s[index]);
				int v = SMALL_V.IndexOf(s[index]);
				// i-ending syllables of two or more letters merge, e.g. き+ゃ gives "kya", し+ょ
				// "sho", ぢ+ゅ "dyu"; plain い "i" is excluded.
				if (y >= 0 && r.Length >= 2 && r.EndsWith("i"))
				{
					// きゃ kya、しゃ sha、ちゃ cha、じゃ ja
					string head = r.Substring(0, r.Length - 1);
					r = (head == "sh" || head == "ch" || head == "j" ? head : head + "y") + SMALL_Y_VOWEL[y];
					index++;
				}
				else if (v >= 0)
				{
					string combined = null;
					if (r == "te" || r == "de")
					{
						// てぃ thi、でぃ dhi
						combined = r.Substring(0, 1) + "h" + SMALL_V_VOWEL[v];
					}
					else if (r == "u")
					{
						// うぃ wi、うぇ we
						combined = "w" + SMALL_V_VOWEL[v];
					}
					else if (r == "fu" || r == "vu" || r == "tsu" || r == "shi" || r == "chi" || r == "ji")
					{
						// ふぁ fa、しぇ she、ちぇ che、じぇ je
						combined = r.Substring(0, r.Length - 1) + SMALL_V_VOWEL[v];
					}
					// Small vowels after other kana are not merged and are read next as their own
					// x-spelling, e.g. きぇ gives "ki" then "xe".
					if (combined != null)
					{
						r = combined;
						index++;
					}
				}
			}
			return r;
		}
	}
}
