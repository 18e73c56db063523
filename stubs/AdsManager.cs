// Stand-in for the ad service, which is not on these machines: callReward shows no ad and reports
// it watched to the level's controller. Nothing here makes the remove-ads purchase.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public void callReward (int id)
	{
		shooterGameController controller = FindObjectOfType<shooterGameController> ();
		if (id == 0) {
			controller.increaseCashReward ();
		} else if (id == 1) {
			controller.regeneratePlayerReward ();
		} else if (id == 2) {
			controller.skipLevelReward ();
		}
	}
}
