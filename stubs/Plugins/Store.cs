// Stand-in of the app store: a small catalogue, and a store that answers unpaid and restores nothing
// unless a test's own call sets TestPaid or TestRestoredItems.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ProductData
{
    public class Product
    {
        public string productId;
        public string formattedPrice;
        public double price;
        public string currencyCode = "USD";

        public Product(string id)
        {
            productId = id;
        }
    }

    private static Dictionary<string, Product> m_products = new Dictionary<string, Product>();

    public static void Init()
    {
        m_products.Clear();
        Add("Product_Pack_Starter", 4.99);
        Add("character117", 1.99);
        Add("character106", 1.99);
        Add("character151", 2.99);
    }

    private static void Add(string id, double price)
    {
        Product product = new Product(id);
        product.price = price;
        product.formattedPrice = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        m_products[id] = product;
    }

    public static Product FindProduct(string id)
    {
        Product product;
        m_products.TryGetValue(id, out product);
        return product;
    }

    public static Product FindProductCharacter(string id)
    {
        return FindProduct(id);
    }
}

public class IAPurchaser : MonoBehaviour
{
    public static bool TestPaid = false;
    public static List<string> TestRestoredItems = new List<string>();

    private Action m_answer;

    public static void Init()
    {
    }

    /// <summary>
    /// The store answers in the next frame.
    /// </summary>
    public static void PurchaseConsumable(string orderId, string productId, double gross, Action<bool> callback)
    {
        bool paid = TestPaid;
        Debug.LogFormat("IAPurchaser: {0} {1} paid: {2}", orderId, productId, paid);
        Answer(() => callback(paid));
    }

    public static void RestoreCharacter(MonoBehaviour behaviour, Action<string> onResponse)
    {
        foreach (string item in TestRestoredItems)
        {
            string restored = item;
            Answer(() => onResponse(restored));
        }
    }

    private static void Answer(Action answer)
    {
        new GameObject("IAPurchaser").AddComponent<IAPurchaser>().m_answer = answer;
    }

    private void Update()
    {
        Destroy(gameObject);
        m_answer();
    }
}
