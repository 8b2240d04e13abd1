/*
 * Builds a zipline tour room by hand and checks how it handles riders: where spawned robots are
 * placed, the cloud and jump reset on entry, lane switching by touch, releasing the hook on
 * leaving, float and death states, vacuum pickups and a distance-triggered animation. Enter must
 * run first in each test: it starts the game, makes the player and a template robot, creates the
 * room inactive so every private field can be set before it wakes, then activates it and hands it
 * to the game controller. The fields keep what Enter built for the helpers, and the layout numbers
 * in Enter's comment produce the positions asserted below.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class RoomTests : SceneTest
{
    ZiplineTourRoom m_room;
    CharacterBase m_player;
    ZiplineHook m_hook;
    /// <summary>
    /// One Zipline per lane, lane i at height 3 times i; Lock picks a lane by this index.
    /// </summary>
    Zipline[] m_lines;

    /// <summary>
    /// Both the player and the template robot get a skeleton, a body and a collider here, which the
    /// room's code reads from any rider.
    /// </summary>
    CharacterBase Rider(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        return go.AddComponent<CharacterBase>();
    }

    void Frame() => EngineHost.RunFrame(0.02f);
    /// <summary>
    /// Name of the animation on track 0; fails with a null reference if nothing plays there.
    /// </summary>
    string Anim(Component c) => c.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name;
    /// <summary>
    /// Fakes the hook touching a lane by sending the trigger message with a new collider on that
    /// lane's object.
    /// </summary>
    void Lock(int line) => m_hook.SendMessage("OnTriggerEnter2D", m_lines[line].gameObject.AddComponent<Collider2D>());

    void Touch()
    {
        // One touch followed by one frame, so the room has reacted before the caller asserts.
        EngineHost.Touch(default);
        Frame();
    }

    // Lines 3 apart, zone x 0-30, creators 5 apart, uncleared tutorial.
    void Enter(int lines)
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        StartGame();
        m_player = Rider("Player");
        m_player.tag = "Player";
        // The player's hook starts kinematic; the leaving test expects this undone on release.
        m_hook = Child<ZiplineHook>(m_player.transform, "Hook");
        m_hook.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        m_hook.gameObject.AddComponent<Collider2D>();
        Set(m_hook, "m_directionIndicator", new GameObject());
        var robot = Rider("Robot");
        // The robot's hook in the load test sits at (15, 1) for the robot at x 15, one unit up as
        // this offset gives.
        Set(robot, "m_hatOffset", new Vector3(0, 1));

        // The room stays inactive so its components wake only after every field below is set.
        var room = Inactive("Room").transform;
        // Makes an empty child of the room at a given point, used as markers such as the zone end
        // and the camera bounds.
        Transform At(float x, float y)
        {
            var t = new GameObject().transform;
            t.SetParent(room);
            t.position = new Vector3(x, y);
            return t;
        }
        m_room = room.gameObject.AddComponent<ZiplineTourRoom>();
        // Lane i sits at (0, 3i), so two lanes are at heights 0 and 3.
        m_lines = Enumerable.Range(0, lines).Select(i => At(0, 3 * i).gameObject.AddComponent<Zipline>()).ToArray();
        var difficulty = room.gameObject.AddComponent<Difficulty>();
        // A RobotSpeed of -1 is the value the load test reads back from a robot's hook.
        Set(difficulty, "m_values", new[] { new Difficulty.FloatValue { key = "RobotSpeed", value = -1 } });
        // Minimum and maximum both 5 fix the spacing, giving the robots at x 0, 5, 10 and 15 in
        // the load test.
        difficulty.Distance = new Difficulty.Range { min = 5, max = 5 };
        var tutorial = Inactive("Tutorial");
        // The tutorial object's creator holds the template robot as its only hazard.
        Set(tutorial.AddComponent<HazardCreater>(), "m_hazards", new[] { robot.gameObject });
        // Pairs of field name and value written into the room: the zone runs from the room at x 0
        // to the marker at x 30, the camera bounds from the room to the marker at y 8.
        object[] fields =
        {
            "m_difficulty", difficulty, "m_tutorialDifficulty", tutorial, "m_colliderActionZoneIn", room,
            "m_colliderActionZoneEnd", At(30, 0), "m_cameraMinPosition", room, "m_cameraMaxPosition", At(0, 8),
            "prefabHook", m_hook.gameObject, "m_ziplineBirdPrefab", new GameObject(), "m_ziplineBirdPotentialPositions", new List<Transform> { room },
            "m_triggerToJump", room.gameObject.AddComponent<TriggerToJump>(), "m_cloudAnimators", new Animator[0],
            "randomClouds", new[] { Inactive("Cloud"), Inactive("Cloud") },
        };
        // Steps by two through the pairs, so the array must alternate names and values.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(m_room, (string)fields[i], fields[i + 1]);
        }
        room.gameObject.SetActive(true);
        // EnterRoom loads the room, spawning its riders; tests call it again to replay entry.
        SingletonBehaviour<GameController>.Instance().EnterRoom(m_room);
    }

    [Fact]
    public void LoadPlacesRidersAlongTheZone()
    {
        Enter(2);
        EngineHost.Run(1);
        var robots = m_room.GetComponentsInChildren<CharacterBase>();
        // Four robots at 5-unit steps from x 0.
        Assert.Equal(new[] { 0f, 5, 10, 15 }, robots.Select(r => r.transform.position.x));
        // The last robot has its collider off and plays float1 on its line.
        Assert.False(robots[3].CCollider.enabled);
        Assert.Equal("float1", Anim(robots[3]));
        var hook = robots[3].GetZiplineHook();
        Assert.Equal(new Vector3(15, 1), hook.transform.position);
        Assert.Equal(-1f, Get<float>(hook, "m_speed"));
    }

    [Fact]
    public void EnterKeepsOneCloudAndResetsTheJump()
    {
        Enter(2);
        // The player's trigger entry and then a second room entry must leave exactly one of the
        // two clouds active and the jump trigger reset.
        m_room.SendMessage("OnTriggerEnter2D", m_player.CCollider);
        SingletonBehaviour<GameController>.Instance().EnterRoom(m_room);
        Assert.Single(Get<GameObject[]>(m_room, "randomClouds"), c => c.activeSelf);
        Assert.False(Get<bool>(m_room.GetComponent<TriggerToJump>(), "m_isTriggered"));
    }

    [Fact]
    public void TouchSwitchesLanes()
    {
        Enter(3);
        // Locked on the middle lane, a touch sends the player down and plays a sound.
        Lock(1);
        Touch();
        Assert.True(m_player.CRigidbody.velocity.y < 0);
        Assert.True(SingletonBehaviour<AudioManager>.Instance().GetComponent<AudioSource>().isPlaying);
        // On the bottom lane the touch sends the player up instead.
        Lock(0);
        Touch();
        Assert.True(m_player.CRigidbody.velocity.y > 0);
        // A further touch while rising, then locking onto the top lane, must leave the player
        // moving down one frame later.
        Touch();
        Lock(2);
        Frame();
        Assert.True(m_player.CRigidbody.velocity.y < 0);

        // With a single lane there is nowhere else to go, but the touch still sets the going-down
        // flag.
        EngineHost.ClearScene();
        Enter(1);
        Lock(0);
        Touch();
        Assert.True(Get<bool>(m_room, "m_isGoingDown"));
    }

    [Fact]
    public void LeavingReleasesTheHookUnlessDying()
    {
        Enter(2);
        EngineHost.Run(1);
        var robot = m_room.GetComponentInChildren<CharacterBase>();
        Lock(0);
        // Reaching the zone end at x 30 while dying keeps gravity at 0, and entering the room
        // again hides the spawned robot.
        m_player.SetState(CharacterBase.eCharacterState.STATE_DYING);
        m_player.transform.position = new Vector3(30, 0);
        Frame();
        Assert.Equal(0f, m_player.CRigidbody.gravityScale);
        SingletonBehaviour<GameController>.Instance().EnterRoom(m_room);
        Assert.False(robot.gameObject.activeSelf);

        // Back to idle, the next frame at the zone end releases the hook: none on the player, its
        // collider off and not kinematic, gravity 2, camera maximum y 5 and a letter box present.
        m_player.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        Frame();
        Assert.False(m_player.GetZiplineHook() || m_hook.GetComponent<Collider2D>().enabled || m_hook.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(2f, m_player.CRigidbody.gravityScale);
        Assert.Equal(5f, Get<float>(Camera.main.GetComponent<CameraFollow>(), "m_maxY"));
        Assert.True(GameObject.Find("LetterBox"));
    }

    [Fact]
    public void RidersFloatAndDeathLeavesACopy()
    {
        Enter(2);
        EngineHost.Run(1);
        var robot = m_room.GetComponentInChildren<CharacterBase>();
        // The static setter works on any rider, here the player: float animation and no gravity.
        ZiplineTourRoom.SetStateOnZipline(m_player);
        Assert.True(Anim(m_player) == "float" && m_player.CRigidbody.gravityScale == 0);

        // The robot is destroyed by its death, while the player is made kinematic and shrunk to
        // zero scale, and a copy named Player(Clone)Zipline plays death.
        ZiplineTourRoom.SetStateOnZiplineDeath(robot);
        ZiplineTourRoom.SetStateOnZiplineDeath(m_player);
        Frame();
        Assert.True(!robot && m_player.CRigidbody.isKinematic && m_player.transform.localScale == Vector3.zero);
        Assert.Equal("death", Anim(GameObject.Find("Player(Clone)Zipline").transform));
    }

    Vacuum PickUp()
    {
        // Each pickup is a new AttachVacuum whose vacuum starts inactive until the player's
        // collider enters.
        var go = new GameObject().AddComponent<AttachVacuum>();
        var vacuum = Get<Vacuum>(go, "m_vacuum");
        Assert.False(vacuum.gameObject.activeSelf);
        go.SendMessage("OnTriggerEnter2D", m_player.CCollider);
        return vacuum;
    }

    [Fact]
    public void VacuumGoesToThePlayerHiddenWhileRepellingGhosts()
    {
        Enter(2);
        // With these room and character ids a plain pickup leaves the vacuum active.
        Set(m_room, "m_roomID", 9);
        Set(m_player, "m_characterID", 128);
        Assert.True(PickUp().gameObject.activeSelf);

        // Once the player has this skill child, a pickup starts the skill and parents the vacuum
        // to the player, hidden.
        var skill = Child<SkillRepelGhost>(m_player.transform, "Skill");
        var vacuum = PickUp();
        Assert.True(skill.m_startActive && vacuum.transform.parent == m_player.transform && !vacuum.gameObject.activeSelf);

        // In god mode the vacuum is not parented to the player.
        Set(m_player.gameObject.AddComponent<SkillGodMode>(), "m_isGod", true);
        Assert.NotSame(m_player.transform, PickUp().transform.parent);
    }

    [Fact]
    public void DistanceAnimationPlaysOnceUntilReset()
    {
        Enter(2);
        // The door starts inactive so its distance and animation name are set before it wakes.
        var ani = Inactive("Door").AddComponent<AniPlayerBaseDistance>();
        var state = ani.gameObject.AddComponent<SkeletonAnimation>().state;
        Set(ani, "m_distance", 3f);
        Set(ani, "m_animationName", "open");
        ani.gameObject.SetActive(true);
        ani.transform.position = new Vector3(5, 0);
        Frame();
        // While the player is farther than the distance of 3, nothing has started on track 0.
        Assert.Null(state.GetCurrent(0));
        // At x 3 the player is 2 units from the door at x 5, inside 3, so open plays.
        m_player.transform.position = new Vector3(3, 0);
        Frame();
        // Replacing it with idle and running a frame shows open is not started again while the
        // player stays near.
        state.SetAnimation(0, "idle", true);
        Frame();
        Assert.Equal("idle", Anim(ani));
        // Reset lets the animation play once more on the next frame.
        ani.Reset();
        Frame();
        Assert.Equal("open", Anim(ani));
    }
}
