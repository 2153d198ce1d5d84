/*
 * Hands control between a character and a vehicle, or between team characters, through the shared
 * easy.me state. Start waits until easy.me.player exists and caches its Animator. It can then
 * start a once-per-second search for a nearby "Box", and it sets ready after half a second. ENTRER
 * and SORTIE are opposite halves of mounting: each flips inperso, swaps the UI groups, toggles the
 * listed scripts, and freezes one side while restoring the other. Change_automatique picks one of
 * them from inperso, Simple_switch swaps by activating whole GameObjects, and next_perso rotates
 * control among team-0 characters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class SwitchPerso : MonoBehaviour
{
    public bool inperso;

    public bool ready;

    public Animator Perso;

    public Collider colide;
    public Rigidbody rig;
    public Animator Beast;
    public GameObject[] UIcheval;
    public GameObject[] UIperso;
    public List<MonoBehaviour> scriptPlayer;
    public List<MonoBehaviour> scriptCheval;
    public follow fol;

    public AudioClip clip;

    public GameObject RunBouton;

    public AudioSource son;

    public Tagg Tag_out;

    public GameObject instance_on_swtich;

    [Header("simple next")]
    public Image img;
    public Sprite[] spr;
    public int nextperso;
    public Vector3 off;


    public GameObject Car;

    public int Car_iam;

    public bool Check_Car;

    public GameObject bouton_switch;

    public bool show_end;

    /// <summary>
    /// Predicate for the WaitUntil in Start; it turns true once easy.me.player is assigned.
    /// </summary>
    bool check()
    {
        if (easy.me.player)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    IEnumerator Start()
    {
        // Perso is read from the player's children and checkCar reads the player's position, so
        // both must wait until the player exists.
        yield return new WaitUntil(check);
        Perso = easy.me.player.GetComponentInChildren<Animator>();
        if (Check_Car)
        {
            // checkCar first runs after 1 second and then every second, keeping Car on the nearest
            // Box within range.
            InvokeRepeating("checkCar", 1, 1);
        }
        yield return new WaitForSeconds(0.5f);
        // ready gates the finish("show_end") call in ENTRER and SORTIE, so switches in the first
        // moments after startup do not trigger it.
        ready = true;
    }
    /// <summary>
    /// When inperso is true, the car is moved onto the player, the player is hidden, and the
    /// vehicle UI is shown; otherwise the reverse happens. The flag flips at the end, so the next
    /// call goes the other way.
    /// </summary>
    public void Simple_switch()
    {
        if (inperso)
        {
            easy.me.car.transform.position = easy.me.player.transform.position;
            easy.me.player.SetActive(false);
            easy.me.car.SetActive(true);
            easy.me.iam = easy.me.car;
            foreach (GameObject a in UIcheval)
            {
                a.SetActive(true);
            }
            foreach (GameObject item in UIperso)
            {
                item.SetActive(false);
            }


        }
        else
        {
            easy.me.player.transform.position = easy.me.car.transform.position;

            easy.me.player.SetActive(true);
            easy.me.car.SetActive(false);
            easy.me.iam = easy.me.player;
            foreach (GameObject a in UIcheval)
            {
                a.SetActive(false);
            }
            foreach (GameObject item in UIperso)
            {
                item.SetActive(true);
            }
        }

        // The optional effect spawns at whichever object is controlled after the swap.
        if (instance_on_swtich)
        {
            Instantiate(instance_on_swtich, easy.me.iam.transform.position, Quaternion.identity);
        }

        inperso = !inperso;
    }

    public void next_perso()
    {
        // The candidate list is rebuilt on every call: team 0 entries from all_info that carry a
        // deplace component.
        List<info> persos = new List<info>();
        for (int i = 0; i < easy.me.all_info.Count; i++)
        {
            if (easy.me.all_info[i].team == 0 && easy.me.all_info[i].GetComponent<deplace>() != null)
            {
                persos.Add(easy.me.all_info[i]);
            }

        }
        // Example: with 3 candidates and nextperso at 2, it becomes 3, and 3 % 3 gives 0, which
        // wraps to the first candidate. With no candidates, the modulo divides by zero and throws.
        nextperso++;
        nextperso = nextperso % persos.Count;
        info next = persos[nextperso];
        // The outgoing character goes back to automatic control, and its MecaBot is enabled if it
        // has one. It is sent "link" without requiring a receiver.
        if (easy.me.iam != null)
        {
            easy.me.iam.SendMessage("link", SendMessageOptions.DontRequireReceiver);
            easy.me.iam.GetComponent<deplace>().automatique = true;
            if (easy.me.iam.GetComponentInChildren<MecaBot>(true) != null)
            {
                easy.me.iam.GetComponentInChildren<MecaBot>(true).enabled = true;
            }
        }

        if (easy.me.scriptplayer != null)
        {
            easy.me.scriptplayer.bot = true;
        }

        // The chosen character becomes easy.me.iam and scriptplayer, with bot, automatique and
        // MecaBot all switched off so input drives it.
        easy.me.iam = next.gameObject;
        easy.me.scriptplayer = next;
        easy.me.scriptplayer.bot = false;
        easy.me.iam.GetComponent<deplace>().automatique = false;
        if (easy.me.iam.GetComponentInChildren<MecaBot>(true) != null)
        {
            easy.me.iam.GetComponentInChildren<MecaBot>(true).enabled = false;
        }

        easy.me.iam.SendMessage("link", SendMessageOptions.DontRequireReceiver);
        // The portrait is indexed by info.iam, so spr needs an entry for every iam value in use.
        img.sprite = spr[easy.me.scriptplayer.iam];

    }
    /// <summary>
    /// Freezes the car: scripts are disabled, including those on inactive children, rigidbodies
    /// become kinematic without gravity, and audio sources are disabled. Nothing happens when there
    /// is no car.
    /// </summary>
    public void desactive_car()
    {
        if (easy.me.car == null)
        {
            return;
        }
        if (easy.me.car.GetComponentsInChildren<MonoBehaviour>(true).Length != 0)
        {
            foreach (MonoBehaviour item in easy.me.car.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (item != null)
                {
                    item.enabled = false;
                }
            }
        }
        if (easy.me.car.GetComponentsInChildren<Rigidbody>().Length != 0)
        {
            foreach (Rigidbody item in easy.me.car.GetComponentsInChildren<Rigidbody>())
            {
                item.useGravity = false;
                item.isKinematic = true;
            }
        }

        if (easy.me.car.GetComponentsInChildren<AudioSource>().Length != 0)
        {
            foreach (AudioSource item in easy.me.car.GetComponentsInChildren<AudioSource>())
            {
                if (item != null)
                {
                    item.enabled = false;
                }

            }
        }



    }

    /// <summary>
    /// Mirror of desactive_car. Its AudioSource lookup also reaches inactive children, while its
    /// Rigidbody lookup only reaches active ones.
    /// </summary>
    public void Active_car()
    {
        if (easy.me.car == null)
        {
            return;
        }
        if (easy.me.car.GetComponentsInChildren<MonoBehaviour>(true).Length != 0)
        {
            foreach (MonoBehaviour item in easy.me.car.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (item != null)
                {
                    item.enabled = true;
                }
            }
        }

        if (easy.me.car.GetComponentsInChildren<AudioSource>(true).Length != 0)
        {
            foreach (AudioSource item in easy.me.car.GetComponentsInChildren<AudioSource>(true))
            {
                if (item != null)
                {
                    item.enabled = true;
                }

            }
        }


        if (easy.me.car.GetComponentsInChildren<Rigidbody>().Length != 0)
        {
            foreach (Rigidbody item in easy.me.car.GetComponentsInChildren<Rigidbody>())
            {
                item.useGravity = true;
                item.isKinematic = false;
            }
        }

    }
    /// <summary>
    /// Sets the same ready flag that Start sets after its delay.
    /// </summary>
    public void after()
    {
        ready = true;
    }
    public void FixedUpdate()
    {



    }



    /// <summary>
    /// Asks easy.me.proche for the Box-tagged object nearest the player. For example, a box 3 units
    /// away becomes Car and supplies Car_iam from its info, while at 6 units Car is cleared.
    /// </summary>
    public void checkCar()
    {
        GameObject[] allbox = GameObject.FindGameObjectsWithTag("Box");
        GameObject proche = easy.me.proche(allbox.ToList(), easy.me.player.transform.position);

        if (Vector3.Distance(easy.me.player.transform.position, proche.transform.position) < 5)
        {
            Car = proche;
            Car_iam = Car.GetComponent<info>().iam;
        }
        else
        {
            Car = null;
        }

    }

    /// <summary>
    /// With Check_Car set, a nearby box is required. The box is replaced by an instance of
    /// GameManager.me.car[Car_iam].iam at the box's pose, and incar records the index. With no box,
    /// the method returns before changing any state. Without Check_Car, the existing easy.me.car is
    /// used.
    /// </summary>
    public void ENTRER()
    {
        if (Check_Car)
        {
            if (Car != null)
            {
                easy.me.car = Instantiate(GameManager.me.car[Car_iam].iam, Car.transform.position, Car.transform.rotation);
                Destroy(Car);
                GameManager.me.incar = Car_iam;
            }
            else
            {
                return;
            }
        }

        easy.me.iam = easy.me.car;
        // scriptplayer is replaced only when the car has an info component; otherwise it keeps the
        // player's.
        if (easy.me.car.GetComponent<info>() != null)
        {
            easy.me.scriptplayer = easy.me.car.GetComponent<info>();
        }



        inperso = !inperso;

        Debug.Log("Switch I ");

        foreach (GameObject a in UIperso)
        {
            a.SetActive(false);
        }

        foreach (GameObject a in UIcheval)
        {
            a.SetActive(true);
        }


        // These lists are toggled rather than set, so they stay correct only while ENTRER and
        // SORTIE alternate. Two entries in a row would flip them back.
        foreach (MonoBehaviour item in scriptPlayer)
        {
            item.enabled = !item.enabled;
        }
        foreach (MonoBehaviour item in scriptCheval)
        {
            item.enabled = !item.enabled;
        }

        Perso.SetBool("mount", true);
        // The mounted player is shut down: every script is disabled, rigidbodies become kinematic,
        // and capsule colliders become triggers so they no longer block the vehicle.
        if (easy.me.player.GetComponentsInChildren<MonoBehaviour>(true).Length != 0)
        {
            foreach (MonoBehaviour item in easy.me.player.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (item != null)
                {
                    item.enabled = false;
                }
            }
        }
        if (easy.me.player.GetComponentsInChildren<Rigidbody>().Length != 0)
        {
            foreach (Rigidbody item in easy.me.player.GetComponentsInChildren<Rigidbody>())
            {
                item.useGravity = false;
                item.isKinematic = true;
            }
        }
        if (easy.me.player.GetComponentsInChildren<CapsuleCollider>().Length != 0)
        {
            foreach (CapsuleCollider item in easy.me.player.GetComponentsInChildren<CapsuleCollider>())
            {
                item.isTrigger = true;
            }
        }
        // The car is woken only after the player has been frozen.
        Active_car();

        if (show_end && ready)
        {
            easy.me.finish("show_end");
        }
    }
    /// <summary>
    /// Reverse of ENTRER: control returns to the player, the car is frozen, and the player's
    /// scripts, physics and solid colliders are restored.
    /// </summary>
    public void SORTIE()
    {


        easy.me.iam = easy.me.player;
        inperso = !inperso;
        if (easy.me.player.GetComponent<info>() != null)
        {
            easy.me.scriptplayer = easy.me.player.GetComponent<info>();
        }

        // When Tag_out is set, the player is placed on the nearest object tagged with the enum
        // value's name. Distance is measured from the player's position, since easy.me.iam was
        // already reset to the player. Otherwise the player lands 2 units above the car.
        if (Tag_out != Tagg.undefined)
        {
            GameObject[] b = GameObject.FindGameObjectsWithTag(Tag_out.ToString());
            GameObject proche = easy.me.proche(b.ToList(), easy.me.iam.transform.position);
            easy.me.player.transform.position = proche.transform.position;
        }
        else
        {
            easy.me.player.transform.position = easy.me.car.transform.position + new Vector3(0, 2, 0);
        }



        desactive_car();
        if (easy.me.player.GetComponentsInChildren<MonoBehaviour>(true).Length != 0)
        {
            foreach (MonoBehaviour item in easy.me.player.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (item != null)
                {
                    item.enabled = true;
                }
            }
        }
        if (easy.me.player.GetComponentsInChildren<Rigidbody>().Length != 0)
        {
            foreach (Rigidbody item in easy.me.player.GetComponentsInChildren<Rigidbody>())
            {
                item.useGravity = true;
                item.isKinematic = false;
            }
        }
        if (easy.me.player.GetComponentsInChildren<CapsuleCollider>().Length != 0)
        {
            foreach (CapsuleCollider item in easy.me.player.GetComponentsInChildren<CapsuleCollider>())
            {
                item.isTrigger = false;
            }
        }

        Debug.Log("Switch out ");
        Perso.SetBool("mount", false);

        foreach (GameObject a in UIperso)
        {
            a.SetActive(true);
        }

        foreach (GameObject a in UIcheval)
        {
            a.SetActive(false);
        }

        // Flips the same lists as ENTRER, undoing its toggle.
        foreach (MonoBehaviour item in scriptPlayer)
        {
            item.enabled = !item.enabled;
        }
        foreach (MonoBehaviour item in scriptCheval)
        {
            item.enabled = !item.enabled;
        }
        Perso.SetBool("mount", false);

        if (show_end && ready)
        {
            easy.me.finish("show_end");
        }
    }
    /// <summary>
    /// inperso true leads to ENTRER, which flips the flag, so repeated calls alternate between
    /// entering and leaving.
    /// </summary>
    public void Change_automatique()
    {
        if (inperso)
        {
            ENTRER();
        }
        else
        {
            SORTIE();
        }

    }

    void Update()
    {
    }
}
