/*
 * Toggles the player between on foot and in a car with each click. Getting in scans every CarLife
 * and keeps the closest one within enterDistance; on equal distances the later one found wins. The
 * player is then parented to that car at its origin, and OnGetInTheCar fires. Getting out
 * unparents the player, places it two units along the car's right axis and clears the car before
 * OnGetOutTheCar fires. GetTargetCar reports the current car, or null. CharParameters.inst must be
 * set before the first click.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The car button: puts the player into the nearest car within enterDistance, where the player
/// rides along with it, and out beside it on the next click.
/// </summary>
public class CarEnterBtn : MonoBehaviour
{
    public static CarEnterBtn inst;

    public UnityEvent<CharLife, CarLife> OnGetInTheCar = new UnityEvent<CharLife, CarLife>();
    public UnityEvent<CharLife, CarLife> OnGetOutTheCar = new UnityEvent<CharLife, CarLife>();
    public float enterDistance = 3f;

    private CarLife car;

    void Awake()
    {
        inst = this;
    }

    public Transform GetTargetCar()
    {
        return car ? car.transform : null;
    }

    public void OnClick()
    {
        CharLife player = CharParameters.inst.GetComponent<CharLife>();
        if (car)
        {
            CarLife left = car;
            car = null;
            player.transform.SetParent(null);
            player.transform.position = left.transform.position + left.transform.right * 2f;
            OnGetOutTheCar.Invoke(player, left);
            return;
        }

        float nearest = enterDistance;
        foreach (CarLife c in FindObjectsOfType<CarLife>())
        {
            float distance = Vector3.Distance(c.transform.position, player.transform.position);
            if (distance <= nearest)
            {
                nearest = distance;
                car = c;
            }
        }
        if (!car)
            return;
        player.transform.SetParent(car.transform);
        player.transform.localPosition = Vector3.zero;
        OnGetInTheCar.Invoke(player, car);
    }
}
