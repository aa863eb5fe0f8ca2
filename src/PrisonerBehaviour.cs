/*
 * Walks one character along a timed route of Point markers with a NavMeshAgent, choosing animator
 * states on each departure and arrival, and reacts to the player's shots via the static
 * MouseLook.PlayerFire event. In Update, counter and TCount decide when to act on a point, setDest
 * issues one path per leg and switchState handles arrival; a second branch chases and strikes
 * enemyTarget once AttackDelayTimer passes AttackAfterTime. Panic redirects the route to a shoot
 * or panic point, and a thief's snatch turns its victim into a chaser.
 */
using System.Collections;
using UnityEngine;

public class PrisonerBehaviour : MonoBehaviour
{
    public const string PointerTargetTag = "PointerTargetTag";
    /// <summary>
    /// When this is on, a SIT point sets agent.baseOffset to offsetValue; setDest restores
    /// initialOffset, read in Start, on the next leg.
    /// </summary>
    public bool AdjustOffsetWhileSitting = false;
    public float offsetValue;
    private float initialOffset;
    public bool should_not_panic_if_activated;
    private SoundManager sm;
    public AudioSource fireSound;
    public bool IsVehicleEnemy;
    public bool IsBoss;
    public GameObject TargetGO;
    public Point PanicPoint;
    /// <summary>
    /// Route from TargetGO's child Points; Panic, snatch and the thief chase overwrite its entries
    /// during play.
    /// </summary>
    Point[] TargetPoints;
    Transform currentTarget;
    /// <summary>
    /// counter is time at the current point and TCount its stayTime; Update acts on the current
    /// route point once counter reaches TCount, so zeroing counter holds the character in place.
    /// </summary>
    float counter, TCount;
    float distThreshold = 5.0f;
    /// <summary>
    /// AttackDelayTimer grows each gameplay frame and opens the attack branch once past
    /// AttackAfterTime; HittingTimer grows only while in reach of enemyTarget.
    /// </summary>
    float AttackDelayTimer, HittingTimer;
    float WalkSpeed;
    /// <summary>
    /// Without loop, the index stops at the last point and the character stays there; with it, 3
    /// points run 0, 1, 2, 0.
    /// </summary>
    public bool loop = true;
    public Animator animator;
    NavMeshAgent agent;
    int index;
    public Transform enemyTarget;
    public float AttackAfterTime;
    public float HitEnemyTime;
    MouseLook mouseLookScript;
    PrisonerBehaviour enemyPB;
    /// <summary>
    /// Restored by setDest on every leg, since a SNEAK leg shrinks the collider.
    /// </summary>
    float DefColliderPosZ;
    float DefColliderRadius;
    CapsuleCollider collider;
	public GameObject MuzzleFlash;
	Vector3 MuzzleScale;
    public float shootDamage = 1f;
	Transform _PointerTarget;
	/// <summary>
	/// Side of the pointer box, scaled with screen width: on a 1600-pixel screen this is 375 *
	/// 1600 / 800 = 750 pixels.
	/// </summary>
	float Radial = 375f * Screen.width/800f;
    EnemyScript _enemyScript;
	
	
    // for shootmode
    public bool canShoot;
    public bool ShootMode;
    public bool isShooting;
    public Transform ShootingTarget;
    public Point ShootPoint;
    public GameObject CarryItem;
    public GameObject thiefTarget;
    bool scared;
    Animator enemyAnimator;
	NavMeshAgent enemyAgent;
    public bool isThief;
    public GameObject stolenItem;
    bool chasePathSet;
    bool snatched;
    public GameObject BulletTrail;
	IEnumerator Start () {
        _enemyScript = GetComponent<EnemyScript>();
        sm = FindObjectOfType<SoundManager>();
        playerScript = FindObjectOfType<PlayerScript>();

        if (MuzzleFlash != null)
            MuzzleScale = MuzzleFlash.transform.localScale;

        _PointerTarget = transform.FindChild(PointerTargetTag);
        _Enemy = GetComponent<EnemyScript>();

        mouseLookScript = FindObjectOfType<MouseLook>();
        if (!IsVehicleEnemy)
        {
            // Vehicle enemies get no route or agent; Update returns before its route code for
            // them.
            TargetPoints = TargetGO.GetComponentsInChildren<Point>();
            agent = GetComponent<NavMeshAgent>();
            this.initialOffset = agent.baseOffset;
        }
        animator = GetComponentInChildren<Animator>();
        animator.SetInteger("State", 1);
        if (!IsVehicleEnemy)
        {
            WalkSpeed = agent.speed;
            currentTarget = TargetPoints[index].transform;
            // counter equal to TCount makes the first gameplay frame head for point 0 at once.
            counter = TCount = TargetPoints[index].stayTime;
        }
        collider = GetComponent<CapsuleCollider>();
        DefColliderPosZ = collider.center.z;
        DefColliderRadius = collider.radius;
        if (enemyTarget)
        {
            enemyAnimator = enemyTarget.GetComponentInChildren<Animator>();
            enemyPB = enemyTarget.GetComponent<PrisonerBehaviour>();
        }

        while (!Constants.BeginPressed)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

	void OnEnable()
    {
        if (!IsVehicleEnemy)
            MouseLook.PlayerFire += Panic;
        else
            MouseLook.PlayerFire += PanicInVehicle;
    }

    /// <summary>
    /// Removes the handler OnEnable added; the two match while IsVehicleEnemy is unchanged.
    /// </summary>
    void OnDisable()
    {
        if (!IsVehicleEnemy)
            MouseLook.PlayerFire -= Panic;
        else
            MouseLook.PlayerFire -= PanicInVehicle;
    }
    void StartLookAtTarget()
    {
        StartCoroutine("LookAtTarget");
    }
    void Update()
    {
        // No walking before play begins, nor ever for vehicle enemies; a vehicle shooter only
        // schedules a turn toward its target one second ahead, on each such frame.
        if ((!Constants.BeginPressed || IsVehicleEnemy))
        {
            if (ShootMode && canShoot)
            {
                Invoke("StartLookAtTarget", 1f);
            }

            return;
        }

        // A character with a live thiefTarget, as snatch sets on its victim, chases that thief.
        if (thiefTarget && thiefTarget.GetComponent<EnemyScript>().IsAlive)
        {
            if (!chasePathSet)
            {
                for (int j = 0; j < TargetPoints.Length; j++)
                {
                    TargetPoints[j] = thiefTarget.GetComponent<Point>();
                }
                chasePathSet = true;
            }
            // Far away, clearing DestSet and forcing counter to TCount re-paths every frame to the
            // moving thief; close by, zeroing counter idles the route branch as long as TCount
            // exceeds one frame's time.
            if (Vector3.Distance(transform.position, thiefTarget.transform.position) > distThreshold)
            {
                DestSet = false;
                counter = TCount;
            }
            else
            {
                counter = 0;
            }
        }
        AttackDelayTimer += Time.deltaTime;
        counter += Time.deltaTime;
        if (_enemyScript.currentHealth <= 0)
        {
            StopCoroutine("fire");
        }

        // if counter is greater than time to stay at point
        if (counter >= TCount)
        {
            currentTarget = TargetPoints[index].transform;

            // Far from the point, path there once per leg; within distThreshold (5 units), arrive,
            // advance index and clear DestSet for the next leg.
            if (Vector3.Distance(transform.position, currentTarget.position) > distThreshold)
            {
                if (!DestSet)
                {
                        setDest();
                }
            }
            else
            {
                switchState();
                if (loop)
                {
                    index = (index + 1) % TargetPoints.Length;
                }
                else if (index < TargetPoints.Length - 1)
                    index++;

                DestSet = false;
            }
        }

        else if ((enemyTarget != null) && AttackDelayTimer > AttackAfterTime && !snatched)
        {
            // Zeroed counter keeps the route branch off while attacking.
            counter = 0;

            currentTarget = enemyTarget;
            float dist = Vector3.Distance(transform.position, currentTarget.position);


            // A thief runs to enemyTarget and snatches once within distThreshold; snatched then
            // closes this branch.
            if (isThief)
            {
                if (dist < distThreshold && !snatched)
                {
                    snatched = true;
                    StartCoroutine("snatch");
                }
                else if (!snatched && GetComponent<EnemyScript>().IsAlive)
                {
                    setDest();
                }

            }
            else
            {
                // Out of reach: start turning the victim toward this attacker (a new FaceAttacker
                // each frame), freeze the victim once, and path to it.
                if (Vector3.Distance(transform.position, currentTarget.position) > distThreshold)
                {
                    StartCoroutine("FaceAttacker");
                    if (!scared)
                    {
                        stopTargetMovement();
                        scared = true;
                    }
                    setDest();
                }
                else
                {
                    // In reach: a random strike each frame until HittingTimer reaches
                    // HitEnemyTime, then one FinalBlow, guarded by killed.
                    mouseLookScript.TriggerPanic();
                    HittingTimer += Time.deltaTime;
                    if (HittingTimer < HitEnemyTime)
                    {
                        SwitchAttackingState();
                    }
                    else if (!killed)
                    {
                        FinalBlow();
                    }
                }

            }
        }
    }

    /// <summary>
    /// One shot per second while isShooting holds: damage ShootingTarget, or the player when there
    /// is none, only while this shooter has health. Example: damage 1 against health 3 fires at 0,
    /// 1 and 2 s; the third empties it and clears isShooting, ending the loop after its wait.
    /// </summary>
    IEnumerator fire()
    {
		while(isShooting && !Constants.isGameOver){
            
			if(MuzzleFlash != null)
				animateMuzzle ();
			
			if(ShootingTarget){
				EnemyScript es = ShootingTarget.GetComponent<EnemyScript>();
				
				if (GetComponent<EnemyScript> ().currentHealth > 0) {
					animator.SetInteger ("State", 28);
					es.setDamage (shootDamage, ShootingTarget.transform.position);
				}

				if(es.currentHealth <= 0){
					isShooting = false;
					canShoot=false;
				}
			}else{//for main character

				if (GetComponent<EnemyScript> ().currentHealth > 0) {
					animator.SetInteger ("State", 28);
					playerScript.DamageHealth (shootDamage);
				}

				if (playerScript.playerCurrentHealth <= 0) {
					isShooting = false;
					canShoot = false;
				}
			}

            yield return new WaitForSeconds(1f);
        }
    }

    void animateMuzzle()
    {
        MuzzleFlash.SetActive(true);
        MuzzleFlash.transform.localScale = MuzzleScale;
        if (fireSound != null)
        {
            fireSound.Play();
        }
        // Cancelling first stops repeated shots from stacking tweens; the flash then flickers
        // between full size and zero in 0.02 s steps until onMuzzleComplete hides it 0.5 s later.
        LeanTween.cancel(MuzzleFlash);
        LeanTween.scale(MuzzleFlash, Vector3.zero, 0.02f).setLoopPingPong();

        Invoke("onMuzzleComplete",.5f);
	}
	
	/// <summary>
	/// Runs until stopped from outside, moving the trail 100 units per second along its forward
	/// axis; a destroyed trail is skipped without ending the loop.
	/// </summary>
	IEnumerator moveForward (GameObject trail){
				float speed = 100f;
				while (true){
					if (trail){
						trail.transform.Translate (trail.transform.forward * speed * Time.deltaTime, Space.World);
					}
					yield return new WaitForEndOfFrame();
				}
		}

    void onMuzzleComplete()
    {
        MuzzleFlash.SetActive(false);
        animator.SetInteger("State", 27);
    }


    /// <summary>
    /// Sets the victim's animator to state 26 and its agent speed to zero, which also makes the
    /// victim's setDest return early until that speed is restored.
    /// </summary>
    void stopTargetMovement()
    {

        enemyAnimator.SetInteger("State", 26);
        enemyPB.disableNavmeshAgent();
    }

    public void disableNavmeshAgent()
    {
        agent.speed = 0;
    }
    bool DestSet;
    Point NextPoint;
    bool killed;
    RaycastHit hit;
    PlayerScript playerScript;
    bool ExecutedOnce;
    bool panic;

    /// <summary>
    /// Starts one leg: stops the laugh a DANCE point plays, restores the collider and, if enabled,
    /// baseOffset, sets animation and speed from NextPoint, then paths to currentTarget. A dead
    /// character or a zero-speed agent returns without setting DestSet.
    /// </summary>
    void setDest()
    {

		SoundManager.GetInstance().StopSound(SoundManager.Sound.SILLYLAUGH);

		if(!_Enemy.IsAlive || agent.speed==0){
			return;
		}

		{
            if (agent && AdjustOffsetWhileSitting)
            {
                agent.baseOffset = this.initialOffset;
            }

			// NextPoint only chooses the gait; the destination is the currentTarget set in Update.
			if (enemyTarget && AttackDelayTimer > AttackAfterTime) {
				NextPoint = enemyTarget.GetComponent<Point> ();
			} else {
				NextPoint = TargetPoints [index];
			}
			collider.center =  new Vector3(collider.center.x, collider.center.y, DefColliderPosZ);
			collider.radius =   DefColliderRadius;
			agent.speed = WalkSpeed;
			// ShootMode overrides the point's gait with a run; runs add 1.5 to WalkSpeed, so 2
			// becomes 3.5.
			if (ShootMode) {
				isShooting = false;
				StopCoroutine("fire");
				animator.SetInteger ("State", 7);
				agent.speed = WalkSpeed + 1.5f;
			} else {
				if (NextPoint.ArrivePointAnim == Point.Transition.NONE) {
					animator.SetInteger ("State", 2);
				} else if (NextPoint.ArrivePointAnim == Point.Transition.MALERUN) {
					animator.SetInteger ("State", 7);
					agent.speed = WalkSpeed + 1.5f;
				} else if (NextPoint.ArrivePointAnim == Point.Transition.FEMALEWALK) {
					animator.SetInteger ("State", 35);
				} else if (NextPoint.ArrivePointAnim == Point.Transition.FEMALERUN) {
					animator.SetInteger ("State", 34);
					agent.speed = WalkSpeed + 1.5f;
				} else if (NextPoint.ArrivePointAnim == Point.Transition.FREAKOUT) {
					animator.SetInteger ("State", 19);
					agent.speed = WalkSpeed + 1.5f;
				} else if (NextPoint.ArrivePointAnim == Point.Transition.BriefCaseWalk) {
					animator.SetInteger ("State", 33);
				} else if (NextPoint.ArrivePointAnim == Point.Transition.SNEAK) {
					// Sneaking moves the collider centre to z 0.26 with radius 0.3 and halves
					// speed, 2 becoming 1.
					float offset = 0.26f;
					collider.center =  new Vector3(collider.center.x, collider.center.y, offset);
					collider.radius =   0.3f;
					animator.SetInteger ("State", 6);
					agent.speed = WalkSpeed / 2;
				} else if (NextPoint.ArrivePointAnim == Point.Transition.CAUTIOUSWALK) {
					animator.SetInteger ("State", 3);
				} else if (NextPoint.ArrivePointAnim == Point.Transition.CLIMBING) {
					animator.SetInteger ("State", 5);
				}


			}


			if (agent.enabled) {
				agent.SetDestination (currentTarget.position);
			}
			DestSet = true;
		}
    }

    /// <summary>
    /// Acts only if the victim's Point plays SNACKPURSE: the thief panics, now allowed since
    /// snatched is set, while the victim freezes for 2 s and its carried item swaps to stolenItem;
    /// then the thief moves on and the victim becomes a chaser.
    /// </summary>
    IEnumerator snatch()
    {
        NextPoint = enemyTarget.GetComponent<Point>();
        if (isThief && NextPoint.PlayAnimation == Point.Anim.SNACKPURSE)
        {
            animator.SetInteger("State", 16);
            Panic();
            NavMeshAgent enemyAgent = enemyTarget.GetComponent<NavMeshAgent>();
            float initialSpeed = enemyAgent.speed;
            enemyAgent.speed = 0;
            enemyTarget.GetComponentInChildren<Animator>().SetInteger("State", 19);

            PrisonerBehaviour enemyBehaviour = enemyTarget.GetComponent<PrisonerBehaviour>();
            enemyBehaviour.CarryItem.SetActive(false);
            stolenItem.SetActive(true);
            yield return new WaitForSeconds(2f);
            // Makes the thief leave for its next point on the next frame.
            counter = TCount;
            Point[] targets = enemyBehaviour.TargetPoints;
            // Victim slots 0, 2, 4 and so on now hold the thief; the victim's Update then fills
            // every slot once thiefTarget is set.
            for (int i = 0; i < targets.Length; i += 2)
            {
                targets[i] = GetComponent<Point>();
            }
            enemyAgent.speed = initialSpeed;
            enemyBehaviour.thiefTarget = this.gameObject;
        }

    }


    void FinalBlow()
    {
        NextPoint = enemyTarget.GetComponent<Point>();
        killed = true;
        NextPoint = enemyTarget.GetComponent<Point>();
    }
    /// <summary>
    /// Integer Random.Range excludes 3, so each strike state has a one-in-three chance, redrawn
    /// every frame in reach.
    /// </summary>
    void SwitchAttackingState()
    {
        int state = Random.Range(0, 3);
        if (state == 0)
        {
			StartCoroutine("LookForward");
			animator.SetInteger("State", 14);
            counter = 0;
        }
        else if (state == 1)
        {
			StartCoroutine("LookForward");
			animator.SetInteger("State", 15);
            counter = 0;
        }
        else if (state == 2)
        {
			StartCoroutine("LookForward");
			animator.SetInteger("State", 17);
            counter = 0;
        }
    }
    /// <summary>
    /// Arrival: idle, take the reached point's stayTime, restart counter, then after 0.01 s start
    /// shooting in ShootMode or play the point's PlayAnimation if it has one.
    /// </summary>
    void switchState()
    {
        NextPoint = currentTarget.GetComponent<Point>();

        animator.SetInteger("State", 1);
        // if user hasnt been through the gameplay tutorial, then do a coroutine looking at the direction it is walking
        if (!Sniper3DTutorialPreferenceManager.GetHasBeenThroughGamePlayTutorial())
        {
			StartCoroutine("LookForward");
        }
        TCount = NextPoint.stayTime;
        counter = 0;

        if (ShootMode)
        {
            Invoke("ShootTarget", 0.01f);
        }
        else if (NextPoint.PlayAnimation != Point.Anim.NONE)
        {
            Invoke("switchAfterDelay", 0.01f);
        }
    }

    /// <summary>
    /// Stopping fire before starting it leaves a single shot loop even when called repeatedly, as
    /// PanicInVehicle does.
    /// </summary>
    void ShootTarget()
    {
        animator.SetInteger("State", 27);
        isShooting = true;
        StopCoroutine("fire");
        StartCoroutine("fire");
        StartCoroutine("LookAtTarget");
    }

    /// <summary>
    /// Zeroing counter in each case restarts the stay from the animation's start; an unmatched
    /// value keeps switchState's idle state.
    /// </summary>
    void switchAfterDelay()
    {
        if (NextPoint.PlayAnimation == Point.Anim.WARNING) {
			animator.SetInteger ("State", 8);
			StartCoroutine("LookForward");
            
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.ANGRYMODE) {
			animator.SetInteger ("State", 9);
			StartCoroutine("LookForward");
            
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.WAVE) {
			animator.SetInteger ("State", 10);
			StartCoroutine("LookForward");
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.POINT) {
			animator.SetInteger ("State", 11);
            StartCoroutine("LookForward");
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.TALK) {
			animator.SetInteger ("State", 12);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.SHRUG) {
			animator.SetInteger ("State", 13);
			counter = 0;
		}
		else if(NextPoint.PlayAnimation == Point.Anim.BriefCasePick){
			animator.SetInteger("State", 32);
			counter = 0;
		}
		else if(NextPoint.PlayAnimation == Point.Anim.HandShake){
			animator.SetInteger("State", 30);
			counter = 0;
		}
		else if(NextPoint.PlayAnimation == Point.Anim.DUCKDUEFEAR){
			animator.SetInteger("State", 20);
			counter = 0;
		}
		else if(NextPoint.PlayAnimation == Point.Anim.DANCE){
			StartCoroutine("LookForward");
			SoundManager.GetInstance().Play(SoundManager.Sound.SILLYLAUGH);

			animator.SetInteger("State", 36);
			counter = 0;
		}
		else if (NextPoint.PlayAnimation == Point.Anim.HITREACTION) {
			animator.SetInteger ("State", 21);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.HOSTAGE) {
			animator.SetInteger ("State", 23);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.HOSTAGEREACTION) {
			animator.SetInteger ("State", 22);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.DUCK) {
			animator.SetInteger ("State", 24);
			StartCoroutine("LookForward");
            
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.CONVERSATION) {
			animator.SetInteger ("State", 25);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.SCARED) {
			animator.SetInteger ("State", 26);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.GolfShot) {
			animator.SetInteger ("State", 31);
			counter = 0;
		} else if (NextPoint.PlayAnimation == Point.Anim.SIT) {
			animator.SetInteger ("State", 4);
            if (AdjustOffsetWhileSitting)
            {
                agent.baseOffset = offsetValue;
            }
			StartCoroutine("LookForward");
			counter = 0;
		}
		else if (NextPoint.PlayAnimation == Point.Anim.BOMBPLANT) {
			animator.SetInteger("State", 18);
			counter = 0;
		}

    }

    /// <summary>
    /// Turns toward ShootingTarget, else the player, re-aiming each frame at rate Time.deltaTime *
    /// 10 until Constants.AngleDiff of the yaws is at most 1; zeroing counter keeps the stay timer
    /// still while turning.
    /// </summary>
    IEnumerator LookAtTarget()
    {
		
			Quaternion targetRotation;
			
			if(ShootingTarget){
				targetRotation = Quaternion.LookRotation(ShootingTarget.transform.position - transform.position);   
			}
			else{
				targetRotation = Quaternion.LookRotation(playerScript.transform.position - transform.position);
			}
			
			float rotThreshold = 1f;
			while (Constants.AngleDiff(this.transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y) > rotThreshold)
			{
				if(ShootingTarget){
					targetRotation = Quaternion.LookRotation(ShootingTarget.transform.position - transform.position);   
				}else{
					targetRotation = Quaternion.LookRotation(playerScript.transform.position - transform.position);
				}
				counter = 0;
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
				yield return null;
			}
			yield return null;
    }

    /// <summary>
    /// Same loop as LookAtTarget, aimed at enemyTarget if set, else along NextPoint's forward axis,
    /// or PanicPoint's after a panic.
    /// </summary>
    IEnumerator LookForward()
    {
        if (enemyTarget)
        {
            Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.transform.position - transform.position);
            float rotThreshold = 1f;
            while (Constants.AngleDiff(this.transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y) > rotThreshold)
            {
                targetRotation = Quaternion.LookRotation(enemyTarget.transform.position - transform.position);

                counter = 0;
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
                yield return null;
            }
        }
        else
        {
            Quaternion targetRotation;
            if (!panic)
            {
                targetRotation = Quaternion.LookRotation(NextPoint.transform.forward);
            }
            else
            {
                targetRotation = Quaternion.LookRotation(PanicPoint.transform.forward);
            }

            float rotThreshold = 1f;

            while (Constants.AngleDiff(this.transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y) > rotThreshold)
            {
                if (!panic)
                {
                    targetRotation = Quaternion.LookRotation(NextPoint.transform.forward);
                }
                else
                {
                    targetRotation = Quaternion.LookRotation(PanicPoint.transform.forward);
                }

                counter = 0;
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
                yield return null;
            }
        }
        yield return null;

    }
    /// <summary>
    /// After one second, turns enemyTarget, not this character, toward this one at the slower rate
    /// Time.deltaTime * 2.
    /// </summary>
    IEnumerator FaceAttacker()
    {
        if (enemyTarget)
        {
            yield return new WaitForSeconds(1f);
            Quaternion targetRotation = Quaternion.LookRotation(transform.position - enemyTarget.transform.position);
            float rotThreshold = 1f;
            while (Constants.AngleDiff(enemyTarget.transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y) > rotThreshold)
            {
                targetRotation = Quaternion.LookRotation(transform.position - enemyTarget.transform.position);

                counter = 0;
                enemyTarget.transform.rotation = Quaternion.Lerp(enemyTarget.transform.rotation, targetRotation, Time.deltaTime * 2);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Acts at most once via ExecutedOnce; a thief waits until it has snatched. A character with
    /// canShoot and a ShootPoint goes there in ShootMode, else to PanicPoint. The point overwrites
    /// the last route slot and index jumps there; counter at TCount and a cleared DestSet make the
    /// next Update path at once. Example: with 4 points slot 3 changes; with loop the route later
    /// wraps to 0, without it the character stays.
    /// </summary>
    public void Panic(){
		if(isThief && !snatched){
			return;
		}

        if (canShoot && !ExecutedOnce && ShootPoint != null)
        {
            ShootMode = true;
            ExecutedOnce = true;
            counter = TCount;
            DestSet = false;
            index = TargetPoints.Length - 1;
            TargetPoints[index] = ShootPoint;
        }
        else if (PanicPoint != null && !ExecutedOnce)
        {
            panic = true;
            ExecutedOnce = true;
            counter = TCount;
            DestSet = false;
            index = TargetPoints.Length - 1;
            TargetPoints[index] = PanicPoint;
        }
    }

    /// <summary>
    /// The first call with canShoot turns on ShootMode; every such call restarts fire through
    /// ShootTarget.
    /// </summary>
    public void PanicInVehicle()
    {
        if (canShoot && !ExecutedOnce)
        {
            ShootMode = true;
            ExecutedOnce = true;
            counter = TCount;
            DestSet = false;
        }
		if(canShoot)
			ShootTarget ();
    }
    public Texture Indicator;
    public Vector2 IndicatorDimension;
    EnemyScript _Enemy;

    /// <summary>
    /// Draws the indicator for living non-civilians only during active, unpaused play with enemies
    /// left.
    /// </summary>
    void OnGUI()
    {
        if (_Enemy.isCivilian)
        {
            return;
        }

		if(!_PointerTarget)
			return;
		
		if(Constants.isGameOver)
			return;

		if(Methods.isPausedVar)
			return;

		if(Constants.LevelFail)
			return;

		if(LMC.g_enemyUnitsRemaining<=0)
			return;

		if(!Constants.BeginPressed)
			return;

        if (Constants.MenuFromPause)
            return;

		if(!_Enemy.IsAlive)
			return;

			Vector3 pos2D = Camera.main.WorldToScreenPoint (_PointerTarget.position);
			// Screen y is flipped for GUI space, then both coordinates are clamped to a box of
			// side Radial around the centre.
			Vector3 clampedPos = new Vector3 (Mathf.Clamp (pos2D.x, Screen.width / 2f - Radial/2, Screen.width / 2f + Radial/2), Mathf.Clamp (Screen.height - pos2D.y,  Screen.height / 2f - Radial/2, Screen.height / 2f + Radial/2), pos2D.z);

			Vector2 toCentre = new Vector2 (Screen.width / 2f - clampedPos.x, Screen.height / 2f - clampedPos.y);
			// This rounds the box into a circle. Example, 1600 by 900, Radial 750: a target at
			// screen (1500, 0), GUI (1500, 900), clamps to (1175, 825); offset (-375, -375),
			// length 530, shrinks to about (-265, -265), so the indicator centres on (1065, 715).
			toCentre = Vector2.ClampMagnitude (toCentre, Radial / 2);
			Rect I_Rect = new Rect (Screen.width / 2f - toCentre.x - IndicatorDimension.x / 2, Screen.height / 2f - toCentre.y - IndicatorDimension.y / 2, IndicatorDimension.x, IndicatorDimension.y);

			GUI.DrawTexture (I_Rect, Indicator);               
    }
}
