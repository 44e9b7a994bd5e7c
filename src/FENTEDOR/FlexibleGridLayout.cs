using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {
	/// <summary>
	/// Lays its children out in a grid of columns x rows, row by row from the top left, each cell
	/// cellSize with spacing between. Children that ignore layout are skipped.
	/// </summary>
	public class FlexibleGridLayout : MonoBehaviour {
		public int columns = 1;
		public int rows = 1;
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;

		void OnEnable() {
			layout();
		}

		void LateUpdate() {
			layout();
		}

		void layout() {
			int i = 0;
			foreach (Transform child in transform) {
				LayoutElement le = child.GetComponent<LayoutElement>();
				if (le && le.ignoreLayout) continue;
				int x = i % Mathf.Max(1, columns), y = i / Mathf.Max(1, columns);
				child.localPosition = new Vector3(x * (cellSize.x + spacing.x), -y * (cellSize.y + spacing.y), 0);
				RectTransform rt = child.GetComponent<RectTransform>();
				if (rt) rt.sizeDelta = cellSize;
				i++;
			}
		}
	}
}
