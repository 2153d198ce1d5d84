/*
 * Keeps a single persistent loader that creates the promotion overlay and shows it only in the
 * first scene. Duplicates created by reloading a scene destroy themselves in Awake.
 * OnLevelWasLoaded switches the overlay on for scene index 0 and off for every other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyCrossLoad : MonoBehaviour
{
    public GameObject promo;
    public void Awake()
    {
#region Singleton
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            // The surviving instance persists across scene loads, so promo stays referenced
            // between scenes.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
#endregion
    }

    public static MyCrossLoad instance;

    void Start()
    {
        if (FindObjectOfType<MyCrossPromo>() == null)
        {
            promo = (GameObject)Instantiate(Resources.Load("Promo"));
        }
    }
    void OnLevelWasLoaded(int level)
    {
        if (level == 0)
        {
            if (promo != null)
            {
                promo.SetActive(true);
                // Calls Reactive on the overlay and its children, which re-enables the image and
                // button hidden earlier.
                promo.BroadcastMessage("Reactive", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (promo != null)
        {
            promo.SetActive(false);
        }

    }
    void Update()
    {

    }
}
