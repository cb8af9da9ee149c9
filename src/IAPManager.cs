/*
 * Handles Google Play in-app purchases of ball items through the Prime31 GoogleIAB plugin. Start
 * initializes the plugin with a key and attaches the inventory and purchase handlers. RequestBuy
 * starts one purchase at a time, guarded by CanBuy, and every purchase result handler reopens that
 * gate. A successful purchase grants the ball through GameUIManager.BallAdd. RestorePurchases and
 * VerifyPurchased both query the inventory for all STORE_IDS. The isVerifyPurchased flag, set
 * before each query, decides whether the inventory result restores missing balls or strips bought
 * balls that no longer appear among the purchases.
 */
using UnityEngine;
using System.Collections.Generic;
using Talmeria.Up;

public class IAPManager : Singleton<IAPManager>
{
    /// <summary>
    /// Product id of the latest RequestBuy; purchaseFailedEvent reads it because the failure
    /// callback carries only an error text and a code.
    /// </summary>
    private string buyID;
    /// <summary>
    /// Purchase gate: cleared by RequestBuy and set again by purchaseSucceededEvent,
    /// purchaseFailedEvent and queryInventoryFailedEvent.
    /// </summary>
    private bool CanBuy = true;
    private bool onRequest;
    /// <summary>
    /// Chooses which branch queryInventorySucceededEvent takes; each inventory query sets it first.
    /// </summary>
    private bool isVerifyPurchased;

    private bool IsInitialized = false;

    /// <summary>
    /// The handlers are attached only here, so nothing resets CanBuy or hides the loading indicator
    /// for results that arrive before Start has run.
    /// </summary>
    void Start()
    {
        string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        Prime31.GoogleIAB.init(base64EncodedPublicKey);

        Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

        Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    public override void ReleaseInstance()
    {

    }

    #region Event Function
    /// <summary>
    /// Hides the loading indicator that RestorePurchases showed, then either verifies or restores,
    /// depending on which call started the query.
    /// </summary>
    void queryInventorySucceededEvent(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
    {
        LoadingManager.Instance.LoadingActive(false);

        // Verify: a bought ball is kept only if some returned purchase matches its STORE_ID;
        // unmatched names are collected and removed in a second loop, because removing from
        // buyBallList while indexing through it would skip entries.
        if(isVerifyPurchased) {
            bool refundCheckHas = false;
            List<string> checkNameList = new List<string>();
            // 유료 아이템 캐릭
            for (int i = 0; i < FileGameData.Instance.buyBallList.Count; i++) {
                BallTableData.Data itemData = BallTableData.Instance.GetData(FileGameData.Instance.buyBallList[i]);
                if(itemData == null)
                    continue;

                bool chItemHas = false;
                int j = 0;
                for (; ; j++) {
                    // With a null purchase list nothing can match, so every bought ball that has
                    // table data is removed.
                    if(purchases == null || j >= purchases.Count)
                        break;
                    // This is a substring test: a STORE_ID "ball1" is also matched by a productId
                    // "ball10".
                    if(purchases[j].productId.Contains(itemData.STORE_ID)) {
                        chItemHas = true;
                        break;
                    }
                }
                if(chItemHas == false) {
                    refundCheckHas = true;
                    checkNameList.Add(FileGameData.Instance.buyBallList[i]);
                }
            }
            if(refundCheckHas) {
                for (int i = 0; i < checkNameList.Count; i++) {
                    FileGameData.Instance.ownBallList.Remove(checkNameList[i]);
                    FileGameData.Instance.buyBallList.Remove(checkNameList[i]);
                }
            }
        }
        else {
            // 캐릭터 복구
            for (int i = 0; purchases != null; i++) {
                if(i >= purchases.Count)
                    break;
                BallTableData.Data itemData = BallTableData.Instance.GetDataStoreID(purchases[i].productId);
                if(itemData != null && !FileGameData.Instance.ownBallList.Contains(itemData.FILENAME))
                    GameUIManager.Instance.BallAdd(itemData.FILENAME);
            }
        }
    }

    /// <summary>
    /// Reopens the gate and hides the loading indicator so the UI is not left blocked after a
    /// failed query.
    /// </summary>
    void queryInventoryFailedEvent(string error)
    {
        CanBuy = true;
        LoadingManager.Instance.LoadingActive(false);
    }

    /// <summary>
    /// Maps the store product id back to its ball row; unknown ids or balls already owned add
    /// nothing, but CanBuy is still reset.
    /// </summary>
    void purchaseSucceededEvent(Prime31.GooglePurchase purchase)
    {
        string purchaseProductID = purchase.productId;
        BallTableData.Data itemData = BallTableData.Instance.GetDataStoreID(purchaseProductID);

        if(itemData != null && !FileGameData.Instance.ownBallList.Contains(itemData.FILENAME))
            GameUIManager.Instance.BallAdd(itemData.FILENAME);

        CanBuy = true;
    }

    void purchaseFailedEvent(string error, int response)
    {
        // The gate is reopened before the code is inspected, so every failure allows a new
        // purchase.
        CanBuy = true;
        Debug.Log("purchaseFailedEvent : " + response);

        switch(response) {
        case -1005:
            // 유저가 구매를 취소했을 때
            break;
        case 7:
            // 성공; 이미 판매되었습니다. 현재 소유자 일 수도 있습니다.
            // 바로 복구해준다.
            BallTableData.Data itemData = BallTableData.Instance.GetDataStoreID(buyID);
            if(itemData != null && !FileGameData.Instance.ownBallList.Contains(itemData.FILENAME))
                GameUIManager.Instance.BallAdd(itemData.FILENAME);
            NativeMgr.Instance.ShowMsgPopup(string.Empty, string.Empty, "Tag_Restore");
            break;
        default:
            // Any other code shows the plugin's error text in a popup.
            NativeMgr.Instance.ShowMsgPopup("error", error, string.Empty);
            break;
        }

    }
    #endregion

    /// <summary>
    /// Calls made while a purchase is pending return silently without queueing.
    /// </summary>
    public void RequestBuy(string productID)
    {
        if(CanBuy == false)
            return;
        CanBuy = false;
        buyID = productID;
        Prime31.GoogleIAB.purchaseProduct(productID);
    }

    public void RestorePurchases()
    {
        // Clearing the flag makes the inventory result restore missing balls; the loading
        // indicator stays up until one of the inventory handlers hides it.
        isVerifyPurchased = false;
        LoadingManager.Instance.LoadingActive(true);
        List<string> ids = BallTableData.Instance.STORE_IDS;

        Prime31.GoogleIAB.queryInventory(ids.ToArray());
    }

    public void VerifyPurchased()
    {
        // Unlike RestorePurchases, this shows no loading indicator, but the success handler still
        // calls LoadingActive(false).
        List<string> ids = BallTableData.Instance.STORE_IDS;
        isVerifyPurchased = true;
        Prime31.GoogleIAB.queryInventory(ids.ToArray());
    }
}
