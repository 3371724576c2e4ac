using System.Collections.Generic;
using UnityEngine;

namespace MyExtends
{
	public static class TransformExtends
	{
		/// <summary>
		/// The children's objects, in child order.
		/// </summary>
		public static List<GameObject> ToList (this Transform tm)
		{
			var list = new List<GameObject> ();
			foreach (Transform child in tm)
				list.Add (child.gameObject);
			return list;
		}

		/// <summary>
		/// The children's T components, in child order; children without one are skipped.
		/// </summary>
		public static List<T> ToList<T> (this Transform tm)
		{
			var list = new List<T> ();
			foreach (Transform child in tm) {
				T component = child.GetComponent<T> ();
				if (component != null)
					list.Add (component);
			}
			return list;
		}
	}
}
