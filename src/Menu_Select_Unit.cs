/*
 * Drives a selection menu for car, weapon and character. Each group is a list of UI images.
 * Selecting an entry paints the whole group white, paints the chosen one red and stores its index
 * on the shared GameManager. Start repaints the stored choices, so earlier selections show again
 * when the menu opens. GoLevel switches loading visuals and loads the scene named in str.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Menu_Select_Unit : MonoBehaviour
{
    public List<GameObject> Weapon; 
    public List<GameObject> Car;
    public List<GameObject> Perso;
    public List<GameObject> loading;
    public void Select_Car(int cc)
    {
        foreach (GameObject t in Car)
        {
            t.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
        // The index comes from the button and must lie within the list. An index equal to
        // Car.Count throws before GameManager is updated.
        Car[cc].GetComponent<UnityEngine.UI.Image>().color = Color.red;
        GameManager.me.incar = cc;
        Sonman.me.play_sound(Sonnore.buy, transform.position);
    }
    public void Select_Weapon(int cc)
    {
        foreach (GameObject t in Weapon)
        {
            t.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
        Weapon[cc].GetComponent<UnityEngine.UI.Image>().color = Color.red;
        GameManager.me.inweapon = cc;
        Sonman.me.play_sound(Sonnore.buy, transform.position);
    }
    public void Select_Perso(int cc)
    {
        foreach (GameObject t in Perso)
        {
            t.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
        Perso[cc].GetComponent<UnityEngine.UI.Image>().color = Color.red;
        GameManager.me.inperso = cc;
        Sonman.me.play_sound(Sonnore.buy, transform.position);
    }
    public string str;
    public void GoLevel()
    {
        Sonman.me.play_sound(Sonnore.buy, transform.position);
        foreach(GameObject ll in loading)
        {
            // This flips each object's active state instead of setting it. Objects that start
            // hidden become visible, and the reverse.
            ll.SetActive(!ll.activeSelf);
        }
        SceneManager.LoadScene(str);
    }
    void Start()
    {
        // This relies on the stored indices being valid for these lists. An index past the end
        // throws in Start.
        Car[GameManager.me.incar].GetComponent<UnityEngine.UI.Image>().color = Color.red;
        Perso[GameManager.me.inperso].GetComponent<UnityEngine.UI.Image>().color = Color.red;
        Weapon[GameManager.me.inweapon].GetComponent<UnityEngine.UI.Image>().color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
