using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;

#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

[ExecuteInEditMode]
public class pays_camera : MonoBehaviour
{
    public Pays selection;

    public List<Pays> Level;

    public List<Transform> lvl;

    public List<Sprite> drap;

    public int select;
    public Transform me;

    public Text txt_city;

    public Text txt_pays;

    public Text txt_gold;

    public Text txt_atk;

    public Image flag;

    public GameObject Star;

    public bool ready;

    public GameObject Loading;

    public float Distance;

    public Sprite fake_flag;

    public Text BestScore;

    public GroupUi BestStart;
    // Start is called before the first frame update
    void Start()
    {
        Level = FindObjectsOfType<Pays>().ToList();
        lvl.Clear();
        for (int i = 0; i < Level.Count; i++)
        {
            if (Level[i].obj_city.Count > 0)
            {
                lvl.Add(Level[i].obj_city[0]);
                drap.Add(Level[i].flag);
            }

        }
        select = Random.Range(0, lvl.Count);

    }

    // Update is called once per frame
    void Update()
    {
        if (!ready)
        {
            me = lvl[select].transform;
            selection = lvl[select].parent.GetComponent<Pays>();
            Vector3 to = lvl[select].transform.localPosition;
            to += lvl[select].transform.up * Distance;
            transform.position = to;
            txt_city.text = me.name;
            txt_pays.text = selection.name;
            if (selection.flag == null)
            {
                flag.sprite = fake_flag;
            }
            else
            {
                flag.sprite = selection.flag;
            }
            transform.LookAt(Vector3.zero);
            if (ETCInput.GetButtonDown("droite"))
            {
                select++;
            }
            if (ETCInput.GetButtonDown("gauche"))
            {
                select--;
            }
        }
        txt_gold.text = GameManager.me.money.ToString();


        if (select < 0)
        {
            select = lvl.Count-1;
        }
        if (select >= lvl.Count)
        {
            select = 0;
        }
        BestScore.text = "Best: " + GameManager.me.lvl[select].ToString();

        BestStart.change(GameManager.me.lvl_star [select]);

        if (GameManager.me.lvl[select] != 0)
        {
            Star.SetActive(true);
        }
        else
        {
            Star.SetActive(false);
        }

        if (ETCInput.GetButton("START"))
        {
            Loading.SetActive(true);
            ready = true;
            GameManager.me.inlevel = select;
            SceneManager.LoadScene("Level1");
            
        }
    }
}
