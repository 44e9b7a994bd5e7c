/*
 * Base data for every item asset: a display name and a grid size.
 */
using UnityEngine;

namespace FENTEDOR
{
	public abstract class ItemSettings : ScriptableObject 
	{
		public string nickname;
		
		public int gridWidth = 1;
		public int gridHeight = 1;
	}
}
