/*
 * Shows a paged, filterable list of Facebook friends in two modes: a score board and an invite
 * picker. Once the player is logged in, Update reads currentGettingList and sends the matching
 * Graph request. The handler parses the reply into FriendItemData, then showList and initList
 * rebuild the view. rawListData holds the whole reply, filteredListData the filter's view of it,
 * and initPage draws up to itemsPerPage rows starting at itemOffset. isOnInvite is set by the
 * request methods and decides how rows are labelled and whether clicking a row selects it for the
 * invite dialog.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvneRia;
using SimpleJSON;

public class GUIFriendList : MonoBehaviour
{
	/// <summary>
	/// Vertical spacing of rows in container units: row i sits at y = -120 * i, so the third row (i
	/// = 2) is at -240.
	/// </summary>
	private float itemHeight = 120;
	public string defaultTextureName = string.Empty;
	
	public GameObject itemContainer;
	public List<FriendItemData> pageData;
	public List<MG_UIImageButton> listItems;
	/// <summary>
	/// Pending request read by Update: 0 asks for scores, 1 for the invite list, -1 means nothing
	/// is pending. Awake sets 0, so scores load as soon as login is seen.
	/// </summary>
	public int currentGettingList = -1;
	public UIInput inputFilter;
	public MG_UIImageButton buttonBack, buttonNext;
	
	public MG_UIImageButton buttonLogin;
	public MG_UIImageButton buttonInvite, buttonSendInvite;
	
	/// <summary>
	/// Passing false returns to the login view. The send button is hidden either way and only comes
	/// back through onClickSelectFriend.
	/// </summary>
	public void showList(bool isShown = true)
	{
		buttonLogin.collider.enabled = true;
		NGUITools.SetActive(buttonNext.gameObject, isShown);
		NGUITools.SetActive(buttonBack.gameObject, isShown);
		NGUITools.SetActive(inputFilter.gameObject, isShown);
		NGUITools.SetActive(itemContainer.gameObject, isShown);
		NGUITools.SetActive(buttonLogin.gameObject, !isShown);
		NGUITools.SetActive(buttonInvite.gameObject, isShown);
		NGUITools.SetActive(buttonSendInvite.gameObject, false);
	}
	
	private void Awake()
	{
		currentGettingList = 0;
		itemContainer = transform.Find("ItemContainer").gameObject;
		inputFilter = transform.Find("InputFilter").GetComponent<UIInput>();
		
		buttonNext = transform.Find("ButtonNext").GetComponent<MG_UIImageButton>();
		buttonBack = transform.Find("ButtonBack").GetComponent<MG_UIImageButton>();
		
		buttonLogin = transform.Find("ButtonLogin").GetComponent<MG_UIImageButton>();
		// These two buttons are found scene-wide by name rather than under this object, so they
		// must be active when Awake runs, since GameObject.Find skips inactive objects.
		buttonInvite = GameObject.Find("ButtonInvite").GetComponent<MG_UIImageButton>();
		buttonSendInvite = GameObject.Find("ButtonSendInvite").GetComponent<MG_UIImageButton>();
		
		NGUITools.SetActive(buttonInvite.gameObject, false);
		NGUITools.SetActive(buttonSendInvite.gameObject, false);
		NGUITools.SetActive(buttonNext.gameObject, false);
		NGUITools.SetActive(buttonBack.gameObject, false);
		NGUITools.SetActive(inputFilter.gameObject, false);
		NGUITools.SetActive(itemContainer.gameObject, false);
		NGUITools.SetActive(buttonLogin.gameObject, true);
		
		UIEventListener.Get(inputFilter.gameObject).onSubmit = onFilterSubmit;
		UIEventListener.Get(buttonNext.gameObject).onClick = onClickNext;
		UIEventListener.Get(buttonBack.gameObject).onClick = onClickBack;
		UIEventListener.Get(buttonLogin.gameObject).onClick = onClickLogin;
		UIEventListener.Get(buttonInvite.gameObject).onClick = onClickInvite;
		UIEventListener.Get(buttonSendInvite.gameObject).onClick = onClickSendInvite;
	}
	
	public void onFilterSubmit(GameObject go)
	{
		filterList(inputFilter.text);
	}
	
	public void filterList(string keyword)
	{
		if(rawListData == null || rawListData.Count == 0)
			return;
		
		if(keyword == null || keyword.Length == 0)
		{
			filteredListData = rawListData;
		}
		else
		{
			filteredListData = new List<FriendItemData>();
			for(int i = 0; i < rawListData.Count; i++)
			{
				// Case-insensitive substring match: the keyword "an" keeps "Anna" and "Dan". Kept
				// items retain their index, so the shown ranks stay those of the full list.
				if(rawListData[i].name.ToLower().Contains(keyword.ToLower()))
					filteredListData.Add(rawListData[i]);
			}
		}
		
		initPage(0);
	}
	
	/// <summary>
	/// Static, so the textures are shared by every instance and outlive the row objects. The key is
	/// the picture URL.
	/// </summary>
	public static Dictionary<string, Texture2D> pictureCache = null;
	
	public void getScoresApp(string appId, Action<string, object> onComplete)
	{
		// The mode is set at request time because initList and initPage read it when the reply
		// arrives.
		isOnInvite = false;
		GUINetPreloader.show();
		SocialManager.log("getScoresApp "+appId);
		string url;
		
		// getScoresHandler reads user/id, user/name, user/picture/data/url and score from each
		// entry of this reply.
		url = appId + "/scores?fields=score,user.fields(name,picture.width(100).height(100))";
		
		Facebook.instance.graphRequest(url, onComplete);
	}
	
	public void getInvite(Action<string, object> onComplete)
	{
		isOnInvite = true;
		GUINetPreloader.show();
		Facebook.instance.graphRequest("me/friends?fields=installed,name,picture.height(100).width(100)", onComplete);
	}
	
	private void getInviteHandler(string error, object result)
	{
		SocialManager.log ("onCompleteGetInvite");
		try
		{
			// A missing key or a wrong shape throws and is caught below, which leaves the old list
			// on screen. Only result is read, not error.
			var dict = result as Dictionary<string, object>;
			var data = dict["data"] as List<object>;
			List<FriendItemData> list = new List<FriendItemData>();
			
			for(int i = 0; i < data.Count; i++)
			{
				var _data = data[i] as Dictionary<string, object>;
				// Only friends without an installed key are listed, each with a score of 0.
				if(!_data.ContainsKey("installed"))
				{
					list.Add(new FriendItemData(
						_data["id"].ToString(),
						_data["name"].ToString(),
						Utils.getChildDictWPath(
							_data, "picture/data")["url"].ToString(),
						0, false));
				}
			}
			
			showList();
			initList(list);
		}
		catch(Exception ex)
		{
			SocialManager.log("GETSCORES EX:: " + ex.Message);
		}
		// Runs after success and after a caught exception, so the preloader is hidden either way.
		GUINetPreloader.hide();
	}
	
	public bool isOnInvite = false;
	
	public IEnumerator setPicture(string url, UITexture target)
	{
		if(pictureCache == null)
			pictureCache = new Dictionary<string, Texture2D>();
		
		if(pictureCache.ContainsKey(url))
		{
			if(target != null)
				target.mainTexture = pictureCache[url];
			
			yield break;
		}
		
		WWW www = new WWW(url);
		yield return www;
		// Two rows can request the same URL at once. The second to finish finds the key already
		// added, and Add would otherwise throw. A failed download is not cached, so a later page
		// asks again.
		if(!pictureCache.ContainsKey(url) && www.error == null)
			pictureCache.Add(url, www.texture);
			
		if(target != null)
				target.mainTexture = www.texture;
		
	}
	
	private void getScoresHandler(string error, object result)
	{
		SocialManager.log("getScoresHandler");
		
		try
		{
			var dict = result as Dictionary<string, object>;
			var data = dict["data"] as List<object>;
			List<FriendItemData> list = new List<FriendItemData>();
			
			for(int i = 0; i < data.Count; i++)
			{
				var _data = data[i] as Dictionary<string, object>;

				// score must parse as an int, or the exception drops the whole reply.
				list.Add(new FriendItemData(
					Utils.getChildDict(_data, "user")["id"].ToString(),
					Utils.getChildDict(_data, "user")["name"].ToString(),
					Utils.getChildDictWPath(_data, "user/picture/data")["url"].ToString(),
					int.Parse(_data["score"].ToString()), false)
				);
				SocialManager.log("list: " + list[i].name + ":" + list[i].score);
			}
			
			showList();
			initList(list);
		}
		catch(Exception ex)
		{
			SocialManager.log("GETSCORES EX:: " + ex.Message);
		}
		GUINetPreloader.hide();
	}
	
	public void onClickInvite(GameObject go)
	{
		// Queues the other mode's request for Update: from invite mode it queues scores (0),
		// otherwise the invite list (1). The rows change only when the reply arrives.
		currentGettingList = isOnInvite ? 0 : 1;
	}
	
	public int itemsPerPage = 4;

	public void onClickNext(GameObject go)
	{
		// Lists shorter than a page don't page. Next wraps around: with 10 items and 4 per page
		// the offsets go 0, 4, 8, then 12 is not below 10, so it returns to 0.
		if(filteredListData == null || filteredListData.Count < itemsPerPage)
			return;
		
		if(itemOffset + itemsPerPage < filteredListData.Count)
		{
			initPage(itemOffset + itemsPerPage);
		}
		else
		{
			initPage(0);
		}
	}
	
	public void onClickBack(GameObject go)
	{
		if(filteredListData == null || filteredListData.Count < itemsPerPage)
			return;
		
		if(itemOffset - itemsPerPage >= 0)
		{
			initPage(itemOffset - itemsPerPage);
		}
		else
		{
			// Back from the first page jumps to the start of the last page: 10 items give
			// remainder 2 and offset 8, while 8 items give remainder 0 and offset 4.
			int remainder = filteredListData.Count % itemsPerPage;
			if(remainder > 0)
				initPage(filteredListData.Count - remainder);
			else
				initPage(filteredListData.Count - itemsPerPage);
		}
	}
	
	public void onClickLogin(GameObject go)
	{
		SocialManager.instance.login();
	}
	
	public int itemOffset = 0;
	
	/// <summary>
	/// filteredListData is either rawListData itself or a subset of its objects, so a selection
	/// made through one is seen in the other.
	/// </summary>
	public List<FriendItemData> filteredListData;
	public List<FriendItemData> rawListData;
	
	public void removeAllItems()
	{
		if(listItems != null)
		{
			for(int i = 0; i < listItems.Count; i++)
				Destroy(listItems[i].gameObject);
			listItems.Clear();
		}
	}
	
	public void initList(List<FriendItemData> data = null)
	{
		// Replaces the whole list and clears the filter text and the selection count. data may be
		// null.
		rawListData = data;
		inputFilter.text = string.Empty;
		nSelectedItems = 0;
		
		if(rawListData != null && rawListData.Count > 0)
		{
			if(!isOnInvite)
			{
				// Scores follow FriendItemData's own ordering, reversed. Invite lists keep the
				// order of the reply.
				rawListData.Sort();
				rawListData.Reverse();
			}
			
			// Indexes are set after sorting and before any filter, so each rank shown as index + 1
			// stays fixed.
			assignListItemIndex();
			
			filteredListData = rawListData;
			initPage(0);
		}
		else
		{
			// On an empty or null result the old rows are destroyed and the send button is hidden.
			filteredListData = rawListData;
			removeAllItems();
			NGUITools.SetActive(buttonSendInvite.gameObject, false);
		}
	}
	
	private void assignListItemIndex()
	{
		if(rawListData != null && rawListData.Count > 0)
		{
			for(int i = 0; i < rawListData.Count; i++)
				rawListData[i].index = i;
		}
	}
	
	public void initPage(int iOffset = -1)
	{
		// The default of -1 redraws the page at the current itemOffset.
		if(iOffset >= 0)
			itemOffset = iOffset;
		
		pageData = new List<FriendItemData>();

		for(int i = 0; i < itemsPerPage; i++)
		{
			// The last page can be short: 10 items at offset 8 give 2 rows.
			if(itemOffset + i > filteredListData.Count - 1)
				break;
			
			pageData.Add(filteredListData[itemOffset + i]);
		}
		
		if(pageData != null)
		{
			removeAllItems();
			listItems = new List<MG_UIImageButton>();
			for(int i = 0; i < pageData.Count; i++)
			{
				GameObject go = (GameObject)Instantiate(Prefabs.instance.pfFriendListItem);
				MG_UIImageButton btn = go.GetComponent<MG_UIImageButton>();
				btn.isNoScaleH = true;
				btn.isNoScaleV = true;
				
				// The last row drops its separator.
				if(i == pageData.Count - 1)
					Destroy(btn.transform.Find("Separator").gameObject);
				
				listItems.Add(btn);
				btn.buttonID = i;
				btn.transform.parent = itemContainer.transform;
				btn.transform.localScale = new Vector3(1, 1, 1);
				btn.transform.localPosition = new Vector3(0, -itemHeight * i, 0);
				
				// The data reference lets onClickSelectFriend reach the item from the clicked
				// GameObject.
				go.GetComponent<GUIFriendListItem>().data = pageData[i];
				btn.transform.Find("LabelName").GetComponent<UILabel>().text = (pageData[i].index + 1) + ". " + pageData[i].name;
				if(!isOnInvite)
					btn.transform.Find("LabelScore").GetComponent<UILabel>().text = pageData[i].score.ToString();
				else
				{
					btn.transform.Find("LabelScore").GetComponent<UILabel>().text = string.Empty;
					UIEventListener.Get(btn.gameObject).onClick = onClickSelectFriend;
				}
				
				// Each row does its own cache lookup or download and gets its texture when that
				// finishes.
				StartCoroutine(setPicture(
					pageData[i].picture,
					btn.transform.Find("Icon").GetComponent<UITexture>()));
				
				if(isOnInvite)
					refreshItemSelection(go.GetComponent<GUIFriendListItem>());
				else
					NGUITools.SetActive(btn.transform.Find("Select").gameObject, false);
			}
			
			// In invite mode the invite button serves as the way back to scores.
			buttonInvite.label.text = isOnInvite ? "BACK" : "INVITE FRIEND";
		}
	}
	
	public void onClickSelectFriend(GameObject go)
	{
		if(!isOnInvite)
			return;
		
		GUIFriendListItem gofl = go.GetComponent<GUIFriendListItem>();
		gofl.data.isSelected = !gofl.data.isSelected;
		// nSelectedItems is changed by toggles and cleared by initList. Selection is stored on the
		// shared FriendItemData, so it survives paging and filtering, and each row redraws from it.
		nSelectedItems += gofl.data.isSelected ? 1 : -1;
		
		refreshItemSelection(gofl);
		NGUITools.SetActive(buttonSendInvite.gameObject, nSelectedItems > 0);
	}
	
	public void refreshItemSelection(GUIFriendListItem item)
	{
		// For a chosen friend the score label shows SELECTED, since invite rows have no score.
		NGUITools.SetActive(item.transform.Find("Select").gameObject, item.data.isSelected);
		item.transform.Find("LabelScore").GetComponent<UILabel>().text =
			item.data.isSelected ? "SELECTED" : string.Empty;
	}
	
	private int nSelectedItems = 0;
	
	public void onClickSendInvite(GameObject go)
	{
		string tagIDs = string.Empty;
		
		// Scans rawListData rather than the filtered view, so friends who were selected and then
		// filtered out are still invited. The ids are joined with commas, as in "11,42".
		for(int i = 0; i < rawListData.Count; i++)
		{
			if(rawListData[i].isSelected)
			{
				if(tagIDs.Length > 0)
					tagIDs += ",";
					
				tagIDs += rawListData[i].id;
			}
		}
		
		if(tagIDs.Length > 0)
		{
			Dictionary<string, string> data = new Dictionary<string, string>(3);
			data.Add("message", "Let's play Nova Squad!");
			data.Add("title", "Invite to Nova Squad");
			data.Add("to", tagIDs);
			
			FacebookAndroid.showDialog("apprequests", data);
		}
	}
	
	private void Start()
	{
		
	}
	
	/// <summary>
	/// Fills the invite view with 1000 made-up friends whose scores run from 0 to 10000, without
	/// any request.
	/// </summary>
	public void test()
	{
		List<FriendItemData> list = new List<FriendItemData>();
		for(int i = 0; i < 1000; i++)
		{
			list.Add(new FriendItemData(
				string.Empty,
				"Friend " + (i + 1), "https://pictures.example/profile/sample.jpg",
				Mathf.RoundToInt(UnityEngine.Random.value * 10000), false)
			);
		}
		
		isOnInvite = true;
		showList();
		initList(list);
	}
	
	
	private void Update()
	{
		// A queued request waits until login. Resetting to -1 right after the call stops it from
		// being sent again every frame.
		if(DataControl.isFacebookLoggedIn)
		{
			switch(currentGettingList)
			{
				case 0:
					getScoresApp(DataControl.appID, getScoresHandler);
					currentGettingList = -1;
					break;
					
				case 1:
					getInvite(getInviteHandler);
					currentGettingList = -1;
					break;
			}
		}
	}
}

public class GUIFriendListItem : MonoBehaviour
{
	/// <summary>
	/// Set by initPage to the same object held in rawListData, so a toggled isSelected is seen by
	/// onClickSendInvite.
	/// </summary>
	public FriendItemData data;

	private void Start()
	{
		
	}
	
	private void Update()
	{
	
	}
	
}
