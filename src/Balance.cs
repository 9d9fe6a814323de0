using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour {
    public static int balance = 1000;
    Text txt;

	void Start () {
        // The saved value overrides the 1000 default, which stays when there is no save.
        balance = PlayerPrefs.GetInt("balance", balance);
        this.txt = this.GetComponent<Text>();
        InvokeRepeating("Work", 0f, 0.5f);
    }

    void Work()
    {
        this.txt.text = ""+balance;
        // Balance is re-saved every 0.5 seconds, so a change made just before quitting can be
        // lost.
        PlayerPrefs.SetInt("balance", balance);
    }
	
}
