// Stand-ins for the store assets the scripts use, which are not on these machines: the character
// controller, the cutscene player, post-processing, the sky's camera and the HUD manager.
using UnityEngine;
using UnityEngine.Events;

namespace Invector.CharacterController
{
	public class vThirdPersonController : MonoBehaviour
	{
		public UnityEvent<GameObject> onDead = new UnityEvent<GameObject> ();
		float health = 100f;
		bool isDead;

		// onDead fires once when health reaches 0; the player is alive again once it is above 0.
		public float currentHealth {
			get { return health; }
			set {
				health = value;
				if (health > 0) {
					isDead = false;
				} else if (!isDead) {
					isDead = true;
					onDead.Invoke (gameObject);
				}
			}
		}
	}
}

namespace CinemaDirector
{
	public class Cutscene : MonoBehaviour
	{
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}
}

namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.ImageEffects
{
}

public class TOD_Camera : MonoBehaviour
{
}

public class bl_HudManager : MonoBehaviour
{
}
