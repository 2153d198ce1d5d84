/*
 * Shows only panels[i] and hides the others, so an index outside the array hides all of them; the
 * latest Awake owns LinkUi.me.
 */
using UnityEngine;

public class LinkUi : MonoBehaviour
{
    public static LinkUi me;
    public GameObject[] panels;
    void Awake()
    {
        me = this;
    }
    public void mask_active(int i)
    {
        for (int k = 0; k < panels.Length; k++)
        {
            panels[k].SetActive(k == i);
        }
    }
}
