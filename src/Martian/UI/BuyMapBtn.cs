/*
 * A map-size button that reads ownership and funds from ClientData.s on enable to set its label
 * and interactability. Clicking selects the map, then either buys it through BuyMapsPanel.s or
 * hides that panel and loads its map scene, so the panel's Start must have assigned BuyMapsPanel.s
 * before any click.
 */
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Martian.UI
{
    public class BuyMapBtn : MonoBehaviour
    {
        private Text priceTxt;

        public string sizeDesc = "Acres";
        public int size;
        public int price;

        private bool isOwned;
        private bool canAfford;
        private Button btn;

        private void OnEnable()
        {
            if (!btn)
            {
                btn = GetComponent<Button>();
                btn.onClick.AddListener(() => { doClick(); });
            }

            updateBtn();
        }

        private void updateBtn()
        {
            // A zero price counts as owned without asking ClientData, so free maps show no price
            // and load directly.
            if (price == 0)
            {
                isOwned = true;
            }
            else
            {
                isOwned = ClientData.s.isOwned(size);
            }

            priceTxt = transform.GetChild(0).GetComponent<Text>();
            canAfford = price <= ClientData.s.Bucks;
            // Owned maps stay clickable even when unaffordable, so they can still be loaded.
            btn.interactable = canAfford || isOwned;
            GetComponent<ButtonTextPointer>().disabledClr = btn.interactable ? Color.grey : Color.red;

            string priceStr = "$" + mgExtensions.Commas(price);
            if (isOwned)
                priceStr = "";
            this.priceTxt.text = this.size + " " + sizeDesc + "\n" + priceStr;
        }

        public void doClick()
        {
            // The map index is size / 5 by integer division, e.g. size 20 chooses map 4.
            ClientData.s.chooseMap(size / 5);
            
            // A purchase loads the scene through the panel's delayed coroutine, so this path
            // returns instead of loading immediately.
            if (!isOwned && canAfford)
            {
                BuyMapsPanel.s.purchase(price, size);
                updateBtn();
                
                return;
            }
            
            BuyMapsPanel.s.hide();
            LoadScene.s.loadSceneName(BuyMapsPanel.s.mapSceneName);
        }
    }
}
