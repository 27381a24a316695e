using Boomlagoon.JSON;

public class UserMetaProfile
{
	public delegate void MetaProfileUpdated();
	public event MetaProfileUpdated MetaProfileUpdatedListeners;

	public bool HasUserMadePurchases { get; private set; }

	public UserMetaProfile()
	{
	}
		
	public void ParseMetaProfile(JSONObject json)
	{
		if(json.ContainsKey("donePurchases"))
		{
			HasUserMadePurchases = json.GetBoolean("donePurchases");
		}

		if (MetaProfileUpdatedListeners != null)
		{
			MetaProfileUpdatedListeners();
		}
	}
		
	//If we make a purchase we want to keep track of that for some other features. We don't want to ask SPT again.
	public void PurchaseMade()
	{
		HasUserMadePurchases = true;
	}
}
