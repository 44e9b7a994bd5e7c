/*
 * A map-purchase panel that exposes itself as the singleton s once Start runs and shows the
 * player's bucks and net worth. A purchase deducts the price, records ownership in ClientData.s,
 * shows a confirmation, hides the panel's children and loads mapSceneName one second later.
 */
using System.Collections;
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Martian.UI
{
    public class BuyMapsPanel : MonoBehaviour
    {
        public string mapSceneName = "Farm";
        public string purchaseCommodityName = "Acre";

        public Text playerBucksTxt;
        public Text playerNetWorthTxt;

        public GameObject purchasedPanel;

        public static BuyMapsPanel s;

        private void Start()
        {
            s = this;

            updateBucks();
        }

        public void updateBucks()
        {
            playerBucksTxt.text = "You have $" + mgExtensions.Commas(ClientData.s.Bucks);
            playerNetWorthTxt.text = "_Net Worth_\n$" + mgExtensions.Commas(ClientData.s.netWorth);
        }

        public void purchase(int price, int amount)
        {
            // No funds check happens here; BuyMapBtn checks canAfford before calling.
            ClientData.s.Bucks -= price;
            ClientData.s.ownMap(amount);
            StartCoroutine(showPurchaseAndLoadScene(amount));
        }

        private IEnumerator showPurchaseAndLoadScene(int amount)
        {
            showPurchased(amount);
            // WaitForSeconds uses scaled time, so a zero timeScale would stall the load.
            yield return new WaitForSeconds(1);
            LoadScene.s.loadSceneName(mapSceneName);
        }

        public void showPurchased(int amount)
        {
            purchasedPanel.SetActive(true);
            // For example, amount 20 with the default name shows "You Purchased" then "20 Acres!".
            purchasedPanel.GetComponentInChildren<Text>().text =
                "You Purchased\n" + amount + " " + purchaseCommodityName + "s!";
            hide();
        }

        public void hide()
        {
            mgExtensions.HideChildren(transform);
        }
    }
}
