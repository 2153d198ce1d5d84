using UnityEngine;
[ExecuteInEditMode]
public class getchild : MonoBehaviour
{
    public bool read;
    // Start is called before the first frame update
    void Start()
    {
        RaycastHit hit;
        Vector3 to = transform.position;
        to.y--;
        if (Physics.Raycast(to, Vector3.up, out hit))
        {
            transform.parent = hit.transform;


        }
        DestroyImmediate(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
