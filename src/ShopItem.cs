/*
 * A buyable shop entry: Purchaser calls Init with the formatted price, the entry's button forwards
 * clicks to Purchaser.Buy, and Purchaser calls ApplyPurchase when the store confirms this product;
 * subclasses override ApplyPurchase to grant the goods.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ShopItem : MonoBehaviour
{
    public string productId;
    public string description;
    public ProductType productType;

    private Text lblDescription;
    private Text lblCost;

    public void Init(string cost)
    {
        lblCost = transform.Find("Cost").GetComponent<Text>();
        lblDescription = transform.Find("Description").GetComponent<Text>();

        lblDescription.text = description;
        lblCost.text = cost;

        GetComponent<Button>().onClick.AddListener(()=>OnBuyClicked());
    }

    public void OnBuyClicked()
    {
        if (productId == null)
        {
            Debug.LogWarning("ProductId not set");
            return;
        }

        FindObjectOfType<Purchaser>().Buy(productId);
    }

    public virtual void ApplyPurchase() { }

}
