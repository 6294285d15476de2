using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : HostTest
{
    public LevelTests() : base("Level1") { }

    /// <summary>
    /// Builds a collision from by whose single contact lies at world (0, y, z); the switch tests
    /// use the sign of z to pick which end of the switch the ball presses.
    /// </summary>
    private static Collision Touch(GameObject by, float y = 0, float z = 0)
    {
        return new Collision { gameObject = by, contacts = new[] { new ContactPoint { point = new Vector3(0, y, z) } } };
    }

    /// <summary>
    /// Makes a new object with a BoxCollider and the given tag and returns its Collider, ready to
    /// pass as the argument of trigger messages; tests name the untagged ones Wall.
    /// </summary>
    private static Collider Box(string name, string tag = "Untagged")
    {
        return new GameObject(name, typeof(BoxCollider)) { tag = tag }.GetComponent<Collider>();
    }

    [Fact]
    public void ClickOnTheFloorRollsTheBallThereButNotInGoalOrThroughBlockingUi()
    {
        Level level = Level.Build();
        level.Step();
        // The click step runs with a 0.01 s frame, and the starting speed of 10 is checked to
        // three decimal places.
        Time.deltaTime = 0.01f;
        Host.Click(new Vector2(490, 390));
        level.Step();
        Assert.Equal(10, level.ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Time.deltaTime = 0.02f;
        // The destination marker lands exactly on the floor point under the click at screen (490,
        // 390).
        Assert.Equal(new Vector3(3, 0, 3), GameObject.Find("Destination(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("Moving Particles(Clone)"));
        // At the restored 0.02 s, 200 frames give the ball 4 s of play to come to rest.
        Frames(200);
        Assert.Equal(Vector3.zero, level.ball.GetComponent<Rigidbody>().velocity);
        // The ball rests 0.5 above the clicked floor point, and the avatar is expected at the very
        // same position.
        Assert.Equal(new Vector3(3, 0.5f, 3), level.ball.transform.position);
        Assert.Equal(level.ball.transform.position, level.avatar.transform.position);
        // The barrel is expected 0.35 off the ball on both x and z, within a 0.01 distance.
        Assert.True(Vector3.Distance(new Vector3(3.35f, 0.5f, 3.35f), level.barrel.transform.position) < 0.01f);

        // With the UI in the Goal state, a roll toward the far side must leave the ball where it
        // stopped.
        level.levelUI.Play("Goal");
        level.RollTo(new Vector2(100, 300));
        Assert.Equal(new Vector3(3, 0.5f, 3), level.ball.transform.position);

        level.levelUI.Play("GameStart");
        // A 50 by 50 image centred on (100, 300) covers the click under the stub raycaster's
        // half-size rule of 25 pixels per axis. Tagged BlockMovingUI, it must swallow the roll;
        // untagged, it must let the ball go.
        GameObject pause = Level.Child("Pause", level.levelUI.gameObject, typeof(RectTransform), typeof(Image));
        pause.tag = "BlockMovingUI";
        pause.transform.position = new Vector3(100, 300, 0);
        ((RectTransform)pause.transform).sizeDelta = new Vector2(50, 50);
        level.RollTo(new Vector2(100, 300));
        Assert.Equal(new Vector3(3, 0.5f, 3), level.ball.transform.position);
        pause.tag = "Untagged";
        level.RollTo(new Vector2(100, 300));
        // The tutorial test puts world x 3 at screen 490 and x -3 at 310, which is 30 pixels a
        // unit around 400. Screen x 100 is therefore well left of centre, and the ball must end at
        // negative x.
        Assert.True(level.ball.transform.position.x < 0);
    }

    [Fact]
    public void ClicksDoNothingOnTheTitle()
    {
        // Resetting to GameTitle replaces the constructor's Level1 reset, and a click must leave
        // the ball at its start (0, 0.5, 0).
        Host.Reset("GameTitle");
        Level level = Level.Build();
        level.Step();
        level.RollTo(new Vector2(490, 390));
        Assert.Equal(new Vector3(0, 0.5f, 0), level.ball.transform.position);
    }

    [Fact]
    public void AvatarPiecesComeFromResourcesAndReplaceTheOldOnes()
    {
        // Each piece is registered under _Avator/<first word>/<full name>; for example, Fire
        // Barrel goes under _Avator/Fire/Fire Barrel. The weapon is kept in a local so the test
        // can check that ShootWeapon holds that very prefab.
        GameObject weapon = Host.Prefab("Default Weapon");
        foreach (string piece in new[] { "Default Barrel", "Default Avator", "Default Moving", "Fire Barrel" })
        {
            Host.resources["_Avator/" + piece.Split(' ')[0] + "/" + piece] = Host.Prefab(piece);
        }
        Host.resources["_Avator/Default/Default Weapon"] = weapon;
        Level level = Level.Build();
        level.Step();
        Assert.Equal("Default Avator(Clone)", level.avatar.transform.GetChild(0).name);
        Assert.True(level.barrel.GetComponent<ShootWeapon>().weapon == weapon);
        // The moving particles keep the prefab name without (Clone), so the movement script is
        // expected to hold the resource itself rather than an instance.
        Assert.Equal("Default Moving", level.player.GetComponent<RollingBallMovement>().movingParticles.name);

        // After the change and one step, the barrel must hold only the Fire barrel. No Fire Avator
        // is registered, and the avatar is expected to end with no child.
        level.player.GetComponent<RollingBallMovement>().ChangeAvator("Fire");
        level.Step();
        Assert.Equal(1, level.barrel.transform.childCount);
        Assert.Equal("Fire Barrel(Clone)", level.barrel.transform.GetChild(0).name);
        Assert.Equal(0, level.avatar.transform.childCount);
    }

    [Fact]
    public void FiredWeaponDestroysARoadBlockWithAnExplosion()
    {
        // The weapon prefab carries the Rigidbody and BoxCollider it flies and hits with. Its
        // WeaponExplode gets the explosion prefab, whose light script has intensityDownSpeed 0.1.
        GameObject weapon = Host.Prefab("Weapon", typeof(Rigidbody), typeof(BoxCollider));
        GameObject explosion = Host.Prefab("Explosion", typeof(Light));
        explosion.AddComponent<FlameExplosionLightTurnDown>().intensityDownSpeed = 0.1f;
        weapon.AddComponent<WeaponExplode>().explosion = explosion;
        Host.resources["_Avator/Default/Default Weapon"] = weapon;
        // The road block stands 3 units ahead on z, tagged RoadBlock.
        Collider block = Box("Road Block", "RoadBlock");
        block.transform.position = new Vector3(0, 0, 3);
        Level level = Level.Build();
        level.Step();

        level.barrel.GetComponent<ShootWeapon>().Shoot();
        GameObject shot = GameObject.Find("Weapon(Clone)");
        // Frames run until the shot's bounds meet the block's, stopping after 100 so a shot that
        // never arrives cannot loop forever. The meeting point is kept to check where the
        // explosion appears.
        for (int frame = 0; frame < 100 && !shot.GetComponent<Collider>().bounds.Intersects(block.bounds); frame++)
        {
            Host.Frame();
        }
        Vector3 met = shot.transform.position;
        // The trigger is delivered by hand. After three frames, both block and shot must compare
        // equal to null, which is how the stub's == operator reports destroyed objects.
        shot.SendMessage("OnTriggerEnter", block);
        Frames(3);
        Assert.True(block == null && shot == null);
        Light light = GameObject.Find("Explosion(Clone)").GetComponent<Light>();
        Assert.Equal(met, light.transform.position);
        // The intensity must already be below 1. After 97 more frames, 100 after the hit in all,
        // the explosion light must be destroyed.
        Assert.True(light.intensity < 1f);
        Frames(97);
        Assert.True(light == null);
    }

    [Fact]
    public void WeaponPassesBoundariesFlameBarrelTurnsAndDecalsGo()
    {
        // The shot must pass unharmed through an InvisibleBoundary box and the ball's collider.
        // Only the untagged wall may destroy it and leave an explosion instance behind.
        Level level = Level.Build();
        GameObject shot = new GameObject("Shot");
        shot.AddComponent<WeaponExplode>().explosion = Host.Prefab("Explosion");
        shot.SendMessage("OnTriggerEnter", Box("Edge", "InvisibleBoundary"));
        shot.SendMessage("OnTriggerEnter", level.ball.GetComponent<Collider>());
        Host.Frame();
        Assert.True(shot != null);
        shot.SendMessage("OnTriggerEnter", Box("Wall"));
        Host.Frame();
        Assert.True(shot == null && GameObject.Find("Explosion(Clone)") != null);

        // The barrel is expected to have turned 20 degrees while forward, which is rotation
        // applied to Vector3.forward, still points along +z, so the turn is about the z axis.
        FlameBarrelAutoRotating flame = new GameObject("Flame Barrel").AddComponent<FlameBarrelAutoRotating>();
        flame.rotateSpeed = 10;
        GameObject decal = new GameObject("Decal");
        // At the 0.02 s frames the other tests restore, a 1 s lifetime is 50 frames, so the decal
        // must still exist after 49 frames and be gone after 51.
        decal.AddComponent<DecalDestroyer>().lifeTime = 1;
        Frames(1);
        Assert.Equal(20f, Quaternion.Angle(Quaternion.identity, flame.transform.rotation), 2);
        Assert.Equal(Vector3.forward, flame.transform.forward);
        Frames(48);
        Assert.True(decal != null);
        Frames(2);
        Assert.True(decal == null);
    }

    [Fact]
    public void HiddenObjectRisesOnceAllRoadBlocksAreGone()
    {
        // The hidden object watches the children of Road Blocks. With one block left it must stay
        // at y -1. Within 15 frames of the last block going, it must play its sound and rise to
        // between 0 and 0.11.
        GameObject blocks = new GameObject("Road Blocks");
        GameObject first = Level.Child("Block 1", blocks);
        GameObject second = Level.Child("Block 2", blocks);
        GameObject hidden = new GameObject("Hidden", typeof(AudioSource));
        hidden.transform.position = new Vector3(0, -1, 0);
        hidden.AddComponent<HiddenByRoadBlocks>().roadBlocks = blocks.transform;
        Object.Destroy(first);
        Frames(5);
        Assert.Equal(-1f, hidden.transform.position.y);
        Object.Destroy(second);
        Frames(15);
        Assert.True(hidden.GetComponent<AudioSource>().isPlaying);
        Assert.InRange(hidden.transform.position.y, 0f, 0.11f);
    }

    [Fact]
    public void SwitchMovesThePlatformOnEachChangeOfState()
    {
        // The switch's renderer bounds are 4 long on z, so contacts at z 1.5 and -1.5 fall on
        // opposite ends. The platform is a Platform-tagged box moved along translateDirection.
        GameObject ball = new GameObject("Ball") { tag = "Player" };
        GameObject switchObject = new GameObject("Switch", typeof(AudioSource), typeof(Renderer));
        switchObject.GetComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(1, 1.2f, 4));
        SwitchControl control = switchObject.AddComponent<SwitchControl>();
        Collider platform = Box("Platform", "Platform");
        SwitchEventDecline decline = platform.gameObject.AddComponent<SwitchEventDecline>();
        decline.switchControl = control;
        decline.translateDirection = new Vector3(2, 0, 0);
        GameObject boundary = new GameObject("Boundary");
        boundary.AddComponent<ObjectOutOfTriggerBoundary>().triggerTarget = platform;
        AudioSource click = switchObject.GetComponent<AudioSource>();
        // One 0.05 s frame runs before any contact is sent, and later frames are 0.02 s.
        Time.deltaTime = 0.05f;
        Host.Frame();
        Time.deltaTime = 0.02f;

        // Entering and then staying at z 1.5 must flip the switch and play its click. A second
        // stay on the same end must not replay the stopped click, and the switch must stay tilted
        // by about 27.7 degrees.
        switchObject.SendMessage("OnCollisionEnter", Touch(ball));
        switchObject.SendMessage("OnCollisionStay", Touch(ball, 1, 1.5f));
        Assert.True(control.Switched() && click.isPlaying);
        click.Stop();
        switchObject.SendMessage("OnCollisionStay", Touch(ball, 1, 1.5f));
        Assert.False(click.isPlaying);
        Assert.Equal(27.7, Quaternion.Angle(Quaternion.identity, switchObject.transform.rotation), 2);
        Frames(5);
        // Five frames must bring the platform to (1, 0, 0), half of translateDirection.
        Assert.Equal(new Vector3(1, 0, 0), platform.transform.position);
        // Once the platform has left the boundary's trigger, another press on the same end must
        // leave it where it is.
        boundary.SendMessage("OnTriggerExit", platform);
        switchObject.SendMessage("OnCollisionStay", Touch(ball, 1, 1.5f));
        Frames(5);
        Assert.Equal(new Vector3(1, 0, 0), platform.transform.position);

        // Pressing the other end must bring the platform back to the origin and level the switch
        // again.
        switchObject.SendMessage("OnCollisionStay", Touch(ball, 1, -1.5f));
        Frames(5);
        Assert.Equal(Vector3.zero, platform.transform.position);
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, switchObject.transform.rotation), 2);
    }

    [Fact]
    public void ButtonTeleportsThroughItsPositionsAndBack()
    {
        // Each press by a fresh Player-tagged ball must move the target to the next teleport
        // entry. The third press returns it to its start of (1, 0, 1) at 30 degrees, so the
        // expected arrays end with that start pose.
        GameObject button = new GameObject("Button");
        GameObject target = new GameObject("Teleported");
        target.transform.position = new Vector3(1, 0, 1);
        target.transform.rotation = Quaternion.Euler(0, 30, 0);
        ButtonEventTeleport teleport = target.AddComponent<ButtonEventTeleport>();
        teleport.buttonControl = button.AddComponent<ButtonControl>();
        teleport.teleportPosition = new[] { new Vector3(5, 0, 0), new Vector3(0, 0, 5) };
        teleport.teleportRotation = new[] { new Vector3(0, 90, 0), new Vector3(0, 180, 0) };
        Host.Frame();
        Vector3[] positions = { new Vector3(5, 0, 0), new Vector3(0, 0, 5), new Vector3(1, 0, 1) };
        float[] angles = { 90, 180, 30 };
        for (int press = 0; press < 3; press++)
        {
            button.SendMessage("OnCollisionEnter", Touch(new GameObject("Ball") { tag = "Player" }));
            Frames(2);
            Assert.Equal(positions[press], target.transform.position);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, angles[press], 0), target.transform.rotation), 2);
        }
    }

    [Fact]
    public void DestinationMarkerTurnsBouncesAndGoesWhenThePlayerReachesIt()
    {
        // Over 40 frames the arrow must rise above 1.9 and already be coming down, and the
        // marker's Ground child must have turned away from identity.
        Level level = Level.Build();
        level.Step();
        Host.Click(new Vector2(490, 390));
        level.Step();
        GameObject marker = GameObject.Find("Destination(Clone)");
        Transform arrow = marker.transform.Find("Arrow");
        float highest = 0;
        for (int frame = 0; frame < 40; frame++)
        {
            Host.Frame();
            highest = System.Math.Max(highest, arrow.position.y);
        }
        Assert.True(Quaternion.Angle(Quaternion.identity, marker.transform.Find("Ground").rotation) > 0);
        Assert.True(highest > 1.9f && arrow.position.y < highest);

        // A wall entering the marker's trigger must leave it in place, while the ball's collider
        // must remove it within a frame.
        marker.SendMessage("OnTriggerEnter", Box("Wall"));
        Host.Frame();
        Assert.True(marker != null);
        marker.SendMessage("OnTriggerEnter", level.ball.GetComponent<Collider>());
        Host.Frame();
        Assert.True(marker == null);
    }

    [Fact]
    public void GoalIsReachedOnlyInTheGameStartState()
    {
        // A ball contact in GameStarting, or a wall in GameStart, must neither set the Goal flag
        // nor play the goal sound. The ball in GameStart must do both.
        Level level = Level.Build();
        level.Step();
        level.levelUI.Play("GameStarting");
        level.goal.SendMessage("OnTriggerEnter", level.ball.GetComponent<Collider>());
        level.levelUI.Play("GameStart");
        level.goal.SendMessage("OnTriggerEnter", Box("Wall"));
        Assert.False(level.levelUI.GetBool("Goal") || level.goal.GetComponent<AudioSource>().isPlaying);
        level.goal.SendMessage("OnTriggerEnter", level.ball.GetComponent<Collider>());
        Assert.True(level.levelUI.GetBool("Goal") && level.goal.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CameraKeepsItsOffsetClosingInSmoothly()
    {
        // After the ball moves 4 on x, the camera must cover part of the gap in one frame, landing
        // strictly between 0.1 and 3.9. After 200 frames it must sit exactly 19.5 above the ball.
        Level level = Level.Build();
        level.Step();
        Transform camera = Camera.main.transform;
        level.ball.transform.position += new Vector3(4, 0, 0);
        Host.Frame();
        Assert.InRange(camera.position.x, 0.1f, 3.9f);
        Frames(200);
        Assert.Equal(level.ball.transform.position + new Vector3(0, 19.5f, 0), camera.position);
    }

    [Fact]
    public void CollectedUnlockItemIsSavedAndGoneWhenTheLevelStartsAgain()
    {
        // build runs now and again from sceneLoaded, so reloading Level1 makes a fresh item with
        // the same avatar name and number.
        GameObject item = null;
        System.Action build = () =>
        {
            item = new GameObject("Item", typeof(AudioSource));
            item.AddComponent<AvatarUnlockItemGameObject>().avatarName = "Fire";
            item.GetComponent<AvatarUnlockItemGameObject>().itemNumber = 2;
        };
        SceneManager.sceneLoaded += (scene, mode) => build();
        build();
        Frames(2);
        Assert.True(Quaternion.Angle(Quaternion.identity, item.transform.rotation) > 0);
        // Touching the item must play its sound and store 1 under Fire_unlock_item_2, the key
        // built from the avatar name and item number. 76 frames later the item must be gone.
        item.SendMessage("OnCollisionEnter", Touch(new GameObject("Ball") { tag = "Player" }));
        Assert.True(item.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Fire_unlock_item_2"));
        Frames(76);
        Assert.True(item == null);

        // LoadScene acts at the end of the frame. Two frames later the rebuilt item must already
        // be gone, since its key is saved.
        SceneManager.LoadScene("Level1");
        Frames(2);
        Assert.True(item == null);
    }

    [Fact]
    public void ParticlesPutOutAFireAndPassOverOtherColliders()
    {
        // The fire holds an ExtinguishableFire and a child Flames system. The rock has a particle
        // system of its own, so the test can see whether other colliders are left alone.
        GameObject fire = new GameObject("Fire", typeof(BoxCollider), typeof(ExtinguishableFire));
        ParticleSystem flames = Level.Child("Flames", fire, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        GameObject rock = new GameObject("Rock", typeof(BoxCollider), typeof(ParticleSystem));
        ParticleSystem hose = new GameObject("Hose", typeof(ParticleSystem), typeof(ParticleCollision)).GetComponent<ParticleSystem>();
        Host.Frame();
        // Two collision events are queued on the hose, one against the rock's collider and one
        // against the fire's own. The message must then stop the flames and leave the rock's
        // particles playing.
        hose.AddCollisionEvent(fire, rock.GetComponent<Collider>());
        hose.AddCollisionEvent(fire, fire.GetComponent<Collider>());
        hose.SendMessage("OnParticleCollision", fire);
        Assert.False(flames.isPlaying);
        Assert.True(rock.GetComponent<ParticleSystem>().isPlaying);
    }

    /// <summary>
    /// Builds a tutorial controller with both hints, destinations at (3, 0, 3) and (-3, 0, 3), two
    /// fire blocks, a hidden fire button and a skip button, then builds and steps the level. The
    /// roll reticle starts fully transparent, so the test can see TeachRoll raise its alpha to 1.
    /// </summary>
    private static TeachModeController Tutorial()
    {
        TeachModeController teach = new GameObject("Teach Mode", typeof(AudioSource), typeof(Animator)).AddComponent<TeachModeController>();
        teach.rollHint = (RectTransform)new GameObject("Roll Hint", typeof(RectTransform)).transform;
        teach.goalHint = (RectTransform)new GameObject("Goal Hint", typeof(RectTransform)).transform;
        teach.rollHintDestination = new GameObject("Roll Destination");
        teach.rollHintDestination.transform.position = new Vector3(3, 0, 3);
        teach.goalHintDestination = new GameObject("Goal Destination");
        teach.goalHintDestination.transform.position = new Vector3(-3, 0, 3);
        Level.Child("Reticle", teach.rollHintDestination, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Level.Child("Reticle", teach.goalHintDestination, typeof(SpriteRenderer));
        teach.fireHintBlocks = new GameObject("Blocks");
        Level.Child("Block 1", teach.fireHintBlocks);
        Level.Child("Block 2", teach.fireHintBlocks);
        teach.fireHintButton = new GameObject("Fire Button");
        teach.fireHintButton.SetActive(false);
        teach.skip = new GameObject("Skip", typeof(Button));
        Level.Build().Step();
        return teach;
    }

    [Fact]
    public void TutorialStepsThroughRollFireAndGoalThenSkips()
    {
        // Level0 replaces the constructor's Level1. Each lesson must point its hint at the screen
        // point of its destination: (490, 390) for the roll and (310, 390) for the goal. The test
        // destroys a destination or a block before sending the matching Taught message.
        Host.Reset("Level0");
        TeachModeController teach = Tutorial();
        Animator animator = teach.GetComponent<Animator>();
        teach.SendMessage("TeachRoll");
        Host.Frame();
        Assert.Equal(1f, teach.rollHintDestination.GetComponentsInChildren<SpriteRenderer>()[0].color.a);
        Assert.Equal(new Vector3(490, 390, 0), teach.rollHint.position);
        Object.Destroy(teach.rollHintDestination);
        Frames(2);
        teach.SendMessage("RollTaught");
        // RollTaught must play the sound and set both RollTaught and TeachFire on the animator.
        Assert.True(teach.GetComponent<AudioSource>().isPlaying && animator.GetBool("RollTaught") && animator.GetBool("TeachFire"));

        teach.SendMessage("TeachFire");
        Assert.True(teach.fireHintButton.activeSelf);
        Host.Frame();
        // With both blocks still standing, FireTaught must stay false.
        Assert.False(animator.GetBool("FireTaught"));
        Object.Destroy(teach.fireHintBlocks.transform.GetChild(0).gameObject);
        Frames(2);
        teach.SendMessage("FireTaught");
        Assert.True(animator.GetBool("FireTaught") && animator.GetBool("TeachGoal"));

        teach.SendMessage("TeachGoal");
        Host.Frame();
        Assert.Equal(new Vector3(310, 390, 0), teach.goalHint.position);
        Object.Destroy(teach.goalHintDestination);
        Frames(2);
        teach.SendMessage("GoalTaught");
        Assert.True(animator.GetBool("GoalTaught") && animator.GetBool("Goal"));

        // Skipping must load Level1 after a frame and record 1 as the opened level.
        Title.Click(teach.skip.transform);
        Host.Frame();
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedLevel"));
    }

    [Fact]
    public void SkippingTheTutorialNeverLowersTheOpenedLevel()
    {
        // Here the opened level is already 3, and it is checked right after the click with no
        // frame run; skipping must keep 3.
        TeachModeController teach = Tutorial();
        PlayerPrefs.SetInt("OpenedLevel", 3);
        Title.Click(teach.skip.transform);
        Assert.Equal(3, PlayerPrefs.GetInt("OpenedLevel"));
    }
}
