/*
 * Records the arrow colour that JoinArrow.TargetArrowNPC gives a marked NPC.
 */
using UnityEngine;

public class TargetArrowNPC : MonoBehaviour
{
    public JoinArrow.ColorArrow type;
}
