using System.Collections.Generic;
using UnityEngine;
using Lexic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Pays : MonoBehaviour
{
    public string[] city;

    public string country;

    public Sprite flag;

    public List<Transform> obj_city;

    NameGenerator namegen;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform item in obj_city)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
