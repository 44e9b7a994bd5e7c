/*
 * One upgradeable stat of the selected mech, shown as a slider and as "value / limit" text. Each
 * upgrade adds one fixed step, spends one skill point, and stores both the per-mech, per-stat
 * count and the global spent total in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR
{
	public class LabStatBar : MonoBehaviour 
	{
		MechAbilitySettings abilities;
		public enum StatType{Health,Armor,HeatResistance, MaxDistance};
		public StatType statType;
		public Text statNameTxt;
		public Text statProgressTxt;
		public Button upgradeBtn;

		/// <summary>
		/// The number of steps between the mech's base value and its upgrade limit.
		/// </summary>
		public float numIncrements = 8;
		float limit = 1;
		float incrementAmount;
		Slider slider;
		int curUpgradeIncrements;
		float baseAmt;
		float curVal;

		// amount of upgrade the player has paid for
		float playerUpgraded
		{ get { return curUpgradeIncrements * incrementAmount; } }

		// abilities level + player upgrades
		float MaxHealth
		{ get { return abilities.MaxHealth + playerUpgraded; } }
		float Armor
		{ get { return abilities.Armor + playerUpgraded; } }
		float HeatArmor
		{ get { return abilities.HeatArmor+playerUpgraded; } }
		float maxTravelDist
		{ get { return abilities.maxTravelDist + playerUpgraded; } }

		/// <summary>
		/// The same key is read by LabStatsManager to work out the available points.
		/// </summary>
		int spentSkillPoints
		{ get { return PlayerPrefs.GetInt("SpentSkillPoints"); } }

		void Awake()
		{
			slider = GetComponent<Slider>();
			statNameTxt.text = statType.ToString();
			upgradeBtn.onClick.AddListener(HandleUpgradeBtnClick);
		}

		void HandleUpgradeBtnClick()
		{
			// With no points left, a message is shown and nothing is spent.
			if (LabStatsManager.s.availableSkillPoints == 0)
			{
				LabManager.s.ShowNoMoreSkillPoints();
			}
			else
			{
				// Clicks past the last step do nothing.
				if(curUpgradeIncrements < numIncrements)
				{
					curUpgradeIncrements++;
					PlayerPrefs.SetInt("SpentSkillPoints", spentSkillPoints+1);
					// The count is keyed by mech nickname plus stat name, for example the nickname
					// followed by "Armor". AssignModelAbilities reads it back the same way.
					PlayerPrefs.SetInt(abilities.nickname + statType.ToString(), curUpgradeIncrements);
					UpdateSlider();
					LabStatsManager.s.UpdateAvailableSkillPoints();     
				}
			}
		}

		public void AssignModelAbilities(MechAbilitySettings abilities)
		{
			this.abilities = abilities;

			curUpgradeIncrements = PlayerPrefs.GetInt(abilities.nickname + statType.ToString());

			// baseAmt is this mech's own value, without upgrades; the step is sized from it.
			switch(statType)
			{
				case StatType.Health : baseAmt = abilities.MaxHealth; 	limit = abilities.HealthUpgradeLimit; break;
				case StatType.Armor : baseAmt = abilities.Armor; 		limit = abilities.ArmorUpgradeLimit; break;
				case StatType.HeatResistance : baseAmt = abilities.HeatArmor; 		limit = abilities.HeatArmorUpgradeLimit; break;
				case StatType.MaxDistance: baseAmt = abilities.maxTravelDist; 		limit = abilities.TravelDistUpgradeLimit; break;
			}
			UpdateSlider();
		}

		void UpdateSlider()
		{
			// For example, with a base of 100, a limit of 200 and 8 steps, the step is 12.5, so
			// after 2 upgrades curVal is 125, the slider shows 0.625 and the text reads "125 /
			// 200".
			incrementAmount = (limit-baseAmt)/numIncrements;

			switch(statType)
			{
				case StatType.Health : curVal = MaxHealth; 		break;
				case StatType.Armor : curVal = Armor; 			break;
				case StatType.HeatResistance : curVal = HeatArmor; 	break;
				case StatType.MaxDistance: curVal = maxTravelDist; 		break;
			}

			var topRangeVal = 1f;

			// A limit of exactly 1 is treated as a fraction and shown scaled by 100, so 0.5 of 1
			// reads "50 / 100".
			if(limit == 1) topRangeVal = 100;

			slider.value = curVal / limit;
			statProgressTxt.text = Mathf.Round(curVal * topRangeVal) + " / " + Mathf.Round(limit * topRangeVal);
		}

	}
}
