using UnityEngine;

/// <summary>
/// One store item, priced in gems when useGems is set, otherwise by formattedPrice.
/// </summary>
[System.Serializable]
public class StoreProduct
{
    public Texture2D icon;
    public Texture2D disabledIcon;
    public ProductID productID;

    [HideInInspector]
    public string formattedPrice = "---";

    public LocalizedString description;

    /// <summary>
    /// should this products use gems instead of dollars to buy
    /// </summary>
    public bool useGems = false;

    public int gemCost;

    public int recivedAmount;

    public string testPrice;

    /// <summary>
    /// Puts the received amount into the first % of the localized description.
    /// </summary>
    public void SetupDescription()
    {
        description.InsertSubStrings(new string[]
            {
                recivedAmount.ToString()
            });
    }
}
