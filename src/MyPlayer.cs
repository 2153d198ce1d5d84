/*
 * Handles the player's per-frame input and combat state. The Shoot button drives attack flags on
 * the child Animator. The mount button either pulls the car to the player or briefly disables the
 * "Stone" button. When the tracked boss is destroyed, the player leaves combat and a UI mask is
 * shown.
 */
using UnityEngine;

public class MyPlayer : MonoBehaviour
{
    public Animator meca;
    public cible cib;
    public GameObject boss;
    public bool incombat;
    void Start()
    {
        meca = this.gameObject.GetComponentInChildren<Animator>();

        cib = this.gameObject.GetComponentInChildren<cible>();
    }
    void Update()
    {

        if (easy.me.isfinish)
        {
            LinkUi.me.mask_active(2);
        }
        if (ETCInput.GetButtonDown("Shoot"))
        {
            meca.SetBool("atk", true);
        }
        if (ETCInput.GetButtonUp("Shoot"))
        {
            // Releasing Shoot sets the release flag and clears the hold flag, so the Animator can
            // move from holding to release.
            meca.SetBool("atka", true);
            meca.SetBool("atk", false);
        }
        if (ETCInput.GetButtonUp("CallMount"))
        {
            // Disables the button for 1.5 seconds. The Invoke calls after, which switches it back
            // on.
            GameObject.FindWithTag("Stone").GetComponent<ETCButton>().activated=false;
            Invoke("after", 1.5f);
        }

        // A destroyed boss compares equal to null in Unity, so this runs once, on the first frame
        // after the boss is gone.
        if (incombat && boss == null)
        {
            incombat = false;
            LinkUi.me.mask_active(2);
            Debug.Log("GoOutCombat");
        }
        // Teleports the car only when it is more than 15 units away. A car 10 units away stays
        // put.
        if (ETCInput.GetButtonDown("CallMount") && Vector3.Distance(transform.position, easy.me.car.transform.position) > 15)
        {
            easy.me.car.transform.position = transform.position;
            Sonman.me.boost.Play();
        }
    }
    public void after()
    {
         GameObject.FindWithTag("Stone").GetComponent<ETCButton>().activated=true;
    }
    public void OnTriggerEnter(Collider other)
    {

    }
    public void OnTriggerExit(Collider other)
    {

    }
    public void OnCollisionEnter(Collision other)
    {

    }
    public void OnCollisionExit(Collision other)
    {

    }
}
