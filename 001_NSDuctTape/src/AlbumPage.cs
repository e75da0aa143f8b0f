/*
 * Fetches one album page from the server through DataFetch, keyed by a type string and a page
 * number. The constructor with no arguments never downloads.
 */
using System.Collections.Generic;

/// <summary>
/// 図鑑の1ページ。種別 (body, arm1..3, material, blueprint) とページ番号で引く。
/// 引数なしはキャッシュ削除用で、取得はしない。
/// </summary>
public class AlbumPage : TwoParamData<string, int>
{
	public AlbumPage() : base(null, 0, false) { }
	public AlbumPage(string type, int page, bool download = true) : base(type, page, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "AlbumPage" }, { "type", key1 }, { "page", key2 }};
	}
}
