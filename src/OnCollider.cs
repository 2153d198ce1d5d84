using UnityEngine;

public class OnCollider : MonoBehaviour
{
    public string brodcast;

    public bool onetime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnCollisionEnter(Collision o)
    {
        // Fires once per component: the first collision broadcasts brodcast through the other
        // object's root hierarchy.
        if (onetime) return;
        {
            onetime = true;
            Debug.Log("OnCollisionEnter");
            o.transform.root.BroadcastMessage(brodcast, SendMessageOptions.DontRequireReceiver);
        }
    }
}
