// Stand-in for the Invector character controller asset: the player on foot, the player's car and the HUD.
using UnityEngine;

namespace Invector.CharacterController
{
	public class vThirdPersonAnimator : MonoBehaviour
	{
		public float currentHealth;
	}

	public class vThirdPersonController : vThirdPersonAnimator { }

	public class vCharacterStandalone : MonoBehaviour
	{
		public float currentHealth;
	}

	public class vHUDController : MonoBehaviour
	{
		public UnityEngine.UI.Slider healthSlider;
	}
}
