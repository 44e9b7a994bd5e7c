using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR {
	/// <summary>
	/// Debug drawing: lines (stretched cubes) and text labels in the world. With timeOut above
	/// zero, each lasts that many seconds.
	/// </summary>
	public static class db {
		public static float timeOut;

		public static Color rndClr => new Color(Random.value, Random.value, Random.value);

		public static GameObject line(Vector3 from, Vector3 to, float thickness, string name) {
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
			Object.Destroy(go.GetComponent<Collider>());
			go.name = name.Length > 0 ? name : "db line";
			Vector3 dir = to - from;
			go.transform.position = (from + to) / 2;
			if (dir != Vector3.zero) go.transform.rotation = Quaternion.LookRotation(dir);
			go.transform.localScale = new Vector3(thickness, thickness, dir.magnitude);
			return expire(go);
		}

		public static GameObject label(Vector3 pos, string text) {
			GameObject go = new GameObject("db label");
			go.transform.position = pos;
			go.AddComponent<Text>().text = text;
			return expire(go);
		}

		static GameObject expire(GameObject go) {
			if (timeOut > 0) Object.Destroy(go, timeOut);
			return go;
		}
	}
}
