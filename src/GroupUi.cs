/*
 * change(n) shows the first n items and hides the rest: with 3 items, n = 2 shows two.
 */
using UnityEngine;

public class GroupUi : MonoBehaviour
{
    public GameObject[] items;
    public void change(int n)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(i < n);
        }
    }
}
