using UnityEngine;

namespace DraraTix_Developer
{
	public class SingletonPattern<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		// The one live T of the scene, found again once the old one is destroyed.
		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = FindObjectOfType<T>();
				return instance;
			}
		}
	}
}
