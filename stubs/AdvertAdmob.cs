// Stand-in for the ad service (not the ad service): it shows no ad and only records the request.
namespace Calretro.Game.Adverts
{
	public class AdvertAdmob
	{
		public static readonly AdvertAdmob instance = new AdvertAdmob ();

		public int interstitialsRequested { get; private set; }

		public void ShowInterstitial ()
		{
			interstitialsRequested++;
			UnityEngine.Debug.Log ("ad: interstitial requested");
		}
	}
}
