/*
 * Chooses a random wish for a character and shows it as an icon. In normal mode the icon is one of
 * five sprites. In loot mode it is the icon of a random food item from the shared inventory.
 * change resets the wish. After keeps re-rolling the sprite on its own timer until change cancels
 * that timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Iwant : MonoBehaviour
{
    public int need;

    public int atk;
    public int def;
    public int speed;
    public int nitro;
    public string str;
    public Image img;
    public Sprite[] spr;

    public bool Check_loot;

    IEnumerator Start()
    {
        // Waits briefly before rolling, probably so that objects such as the inventory singleton
        // are ready when they are read.
        yield return new WaitForSeconds(0.1f);
        // The integer form of Random.Range excludes the upper bound, so need is 0–4 here and the
        // stats are 0–49.
        need = Random.Range(0, 5);
        atk = Random.Range(0, 50);
        def = Random.Range(0, 50);
        speed = Random.Range(0, 50);
        nitro = Random.Range(0, 50);

        if (Check_loot)
        {
            // Loot mode replaces the sprite index with an index into the food list.
            need = Random.Range(0, invo.me.all_food.Count);
            img.sprite = invo.me.all_food[need].GetComponent<Loot>().icon;
        }
        else
        {
            if (img != null)
            {
                img.sprite = spr[need];
            }
        }

    }
    public void After()
    {
        // Only indices 0–3 are picked here, so sprite 4 appears only through change.
        need = Random.Range(0, 4);
        img.sprite = spr[need];
        // The delay is a whole number of 3, 4 or 5 seconds.
        Invoke("After", Random.Range(3, 6));
    }
    public void change()
    {
        if (Check_loot)
        {
            need = Random.Range(0, invo.me.all_food.Count);
            img.sprite = invo.me.all_food[need].GetComponent<Loot>().icon;
        if(gameObject.GetComponentInChildren<ChangeLook>() != null)
        {
            gameObject.GetComponentInChildren<ChangeLook>().refresh();
        }
        }
        else
        {
            // Shows sprite 4 and restarts the timer, so After picks a new wish 3–5 seconds later.
            img.sprite = spr[4];
            CancelInvoke("After");
            Invoke("After", Random.Range(3, 6));

        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
