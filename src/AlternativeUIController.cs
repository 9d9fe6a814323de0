using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AlternativeUIController : MonoBehaviour
{
    private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam; // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward; // The current forward direction of the camera
    private Vector3 m_Move; // the world-relative desired move direction, calculated from the camForward and user input
    private bool m_Jump;

    private void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            
        }

        m_Character = GetComponent<ThirdPersonCharacter>();
    }

    /// <summary>
    /// Tap-and-tilt control: holding the mouse button or touch moves forward, tilting the device
    /// sideways past 0.3 steers; weaker tilt is ignored as noise.
    /// </summary>
    private void FixedUpdate()
    {
        //Проверяем нажатую кнопку и задаем параметры движения : BEGIN
        float h = 0;
        if (Input.GetMouseButton(0)) h = 1;
        float v = 0;
        if (Mathf.Abs(Input.acceleration.x) > 0.3f) v = Input.acceleration.x;
        //Проверяем нажатую кнопку и задаем параметры движения : END
        // read inputs
        //Вычисляем дополнительные параметры движения : BEGIN
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            m_Move = h*m_CamForward + v*m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = h*Vector3.forward + v*Vector3.right;
        }
        //Вычисляем дополнительные параметры движения : END
        // pass all parameters to the character control script             
        m_Character.Move(m_Move, false, false);
    }
}
