/*
 * Runs a quest of taxi fares over positions in order. A passenger spawns at each start marker, is
 * picked up within 3 units of the player's car, and is dropped beside the car within 3 units of
 * the end marker. Finishing the last fare completes the owning BaseQuest with true; a dead
 * passenger, or a car destroyed during the ride, completes it with false. CarEnterBtn's enter and
 * exit events set the tracked car and the stage, and Update acts on that stage every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiJob : MonoBehaviour
{
    public bool using_onPassangerGetInTheCar;
    private Text doneText;
    private Coroutine showingText;
    /// <summary>
    /// Restarts the message coroutine, so a repeat call resets the 5-second timer instead of
    /// letting an older coroutine hide the text early.
    /// </summary>
    public void ShowMessagePassangerGetInTheCar()
    {
        if (showingText != null)
        {
            StopCoroutine(showingText);
        }
        showingText = StartCoroutine(ShowText_onPassangerGetInTheCar());
    }
    /// <summary>
    /// Finds the QuestUI text once and keeps it, shows the localized idText_onPassangerGetInTheCar
    /// for 5 seconds, then hides it.
    /// </summary>
    public IEnumerator ShowText_onPassangerGetInTheCar()
    {
        if (!doneText)
        {
            doneText = FindObjectOfType<QuestUI>().doneText;
        }
        doneText.text = idText_onPassangerGetInTheCar;
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(idText_onPassangerGetInTheCar);
        yield return new WaitForSeconds(5f);
        doneText.gameObject.SetActive(false);
    }

    public DataPositions[] positions;

    /// <summary>
    /// NONE: the passenger walks to the start marker; GO_TO_PASSENGER: the player has entered a car
    /// and the passenger stands still; TAKE_PASSENGER: the passenger is hidden inside the car and
    /// the end marker is shown.
    /// </summary>
    public enum STAGE_QUEST { NONE, GO_TO_PASSENGER, TAKE_PASSENGER }
    private STAGE_QUEST stageQuest;

    public string nameSpecialPassanger = string.Empty;
    public string idText_onPassangerGetInTheCar = string.Empty;

    private CharLife passenger_charLige;
    private CarLife passenger_Car;

    private Transform tr_playerCar, tr_passenger;
    private AICharacter botAIChar;

    private int indexPosition = -1;

    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }

    /// <summary>
    /// Hides every marker and advances the index; past the end it wraps to 0 and returns false.
    /// With 3 pairs, index 2 becomes 3, so the result is false and the index is 0.
    /// </summary>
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

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.AddListener(OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.AddListener(OnGetOutTheCar);

        ActiveSubQuest();
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.RemoveListener(OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
    }

    
    void Update()
    {
        // Checked before any stage, so a dead passenger fails the quest; disabling the component
        // stops further Update calls.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            enabled = false;
            TryGetBaseQuest().Completed(false);
            return;
        }

        if (stageQuest == STAGE_QUEST.NONE)
        {
            botAIChar.Follow(positions[indexPosition].startPosition.transform.position);
            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);

            if (tr_playerCar)
            {
                // The squared distance compared with 3 * 3 means a 3-unit radius: a car 2.5 units
                // away gives 6.25, which picks the passenger up.
                if ((tr_passenger.position - tr_playerCar.position).sqrMagnitude <= 3 * 3)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                    if (using_onPassangerGetInTheCar)
                    {
                        ShowMessagePassangerGetInTheCar();
                    }
                }
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            // Following its own position keeps the passenger standing where it is while the player
            // drives over.
            botAIChar.Follow(botAIChar.transform.position);

            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);

            if (tr_playerCar)
            {
                if ((tr_passenger.position - tr_playerCar.position).sqrMagnitude <= 3 * 3)
                {
                    tr_passenger.gameObject.SetActive(false);
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                    if (using_onPassangerGetInTheCar)
                    {
                        ShowMessagePassangerGetInTheCar();
                    }
                }
            }
        }

        // This block runs in the same frame as a pickup made above, because the stage checks run
        // one after another.
        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(false);
            if (!positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(true);

            if (passenger_Car.CurrentHealth <= 0)
            {
                enabled = false;
                TryGetBaseQuest().Completed(false);
                return;
            }

            if ((positions[indexPosition].endPosition.transform.position - tr_playerCar.position).sqrMagnitude <= 3 * 3)
            {
                GetOutPassenger();

                #region offIndicatorOnPassengerFormMap
                IndicateObjOnMap indicateObjOnMap = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (indicateObjOnMap)
                {
                    indicateObjOnMap.enabled = false;
                    DestroyImmediate(indicateObjOnMap);
                }
                #endregion

                ActiveSubQuest();
            }
        }
    }

    public BaseQuest TryGetBaseQuest()
    {
        BaseQuest q = GetComponent<BaseQuest>();
        if (q == null)
        {
            q = GetComponentInParent<BaseQuest>();
        }
        return q;
    }

    /// <summary>
    /// Spawns the next fare's passenger with a map indicator and caches its life, transform and AI.
    /// The car comes from CarEnterBtn.GetTargetCar, so a player already driving can pick up in the
    /// NONE stage without getting in again.
    /// </summary>
    private void ActiveSubQuest()
    {
        stageQuest = STAGE_QUEST.NONE;
        if (!NextDataPositions())
        {
            enabled = false;
            TryGetBaseQuest().Completed(true);
            return;
        }
        
        GameObject spawnedPeople = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        spawnedPeople.AddComponent<IndicateObjOnMap>();
        passenger_charLige = spawnedPeople.GetComponent<CharLife>();
        tr_passenger = spawnedPeople.transform;

        botAIChar = spawnedPeople.GetComponent<AICharacter>();

        tr_playerCar = CarEnterBtn.inst.GetTargetCar();
        if (tr_playerCar)
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
    }

    /// <summary>
    /// Puts the passenger 1.5 units along the car's right axis, on either side. Random.Range(0,
    /// 100) gives 0 to 99, so 51 to 99 place it on the right and 0 to 50 on the left.
    /// </summary>
    private void GetOutPassenger()
    {
        Vector3 posCar = tr_playerCar.position;
        float plusMinus = Random.Range(0, 100) > 50 ? 1f : -1f;
        tr_passenger.transform.position = new Ray(posCar, tr_playerCar.right).GetPoint(1.5f * plusMinus);
        tr_passenger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only a character with ThirdPersonUserControl counts as the player; its car becomes the
    /// tracked one.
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
    /// Leaving the car mid-ride puts the passenger back outside and returns to GO_TO_PASSENGER, so
    /// it must be picked up again. Clearing the car skips every pickup check until the player gets
    /// back in.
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
    /// An empty nameSpecialPassanger gives a random foot passenger; any other value asks NpcAsset
    /// for that exact NPC. The prefab is copied and placed at position.
    /// </summary>
    private GameObject SpawnHuman(Vector3 position)
    {
        GameObject need_human = nameSpecialPassanger == string.Empty ? NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject : NpcAsset.Instance.GetExactNpc(nameSpecialPassanger).gameObject;
        GameObject spawn_human = Instantiate<GameObject>(need_human);
        spawn_human.transform.position = position;
        return spawn_human;
    }

    private void OnQuestComplate(bool state)
    {
        if (state)
        {

        }
    }
}
