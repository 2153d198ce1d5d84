/*
 * Tests for standalone gameplay parts: animation clip overrides, clothing bone binding, client
 * wishes, projectile launching, aiming, surface snapping, collision relays, particle damage and
 * auto-parenting. Each test builds a minimal scene, runs Host.Step or calls the component
 * directly, and checks transforms, component state or text in the shared log. Receiver is the
 * target for the messages that OnCollider sends.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Scene
{
    class Receiver : MonoBehaviour
    {
        public int touched;
        /// <summary>
        /// Counts Touched messages so the relay test can assert how many arrive.
        /// </summary>
        void Touched() => touched++;
    }

    [Fact]
    public void OverridesGiveEachNamedClipItsReplacement()
    {
        Animator animator = Make("Body").AddComponent<Animator>();
        RuntimeAnimatorController original = new RuntimeAnimatorController();
        animator.runtimeAnimatorController = original;
        AnimationClipOverrides overrides = animator.gameObject.AddComponent<AnimationClipOverrides>();
        // clipOverrides is a private array, so the test builds a one-entry array through
        // reflection that names the clip "run".
        FieldInfo field = typeof(AnimationClipOverrides).GetField("clipOverrides", BindingFlags.NonPublic | BindingFlags.Instance);
        Type entryType = field.FieldType.GetElementType();
        object entry = Activator.CreateInstance(entryType, true);
        AnimationClip run = new AnimationClip();
        entryType.GetField("clipNamed").SetValue(entry, "run");
        entryType.GetField("overrideWith").SetValue(entry, run);
        Array entries = Array.CreateInstance(entryType, 1);
        entries.SetValue(entry, 0);
        field.SetValue(overrides, entries);

        // Init must wrap the original controller in an AnimatorOverrideController whose "run" slot
        // returns the replacement clip.
        overrides.Init(animator);

        var controller = Assert.IsType<AnimatorOverrideController>(animator.runtimeAnimatorController);
        Assert.Same(original, controller.runtimeAnimatorController);
        Assert.Same(run, controller["run"]);
    }

    [Fact]
    public void ClothesTakeTheBodyBonesOrLogAWrongParent()
    {
        GameObject body = Make("Body");
        Transform[] bones = { Make("Hips", default, body.transform).transform, Make("Spine", default, body.transform).transform };
        Make("Mesh", default, body.transform).AddComponent<SkinnedMeshRenderer>().bones = bones;
        GameObject clothes = Make("Clothes", default, body.transform);
        SkinnedMeshRenderer shirt = Make("Shirt", default, clothes.transform).AddComponent<SkinnedMeshRenderer>();
        clothes.AddComponent<AttachToBody>();
        // Hat's parent Bare has no skinned mesh to copy bones from, which must log the
        // wrong-parent message.
        Make("Hat", default, Make("Bare").transform).AddComponent<AttachToBody>();

        Host.Step();

        // The shirt receives the very same bones array as the body mesh.
        Assert.Same(bones, shirt.bones);
        Assert.Contains("Wrong parent body.", log.ToString());
    }

    [Fact]
    public void WishShowsASpriteThenDoneThenANewWish()
    {
        Iwant wish = Make("Client").AddComponent<Iwant>();
        wish.img = Make("Bubble").AddComponent<Image>();
        wish.spr = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
        Host.Step(10);
        // After 10 steps the bubble shows the sprite at the wish's need index.
        Assert.Same(wish.spr[wish.need], wish.img.sprite);

        // After change, the done sprite spr[4] is shown within 145 steps, and a new wish replaces
        // it by step 305.
        wish.change();
        Host.Step(145);
        Assert.Same(wish.spr[4], wish.img.sprite);
        Host.Step(160);
        Assert.NotSame(wish.spr[4], wish.img.sprite);
    }

    [Fact]
    public void LootWishShowsTheFoodIconAndChangesLook()
    {
        invo inventory = Make("Inventory").AddComponent<invo>();
        for (int i = 0; i < 4; i++)
        {
            GameObject food = Make("Food" + i);
            food.AddComponent<Loot>().icon = new Sprite();
            inventory.all_food.Add(food);
        }
        GameObject client = Make("Client");
        Iwant wish = client.AddComponent<Iwant>();
        wish.Check_loot = true;
        wish.img = Make("Bubble").AddComponent<Image>();
        ChangeLook look = Make("Look", default, client.transform).AddComponent<ChangeLook>();
        look.looks = new[] { Make("A", default, look.transform), Make("B", default, look.transform), Make("C", default, look.transform) };
        Host.Step(10);
        Assert.Same(inventory.all_food[wish.need].GetComponent<Loot>().icon, wish.img.sprite);

        // change must pick a new food, show that food's icon at once and leave exactly one of the
        // three looks active.
        wish.change();

        Assert.Same(inventory.all_food[wish.need].GetComponent<Loot>().icon, wish.img.sprite);
        Assert.Single(look.looks, l => l.activeSelf);
        // Up to 20 changes must reach need 3, so the last of the four foods can be chosen.
        for (int i = 0; i < 20 && wish.need != 3; i++) wish.change();
        Assert.Equal(3, wish.need);
    }

    [Fact]
    public void LauncherCopiesObjAtTheOffsetWithoutHittingItself()
    {
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<SphereCollider>();
        Host.Resource("Ball", ball);
        GameObject cannon = Make("Cannon", new Vector3(1, 0, 0));
        cannon.AddComponent<BoxCollider>();
        cannon.AddComponent<OnCollider>().brodcast = "Touched";
        Lanceur launcher = cannon.AddComponent<Lanceur>();
        launcher.Obj = ball;
        launcher.offset = new Vector3(0, 0, 0.5f);

        // The copy must appear at the cannon position plus offset, (1,0,0) + (0,0,0.5) =
        // (1,0,0.5), and overlapping the cannon's box must not log a collision.
        launcher.Create_Obj();
        Host.Step(2);

        SphereCollider copy = Assert.Single(UnityEngine.Object.FindObjectsOfType<SphereCollider>());
        Assert.Equal("Ball(Clone)", copy.name);
        Assert.Equal(new Vector3(1, 0, 0.5f), copy.transform.position);
        Assert.DoesNotContain("OnCollisionEnter", log.ToString());
    }

    [Fact]
    public void AimFollowsACloseTargetAndTheHandLetsGoBeyond()
    {
        GameObject hero = Make("Hero");
        cible target = hero.AddComponent<cible>();
        Myik ik = hero.AddComponent<Myik>();
        Transform hand = Make("RightHand", new Vector3(0.5f, 1, 0), Make("Body", default, hero.transform).AddComponent<Animator>().transform).transform;
        GameObject aim = Make("Aim", new Vector3(0, 1, 0), hero.transform);
        aim.AddComponent<LookAtCloseTarget>();
        // The enemy sits at the aim's height, so the expected forward is the flat direction
        // (3,0,10) normalized.
        target.Target = Make("Enemy", new Vector3(3, 1, 10));

        Host.Step();

        // The aim becomes the IK right-hand target and the RightHand bone is moved onto it.
        Assert.Same(aim.transform, ik.hand_droite);
        Assert.Equal(new Vector3(3, 0, 10).normalized, aim.transform.forward);
        Assert.Equal(aim.transform.position, hand.position);

        // A target behind the hero must release the hand: hand_droite becomes null.
        target.Target.transform.position = new Vector3(0, 1, -10);
        Host.Step();
        Assert.Null(ik.hand_droite);
    }

    [Fact]
    public void SnapTurnsToTheGroundBelowOnTheMaskLayersAndSinks()
    {
        Make("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        GameObject wall = Make("Glass", new Vector3(0, 2, 0));
        wall.layer = 4;
        wall.AddComponent<BoxCollider>();
        GameObject rock = Make("Rock", new Vector3(0, 5, 0));
        rock.transform.rotation = Quaternion.Euler(30, 0, 0);
        rock.SetActive(false);
        rock.AddComponent<MagicFix>().canBuildLayers = 1;

        // Activation alone triggers the snap: the tilted rock must end up upright at (0,3.5,0).
        rock.SetActive(true);

        Assert.Equal(Vector3.up, rock.transform.up);
        Assert.Equal(new Vector3(0, 3.5f, 0), rock.transform.position);
    }

    [Fact]
    public void CollisionRelaysTheMessageToTheOtherRootOnce()
    {
        Make("Wall").AddComponent<BoxCollider>().gameObject.AddComponent<OnCollider>().brodcast = "Touched";
        GameObject cart = Make("Cart", new Vector3(0, 0, -2));
        Receiver receiver = cart.AddComponent<Receiver>();
        Make("Bumper", default, cart.transform).AddComponent<BoxCollider>();
        cart.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 50);

        // The cart hits the wall, is set back and hits it again, yet the root must receive Touched
        // only once in total.
        Host.Step(3);
        cart.transform.position = new Vector3(0, 0, -2);
        Host.Step(3);

        Assert.Equal(1, receiver.touched);
    }

    [Fact]
    public void ParticleHitsDamageAndPushOnlyTheMaskLayers()
    {
        Level();
        GameObject gun = Make("Gun");
        gun.SetActive(false);
        ParticleSystem ps = gun.AddComponent<ParticleSystem>();
        Parcticule_Collision hits = gun.AddComponent<Parcticule_Collision>();
        // Only layer 8 counts: the part is on layer 8 and the ally on layer 0.
        hits.layerMask = 1 << 8;
        hits.dmg = 4;
        hits.rig_boost = true;
        GameObject enemy = Make("Enemy");
        info life = enemy.AddComponent<info>();
        GameObject part = Make("Part", default, enemy.transform);
        part.layer = 8;
        Rigidbody body = part.AddComponent<Rigidbody>();
        body.isKinematic = true;
        GameObject ally = Make("Ally");
        info allyLife = ally.AddComponent<info>();
        gun.SetActive(true);
        Host.Step();

        Host.Hit(ps, part, Vector3.zero, new Vector3(0, 0, 10));
        Host.Hit(ps, ally, Vector3.zero, new Vector3(0, 0, 10));
        // One hit of 4 takes the enemy from 10 to 6 life. The ally stays at 10, and the kinematic
        // body is not pushed.
        Assert.Equal(6, life.life);
        Assert.False(life.dead);
        Assert.Equal(10, allyLife.life);
        Assert.Equal(Vector3.zero, body.velocity);

        body.isKinematic = false;
        // Two more hits take life 6 → 2 → -2, killing the enemy, and the now non-kinematic body is
        // pushed along +z.
        Host.Hit(ps, part, Vector3.zero, new Vector3(0, 0, 10));
        Host.Hit(ps, part, Vector3.zero, new Vector3(0, 0, 10));
        Assert.True(life.dead);
        Assert.True(body.velocity.z > 0);
    }

    [Fact]
    public void HangsOnTheColliderAboveThenLeaves()
    {
        GameObject ceiling = Make("Ceiling", new Vector3(0, 5, 0));
        ceiling.AddComponent<BoxCollider>();
        GameObject lamp = Make("Lamp", new Vector3(0, 1, 0));
        lamp.AddComponent<getchild>();

        // In one step the lamp attaches to the ceiling collider above it and removes its own
        // getchild component.
        Host.Step();

        Assert.Same(ceiling.transform, lamp.transform.parent);
        Assert.Null(lamp.GetComponent<getchild>());
    }
}
