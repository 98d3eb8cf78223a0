using Stores;
using UnityEngine;

/// <summary>
/// The web build's purchases (2x game speed, 3x emeralds, epic skins) through the web store, which
/// sells the app stores' products under the same ids; a bought one is granted as there.
/// </summary>
public class IAPManagerKong : MonoBehaviour
{
    public static IAPManagerKong Instance;

    void Awake()
    {
        Instance = this;
    }

    public void buy2xGameSpeed()
    {
        clickedBuyItemButton("idlehd.2xspeed");
    }

    public void clickedBuyItemButton(string itemId)
    {
        WebStore.BuyItem(itemId, IAPManagerMobile.Instance.grantProduct, reason => Debug.Log("purchase of " + itemId + " failed: " + reason));
    }
}
