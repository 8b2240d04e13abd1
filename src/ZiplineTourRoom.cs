/*
 * Runs a room where the character and enemies ride stacked ziplines. Entering picks a tutorial
 * hazard creator when needed and resets lane state. LoadHazards starts a coroutine that collects
 * the ziplines highest-first, spawns hazard creators across the action zone, hangs every spawned
 * character on a hook, then adds coins and birds. Taps switch the player between lines once their
 * hook is locked, and are cached for Update otherwise. Leaving the action zone frees the player,
 * and leaving the room hides enemies and hooks.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZiplineTourRoom : RoomBase 
{
    [SerializeField]
    private GameObject prefabHook;
    [SerializeField]
    private GameObject prefabCloud;
    [SerializeField]
    private GameObject m_tutorialDifficulty;

    /// <summary>
    /// Static, so one flag serves every instance; OnEnterRoom sets it, OnExitActionZone clears it,
    /// and Update and IsStarted read it.
    /// </summary>
    private static bool m_isStarted = false;
    private float m_spawnTimeOffset = 0f;
    private PolicyCreateHazardsWithCoins m_policyCreateHazards;
    private int m_hookCurIndex = 0;
    private const int POOL_HOOK_NUM = 40;
    /// <summary>
    /// Set by a tap that arrives while the player's hook is not locked to a line; Update turns it
    /// into a SwitchLane once the hook locks.
    /// </summary>
    private bool m_isSwitchLaneActionCached = false;
    /// <summary>
    /// Filled by CreateZiplines in descending y order: index 0 is the highest line and the last
    /// index the lowest.
    /// </summary>
    private List<Zipline> ziplines = new List<Zipline>();
    /// <summary>
    /// Taken lazily from the character in OnTouch and cleared on each room entry.
    /// </summary>
    private ZiplineHook m_playerHook;
    const float kSpawnTimeOffset = 2.0f;

	[SerializeField]
    GameObject[] randomClouds;

    [SerializeField]
    private TriggerToJump m_triggerToJump;

    [SerializeField]
    private Animator[] m_cloudAnimators;

    [SerializeField]
    private GameObject m_ziplineBirdPrefab;

    [SerializeField]
    private List<Transform> m_ziplineBirdPotentialPositions;

    /// <summary>
    /// Enemy characters and their hooks created by CreateHazards, hidden again in OnExitRoom.
    /// </summary>
    List<CharacterBase> m_characters = new List<CharacterBase>();
    List<GameObject> m_enemyHooks = new List<GameObject>();
    bool m_isTransition = false;
    /// <summary>
    /// Direction for the next lane switch; SwitchLane flips it on reaching the first or last entry
    /// of ziplines.
    /// </summary>
    bool m_isGoingDown = true;

    private void OverrideHazardCreatorContent() 
    {
        var difficulty = GetDifficulty();
        if (difficulty == eDifficulty.TUTORIAL) {
            var info = GetRoomInfo();
            // Only an unpassed tutorial room swaps in m_tutorialDifficulty; once passed, the
            // normal creator stays.
            if (info != null && !info.IsPassed) {
                m_difficulty.HazardCreater = m_tutorialDifficulty;
            }
        }
    }

    protected override void LoadHazards(Difficulty difficulty)
    {
        StartCoroutine (LoadHazardsAsync());
    }

    IEnumerator LoadHazardsAsync()
    {
        m_difficulty.HazardCreater.SetActive (true);

        CameraFollow.SetOffset(m_difficulty.ValueFloat("CameraOffset"), 0f);
        CreateZiplines();

        m_policyCreateHazards = gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        if (m_policyCreateHazards)
        {
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.x, Direction.RIGHT);
        }

        Vector3 posSpawnEnemies = m_difficulty.HazardCreater.transform.position;
        // Spawning starts at the action zone's entry x and stops 10 units before its end, each
        // pass advancing x by the gap CreateHazards returns. With entry 0, end 60 and gaps of 20,
        // creators land at 0, 20 and 40, since 60 is not below 50.
        posSpawnEnemies.x = m_colliderActionZoneIn.position.x;
        var actionZoneEndX = m_colliderActionZoneEnd.position.x - 10f;
        while (posSpawnEnemies.x < actionZoneEndX)
        {
            GameObject aHazardCreater = Instantiate (m_difficulty.HazardCreater);
            m_hazardGameObjects.Add (aHazardCreater);
            aHazardCreater.SetActive (true);
            aHazardCreater.transform.SetParent (transform);
            aHazardCreater.transform.position = posSpawnEnemies;
            var posX = posSpawnEnemies.x;
            posSpawnEnemies.x = posX + CreateHazards (aHazardCreater.GetComponent<HazardCreater>(), m_difficulty.Distance.RandomBetween());

            // A tenth of a second between creators spreads instantiation across frames; coins and
            // birds come only after the last creator.
            yield return new WaitForSeconds(0.1f);
        }
        GenerateCoins();
        GenerateBirds();
    }

    /// <summary>
    /// Returns the gap to the next creator. This is the policy's value when a
    /// PolicyCreateHazardsWithCoins is present and distanceNextX otherwise, less 6 for each spawned
    /// child that holds no character.
    /// </summary>
    float CreateHazards(HazardCreater creater, float distanceNextX)
    {
        var hazardNextX = distanceNextX;
        Transform[] hazardChilds = null;
        var OriginalCharacter = GameController.Instance().GetCharacter();
        if (m_policyCreateHazards)
        {
            hazardNextX = m_policyCreateHazards.CreateHazards(creater, distanceNextX, out hazardChilds);
        }
        else
        {
            hazardChilds = creater.Create ();
        }

        if (hazardChilds == null) 
        {
            return hazardNextX;
        }

        foreach (Transform hazardChild in hazardChilds) 
        {
            if (hazardChild) 
            {
                var childCharacters = hazardChild.GetComponentsInChildren<CharacterBase> ();
                foreach (var character in childCharacters) 
                {
                    if (character) 
                    { 
                        // Every collider on the enemy is disabled before it is hung from a hook.
                        var cols = character.GetComponentsInChildren<Collider2D>();
                        foreach(var col in cols)
                        {
                            col.enabled = false;
                        }

                        m_hazardGameObjects.Add (character.gameObject);

                        AudioListener listener = Camera.main.GetComponent<AudioListener>();
                        if (listener != null) 
                        {
                            listener.enabled = false;
                        }

                        var compCache = character.GetComponentInChildren<VFXBySpineEvent> ();
                        if (compCache != null) 
                        {
                            compCache.enabled = false;
                        }

                        m_characters.Add(character);
                        GameObject hookToAdd = Instantiate(prefabHook);
                        RecycleBin(hookToAdd);
                        m_enemyHooks.Add(hookToAdd);
                        hookToAdd.transform.SetParent(character.transform);
                        // The hook is parented to the enemy at its hat position, so the two move
                        // together.
                        hookToAdd.transform.position = character.GetHatPosition();
                        RecycleBin (character.gameObject);
                        // The speed key is the object's name without "(Clone)" plus "Speed"; an
                        // instance named "Bot(Clone)" reads "BotSpeed".
                        var floatSpeed = m_difficulty.ValueFloat (character.gameObject.name.Replace ("(Clone)", string.Empty) + "Speed");

						string playAnimName = "float";
						// A speed of zero or less always uses "float1". A moving enemy gets a
						// random variant from GetRandomRobotFloatAnim.
						if (floatSpeed <= 0) 
						{
							playAnimName = "float" + 1;
						}
						else 
						{
							playAnimName = GetRandomRobotFloatAnim ();
						}
						character.SetAnimation (playAnimName, true);

                        ZiplineHook hook = hookToAdd.GetComponent<ZiplineHook>();
                        if (hook)
                        {
                            hook.SetSpeed (floatSpeed);
                            hook.SetPlayer(OriginalCharacter, false);

                            // Lane switching for the enemy is set up only when it carries a
                            // ZiplineEnemySwitchLane, which is given this hook.
                            ZiplineEnemySwitchLane switchLane = character.GetComponent<ZiplineEnemySwitchLane>();
                            if (switchLane)
                            {
                                switchLane.Init(hook);
                            }
                        }
                    }
                }

                if (childCharacters.Length == 0) 
                {
                    // A child with no character shortens the gap; a gap of 20 with one such child
                    // becomes 14.
                    hazardNextX -= 6;
                }
            }
        }

        return hazardNextX;
    }

    private void GenerateBirds()
    {
        // The int overload returns 0 to 99. That gives one bird 25%, two 25%, three 10%, four 10%
        // and none 30% of the time; a sample of 55 gives three.
        float randSample = UnityEngine.Random.Range(0, 100);

        //Birds spawn in groups of one, two, three or four, or not at all

        int birdsPerGroup = 0;

        if (randSample < 25.0f)
        {
            birdsPerGroup = 1;
        }
        else if (randSample < 50.0f)
        {
            birdsPerGroup = 2;
        }
        else if (randSample < 60.0f)
        {
            birdsPerGroup = 3;
        }
        else if (randSample < 70.0f)
        {
            birdsPerGroup = 4;
        }

        //Pick a random location to start at

        for (int i = 0; i < birdsPerGroup; i++)
        {
            GameObject birdObject = Instantiate(m_ziplineBirdPrefab);

            bool foundABird = false;
            int failSafe = 0;
            Transform posToSpawnAt = null;

            // Up to 100 random picks look for a slot with no children, and birds parented earlier
            // fill their slots. If every pick lands on a used slot, the last one picked is used
            // anyway.
            while ((!foundABird) && (failSafe < 100))
            {
                posToSpawnAt = m_ziplineBirdPotentialPositions[UnityEngine.Random.Range(0, m_ziplineBirdPotentialPositions.Count)];

                if (posToSpawnAt.childCount == 0)
                {
                    foundABird = true;
                }

                failSafe++;
            }

            if (posToSpawnAt)
            {
                birdObject.transform.position = posToSpawnAt.position;
                birdObject.transform.parent = posToSpawnAt;
            }

            RecycleBin(birdObject);
        }

    }

    /// <summary>
    /// Gives "float1" 70% of the time and "float2" or "float3" 15% each; appending the int to the
    /// string builds the name.
    /// </summary>
    private static string GetRandomRobotFloatAnim()
    {
        float randomPick = UnityEngine.Random.Range(0f, 1f);
        string playAnimName = "float";
        if (randomPick < 0.7f)
        {
            playAnimName += 1;
        }
        else if (randomPick < 0.85f)
        {
            playAnimName += 2;
        }
        else
        {
            playAnimName += 3;
        }
        return playAnimName;
    }

    public override void OnEnterRoomLoad()
    {
        // The tutorial swap happens before the base load step runs.
        OverrideHazardCreatorContent();
        base.OnEnterRoomLoad();
    }

    public override void OnEnterRoom()
    {
        base.OnEnterRoom ();

        m_character = GameController.Instance().GetCharacter();

        m_isGoingDown = true;
        // Entering re-arms Update and forgets any cached switch or hook from a previous pass.
        m_isStarted = true;
        m_isSwitchLaneActionCached = false;
        m_playerHook = null;

		// Only with two or more cloud sets is exactly one chosen at random and the rest disabled;
		// a single set is left as it is.
		if (randomClouds != null && randomClouds.Length > 1)
		{
			int randomIndex = UnityEngine.Random.Range (0, randomClouds.Length);
			for (int i = 0; i < randomClouds.Length; i++)
			{
				randomClouds [i].SetActive (i == randomIndex);
			}
		}

		m_triggerToJump.Reset();
		for (int i = 0; i < m_cloudAnimators.Length; i++)
		{
			// Each cloud animation starts at a random normalized time so the clouds play out of
			// step.
			m_cloudAnimators [i].Play("cloud", -1, UnityEngine.Random.Range(0f, 1f));
		}
    }

    public override void OnExitRoom()
    {
        base.OnExitRoom();

        //hides the characters in the zip line room when it ends

        for (int i = 0; i < m_characters.Count; i++)
        {
            if (m_characters[i] != null)
            {
                m_characters[i].gameObject.SetActive(false);
            }

        }

        for (int i = 0; i < m_enemyHooks.Count; i++)
        {
            if (m_enemyHooks[i] != null)
            {
                m_enemyHooks[i].SetActive(false);
            }

        }

        if (m_playerHook != null)
        {
            m_playerHook.gameObject.SetActive(false);
        }




    }

    public override void OnEnterActionZone ()
	{
		base.OnEnterActionZone ();

	}


    public override void OnExitActionZone ()
	{
		base.OnExitActionZone ();

		// Clearing the flag stops Update from replaying cached switches after the zone.
		m_isStarted = false;
		if (m_character.GetState() != CharacterBase.eCharacterState.STATE_DYING)
		{
			var hook = m_character.GetZiplineHook ();
			// The hook is unlocked, given a dynamic Rigidbody2D with its collider off, and added
			// to the hazard objects.
			if (hook) 
			{
				hook.HideDirectionIndicator();
				hook.Unlock (true);
                hook.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                hook.gameObject.GetComponent<Collider2D>().enabled = false;

                m_hazardGameObjects.Add(hook.gameObject);
			}

			// A dying character keeps its state; any other runs again with gravity scale 2.
			m_character.SetState (CharacterBase.eCharacterState.STATE_RUNNING);
			m_character.SetAnimation ("run", true);
			m_character.SetGravityScale (2.0f);
			Vector3 minPos = GetCameraMinPosition();
			Vector3 maxPos = GetCameraMaxPosition();
			CameraFollow cameraFollow = Camera.main.GetComponent<CameraFollow>();
			if (cameraFollow) 
			{
				// The camera's vertical limits are set 3 units below the room's minimum and
				// maximum.
				cameraFollow.SetMinYAndMaxY (minPos.y - 3, maxPos.y - 3);
			}
		}

        // The letterbox is shown even when the character is dying.
        SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
    }

	/// <summary>
	/// Produces up to 100 positions. Each one steps right from the action zone entry by a random
	/// gap and sits at a random height between the first and last zipline. With no ziplines the
	/// list is empty.
	/// </summary>
	private List<Vector3> GetHazardPositions()
	{
		var posHazards = new List<Vector3>();
		if (ziplines.Count > 0) 
		{
			var posSpawnHazards = m_colliderActionZoneIn.position;
			int tryNum = 100; //make sure exit the loop when it went wrong
			while (tryNum > 0 && posSpawnHazards.x < m_colliderActionZoneEnd.position.x)
			{
				posSpawnHazards.x += m_difficulty.Distance.RandomBetween();
				var minHookY = ziplines[0].transform.position.y;
				var maxHookY = ziplines[ziplines.Count - 1].transform.position.y;
				posSpawnHazards.y = UnityEngine.Random.Range(minHookY, maxHookY);
				posHazards.Add(posSpawnHazards);
				--tryNum;
			}
		}
		return posHazards;
	}

    void Update () 
    {
        if (!m_isStarted)
        {
            return;
        }

        if (m_character == null || m_character.IsDead())
        {
            return;
        }

		// A cached tap is replayed on the first frame the hook locks. m_playerHook is always set
		// when the flag is, because OnTouch caches only after finding a hook.
		if (m_isSwitchLaneActionCached) 
		{
			if (m_playerHook.IsLockedToZipline ()) 
			{
				SwitchLane ();
				m_isSwitchLaneActionCached = false;
				return;
			}
		}
	}

	private float GetCameraLeftX()
	{
		// Half the view width of an orthographic camera is orthographicSize times aspect: size 5
		// at aspect 2 gives 10, so a camera at x 30 has its left edge at 20.
		var x = Camera.main.orthographicSize * Camera.main.aspect;
		var cameraX = Camera.main.gameObject.transform.position.x;
		return cameraX - x;
	}

	private float GetCameraRightX()
	{
		var x = Camera.main.orthographicSize * Camera.main.aspect;
		var cameraX = Camera.main.gameObject.transform.position.x;
		return cameraX + x;
	}

	private float GetCameraBottomY()
	{
		// Half the view height is orthographicSize; size 5 with the camera at y 2 puts the bottom
		// edge at -3 and the top at 7.
		var y = Camera.main.orthographicSize;
		var cameraY = Camera.main.gameObject.transform.position.y;
		return cameraY - y;
	}

	private float GetCameraTopY()
	{
		var y = Camera.main.orthographicSize;
		var cameraY = Camera.main.gameObject.transform.position.y;
		return cameraY + y;
	}

	/// <summary>
	/// One-shot wrap: while m_isTransition is set and the character has fallen to the camera's
	/// bottom edge, a cloud effect appears 1 unit above it. The flag is then cleared and the
	/// character moves to the top edge at the same x.
	/// </summary>
	void Transition()
	{
		if (!m_isTransition)
		{
			return;
		}

		if (m_character)
		{
			if (m_character.transform.position.y <= GetCameraBottomY())
			{
				var newPos = m_character.transform.position;
				newPos.y += 1;
				var cloudSmoke = Helper.LoadVFX (prefabCloud, newPos, false);
				cloudSmoke.transform.SetParent (transform);
				m_isTransition = false;
				m_character.transform.position = new Vector3
				(
					m_character.transform.position.x,
					GetCameraTopY (),
					m_character.transform.position.z
				);
			}
		}
	}

	private void SwitchLane()
	{
        var zipline = m_character.GetComponentInParent<Zipline>();
        // Needs the character parented under a Zipline and at least two lines in the room.
        if (!zipline || ziplines.Count < 2)
		{
			return;	
		}
		var topZip = ziplines [ziplines.Count - 1];
		var bottomZip = ziplines [0];
		// ziplines runs highest-first, so its last entry is the lowest line. Reaching it while
		// going down turns the direction up, and reaching index 0 while going up turns it down.
		if (m_isGoingDown && zipline == topZip) 
		{
			m_isGoingDown = false;
		}
		else if (!m_isGoingDown && zipline == bottomZip) 
		{
			m_isGoingDown = true;
		}

		//anim脚本播放小于1秒的动画时，会报错，重写一套falseDown值，可能不是最好的解决方案
		var isFalseGoingDown = m_isGoingDown;
		if (m_isGoingDown && zipline == ziplines [ziplines.Count - 2]) 
		{
			isFalseGoingDown = false;
		}
		else if (!m_isGoingDown && zipline == ziplines [1]) 
		{
			isFalseGoingDown = true;
		}

		m_playerHook.SetIsGoingDownOnDetach(isFalseGoingDown);
		// The hook gets the adjusted direction first, then is detached with the real one.
		zipline.DetachHook(m_playerHook, m_character.gameObject, m_isGoingDown);

		SingletonBehaviour<AudioManager>.Instance().Play (m_character.m_soundChangeZip, m_character.transform);
	}

    public override void OnTouch (Vector3 position)
	{
		base.OnTouch (position);

		m_character = GameController.Instance().GetCharacter();

		// Taps are ignored while the character is not under control.
		if (m_character.IsNotControl())
		{
			return;
		}

		if (m_playerHook == null)
		{
			m_playerHook = m_character.GetZiplineHook();
			if (m_playerHook == null)
			{
				return;
			}
		}


		// A locked hook switches at once. Otherwise the tap is remembered, and repeated taps still
		// leave a single request.
		if (m_playerHook.IsLockedToZipline())
		{
			SwitchLane();
			m_isSwitchLaneActionCached = false;
            return;
		}
        else
        {
			if (!m_isSwitchLaneActionCached)
			{
				m_isSwitchLaneActionCached = true;
			}
		}

    }

    public override void OnRelease (Vector3 position)
	{
	}

    private void CreateZiplines()
    {
        if (ziplines.Count > 0)
        {
            ziplines.Clear();
        }

        Zipline[] zips = gameObject.GetComponentsInChildren<Zipline>();

        foreach (var zip in zips)
        {
            ziplines.Add(zip);
        }

        if (ziplines.Count > 0)
        {
            // The comparator returns 1 when left is lower, so lines come out highest first:
            // heights 5, -5 and 0 sort as 5, 0, -5.
            ziplines.Sort(delegate (Zipline left, Zipline right) {
                if (left.gameObject.transform.position.y < right.gameObject.transform.position.y)
                {
                    return 1;
                }
                else if (left.gameObject.transform.position.y == right.gameObject.transform.position.y)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            });
        }
    }

    public static bool IsStarted()
    {
        return m_isStarted;
    }

    /// <summary>
    /// Hangs a character on a line with idle state, no gravity and no shadow. The current player
    /// floats with "float", others with a random variant.
    /// </summary>
    public static void SetStateOnZipline(CharacterBase character) 
    {
        character.SetState (CharacterBase.eCharacterState.STATE_IDLE);
		if (character == GameController.Instance().GetCharacter())
		{
			character.SetAnimation ("float", true);
		} 
		else 
		{
			character.SetAnimation (GetRandomRobotFloatAnim(), true);
		}
        character.SetGravityScale (0);
        character.ShowShadow (false);
    }

	/// <summary>
	/// Replaces a character killed on a line with a clone at the same spot. The clone plays "death"
	/// without gravity or colliders and calls OnDeathDrop after one second, while the original
	/// loses its colliders.
	/// </summary>
	public static void SetStateOnZiplineDeath(CharacterBase target)
	{
		var duplicatedTarget = GameObject.Instantiate (target.gameObject, target.transform.position, Quaternion.identity);
		if (duplicatedTarget) 
		{
			duplicatedTarget.name += "Zipline";
			var character = duplicatedTarget.GetComponent<CharacterBase> ();
			character.SetGravityScale (0f);
			character.SetState (CharacterBase.eCharacterState.STATE_IDLE);
			character.SetAnimation ("death", true);
			if (character.CCollider)
			{
				character.CCollider.enabled = false;
			}
            var cols = character.GetComponentsInChildren<Collider2D>();

            //////////////foreach col, disable for character.
            foreach (var col in cols)
            {
                col.enabled = false;
            }

            character.Invoke ("OnDeathDrop", 1.0f);

			if (target.CCollider)
			{
				target.CCollider.enabled = false;
			}

            var cols2 = target.GetComponentsInChildren<Collider2D>();

            //////////////foreach col, disable for character.
            foreach (var col in cols2)
            {
                col.enabled = false;
            }



            CharacterBase character1 = GameController.Instance().GetCharacter();
			// Non-player targets are destroyed. The player object is kept but frozen, stopped and
			// scaled to nothing, and the clone's hit sound plays at its position.
			if (target != character1)
            {
                Destroy (target.gameObject);
            } else {
				target.CRigidbody.isKinematic = true;
				target.CRigidbody.velocity = Vector2.zero;
				target.transform.localScale = Vector3.zero;
				SingletonBehaviour<AudioManager>.Instance().Play (character.m_soundHitOtherCharacter, target.transform.position);
            }

		}
	}
}

/// <summary>
/// Serializable tuning entry with a side flag and a speed, collected by ZiplineTuningParameters.
/// </summary>
[Serializable]
public class ZiplineTuningParameter : RatioParameter
{
    public bool appearLeft;
    public float speed;
}

public class ZiplineTuningParameters : RatioParameters<ZiplineTuningParameter>
{
}
