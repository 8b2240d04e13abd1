/*
 * Popup offering character 151: each time it is enabled it shows that character's store price, and
 * Buy or Cancel hides it; Buy also asks the main room's character panel to purchase and logs an
 * analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupHalloween : MonoBehaviour {

    public Text popBuyPrice;
    private int buyCharId = 151;

    private void OnEnable() {
        popBuyPrice.text = GetCharacterPrice();
    }

    public void BtnCancel() {
        gameObject.SetActive(false);

    }

    public void BtnBuy() {
    gameObject.SetActive(false);

    // The purchase is skipped when no main room is loaded, but the event below is still logged.
    MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
    if (mainRoom != null) {
      mainRoom.m_charInfoPanel.PurchaseCharacter(buyCharId, null);
    }

        StatisticsAnalytics.CustomEvent("Halloween_PumpkinActivity_BtnBuy");

    }

    public string GetCharacterPrice() {

        // For example, 151 gives "character151".
        string productdId = "character" + buyCharId;
        ProductData.Product product = ProductData.FindProductCharacter(productdId);

        return product.formattedPrice;
    }

}
