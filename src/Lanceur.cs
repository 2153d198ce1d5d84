using UnityEngine;

public class Lanceur : MonoBehaviour
{
    public GameObject Obj;
    public Vector3 offset;
    // Use this for initialization
    void Start()
    {

    }
    public void Create_Obj()
    {
        // Obj needs a SphereCollider; ignoring this collider keeps the spawn from hitting its
        // launcher.
        GameObject unit = Instantiate(Obj, transform.position + offset, transform.rotation);
        Physics.IgnoreCollision(unit.GetComponent<SphereCollider>() , this.transform.GetComponent<Collider>());
    }
    // Update is called once per frame
    void Update()
    {

    }
}
