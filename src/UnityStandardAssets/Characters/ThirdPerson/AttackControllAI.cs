using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AttackControllAI : MonoBehaviour
    {

        Animator anim; // reference to the attached animator

        ThirdPersonCharacter linkThirdPersonCharacter;

        void Awake()
        {
            linkThirdPersonCharacter = GetComponent<ThirdPersonCharacter>(); // retrieve reference to basic ThridPersonCharacter control script
            anim = GetComponent<Animator>();
        }

        void Start()
        {
        }

        void Update()
        {
                // Keeps the animator in machine-gun mode every frame, overriding anything that
                // clears the flag.
                anim.SetBool("MachineGunMode" , true);
            
        }
    }
}
