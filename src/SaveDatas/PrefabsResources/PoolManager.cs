using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Calretro.SaveDatas.PrefabsResources
{
	/// <summary>
	/// Keeps copies of prefabs for reuse: Pull gives a put-away copy of the prefab, or makes one;
	/// Push puts a copy away.
	/// </summary>
	public class PoolManager : MonoBehaviour
	{
		public static PoolManager Instance { get; private set; }

		readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject> ();
		readonly List<GameObject> pushed = new List<GameObject> ();

		public void Awake ()
		{
			Instance = this;
		}

		public GameObject Pull (GameObject prefab, Vector3 position, Quaternion rotation)
		{
			GameObject obj = pushed.FirstOrDefault (o => prefabOf [o] == prefab);
			if (obj == null) {
				obj = Instantiate (prefab, position, rotation);
				prefabOf [obj] = prefab;
			} else {
				pushed.Remove (obj);
				obj.transform.position = position;
				obj.transform.rotation = rotation;
			}
			obj.SetActive (true);
			return obj;
		}

		public void Push (GameObject obj)
		{
			obj.SetActive (false);
			pushed.Add (obj);
		}
	}
}
