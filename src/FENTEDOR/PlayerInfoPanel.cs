using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {
	/// <summary>
	/// An entity's panel on its nametag: health and heat bars, and each change shown for a moment.
	/// </summary>
	public class PlayerInfoPanel : MonoBehaviour {
		public RectTransform healthRect;
		public RectTransform tempRect;
		public Text dmgTxt;
		public Text heatTxt;
		public float showDuration = 1.5f;

		public void showDmg(float amount) {
			show(dmgTxt, amount, "hideDmg");
		}

		public void showHeat(float amount) {
			show(heatTxt, amount, "hideHeat");
		}

		void show(Text txt, float amount, string hideMethod) {
			if (amount == 0) return;
			txt.text = (amount > 0 ? "+" : "") + Mathf.Round(amount);
			txt.gameObject.SetActive(true);
			CancelInvoke(hideMethod);
			Invoke(hideMethod, showDuration);
		}

		void hideDmg() {
			dmgTxt.gameObject.SetActive(false);
		}

		void hideHeat() {
			heatTxt.gameObject.SetActive(false);
		}
	}
}
