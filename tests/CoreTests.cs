/*
 * Checks the cloner scene and the States machine. The cloner test notes the Time.time at which
 * each clone is first seen and checks its lifetime, position and count, and that the cloner
 * switches itself off at the end. The States tests run local generator methods as states to check
 * when SetState takes effect, and check that markers and stored values vanish once read.
 */
using System.Collections.Generic;
using System.Linq;
using Calretro.Game.State;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects in statics, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class CoreTests
{
	static GameObject[] Clones ()
	{
		return Engine.Objects.Where (g => g.name.EndsWith ("(Clone)")).ToArray ();
	}

	[Fact]
	public void ClonerClonesAtItsPointsForItsRoundsThenSwitchesOff ()
	{
		Scenes.Start ("cloner");
		var born = new Dictionary<GameObject, float> ();
		for (int i = 0; i < 240; i++) {
			Engine.Run (1);
			foreach (var g in Clones ()) {
				if (!born.ContainsKey (g))
					born [g] = Time.time;
				// Each clone must be gone within 1.02 seconds of the frame it was first seen in.
				Assert.True (Time.time - born [g] < 1.02f, "a clone outlived liveTime");
				Assert.Contains ((Vector2)g.transform.position, new [] { new Vector2 (-2, 2), new Vector2 (0, 2), new Vector2 (2, 2) });
			}
		}
		// Three rounds of three points less one; the first after startDelay.
		Assert.Equal (6, born.Count);
		// The first clones appear about 0.5 s in, and each round's clones share one birth time, so
		// three rounds give three distinct times.
		Assert.InRange (born.Values.Min (), 0.49f, 0.52f);
		Assert.Equal (3, born.Values.Distinct ().Count ());
		Assert.False (Scenes.Find ("cloner").activeSelf);
		Assert.Empty (Clones ());
	}

	[Fact]
	public void SetStateTakesEffectOnlyWhenTheStateEndsOrYieldsFalse ()
	{
		var log = new List<string> ();
		States states = null;
		IEnumerator<bool> Last () { log.Add ("last"); yield return true; }
		IEnumerator<bool> Second () { states.SetState (Last); log.Add ("second"); yield return true; log.Add ("second ends"); }
		IEnumerator<bool> First () {
			states.SetState (Second);
			log.Add ("first waits");
			yield return true;
			log.Add ("first yields false");
			yield return false;
			log.Add ("never");
		}
		states = new States (First, true);
		// A SetState call inside First only queues Second: First keeps running while it yields
		// true and is dropped once it yields false, so "never" is not logged; Second in turn
		// queues Last but runs to its end before Last starts.
		for (int i = 0; i < 6; i++)
			states.Update ();
		Assert.Equal (new [] { "first waits", "first yields false", "second", "second ends", "last" }, log);
	}

	[Fact]
	public void MarkersAndStoredValuesAreGoneOnceRead ()
	{
		// Each marker or stored value can be read once; CleanMarker and CleanStorage wipe them all
		// without reading.
		var states = new States (null, true);
		states.SetMarkerBool ("menu", true);
		states.SetStorage ("guy", "g1");
		Assert.True (states.GetMarkerBoolAndClean ("menu"));
		Assert.False (states.GetMarkerBoolAndClean ("menu"));
		Assert.Equal ("g1", states.GetStorageAndClean ("guy"));
		Assert.Null (states.GetStorageAndClean ("guy"));
		states.SetMarkerBool ("next", true);
		states.SetStorage ("name", "x");
		states.CleanMarker ();
		states.CleanStorage ();
		Assert.False (states.GetMarkerBoolAndClean ("next"));
		Assert.Null (states.GetStorageAndClean ("name"));
	}
}
