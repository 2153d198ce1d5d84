/*
 * Shows one randomly picked entry of looks and hides the rest; an empty array does nothing.
 */
using UnityEngine;

public class ChangeLook : MonoBehaviour
{
    public GameObject[] looks;
    public void refresh()
    {
        int k = Random.Range(0, looks.Length);
        for (int i = 0; i < looks.Length; i++)
        {
            looks[i].SetActive(i == k);
        }
    }
}
