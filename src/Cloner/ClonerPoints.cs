/*
 * Spawns copies of randomly chosen objects at offsets around this object's position, repeating on
 * a timer. OnEnable starts Clone, directly or through StartDelay. Each Clone pass calls
 * CloneUnits, which drops removeClonePoints random points and spawns at the rest. Cloning stops
 * when the component is disabled, or after maxCountClone passes, when the object is deactivated.
 */
namespace Calretro.Game.Cloner
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	//	Description: Points to cloning sprites or GameObject in 2D space.



	public class ClonerPoints : MonoBehaviour
	{
		[Tooltip ("Prefab or object in scene to cloning")]
		public GameObject[] cloneObj;
		[Tooltip ("Punkty w ktorych będzie klonowac")]
		public Vector2[] clonePoints ;
		[Tooltip ("Is the live time of the object, when is 0 then is infinite live time")]
		public float liveTime = 1;
		[Tooltip ("The time inteval between object clones")]
		public float repeatTime = 3;
		[Tooltip ("liczba punktow klonowania do usuniecia")]
		public int removeClonePoints;
		[Tooltip ("maximum count of object clone when FxCloner turns off (if number is 0 then is infinity)")]
		public int maxCountClone;
		[Tooltip ("opoznienie uruchomiienie klonera")]
		public float startDelay;

		[Range (0, 10)]
		[Tooltip ("Rates offest ot the release to a new object (1 = 100% and 0.5 is 50%)")]
		public float repeatTimeOffsetRate;
		[Tooltip ("rotacja dla sklonowanego obiektu")]
		public bool isWithoutRotation;

		int currentCountClone;

		GameObject cloneRandomObject {
			get { return cloneObj [Utils.RandomRange (0, cloneObj.Length - 1)]; }
		}

		public void OnDrawGizmos ()
		{
			Gizmos.color = Color.white;
			var transformPosition = (Vector2)transform.position;
			foreach (var i in clonePoints)
				Gizmos.DrawSphere ((Vector3) (transformPosition + i), 0.25f);
		}

		public void OnEnable ()
		{
			// Any nonzero startDelay, including a negative one, goes through StartDelay.
			if (Mathf.Abs (startDelay) > 0)
				StartCoroutine (StartDelay ());
			else
				StartCoroutine (Clone ());

		}

		IEnumerator Clone ()
		{
			var dt = DateTime.Now;
			// Reseeds Unity's random generator from the clock ticks, truncated to int, each time
			// cloning starts.
			UnityEngine.Random.seed = (int)dt.Ticks;
			currentCountClone = 0;

			do {				
				CloneUnits ();
				// Passes are counted only when a limit is set. With maxCountClone 3, the third
				// pass deactivates the object, and the next OnEnable resets the count.
				if (maxCountClone > 0 && ++currentCountClone == maxCountClone) {
					gameObject.SetActive (false);
					yield break;
				}
				// Waits for repeatTime plus up to repeatTimeOffsetRate times it. For example,
				// repeatTime 3 and rate 0.5 give 3 to 4.5 seconds.
				yield return new WaitForSeconds (repeatTime + UnityEngine.Random.value * repeatTimeOffsetRate * repeatTime);
			} while ( enabled);

		}

		IEnumerator StartDelay ()
		{
			yield return new WaitForSeconds (startDelay);
			StartCoroutine (Clone ());
		}

		void CloneUnits ()
		{
			List<int> _pointsOrder = new List<int> ();

			for (int i = 0; i < clonePoints.Length; i++) {
				_pointsOrder.Add (i);
			}

			// The clamped value is written back to the field.
			removeClonePoints = Mathf.Clamp (removeClonePoints, 0, clonePoints.Length);

			for (int i = 0; i < removeClonePoints; i++) {
				_pointsOrder.RemoveAt (Utils.RandomRange (0, _pointsOrder.Count - 1));
			}

			var transformPosition = (Vector2)transform.position;
			foreach (var i in _pointsOrder) {
				var g = Instantiate (cloneRandomObject, (Vector3)(transformPosition + clonePoints [i]), isWithoutRotation ? Quaternion.identity : transform.rotation
				) as GameObject;

				// Activates the clone even if its source object is inactive.
				g.SetActive (true);

				// A clone with liveTime 0 or less is never destroyed here.
				if (liveTime > 0)
					Destroy (g, liveTime);
			}
		}
	}

}
