using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// App-store purchases: a paid product is granted and the game saved; a failed purchase changes
/// nothing.
/// </summary>
public class IAPManagerMobile : MonoBehaviour
{
    public static IAPManagerMobile Instance;

    // Set by IAPPanelGems on Fridays while connected: gem packs give twice the gems.
    public bool isSale;

    // Gems of each gem pack, by product id.
    private static readonly Dictionary<string, int> gemPacks = new Dictionary<string, int> {
        { "gems1", 200 }, { "gems2", 1100 }, { "gems3", 2400 }, { "gems4", 5000 }, { "gems5", 13000 }
    };

    void Awake()
    {
        Instance = this;
    }

    public void clickedBuyProductButton(string productId)
    {
        StoreController.InitiatePurchase(productId, grantProduct, OnPurchaseFailed);
    }

    // A paid product, from the app store or the web store (IAPManagerKong).
    public void grantProduct(string productId)
    {
        Debug.Log("purchased " + productId);
        GameManager gm = GameManager.Instance;
        switch (productId)
        {
            case "idlehd.2xspeed":
                gm.iap2xGameSpeed = true;
                gm.settings2xGameSpeed = true;
                break;
            case "3xemeralds":
                gm.iap3xEmeralds = true;
                break;
            case "skipads":
                gm.iapSkipAds = true;
                break;
            case "2xadrewards":
                gm.iap2xAdRewards = true;
                break;
            case "epicskins":
                gm.iapEpicSkins = true;
                gm.settingsEpicSkins = true;
                gm.settingsRareSkins = false;
                for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
                {
                    HeroManager.Instance.heroList[i].setActualUnit();
                }
                break;
            default:
                gm.gemsAmt += isSale ? gemPacks[productId] * 2 : gemPacks[productId];
                break;
        }
        DataManager.Instance.saveData(false);
    }

    private void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
    {
        Debug.Log("purchase of " + productId + " failed: " + reason);
    }
}
