/*
 * Shows the start skill points minus those spent, as stored in PlayerPrefs. On each model change
 * it hands the new mech's abilities to every stat bar below it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR
{
	public class LabStatsManager : MonoBehaviour
	{
		public static LabStatsManager s;
		public Text availableSkillPointsTxt;

		public int availableSkillPoints
		{
			get { return (GameData.s.settings as GameSettingsMech).startSkillPoints-PlayerPrefs.GetInt ("SpentSkillPoints"); }
		}

		void Awake()
		{
			s = this;
		}

		void Start()
		{
			LabManager.s.OnChangedModel.AddListener(HandleChangedModel); 
			UpdateAvailableSkillPoints ();
		}

		void HandleChangedModel()
		{
			// Inactive stat bars are not found here, so they keep the previous mech's values.
			var statBars = transform.GetComponentsInChildren<LabStatBar>();
			foreach (var statBar in statBars)
			{
				statBar.AssignModelAbilities(LabManager.s.curModelSettings);
			}
		}

		public void UpdateAvailableSkillPoints()
		{
			availableSkillPointsTxt.text = "Available: " + availableSkillPoints.commas();    
		}
	}
}
