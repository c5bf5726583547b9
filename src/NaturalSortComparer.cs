/*
 * 自然順でソートします。
 */

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


/// <summary>
/// 自然順でソートするクラスです。
/// </summary>
/// <typeparam name="T">ソート対象の型を指定します。現在はstringのみ対応。</typeparam>
public class NaturalSortComparer<T> : IDisposable, IComparer<string>
{
	/// <summary>
	/// 昇順で比較するかどうかを返します。
	/// </summary>
	private bool isAscending;

	/// <summary>
	/// 文字列のパース結果を一時的に格納しておくテーブルです。
	/// </summary>
	private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="inAscendingOrder">昇順で比較するかどうか。(規定：true)</param>
	public NaturalSortComparer(bool inAscendingOrder = true)
	{
		this.isAscending = inAscendingOrder;
	}

	/// <summary>
	/// 自然順でソートします。
	/// </summary>
	/// <param name="x">比較対象1</param>
	/// <param name="y">比較対象2</param>
	/// <returns>比較値。x &lt; y: 負数、x == y : 0、x &gt; y : 正数</returns>
	int IComparer<string>.Compare(string x, string y)
	{
		// 同じ文字列なら、一致扱いで終了。
		if (x == y)
		{
			return 0;
		}

		// Spaces are removed and the capturing group keeps digit runs as separate parts. For
		// example, "item 10b" becomes ["item", "10", "b"], and "10a" becomes ["", "10", "a"].
		string[] x1;
		if (!this.table.TryGetValue(x, out x1))
		{ // キャッシュがないならば

			// 「文字」と「数値」の羅列に分解する。
			x1 = Regex.Split(x.Replace(" ", string.Empty), "([0-9]+)");

			// キャッシュしておく。
			this.table.Add(x, x1);
		}

		string[] y1;
		if (!this.table.TryGetValue(y, out y1))
		{ // キャッシュがないならば

			// 「文字」と「数値」の羅列に分解する。
			y1 = Regex.Split(y.Replace(" ", string.Empty), "([0-9]+)");

			// キャッシュしておく。
			this.table.Add(y, y1);
		}

		int returnVal;

		// Parts are compared pairwise until the first difference. "a2" against "a10" compares 2
		// with 10, so "a2" sorts first.
		for (int i = 0; i < x1.Length && i < y1.Length; i++)
		{
			if (x1[i] != y1[i])
			{ // 「文字」と「数値」が順に見ていって、最初に差があったところで比較します。

				returnVal = PartCompare(x1[i], y1[i]);
				// Parts of equal value ("01" and "1") go on to the next part. Descending order
				// negates every result.
				if (returnVal != 0)
				{
					return this.isAscending ? returnVal : -returnVal;
				}
			}
		}

		// 後ろに余ってる方が大きい。
		if (y1.Length > x1.Length) returnVal = -1;
		else if (x1.Length > y1.Length) returnVal = 1;
		else returnVal = 0;

		// Strings that differ only in spaces split into identical parts and compare as equal.
		return this.isAscending ? returnVal : -returnVal;
	}

	/// <summary>
	/// 「文字」と「数値」として比較します。
	/// </summary>
	/// <param name="left">比較したい値1</param>
	/// <param name="right">比較したい値2</param>
	/// <returns>比較結果。0なら等しい値。負数ならleftが小さい。正数なら、leftが大きい。</returns>
	private static int PartCompare(string left, string right)
	{
		int x, y;

		// A part that is not a number, or is a digit run beyond int range, is compared as text
		// instead.
		if (!int.TryParse(left, out x))
			return left.CompareTo(right);


		if (!int.TryParse(right, out y))
			return left.CompareTo(right);

		return x.CompareTo(y);
	}

	/// <summary>
	/// リソースを全て破棄します。
	/// </summary>
	public void Dispose()
	{
		// The comparer cannot be used after Dispose, because the cache is gone.
		this.table.Clear();
		this.table = null;
	}
}
