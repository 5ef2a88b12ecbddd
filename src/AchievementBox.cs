/*
 * Holds the text meshes and transforms for one achievement entry; Show takes an achievement's data
 * and whether it has been earned.
 */
using Achievements;
using UnityEngine;

public class AchievementBox : MonoBehaviour
{
    public TextMesh Title;
    public TextMesh Description;
    public Transform Progress;
    public Transform AchievedElement;

    public void Show(AchievementData data, bool achieved)
    {
        if (achieved)
        {
            
        }
        else
        {
            
        }
    }
}
