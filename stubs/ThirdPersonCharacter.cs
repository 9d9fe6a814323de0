// Stand-in for Unity's Standard Assets third-person character: ThirdPersonCharacter walks its
// object along the move asked for; ThirdPersonUserControl only marks the player.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float walkSpeed = 2f;

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            transform.position += move * walkSpeed * Time.deltaTime;
        }
    }

    public class ThirdPersonUserControl : MonoBehaviour { }
}
