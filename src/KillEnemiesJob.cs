/*
 * Spawns this quest's enemy NPCs around this object and keeps them patrolling until the player
 * comes within 20 units, then orders every surviving one to attack the player. Once per interval
 * it recounts the living enemies into the parent BaseQuest. Start must run first: it caches the
 * quest and player and fills the enems array that Update and OnDestroy read. When ifKillAllFinish
 * is set, the quest completes once no living enemy remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillEnemiesJob : MonoBehaviour
{
    public List<EnemyItem> enemies;
    private Transform[] enems;
    private Transform player;
    private BaseQuest bq;

    private bool init;
    private float tStamp;
    private float intrv = 1f;
    private bool attackBegin;

    public bool ifKillAllFinish = true;

    // Use this for initialization
    void Start()
    {
        bq = this.GetComponentInParent<BaseQuest>();

        player = CharParameters.inst.transform;

        SpawnBots();
    }

    void SpawnBots()
    {
        int totalCount = 0;
        foreach (EnemyItem enemy in enemies)
        {
            totalCount += enemy.count;
        }

        // The array is sized to the sum of all counts. For counts 2 and 3 this gives 5 slots: the
        // first entry fills 0–1 and the second fills 2–4, with startIndex advancing by each count.
        this.enems = new Transform[totalCount];
        int startIndex = 0;
        foreach (EnemyItem enemy in enemies)
        {
            int count = enemy.count;
            if(enemy.isRandom)
            {
                for (int i = startIndex; i < startIndex + count; i++)
                {
                    // Each spawn point is offset randomly by up to 5 units on x and z. The follow
                    // target gets its own independent offset.
                    this.enems[i] = (Transform)Instantiate(NpcAsset.Instance.GetRandomNpc(enemy.npcType),
                                                                this.transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f),
                                                                new Quaternion());
                    enems[i].GetComponent<AICharacter>().Follow(this.transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                }

                startIndex += count;
            }
            else
            {
                for (int i = startIndex; i < startIndex+count; i++)
                {
                    this.enems[i] = (Transform)Instantiate(NpcAsset.Instance.GetExactNpc(enemy.keyName),
                                                                this.transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f),
                                                                new Quaternion());
                    enems[i].GetComponent<AICharacter>().Follow(this.transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                }

                startIndex += count;
            }
        }

        foreach (Transform en in enems)
        {
            // Runs only after every slot is filled: each enemy starts patrolling and gets a red
            // target arrow.
            en.GetComponent<AICharacter>().Patrol(null);
            JoinArrow.TargetArrowNPC(en.gameObject, JoinArrow.ColorArrow.RED);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Throttles the logic to once every intrv seconds. Because tStamp starts at 0, the first
        // pass happens once Time.time reaches 1.
        if (Time.time < this.tStamp + this.intrv)
            return;

        this.tStamp = Time.time;

        // The init flag makes the attack order fire only once.
        if (!init && Vector3.Distance(this.player.position, this.transform.position) < 20)
        {
            // attack player
            for (int i = 0; i < this.enems.Length; i++)
            {
                if (this.enems[i] != null && this.enems[i].GetComponent<AICharacter>() != null)
                {
                    this.enems[i].GetComponent<AICharacter>().Attack(this.player);
                }
            }

            init = true;
            attackBegin = true;
        }

        // Until the attack starts, patrol is reissued on each pass, skipping destroyed enemies and
        // those without AICharacter.
        if (!attackBegin)
        {
            foreach (Transform en in enems)
            {
                if (en == null || en.GetComponent<AICharacter>() == null)
                    continue;
                en.GetComponent<AICharacter>().Patrol(null);
            }
        }

        // Starts from the total and subtracts each slot that is destroyed or lacks AICharacter.
        // With 5 spawned, 2 destroyed and 1 stripped, this leaves 2.
        this.bq.enames = this.enems.Length;
        for (int i = 0; i < this.enems.Length; i++)
		{
            if(enems[i] == null)
            {
                this.bq.enames --;
            }
            else
            {
                if (this.enems[i].GetComponent<AICharacter>() == null)
                {
                    this.bq.enames--;
                    continue;
                }
            }
		}

        if (!ifKillAllFinish)
            return;

        if (this.bq.enames <= 0)
        {
            // Called again on every later pass while the count stays at zero.
            bq.Completed(true);
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < this.enems.Length; i++)
        {
            // Remaining enemies are removed 30 seconds after this job is destroyed.
            if (this.enems[i] != null)
                Destroy(this.enems[i].gameObject, 30f);
        }
    }
}
