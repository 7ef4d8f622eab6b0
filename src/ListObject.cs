using UnityEngine;
using System.Collections;

/// <summary>
/// One row of a prize or shop list. A PRIZE row is redeemed for tickets once it is unlocked by its
/// theme and by games played; an owned row with keys is selected by writing each key's value. A
/// SHOP row buys its id from the store and shows the title and price strings it is given.
/// </summary>
public class ListObject : MonoBehaviour
{
	public enum LIST_TYPE
	{
		PRIZE,
		SHOP
	}
	
	private ArrayList keys;
	private ArrayList values;
	private string themeId;
	private int gpLevel;
	private string buyId;
	private int numTickets;
	private LIST_TYPE type;
	private string titleKey;
	private string priceKey;
	private Texture2D thumbnail;
	
	private bool themeLocked;
	private bool levelLocked;
	private bool owned;
	private bool affordable;
	
	private Renderer thumbnailRenderer;
	private TextMesh titleText;
	private TextMesh priceText;
	private Renderer lockRenderer;
	private Renderer selectedRenderer;
	
	private FE fe;
	private GameFlow gameFlow;
	private Vector3 pressPosition;
	
	private void Awake()
	{
		thumbnailRenderer = transform.Find("Thumbnail").renderer;
		titleText = (TextMesh)transform.Find("Title").GetComponent(typeof(TextMesh));
		priceText = (TextMesh)transform.Find("Price").GetComponent(typeof(TextMesh));
		lockRenderer = transform.Find("Lock").renderer;
		selectedRenderer = transform.Find("Selected").renderer;
		
		fe = (FE)GameObject.Find("FE").GetComponent(typeof(FE));
		gameFlow = (GameFlow)GameObject.Find("GameEngine").GetComponent(typeof(GameFlow));
	}
	
	private void Update()
	{
		// Store titles and prices may arrive after the row is built.
		if(type == LIST_TYPE.SHOP)
		{
			titleText.text = PlayerPrefs.GetString(titleKey);
			priceText.text = PlayerPrefs.GetString(priceKey);
		}
	}
	
	public void SetKeysValuesLists(ArrayList keys, ArrayList values)
	{
		this.keys = keys;
		this.values = values;
		UpdateSelected();
	}
	
	public void SetThemeId(string themeId)
	{
		this.themeId = themeId;
	}
	
	public void SetGpLevel(int gpLevel)
	{
		this.gpLevel = gpLevel;
	}
	
	public void SetBuyId(string buyId)
	{
		this.buyId = buyId;
	}
	
	public void SetNumTickets(int numTickets)
	{
		this.numTickets = numTickets;
	}
	
	public void SetType(LIST_TYPE type)
	{
		this.type = type;
		ShowState();
	}
	
	public void SetThumbnail(Texture2D thumbnail)
	{
		this.thumbnail = thumbnail;
		thumbnailRenderer.material.mainTexture = thumbnail;
	}
	
	public void SetTitle(string prefsKey)
	{
		titleKey = prefsKey;
	}
	
	public void SetPrice(string prefsKey)
	{
		priceKey = prefsKey;
	}
	
	public void UpdateIsPurchaseableLocked()
	{
		themeLocked = PlayerPrefsManager.GetSafeInt(themeId) != 1;
		levelLocked = ScoreManager.GetGamesPlayed() < gpLevel && !fe.IsTimeSaver();
		owned = !IsLocked() && (numTickets == 0 || PlayerPrefsManager.GetSafeInt(buyId) == 1 || fe.IsTimeSaver());
		ShowState();
	}
	
	public void UpdateTotalTickets()
	{
		affordable = ScoreManager.GetTickets() >= numTickets;
		ShowState();
	}
	
	public void UpdateSelected()
	{
		ShowState();
	}
	
	public bool IsSelected()
	{
		if(!HasKeys())
		{
			return false;
		}
		for(int i = 0; i < keys.Count; i++)
		{
			if(PlayerPrefsManager.GetSafeString((string)keys[i]) != (string)values[i])
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// The confirm window's Yes: pays the tickets, marks the row bought and selects it.
	/// </summary>
	public void RedeemItem()
	{
		ScoreManager.SetTickets(ScoreManager.GetTickets() - numTickets);
		PlayerPrefsManager.SetSafeInt(buyId, 1);
		if(HasKeys())
		{
			Select();
		}
	}
	
	private void OnMouseDown()
	{
		pressPosition = transform.position;
	}
	
	// A release is a tap only if the row has not moved with a list drag since it was pressed.
	private void OnMouseUpAsButton()
	{
		if(fe.IsConfirmWindowShowing() || fe.IsThumbnailLargeEnabled() || transform.position != pressPosition)
		{
			return;
		}
		gameFlow.PlaySelectSfx();
		
		if(type == LIST_TYPE.SHOP)
		{
			if(GameFlow.IsOnlineConnected())
			{
				StoreKit.Purchase(buyId);
			}
			else
			{
				fe.ShowNotConnectedWindow();
			}
		}
		else if(themeLocked)
		{
			if(themeId == StoreKit.GetUpgradeString())
			{
				fe.GoToShopUpgrade();
			}
			else
			{
				fe.GoToShopThemes();
			}
		}
		else if(levelLocked || (!owned && !affordable))
		{
			fe.SetThumbnailLarge(thumbnail, Color.grey);
		}
		else if(owned)
		{
			if(HasKeys())
			{
				Select();
			}
			else
			{
				fe.SetThumbnailLarge(thumbnail, Color.white);
			}
		}
		else
		{
			fe.ShowConfirmWindow(this);
		}
	}
	
	private bool IsLocked()
	{
		return themeLocked || levelLocked;
	}
	
	private bool HasKeys()
	{
		return keys != null && keys.Count > 0;
	}
	
	private void Select()
	{
		for(int i = 0; i < keys.Count; i++)
		{
			PlayerPrefsManager.SetSafeString((string)keys[i], (string)values[i]);
		}
		fe.UpdateSelectedItems();
	}
	
	/// <summary>
	/// Lock and selection marks, thumbnail tint and, on a PRIZE row, the state in the price text.
	/// </summary>
	private void ShowState()
	{
		if(type == LIST_TYPE.SHOP)
		{
			lockRenderer.enabled = false;
			selectedRenderer.enabled = false;
			thumbnailRenderer.material.color = Color.white;
			return;
		}
		bool selected = IsSelected();
		lockRenderer.enabled = IsLocked();
		selectedRenderer.enabled = selected;
		thumbnailRenderer.material.color = (IsLocked() || (!owned && !affordable)) ? Color.grey : Color.white;
		
		if(selected)
		{
			priceText.text = "Selected";
		}
		else if(themeLocked)
		{
			priceText.text = "Locked: theme";
		}
		else if(levelLocked)
		{
			priceText.text = "Locked: " + gpLevel + " games";
		}
		else if(owned)
		{
			priceText.text = "Owned";
		}
		else
		{
			priceText.text = numTickets.ToString("N0");
		}
	}
}
