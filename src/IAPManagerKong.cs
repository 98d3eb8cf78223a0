using Stores;
using UnityEngine;

/// <summary>
/// The web build's purchase of 2x game speed through the web store.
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
        WebStore.BuyItem("2xgamespeed", OnBought, OnFailed);
    }

    private void OnBought(string itemId)
    {
        Debug.Log("purchased " + itemId);
        GameManager.Instance.iap2xGameSpeed = true;
        GameManager.Instance.settings2xGameSpeed = true;
        DataManager.Instance.saveData(false);
    }

    private void OnFailed(string reason)
    {
        Debug.Log("purchase of 2x game speed failed: " + reason);
    }
}
