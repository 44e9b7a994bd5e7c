/*
 * A model selection button that selects the mech whose index is its own sibling position, and
 * shows white when selected or grey when not.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR
{
	public class LabModelBtn : MonoBehaviour 
	{
		[NonSerialized]
		public Button btn;

		void Awake()
		{
			btn = GetComponent<Button>();
			btn.onClick.AddListener(HandleClick);
		}

		void HandleClick()
		{
			LabManager.s.SelectModel(transform.GetSiblingIndex());
		}

		public void SetOn(bool isOn)
		{
			btn.image.color = isOn ? Color.white : Color.grey;
		}
	}
}
