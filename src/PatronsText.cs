/*
 * Each frame copies the static patronsCount into its Text, which is looked up once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatronsText : MonoBehaviour
{
    public static int patronsCount;
    Text txt;

    void Start()
    {
        this.txt = this.GetComponent<Text>();
    }

    void Update()
    {
        this.txt.text = "" + patronsCount;
    }
}
