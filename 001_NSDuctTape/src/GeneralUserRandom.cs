/*
 * Random user search. Start adds a list window and either reuses the user list cached in
 * StateParams or fetches a fresh one. Refresh loads the searched users, shows them with the wide
 * sort, and stores them back so a later Start with the same state can reuse them.
 */
using System.Collections;
using UnityEngine;

public class GeneralUserRandom : GeneralRoom
{
	public GameObject randomFindPrefab;
	GameObject randomFindWindow;
	
	private void Start()
	{
		//状態を保持する画面の追加
		randomFindWindow = (Instantiate(randomFindPrefab) as GameObject);
		randomFindWindow.transform.name = "randomFwindow";
		randomFindWindow.SetParentEx(gameObject, false);
		randomFindWindow.GetComponent<UIRect>().SetAnchor( gameObject, 10, 80, -10, -10 );
		
		// An empty cached list triggers a fetch.
		if (((FuzzyValue)StateParams["list"]).Count <= 0)
			StartCoroutine( Refresh() );
		else
		{
			var users = (FuzzyValue) StateParams["list"];
			randomFindWindow.GetComponent<UserList>().Initialize(users, UserList.WideSortList);
		}
	}
	
	IEnumerator Refresh()
	{
		var users = new SearchedUsers();
		yield return StartCoroutine(users);
		randomFindWindow.GetComponent<UserList>().Initialize(users.Data, UserList.WideSortList);
		stateParams["list"] = users.Data;
	}
	
	public void onClickReFind()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		StartCoroutine(Refresh());
	}
}
