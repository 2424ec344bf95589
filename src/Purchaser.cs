/*
 * Runs in-app purchasing through Unity IAP: it registers each ShopItem's product with the store,
 * fills in localized prices once the store initializes, starts purchases and restores, and routes
 * each completed purchase to the matching ShopItem's ApplyPurchase. The store controller,
 * extension provider, item list and status widgets are static, so a Purchaser in a later scene
 * reuses a store that an earlier one initialized. Awake must run before any status update, because
 * it finds the status widgets that every message method writes to.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set only in OnInitialized; once non-null, Start skips initialization and only refreshes
    /// prices.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public GameObject btnIAP;
    public GameObject ShopPanel;

    /// <summary>
    /// Found in InitUI; UpdateInfoMessage and UpdateInfoFlag write to them, including from store
    /// callbacks.
    /// </summary>
    private static Text status;
    private static GameObject statusOK;
    private static GameObject statusNOK;

    /// <summary>
    /// Static copy of shopItems made in Start, read by initialization, price labels and
    /// ProcessPurchase.
    /// </summary>
    private static ShopItem[] items;
    public ShopItem[] shopItems;

    private void Awake()
    {
        // The shop button stays hidden until the store has initialized and prices are set.
        btnIAP.GetComponent<Button>().onClick.AddListener(() => OnOpenShopClicked());
        btnIAP.SetActive(false);
        InitUI();
    }

    private void InitUI()
    {
        // Paths are relative to ShopPanel; a missing child makes Find return null and the
        // GetComponent call throws.
        Button btnClose = ShopPanel.transform.Find("Dialog/Close").GetComponent<Button>();
        btnClose.onClick.AddListener(() => OnCloseClicked());

        Button btnRestore = ShopPanel.transform.Find("Dialog/Items/Restore").GetComponent<Button>();
        btnRestore.onClick.AddListener(() => RestorePurchases());

        status = ShopPanel.transform.Find("Dialog/Status").GetComponent<Text>();
        statusOK = ShopPanel.transform.Find("Dialog/Status/OK").gameObject;
        statusNOK = ShopPanel.transform.Find("Dialog/Status/NOK").gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Must come before InitializePurchasing and SetPriceLabels, which both iterate items.
        items = shopItems;

        if (m_StoreController == null)
        {
            // First-time initialization
            InitializePurchasing();
        }
        else
        {
            SetPriceLabels();
            btnIAP.SetActive(true);    // show button
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            btnIAP.SetActive(true);
            return;
        }

        // The store answers asynchronously through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < items.Length; i++)
        {
            builder.AddProduct(items[i].productId, items[i].productType);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy(string productId)
    {
        // The message clears both status marks, so neither OK nor NOK shows while the store works.
        UpdateInfoMessage("please wait...");
        BuyProductID(productId);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // An unknown ID gives a null product; that and an unavailable product end in the same
            // NOK message.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                UpdateInfoMessage("Item not available!");
                UpdateInfoFlag(false);
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            UpdateInfoMessage("Item not available!");
            UpdateInfoFlag(false);
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on iPhone and macOS players; other platforms get a NOK status
        // at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            UpdateInfoMessage("restoring...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback shows Restored! with the OK mark for either result value; restored
            // products themselves arrive through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                UpdateInfoMessage("Restored!");
                UpdateInfoFlag(true);
            });
        }
        else
        {
            UpdateInfoMessage("Not restored!");
            UpdateInfoFlag(false);
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        SetPriceLabels();
        btnIAP.SetActive(true);    // show button
    }

    private void SetPriceLabels()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Builds each label from store metadata, for example localized price 0.99 and code USD
            // give "0.99 USD"; Init also wires the item's buy button.
            items[i].Init(string.Empty + m_StoreController.products.WithID(items[i].productId).metadata.localizedPrice + " " + m_StoreController.products.WithID(items[i].productId).metadata.isoCurrencyCode);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        btnIAP.SetActive(false);    // hide button
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool purchase_ok = false;
        // IDs are compared ordinally, so case must match exactly; only the first matching item
        // receives ApplyPurchase.
        for (int i = 0; i < items.Length; i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, items[i].productId, StringComparison.Ordinal))
            {
                items[i].ApplyPurchase();

                UpdateInfoMessage("Purchase completed!");
                UpdateInfoFlag(true);
                purchase_ok = true;
                break;
            }
        }

        if (!purchase_ok)
        {
            UpdateInfoMessage("Item not available!");
            UpdateInfoFlag(false);
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for matched and unmatched products alike, telling the store the
        // transaction needs no further delivery.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        UpdateInfoMessage("Purchase failed!");
        UpdateInfoFlag(false);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public void UpdateInfoMessage(string message)
    {
        status.text = message;
        statusOK.SetActive(false);
        statusNOK.SetActive(false);
    }

    /// <summary>
    /// Exactly one mark is shown: true shows OK, false shows NOK.
    /// </summary>
    public void UpdateInfoFlag(bool status) 
    {
        statusOK.SetActive(status);
        statusNOK.SetActive(!status);
    }

    public void OnOpenShopClicked()
    {
        UpdateInfoMessage("select an option");
        ShopPanel.SetActive(true);
    }

    public void OnCloseClicked()
    {
        ShopPanel.SetActive(false);
    }

    public void OnPurchaseCompleted()
    {
    }
}
