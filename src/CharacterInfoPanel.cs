using System;
using UnityEngine;

/// <summary>
/// The lobby's character panel; it sells a character as the store product "character" + id.
/// </summary>
public class CharacterInfoPanel : MonoBehaviour
{
    /// <summary>
    /// The character is unlocked once the store answers paid; the callback, if any, gets the answer.
    /// </summary>
    public void PurchaseCharacter(int id, Action<bool> callback)
    {
        string pid = "character" + id;
        ProductData.Product product = ProductData.FindProductCharacter(pid);
        IAPurchaser.PurchaseConsumable(Helper.CreateOrderNumber(64), pid, product.price, (result) =>
        {
            if (result)
            {
                Singleton<CharacterManager>.Instance().Unlock(id);
            }
            if (callback != null)
            {
                callback(result);
            }
        });
    }
}
