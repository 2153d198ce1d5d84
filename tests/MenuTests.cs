/*
 * Tests for the menu screens: unit selection, the cross-promotion banner and its keeper, and the
 * globe level picker. Manager builds a GameManager with three-slot lvl and lvl_star arrays and a
 * Sonman with two clips, which is the state the menus read and write. Banner builds a promo object
 * with Canvas, RawImage, Button and MyCrossPromo. Scene loads are detected through callbacks given
 * to Host.Scene, and downloads through responses given to Host.Serve.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    static GameManager Manager()
    {
        GameObject g = Make("GameManager");
        GameManager gm = g.AddComponent<GameManager>();
        gm.lvl = new int[3];
        gm.lvl_star = new int[3];
        // Two clips so Sonman.me.clips can be indexed for the sounds the menus play, including the
        // buy clip checked below.
        g.AddComponent<Sonman>().clips = new[] { new AudioClip(), new AudioClip() };
        return gm;
    }

    static GameObject Banner()
    {
        GameObject promo = Make("Promo");
        promo.AddComponent<Canvas>();
        promo.AddComponent<RawImage>();
        promo.AddComponent<Button>();
        promo.AddComponent<MyCrossPromo>();
        return promo;
    }

    [Fact]
    public void UnitMenuMarksThePickKeepsItAndGoesToTheLevel()
    {
        GameManager gm = Manager();
        gm.incar = 1;
        bool loaded = false;
        Host.Scene("Level1", () => loaded = true);
        Menu_Select_Unit menu = Make("Menu").AddComponent<Menu_Select_Unit>();
        foreach (var list in new[] { menu.Car, menu.Weapon, menu.Perso })
        {
            list.AddRange(Enumerable.Range(0, 3).Select(i => Make("Unit" + i)));
            list.ForEach(u => u.AddComponent<Image>());
        }
        menu.loading = new() { Make("Menu panel"), Make("Loading panel") };
        menu.loading[1].SetActive(false);
        menu.str = "Level1";
        // The first step must mark the stored pick, incar = 1, in red.
        Host.Step();
        Assert.Equal(Color.red, menu.Car[1].GetComponent<Image>().color);

        // Each select recolours its list so only the chosen index is red, stores it in GameManager
        // and plays the buy clip.
        menu.Select_Car(2);
        menu.Select_Weapon(1);
        menu.Select_Perso(2);

        Assert.Equal(new[] { Color.white, Color.white, Color.red }, menu.Car.Select(u => u.GetComponent<Image>().color));
        Assert.Equal(new[] { Color.white, Color.red, Color.white }, menu.Weapon.Select(u => u.GetComponent<Image>().color));
        Assert.Equal(Color.red, menu.Perso[2].GetComponent<Image>().color);
        Assert.Equal((2, 1, 2), (gm.incar, gm.inweapon, gm.inperso));
        AudioSource buy = Object.FindObjectOfType<AudioSource>();
        Assert.True(buy.isPlaying);
        Assert.Same(Sonman.me.clips[(int)Sonnore.buy], buy.clip);

        // GoLevel swaps the menu panel for the loading panel at once, and the scene named by str
        // is loaded by the next step.
        menu.GoLevel();
        Assert.Equal(new[] { false, true }, menu.loading.Select(l => l.activeSelf));
        Host.Step();
        Assert.True(loaded);
    }

    [Fact]
    public void PromoKeeperMakesOnePromoAndShowsItAgainOnLevelZero()
    {
        Host.Scene("Menu", () => Make("Keeper").AddComponent<MyCrossLoad>());
        Host.Scene("Level1", () => { });
        Host.Resource("Promo", Banner());
        SceneManager.LoadScene("Menu");
        // Loading Menu must create exactly one promo, with its image still disabled.
        Host.Step(5);
        MyCrossPromo promo = Assert.Single(Object.FindObjectsOfType<MyCrossPromo>());
        Assert.False(promo.img.enabled);

        // Level1 hides the promo. Returning to Menu must neither duplicate the keeper nor the
        // promo, and must show the same promo with its image on.
        SceneManager.LoadScene("Level1");
        Host.Step();
        Assert.False(promo.gameObject.activeSelf);
        SceneManager.LoadScene("Menu");
        Host.Step(5);

        Assert.Single(Object.FindObjectsOfType<MyCrossLoad>());
        Assert.Single(Object.FindObjectsOfType<MyCrossPromo>());
        Assert.True(promo.gameObject.activeSelf);
        Assert.True(promo.img.enabled);
    }

    [Fact]
    public void BannerShowsTheFetchedImageOpensTheLinkOrStaysHidden()
    {
        // The descriptor response holds the store link and the image response two bytes. The
        // banner must show a texture, and a click must log OpenURL with that link.
        Host.Serve("https://promo.example/descriptor", Encoding.UTF8.GetBytes("https://store.example/game"));
        Host.Serve("https://promo.example/image", new byte[] { 1, 2 });
        MyCrossPromo promo = Banner().GetComponent<MyCrossPromo>();
        Host.Step(5);
        Assert.NotNull(promo.img.texture);
        Assert.True(promo.img.enabled);
        promo.bt.onClick.Invoke();
        Assert.Contains("OpenURL: https://store.example/game", log.ToString());

        // After Host.Reset the new banner must keep its image disabled and log a WWW error.
        Host.Reset();
        promo = Banner().GetComponent<MyCrossPromo>();
        Host.Step(5);
        Assert.False(promo.img.enabled);
        Assert.Contains("CrossPromo: WWW error", log.ToString());
    }

    [Fact]
    public void GlobeShowsTheChosenCityAndStartsItsLevel()
    {
        GameManager gm = Manager();
        gm.money = 40;
        gm.lvl = new[] { 0, 120 };
        gm.lvl_star = new[] { 0, 2 };
        bool loaded = false;
        Host.Scene("Level1", () => loaded = true);
        Sprite flag = new Sprite();
        for (int i = 0; i < 2; i++)
        {
            Pays pays = Make(i == 0 ? "France" : "Japan").AddComponent<Pays>();
            // France has a flag and Japan has none, so Japan must fall back to fake_flag.
            pays.flag = i == 0 ? flag : null;
            // Paris sits at z = 10 and Tokyo at z = -10, each turned so its surface faces away
            // from the centre.
            Transform city = Make(i == 0 ? "Paris" : "Tokyo", new Vector3(0, 0, 10 - 20 * i), pays.transform).transform;
            city.rotation = Quaternion.Euler(90 - 180 * i, 0, 0);
            pays.obj_city.Add(city);
        }
        pays_camera globe = Make("Camera").AddComponent<pays_camera>();
        globe.Distance = 5;
        globe.txt_city = Make("City").AddComponent<Text>();
        globe.txt_pays = Make("Country").AddComponent<Text>();
        globe.txt_gold = Make("Gold").AddComponent<Text>();
        globe.BestScore = Make("Best").AddComponent<Text>();
        globe.flag = Make("Flag").AddComponent<Image>();
        globe.fake_flag = new Sprite();
        globe.Star = Make("Star");
        globe.Loading = Make("Loading");
        globe.BestStart = Make("Stars").AddComponent<GroupUi>();
        globe.BestStart.items = new[] { Make("1"), Make("2"), Make("3") };
        // With select 0 the texts show Paris, France, gold 40 and best score lvl[0] = 0. The
        // camera sits Distance 5 beyond Paris at (0,0,15) and no star is shown.
        Host.Step();
        globe.select = 0;
        Host.Step();
        Assert.Equal(("Paris", "France", "40", "Best: 0"), (globe.txt_city.text, globe.txt_pays.text, globe.txt_gold.text, globe.BestScore.text));
        Assert.Same(flag, globe.flag.sprite);
        Assert.Equal(new Vector3(0, 0, 15), globe.transform.position);
        Assert.False(globe.Star.activeSelf);

        // gauche moves to Tokyo. The camera goes to (0,0,-15), best score reads lvl[1] = 120 and
        // two of the three stars show lvl_star[1] = 2.
        ETCInput.Press("gauche");
        Host.Step(2);
        ETCInput.Release("gauche");
        Host.Step();
        Assert.Equal(("Tokyo", "Japan", "Best: 120"), (globe.txt_city.text, globe.txt_pays.text, globe.BestScore.text));
        Assert.Same(globe.fake_flag, globe.flag.sprite);
        Assert.Equal(new Vector3(0, 0, -15), globe.transform.position);
        Assert.True(globe.Star.activeSelf);
        Assert.Equal(new[] { true, true, false }, globe.BestStart.items.Select(s => s.activeSelf));
        // droite from Tokyo brings select back to 0.
        ETCInput.Press("droite");
        Host.Step();
        Assert.Equal(0, globe.select);

        ETCInput.Release("droite");
        globe.select = 1;
        // START with select 1 stores inlevel 1 and loads Level1.
        ETCInput.Press("START");
        Host.Step();
        Assert.Equal(1, gm.inlevel);
        Assert.True(loaded);
    }
}
