/*
 * Runs an endless taxi loop. A passenger spawns at the next start marker, is picked up within
 * distanceToCar of the player's car, and pays money gold on reaching the end marker. After
 * delayNextCar seconds the next fare spawns, wrapping from the last pair to the first. Listeners
 * and the first spawn wait until CarEnterBtn.inst exists, either in OnEnable or in a later Update.
 * taxiMiniMapMark points at the waiting passenger and is cleared once the ride starts.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiPermanently : MonoBehaviour
{
    public MiniMapMark taxiMiniMapMark;
    public DataPositions[] positions;
    /// <summary>
    /// Set after a delivery or a passenger death; while it is set, Update only counts
    /// lastTimeWaitNextCar up to delayNextCar.
    /// </summary>
    private bool isWaitNextCar;
    private float lastTimeWaitNextCar;
    /// <summary>
    /// Straight-line radius used both for pickup and for arrival at the end marker.
    /// </summary>
    [SerializeField] private float distanceToCar = 5f;

    public enum STAGE_QUEST { NONE, GO_TO_PASSENGER, TAKE_PASSENGER }
    private STAGE_QUEST stageQuest;

    public int money = 100;
    public float delayNextCar = 5f;
    public string idMessageComplite = "GoldEarned";

    private CharLife passenger_charLige;
    private CarLife passenger_Car;

    private Transform tr_playerCar, tr_passenger;
    private AICharacter botAIChar;

    private int indexPosition = -1;

    private CarEnterBtn carEnterBtn;

    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition, endPosition;
    }

    /// <summary>
    /// Hooks up only if the button already exists; otherwise Update does it on the first frame the
    /// button appears.
    /// </summary>
    private void OnEnable()
    {
        if (CarEnterBtn.inst)
        {
            carEnterBtn = CarEnterBtn.inst;
            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);
            ActiveSubQuest();
        }
    }

    private void OnDisable()
    {
        if (carEnterBtn)
        {
            carEnterBtn.OnGetInTheCar.RemoveListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
        }
    }

    private void Update()
    {
        // Assigning carEnterBtn makes this run once, so listeners are not added twice.
        if (CarEnterBtn.inst && !carEnterBtn)
        {
            carEnterBtn = CarEnterBtn.inst;
            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);
            ActiveSubQuest();
        }
        // No passenger until the hookup above has first run; a button destroyed later does not stop
        // the fare.
        if (carEnterBtn is null) return;

        if (isWaitNextCar)
        {
            lastTimeWaitNextCar += Time.deltaTime;

            // With delayNextCar at 5 and 60 frames per second, about 300 frames pass before the
            // next passenger spawns.
            if (lastTimeWaitNextCar >= delayNextCar)
            {
                lastTimeWaitNextCar = 0f;
                isWaitNextCar = false;
                ActiveSubQuest();
            }
            return;
        }

        // A dead passenger loses the fare: after delayNextCar a new passenger spawns at the first
        // pair.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            indexPosition = -1;
            isWaitNextCar = true;
            return;
        }

        if (stageQuest == STAGE_QUEST.NONE)
        {
            taxiMiniMapMark.target = tr_passenger;
            // Following the marker's transform walks the passenger to the start marker.
            botAIChar.Follow(positions[indexPosition].startPosition.transform);
            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);

            if (tr_playerCar)
            {
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= distanceToCar)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            taxiMiniMapMark.target = tr_passenger;
            botAIChar.Follow(botAIChar.transform);
            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);
            if (tr_playerCar)
            {
                // The passenger is shown only within 30 units of the car and is hidden when
                // farther away or when no car is tracked.
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 30f)
                {
                    tr_passenger.gameObject.SetActive(true);
                }
                else
                {
                    tr_passenger.gameObject.SetActive(false);
                }
                // Pickup waits while any BaseQuest exists in the scene, even inside distanceToCar.
                if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= distanceToCar && FindObjectOfType<BaseQuest>() == null)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
            else
            {
                tr_passenger.gameObject.SetActive(false);
            }
        }
        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(false);
            // The end marker is inactive on the first TAKE_PASSENGER frame, so the mini-map mark
            // is cleared then.
            if (!positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(true);
                taxiMiniMapMark.target = null;
            }
            // A destroyed car ends the ride without pay and returns to NONE; the passenger stays
            // hidden.
            if (passenger_Car.CurrentHealth <= 0)
            {
                stageQuest = STAGE_QUEST.NONE;
                return;
            }

            // On arrival the passenger is dropped beside the car and destroyed 5 seconds later.
            // Its map indicator is removed at once, and the reward is paid before the wait for the
            // next fare.
            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= distanceToCar)
            {
                GetOutPassenger();
                Destroy(tr_passenger.gameObject, 5f);

                #region offIndicatorOnPassengerFormMap
                IndicateObjOnMap indicateObjOnMap = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (indicateObjOnMap)
                {
                    indicateObjOnMap.enabled = false;
                    DestroyImmediate(indicateObjOnMap);
                }
                #endregion

                positions[indexPosition].endPosition.SetActive(false);

                AchievementsManager.AddGold(money);
                if (AchievementsUI.Instance)
                {
                    // The message is the localized idMessageComplite text, a space and the amount,
                    // for example the GoldEarned text followed by 100. ShowProfileWindow is passed
                    // as its callback.
                    UINotification.ShowNotification(null, XLocalization.Get(idMessageComplite) + " " + money, 3, false, AchievementsUI.Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
                }
                isWaitNextCar = true;
            }
        }
    }

    private bool NextDataPositions()
    {
        indexPosition++;

        foreach (DataPositions DP in positions)
        {
            DP.startPosition.SetActive(false);
            DP.endPosition.SetActive(false);
        }

        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }
        else return true;
    }

    private void ActiveSubQuest()
    {
        stageQuest = STAGE_QUEST.NONE;
        // Here a false result only confirms the wrap, so with 2 pairs the fares go 0, 1, 0, 1 and
        // never end.
        if (!NextDataPositions()) indexPosition = 0;
        
        GameObject spawnedPeople = SpawnHuman(positions[indexPosition].startPosition.transform.position);

        passenger_charLige = spawnedPeople.GetComponent<CharLife>();
        tr_passenger = spawnedPeople.transform;

        botAIChar = spawnedPeople.GetComponent<AICharacter>();

        // Takes the car the player may already be in, so a pickup can happen in NONE without
        // getting in again.
        tr_playerCar = CarEnterBtn.inst.GetTargetCar();
        if (tr_playerCar)
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
    }

    private void GetOutPassenger()
    {
        Vector3 posCar = tr_playerCar.position;
        // Random.Range(0, 100) returns 0 to 99, so values 51 to 99 drop the passenger 1.5 units to
        // the car's right and 0 to 50 to its left.
        float plusMinus = Random.Range(0, 100) > 50 ? 1f : -1f;
        tr_passenger.transform.position = new Ray(posCar, tr_playerCar.right).GetPoint(1.5f * plusMinus);
        tr_passenger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Entering a car as the player (ThirdPersonUserControl) tracks that car and moves the stage to
    /// GO_TO_PASSENGER.
    /// </summary>
    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        bool isPlayer = charLife.GetComponent<ThirdPersonUserControl>() != null;
        if (isPlayer)
        {
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    /// <summary>
    /// Leaving the car mid-ride puts the passenger outside and returns to GO_TO_PASSENGER. Clearing
    /// the car hides the passenger until the player drives again.
    /// </summary>
    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        bool isPlayer = charLife.GetComponent<ThirdPersonUserControl>() != null;
        if (isPlayer)
        {
            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }
            passenger_Car = null;
            tr_playerCar = null;
        }
    }

    /// <summary>
    /// Clones a random foot passenger at position, adds a green TargetArrowNPC and makes sure the
    /// clone is active.
    /// </summary>
    private GameObject SpawnHuman(Vector3 position)
    {
        GameObject need_human = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject spawn_human = Instantiate<GameObject>(need_human);
        spawn_human.transform.position = position;

        spawn_human.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;

        spawn_human.SetActive(true);
        return spawn_human;
    }
}
