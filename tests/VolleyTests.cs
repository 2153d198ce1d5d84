/*
 * Plays one volleyball rally in a small built scene and checks the ball's aim and state at each
 * stage. Player and Zone build the pieces: a collider-backed player with an animator child and a
 * target marker, and one trigger area per side. The fact puts one human on the near side and two
 * bots on the far side. It then moves the ball onto players between Host.Step calls and asserts
 * the serve, a bot's return, a repeated touch, the human's hit and the reset after landing.
 */
using UnityEngine;
using Xunit;

public class VolleyTests : Scene
{
    static VolleyPlayer Player(string name, Vector3 position, int team, bool bot)
    {
        GameObject g = Make(name, position);
        g.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        VolleyPlayer player = g.AddComponent<VolleyPlayer>();
        player.meca = Make("Body", default, g.transform).AddComponent<Animator>();
        player.team = team;
        player.iambot = bot;
        player.Target = Make(name + " spot", position);
        return player;
    }

    static Collider Zone(float z)
    {
        BoxCollider zone = Make("Zone", new Vector3(0, 0, z)).AddComponent<BoxCollider>();
        zone.isTrigger = true;
        // A 10-wide zone centred at z spans z-5 to z+5, so Zone(10) gives the 5 to 15 range
        // asserted for hit points on the bots' side.
        zone.size = new Vector3(10, 1, 10);
        return zone;
    }

    [Fact]
    public void ServeHitsAndLandingFollowTheRules()
    {
        Level();
        GameManager.me.wood = 50;
        VolleyPlayer me = Player("Me", new Vector3(0, 1, -10), 0, false);
        VolleyPlayer left = Player("Left", new Vector3(-8, 1, 10), 1, true);
        VolleyPlayer right = Player("Right", new Vector3(8, 1, 12), 1, true);
        VolleyTeam match = Make("Match").AddComponent<VolleyTeam>();
        match.tt = new[]
        {
            new VolleyTeam.team { obj = new[] { me.gameObject }, Zone = Zone(-10) },
            new VolleyTeam.team { obj = new[] { left.gameObject, right.gameObject }, Zone = Zone(10) },
        };
        match.Pos = Make("Pos").transform;
        match.WhoPlay = me;
        Ballon ball = Make("Ball", new Vector3(0, 4, -10)).AddComponent<Ballon>();
        ball.gameObject.AddComponent<SphereCollider>();

        Host.Step(30);
        Assert.InRange(ball.hit_point.z, 5, 15);
        Assert.True(Vector3.Distance(ball.hit_point, match.Pos.position) < 0.5f);
        Host.Step(250);
        Assert.InRange(ball.transform.position.z, 5, 15);
        Assert.Null(ball.Last_Player_Shoot);

        // Placing the ball on a player's position stands in for that player touching it.
        ball.transform.position = left.transform.position;
        Host.Step();
        Assert.Same(left.gameObject, ball.Last_Player_Shoot);
        Assert.InRange(ball.boost, 5, 7);
        Assert.InRange(ball.hit_point.z, -15, -5);
        Assert.Equal(ball.hit_point, me.Target.transform.position);

        // The ball leaves and comes back to the same bot, and the aim must stay unchanged.
        Vector3 aim = ball.hit_point;
        ball.transform.position = new Vector3(50, 50, 50);
        Host.Step();
        ball.transform.position = left.transform.position;
        Host.Step();
        Assert.Equal(aim, ball.hit_point);

        ball.transform.position = me.transform.position;
        Host.Step();
        Assert.Same(me.gameObject, ball.Last_Player_Shoot);
        Assert.Equal(7, ball.boost);
        Assert.InRange(ball.hit_point.z, 5, 15);
        // Once the ball has landed, the test expects no last shooter, match.ready false, and every
        // target back at its start_pos.
        Host.Step(300);
        Assert.Null(ball.Last_Player_Shoot);
        Assert.False(match.ready);
        Assert.Equal(me.start_pos, me.Target.transform.position);
        Assert.Equal(left.start_pos, left.Target.transform.position);
        Assert.Equal(right.start_pos, right.Target.transform.position);
    }
}
