/*
 * Keeps a single CustomCar alive across scene loads and destroys any later copy when it starts.
 */
using UnityEngine;

namespace Invector.CharacterController
{
    public class CustomCar : vThirdPersonAnimator
    {
        public static CustomCar instance;

        protected virtual void Start()
        {
            if (instance == null)
            {
                // The first instance to start claims the static slot; later ones are destroyed
                // before running any further setup.
                instance = this;
                DontDestroyOnLoad(this.gameObject);
                this.gameObject.name = gameObject.name + " Instance";
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }
    }
}
