/*
 * Drives one enemy character whose behaviour is chosen by currentAIType. Start sets the starting
 * animator pose and timers for that type. Each frame, Update runs the case for that type, which
 * either moves the NavMeshAgent between targetPoint entries or loops aim, fire and reload on
 * shotTimeCounter. Outside callers wake the enemy through SetTrigger, which waits a random delay
 * and then sets isTriggered, or through EnemyInSight and OnBombCapture, and Update acts on
 * isTriggered in a later frame. OnDamage lowers health and, once it falls below zero, sets
 * deathFlag, which halts Update and OnGUI and reports kills or reached targets through
 * GlobalInfo.MainGameInfo.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;


/// <summary> 
/// AI 에서 처리할 업무는 크게 두 가지로 나뉜다. 이동과 합류지점 까지 이동하거나 추적, 그리고 공격해야할 상황이 왔을 때 무기 상태에 대한
/// 처리이다. 
/// </summary>
public class AIBehaviour : MonoBehaviour
{
	public	Transform				mainPlayer;
	public	GameObject			originBomb;
	public	GameObject			finalBomb;
	public	GameObject			shotFlame;

	/// <summary>
	/// Set true by Delay or EnemyInSight. Most Update cases act on it once and clear it, but the
	/// RoadHunter case leaves it set and keeps turning toward mainPlayer every frame.
	/// </summary>
	public	bool						isTriggered;
	public	bool						guiFlag;
	/// <summary>
	/// Set only in OnDamage, when health drops below zero. Once set, Update, OnGUI and later
	/// OnDamage calls return early.
	/// </summary>
	private	bool						deathFlag;
	public  bool            isRight;
	public  bool            deathMarine;

	/// <summary>
	/// Set in Start for TerrorStand so its Update case returns before aiming. Delay clears it, so a
	/// TerrorStand enemy stays idle until SetTrigger has run and its random delay has passed.
	/// </summary>
	private	bool						TerrorStandDeactiveFlag = false; 
	
	/// <summary>
	/// Marks a firing phase. Only the RoadHunter case reads it, as the gate for its shooting block;
	/// the other cases just set and clear it.
	/// </summary>
	private	bool 						shotPeriod = false;
	
	/// <summary>
	/// Replaced in Start by a value between 0.1 and 2.5 seconds. Delay waits this long, so enemies
	/// triggered together react at staggered times.
	/// </summary>
	private	float						randDelayVal = 2.5f;
	
	private	NavMeshAgent 		navAgent;
	private Animator				animator;
	private float						characterSpeed;
	private float						deadZone = 5f;
	private	bool 						objectiveInSight;
	/// <summary>
	/// Index into targetPoint for the current destination; CheckObjective and the MarinePatrol case
	/// advance it.
	/// </summary>
	private	int							currentIndex;
	private	bool						invertFlag = false;
		
	private	AudioSource			audioSource;
		
	/// <summary>
	/// Seconds accumulated from Time.deltaTime. Each shooting case compares it with fixed
	/// thresholds and shot_Range, and resets it to zero to restart the cycle.
	/// </summary>
	private	float						shotTimeCounter = 3f;
	/// <summary>
	/// Counts frames spent firing. When it passes randVal a shot sound plays, and for some types
	/// the player is damaged, so the interval depends on frame rate.
	/// </summary>
	private	int							shotCounter;
	/// <summary>
	/// Frame threshold for the next shot. The int overload of Random.Range excludes its upper
	/// bound, so values run from 12 to 19, or from 10 to 99 in the TerrorStand case.
	/// </summary>
	private	int							randVal;


	public	GlobalInfo.AIType				currentAIType;
	public	GlobalInfo.AIState			currentAIState;

	/// <summary>
	/// Length in seconds of one fire cycle for the shooting types. Thresholds such as 4 or 5
	/// seconds only take effect when shot_Range is larger than them.
	/// </summary>
	public 	float       shot_Range = 2f;
	/// <summary>
	/// The enemy dies only when health goes below zero. With the default 1, a hit of 1 leaves 0 and
	/// the enemy survives, while a hit of 1.01 kills it.
	/// </summary>
	public	float				health    = 1f;
	/// <summary>
	/// World-unit distance under which CheckObjective treats the current target point as reached.
	/// </summary>
	public	float 			objectiveCheckDistance = 5f;
	public	Transform[]	targetPoint;


	public		float  speedDampTime = 0.1f;
	public		float 	angularSpeedDampTime = .7f;
	public		float	 	angleResponseTime = .6f;



	public		Texture2D			remarkTextures;
	public		Vector3				guiPos;

	public		AudioClip			shotClip;

	void Start()
	{
		// Both values are drawn per instance. The float range includes both ends, while the int
		// range gives 12 to 19.
		randDelayVal   = Random.Range(0.1f , 2.5f);
		randVal = Random.Range(12, 20);

		navAgent             = GetComponent<NavMeshAgent>();
		animator             = GetComponent<Animator>();
		

		// Each type gets its idle animator pose here, and isRight picks the R or L variant of each
		// bool.
		if(currentAIType == GlobalInfo.AIType.RoadHunter)
		{
			if(isRight)
				animator.SetBool("IsHiR",true);
			else
				animator.SetBool("IsHiL",true);
		}
		

		else if(currentAIType == GlobalInfo.AIType.MarineGuarder)
		{
			if (isRight) 
			{
				animator.SetBool ("IsLoR", true);
				animator.SetFloat("HorAimAngle", 10);
			}
			else 
			{
				animator.SetBool("IsLoL", true);
				animator.SetFloat ("HorAimAngle", -40);
			}
		}
		else if(currentAIType == GlobalInfo.AIType.TerrorSitCover)
		{
			if(isRight)
				animator.SetBool ("IsLoR", true);
			else
				animator.SetBool ("IsLoL", true);
		}
		else if(currentAIType == GlobalInfo.AIType.TerrorStandCover)
		{
			if(isRight)
				animator.SetBool("IsHiR",true);
			else
				animator.SetBool("IsHiL",true);
		}

		else if(currentAIType == GlobalInfo.AIType.TerrorStand)
		{
			// Both branches set InputMagnitude to 0.9 and hold the enemy inactive until Delay
			// runs; only mission 6 also starts in the IsStand pose.
			if(GlobalInfo.MainGameInfo.currentMission == 6)
			{
				animator.SetBool("IsStand", true);	
				animator.SetFloat("InputMagnitude", 0.9f);
				TerrorStandDeactiveFlag = true;
			}
			else 
			{
				animator.SetFloat("InputMagnitude", 0.9f);
				TerrorStandDeactiveFlag = true;
			}	

			// Gives a random start offset within the fire cycle, so several TerrorStand enemies do
			// not shoot in step. For example, with shot_Range 2 the counter starts anywhere from 0
			// to 2 seconds.
			shotTimeCounter = Random.Range(0 , shot_Range);
		}	
		
		else if(currentAIType == GlobalInfo.AIType.Crawler)
		{

		}
		else if(currentAIType == GlobalInfo.AIType.Butcher)
		{
			// Starting at half a second means the first Update frame with any positive deltaTime
			// already passes the Butcher's 0.5 second aim threshold.
			shotTimeCounter  = .5f;
			invertFlag = false;
		}
		else if(currentAIType == GlobalInfo.AIType.Peasant)
		{
			animator.SetFloat("Speed", 1f);
			animator.SetBool("IsRunFromWalk", true);
		}
		else if(currentAIType == GlobalInfo.AIType.TerrorRunner)
		{
			
		}
		else if(currentAIType == GlobalInfo.AIType.TerrorHidden)
		{
			
		}
		else if(currentAIType == GlobalInfo.AIType.Sniper)
		{	
			
			shotFlame.SetActive(true);
		}
		else if(currentAIType == GlobalInfo.AIType.TerrorFighter)
		{

		}
		else
		{
			// Types not handled above, such as BombBodyGuarder, BombCarrier and MarinePatrol,
			// start walking toward targetPoint[0] at once, so they need at least one target point.
			if(navAgent != null)
			{
				navAgent.SetDestination(targetPoint[currentIndex].position);
				gameObject.SendMessage("OnWalk", SendMessageOptions.DontRequireReceiver);
			}
		}

		// The AudioSource is optional here but starts disabled. Each shooting case enables it when
		// its fire phase begins and calls it directly, so shooting types need one.
		if(GetComponent<AudioSource>() != null)
		{
			audioSource         = GetComponent<AudioSource>();
			audioSource.enabled = false;
		}


	}
	




/// <summary> 
/// 
/// 임무 상태의 이동은 정해진 목표 지점에 도달하면 다른 목표 지점으로 이동하면서
/// 다음 행동을 취할 수 있도록 설정한다. 
/// 
/// </summary>
	void Update()
	{
		// While paused or dead, the enemy goes silent and its agent stops moving the transform,
		// except in mission 1. A failed level overrides this and lets the agent keep updating
		// position.
		if(GlobalInfo.MainGameInfo.pauseFlag || deathFlag)
		{
			if(audioSource!=null)
				audioSource.enabled = false;

			if(GlobalInfo.MainGameInfo.currentMission != 1 )
				if(navAgent!=null)
					navAgent.updatePosition = false;

			if(GlobalInfo.MainGameInfo.levelFailFlag)
				if(navAgent!=null)
					navAgent.updatePosition = true;

			return;
		}

		// Re-enabled every live frame, so a pause in any mission does not leave the agent frozen.
		if(navAgent!=null)
		{
			navAgent.updatePosition = true;
		}

		// Any time scale other than exactly 1, such as slow motion or a pause, mutes the gunfire.
		if(Time.timeScale != 1f && audioSource != null)
		{
				audioSource.volume = 0.0f;
		}
		else if(audioSource != null)
		{
				audioSource.volume = 1.0f;
		}
		
		switch(currentAIType)
		{
		case GlobalInfo.AIType.BombBodyGuarder:
			// CheckObjective runs first, so the destination set below uses the index it may have
			// just advanced.
			CheckObjective();
			// 네비게이션 메쉬 걸림 현상을 방지한다. 
			if(navAgent.enabled)
				navAgent.SetDestination(targetPoint[currentIndex].position);

			// On trigger the agent is stopped at speed 0 and other components receive OnTriggered.
			// SetRunFlag restores speed 15 two seconds later.
			if(isTriggered)
			{
				NavAnimSetup(0 , 60);
				SendMessage("OnTriggered", SendMessageOptions.DontRequireReceiver);
				isTriggered = false;
				StartCoroutine(SetRunFlag());			
			}
			break;
			// Same trigger handling as BombBodyGuarder, but the destination is not re-set each
			// frame, so the carrier keeps the path set in Start.
			case GlobalInfo.AIType.BombCarrier:

			CheckObjective();

			if(isTriggered)
			{
				NavAnimSetup(0 , 60);
				SendMessage("OnTriggered", SendMessageOptions.DontRequireReceiver);
				isTriggered = false;
				StartCoroutine(SetRunFlag());			
			}
			break;
		
		case GlobalInfo.AIType.RoadHunter:

				// The target keeps the enemy's own y, so the enemy only turns around the vertical
				// axis.
				if(isTriggered)
				{
					shotPeriod = true;

					if(isRight)
						animator.SetBool("IsHiR",false);
					else
						animator.SetBool("IsHiL",false);

					Vector3 playerTarget = new Vector3(mainPlayer.position.x, transform.position.y, mainPlayer.position.z);
					// Slerp by deltaTime times 10 closes about a sixth of the remaining angle per
					// frame at 60 fps.
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(playerTarget - transform.position), Time.deltaTime * 10f);
				}

				// setup aim mode
				if(objectiveInSight)
				{
					// This case never calls CheckObjective, so objectiveInSight comes from
					// EnemyInSight. It is consumed once, setting the aim pose and a 30 degree
					// angle mirrored by isRight.
					animator.SetBool("IsAim" , true);
					animator.SetBool ("IsFire", true);
				
					if(isRight) 
						animator.SetFloat ("HorAimAngle", 30);

					else 
						animator.SetFloat ("HorAimAngle", -30);

					objectiveInSight = false;

				}


				// In each cycle, the flame is hidden and the player damaged when the counter
				// reaches shot_Range, and the flame reappears from 0.05 seconds on. For example,
				// shot_Range 2 gives one OnDamage every two seconds.
				if(shotPeriod)
				{
					shotTimeCounter +=Time.deltaTime;
					shotCounter ++;
						
					if(shotTimeCounter  >= shot_Range)
					{
						
						shotFlame.SetActive(false);
						shotTimeCounter = 0;
					
						mainPlayer.SendMessage("OnDamage", SendMessageOptions.DontRequireReceiver);
					}
				
					if(shotTimeCounter  >= 0.05f && shotFlame.activeSelf == false)
					{
						audioSource.enabled = true;
						shotFlame.SetActive(true);
					}
				
				
					// Separately from the timer, a shot sound plays every randVal frames, and then
					// a new threshold is drawn.
					if(shotCounter == randVal)
					{
						randVal = Random.Range(12, 20);
						audioSource.PlayOneShot(shotClip);
						shotCounter = 0;
					}		
				}

			
			break;


		case GlobalInfo.AIType.MarinePatrol:
			CheckObjective();
			
			if(isTriggered)
			{
				SendMessage("OnRun", SendMessageOptions.DontRequireReceiver);
				isTriggered = false;
				NavAnimSetup(20 , 200);

				// The index advances before the destination is set, so targetPoint needs an entry
				// after the current one when the marine is triggered.
				currentIndex ++;  
				navAgent.SetDestination(targetPoint[currentIndex].position);
			}

			break;

		// The cycle is idle up to 4 seconds, aiming from 4, firing from 5 and reloading past
		// shot_Range. With shot_Range 4 or less the aim branch is never reached. The reset to zero
		// makes the later test fail in the same frame.
		case GlobalInfo.AIType.TerrorSitCover:
			shotTimeCounter += Time.deltaTime;

			if(shotTimeCounter > shot_Range) 
				{
					if(audioSource.enabled)
						audioSource.enabled = false;

					animator.SetBool("IsAim", false);
					animator.SetBool("IsFire", false);
					shotFlame.SetActive(false);
					SendMessage("OnReload", SendMessageOptions.DontRequireReceiver);
					shotTimeCounter = 0;
					shotPeriod = false;
				}
			else if(shotTimeCounter > 4)
				{
					shotPeriod = true;
					animator.SetBool("IsAim", true);
					animator.SetBool("IsFire", true);
				
				}
			if(shotTimeCounter > 5)
				{
					
				if(audioSource.enabled == false)
					audioSource.enabled = true;
					
					shotFlame.SetActive(true);
					shotCounter++;
					
					// Here OnDamage reaches the player only once per randVal firing frames, so the
					// damage rate follows the frame rate.
					if(shotCounter > randVal)
					{	
						mainPlayer.SendMessage("OnDamage" , SendMessageOptions.DontRequireReceiver);
						randVal = Random.Range(12, 20);
						audioSource.PlayOneShot(shotClip);
						shotCounter = 0;
					}
				}		

		break;

	// Aims from 4 seconds and fires from 6. The audio source stays enabled until the reload branch
	// disables it.
	case GlobalInfo.AIType.TerrorStandCover:
		shotTimeCounter += Time.deltaTime;
		
			if(shotTimeCounter > shot_Range) 
				{
						animator.SetBool("IsAim", false);
						animator.SetBool("IsFire", false);
						shotFlame.SetActive(false);
						SendMessage("OnReload", SendMessageOptions.DontRequireReceiver);
						shotTimeCounter = 0;
						shotPeriod = false;
						audioSource.Stop();
						audioSource.enabled = false;
				}
			 else if(shotTimeCounter > 4)
				{
						shotPeriod = true;
						animator.SetBool("IsAim", true);
				}
		
				if(shotTimeCounter > 6)
				{
					shotFlame.SetActive(true);

					// The first firing frame finds the audio disabled, so the player is damaged
					// exactly once per cycle here, together with one shot sound.
					if(audioSource.enabled == false)
					{
						audioSource.enabled = true;
						mainPlayer.SendMessage("OnDamage" , SendMessageOptions.DontRequireReceiver);
						audioSource.PlayOneShot(shotClip);
					}

					shotCounter ++;
			
					if(shotCounter > randVal)
					{
						randVal = Random.Range(12, 20);
						audioSource.PlayOneShot(shotClip);
						shotCounter = 0;		
					}
				}
			
		break;
			
	// This returns from Update as a whole, not just from the case, until Delay clears the flag.
	case GlobalInfo.AIType.TerrorStand:
	
					
			if(TerrorStandDeactiveFlag)
				return;

					
					Vector3 terrorTarget = new Vector3(mainPlayer.position.x , transform.position.y , mainPlayer.position.z);
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(terrorTarget - transform.position), Time.deltaTime * 10f);
			
			
					// Fires from 3 seconds up to shot_Range, then reloads and plays the clip at
					// the reset. This type draws its randVal from 10 to 99 frames.
					shotTimeCounter += Time.deltaTime;

					if(shotTimeCounter > shot_Range)
					{
						animator.SetBool("IsStand", true);
						shotFlame.SetActive(false);
						SendMessage("OnReload", SendMessageOptions.DontRequireReceiver);
						shotTimeCounter = 0;
						shotPeriod = false;
						audioSource.PlayOneShot(shotClip);
					}
					else if(shotTimeCounter > 3)
					{
						
						shotPeriod = true;
						shotFlame.SetActive(true);
						animator.SetBool("IsStand", false);
						if(audioSource.enabled == false)
							audioSource.enabled = true;
				
						shotCounter ++;
				
						if(shotCounter > randVal)
						{
							
							randVal = Random.Range(10, 100);
							mainPlayer.SendMessage("OnDamage" , SendMessageOptions.DontRequireReceiver);
							audioSource.PlayOneShot(shotClip);
							shotCounter = 0;
						}
					}
			
			
		break;

	
		// This case sends no OnDamage. It reloads with a shot sound at shot_Range, leaves the
		// stand pose after 3 seconds and shows the flame after 4.5.
		case GlobalInfo.AIType.Sniper:
			
						shotTimeCounter += Time.deltaTime;

					if(shotTimeCounter > shot_Range)
					{
						animator.SetBool("IsStand", true);
						shotFlame.SetActive(false);
						SendMessage("OnReload", SendMessageOptions.DontRequireReceiver);
						audioSource.enabled = true;
						audioSource.PlayOneShot(shotClip);
						shotTimeCounter = 0;
						shotPeriod = false;
					}
					else if(shotTimeCounter > 3)
					{
						shotPeriod = true;
						animator.SetBool("IsStand", false);
					}
					
					if(shotTimeCounter > 4.5f)
					{
						shotFlame.SetActive(true);
					}
			
			
		break;
		
		
	// Same timing as TerrorSitCover, but the frame-counted shot only plays a sound and sends no
	// OnDamage.
	case GlobalInfo.AIType.MarineGuarder:
		shotTimeCounter += Time.deltaTime;
			if(shotTimeCounter > shot_Range) 
			{
				animator.SetBool("IsAim", false);
				animator.SetBool("IsFire", false);
				shotFlame.SetActive(false);
				SendMessage("OnReload", SendMessageOptions.DontRequireReceiver);
				shotTimeCounter = 0;
				shotPeriod = false;
				audioSource.enabled = false;
			}
			else if(shotTimeCounter > 4)
			{
					shotPeriod = true;
					animator.SetBool("IsAim", true);
					animator.SetBool("IsFire", true);
			}
			if(shotTimeCounter > 5)
			{
					shotCounter ++;	
					shotFlame.SetActive(true);

					if(audioSource.enabled == false)
						audioSource.enabled = true;

					if(shotCounter > randVal)
					{
						randVal = Random.Range(12 , 20);
						audioSource.PlayOneShot(shotClip);
						shotCounter = 0;
					}
			}
		
		break;
		
	
	// Butcher alternates between two poses, one per cycle. It aims from 0.5 seconds, fires from
	// 3.5, stops at shot_Range minus 1.5, and at shot_Range resets and flips invertFlag.
	case GlobalInfo.AIType.Butcher:
			
			shotTimeCounter += Time.deltaTime;
			
			if(shotTimeCounter > 0.5f)
			{
				animator.SetBool("IsAim", true);

				if(invertFlag)
					animator.SetBool("IsLoL", true);
				else
					animator.SetBool("IsHiL", true); 
			}
			
			
			
			if(shotTimeCounter > 3.5f)
			{
				shotCounter ++;
				
				shotFlame.SetActive(true);
				
				if(audioSource.enabled == false)
					audioSource.enabled = true;

				if(shotCounter > randVal)
				{
					
					randVal = Random.Range(12 , 20);
					audioSource.PlayOneShot(shotClip);
					shotCounter = 0;
				}
			}
			
			// When this and the 3.5 second test both pass, the flame is hidden again in the same
			// frame, so it stays visible only when shot_Range exceeds 5. For example, 6 gives a
			// window from 3.5 to 4.5 seconds.
			if(shotTimeCounter > shot_Range - 1.5f)
			{
				animator.SetBool("IsAim", false);

				shotFlame.SetActive(false);
				audioSource.enabled = false;
			}
			
			
			if(shotTimeCounter > shot_Range)
			{
				shotTimeCounter = 0;

				if(invertFlag)
					animator.SetBool("IsLoL", false);
				else
					animator.SetBool("IsHiL", false);
					
				// The finished cycle's pose bool is cleared before the flip, so the next cycle
				// sets the other pose.
				invertFlag = !invertFlag;
				
			}
		break;
		
	// On trigger the run animation starts at once, but SurpriseAction holds off movement for two
	// seconds.
	case GlobalInfo.AIType.TerrorRunner:
			
			CheckObjective();
			
			if(isTriggered)
			{	
				StartCoroutine(SurpriseAction());
				animator.SetBool("IsRun", true);
				isTriggered = false;
				
			}
			
		break;

		
	// On trigger the enemy runs to the current target. CheckObjective then seats it, and
	// MoveNextTarget sends it onward.
	case GlobalInfo.AIType.TerrorHidden:
			CheckObjective();

			 if(isTriggered)
			{
				if(navAgent.enabled)
					navAgent.SetDestination(targetPoint[currentIndex].position);

				animator.SetBool("IsForwardRun", true);
				NavAnimSetup(15 , 150);
				isTriggered = false;
			}

		break;
		
		default:

		break;	
		}
	
	}
	
	/// <summary>
	/// Waits two seconds before setting the destination and speed, so the run animation first plays
	/// in place.
	/// </summary>
	IEnumerator SurpriseAction()
	{
		yield return new WaitForSeconds(2f);
		
		if(navAgent.enabled)
			navAgent.SetDestination(targetPoint[currentIndex].position);

		NavAnimSetup(15 , 150);
	}




	/// <summary>
	/// Sets agent speed and acceleration together. Callers halt the enemy by passing a speed of 0,
	/// which keeps its path.
	/// </summary>
	private void NavAnimSetup(float spd , float accel)
	{
		navAgent.speed = spd;
		navAgent.acceleration = accel;
	}


	/// <summary>
	/// Returns the signed angle in radians from fromVector to toVector around upVector; the cross
	/// product's side of upVector gives the sign. For example, forward to right with Vector3.up
	/// gives +π/2, forward to left gives -π/2, and a zero target gives 0.
	/// </summary>
	private float FindAngle(Vector3 fromVector , Vector3 toVector , Vector3 upVector )
	{
		if(toVector == Vector3.zero)
		    return 0;
		
		float angle      = Vector3.Angle(fromVector , toVector);
		Vector3 normal   = Vector3.Cross(fromVector , toVector);
		
		angle *= Mathf.Sign(Vector3.Dot(normal , upVector));
		angle *= Mathf.Deg2Rad;
		return angle;
	}

	/// <summary>
	/// After two seconds, restores speed 15 and acceleration 150, ending a stop begun by a trigger
	/// or a pickup.
	/// </summary>
	IEnumerator SetRunFlag()
	{
		yield return new WaitForSeconds(2f);

		NavAnimSetup(15 , 150);

	}


	/// <summary>
	/// Receives a damage amount through SendMessage. The early return keeps a dead enemy from
	/// running its death steps or being counted a second time.
	/// </summary>
	public void OnDamage( float val )
	{
		if(deathFlag)
			return;

		health -= val;

		if( health < 0 )
		{		
			deathFlag = true;

			// A BombBodyGuarder swaps its carried bomb for finalBomb and unparents it, so the bomb
			// stays in the scene after this object is destroyed.
			if(currentAIType == GlobalInfo.AIType.BombBodyGuarder)
			{
				if(originBomb != null)
					originBomb.SetActive(false);
				
				if(finalBomb != null)
				{
					finalBomb.SetActive(true);
					finalBomb.transform.parent = null;
				}
			}
			else if(currentAIType == GlobalInfo.AIType.MarinePatrol || currentAIType == GlobalInfo.AIType.MarineGuarder)
			{
				// A dying marine sets enemyReachedTarget, the same flag that other types set on
				// reaching their goal.
				GlobalInfo.MainGameInfo.enemyReachedTarget = true;
				if(currentAIType == GlobalInfo.AIType.MarineGuarder)
					animator.SetBool("IsFire" , false);
			}
			else if(currentAIType == GlobalInfo.AIType.RoadHunter || currentAIType == GlobalInfo.AIType.TerrorSitCover || currentAIType == GlobalInfo.AIType.TerrorStandCover || currentAIType == GlobalInfo.AIType.MarineGuarder)
			{
				animator.SetBool("IsFire" , false);
			}
			else if(currentAIType == GlobalInfo.AIType.Crawler)
			{
				GetComponent<Animation>().Play();
			}
			else if(currentAIType == GlobalInfo.AIType.Peasant)
			{
				GlobalInfo.MainGameInfo.enemyReachedTarget = true;
			}
			else if(currentAIType == GlobalInfo.AIType.TerrorStand)
			{
				animator.SetBool("IsStand", true);
			}
			

			if(shotFlame != null)
				shotFlame.SetActive(false);


			// The CharacterController is disabled so the body stops colliding during the 1.5
			// seconds before Destroy removes it.
			if(GetComponent<CharacterController>() != null)
				GetComponent<CharacterController>().enabled = false;
			

			SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);

		
			// Death Animation
			Destroy(gameObject, 1.5f);

			// Peasant deaths are left out of killedNumber.
			if(currentAIType != GlobalInfo.AIType.Peasant)
				GlobalInfo.MainGameInfo.killedNumber ++;

				
		}
		
	}

	// check whether the target point is reached. 
	private void CheckObjective()
	{
		// Uses straight-line distance to targetPoint[currentIndex], tested every frame by the
		// Update cases that call this method.
		if(Vector3.Distance( transform.position , targetPoint[currentIndex].position ) < objectiveCheckDistance )
		{
			if(currentAIType == GlobalInfo.AIType.BombBodyGuarder)
			{
				// After a failed level, the guard no longer advances along its points.
				if(GlobalInfo.MainGameInfo.levelFailFlag)
					return; 

				currentIndex ++; 
								
				// Past the last point, the index wraps to 0, the arrival is reported and the guard
				// halts. Otherwise it halts, sends OnPickUp and runs on after SetRunFlag. For
				// example, with three points, arriving at index 2 wraps to 0.
				if(currentIndex >= targetPoint.Length)
				{	
					currentIndex = 0;
					GlobalInfo.MainGameInfo.enemyReachedTarget = true;

					// 잠시 움직임을 멈춘다.
					NavAnimSetup(0 , 60);
					
				}
				else
				{
					// Pick Up Bomb
					NavAnimSetup(0 , 60);
					
					SendMessage("OnPickUp" , SendMessageOptions.DontRequireReceiver);
					StartCoroutine(SetRunFlag());
				}
			}
			else if(currentAIType == GlobalInfo.AIType.BombCarrier)
			{
				GlobalInfo.MainGameInfo.enemyReachedTarget = true;
			}
			else if (currentAIType == GlobalInfo.AIType.RoadHunter)
			{
				objectiveInSight = true;
			}
			else if(currentAIType == GlobalInfo.AIType.TerrorRunner)
			{
				GlobalInfo.MainGameInfo.enemyReachedTarget = true;
			}
			else if(currentAIType == GlobalInfo.AIType.TerrorHidden)
			{
				// Zero speed and acceleration hold the enemy in place while it is seated.
				NavAnimSetup(0 , 0);
				animator.SetBool("SitFlag" , true);
				StartCoroutine(MoveNextTarget());
			}
		}	
	}

	/// <summary>
	/// Sits for five seconds, stands, and half a second later runs to the point after currentIndex.
	/// currentIndex itself is not advanced, so an entry at currentIndex+1 must exist.
	/// </summary>
	IEnumerator MoveNextTarget()
	{

				yield return new WaitForSeconds(5);
				
	 			animator.SetBool("SitFlag" , false);

			    yield return new WaitForSeconds(0.5f);
				
				NavAnimSetup(15 , 150);
				if(navAgent.enabled)
					navAgent.SetDestination(targetPoint[currentIndex+1].position);
	}

	/// <summary>
	/// Receives SetTrigger from AIManager through SendMessage and starts Delay by name.
	/// </summary>
	public	void SetTrigger()
	{

		StartCoroutine("Delay");		
	}

	/// <summary>
	/// After the per-enemy random delay, a TerrorStand enemy stops walking and calls Stop on any
	/// hoMove component. Then every type gets isTriggered, and TerrorStand is released to aim.
	/// </summary>
	private	IEnumerator Delay()
	{
		yield return new WaitForSeconds(randDelayVal);	

		if(currentAIType == GlobalInfo.AIType.TerrorStand)
		{


			// Axis Setup
			if(GlobalInfo.MainGameInfo.currentMission == 0)
			{
				// Only mission 0 sets a vertical aim angle.
				animator.SetFloat("VerAimAngle", 20);
			}

			animator.SetFloat("InputMagnitude", 0f);
			animator.SetBool ("IsStopRU", true);
			animator.SetBool ("IsStopLU", true);


		
			if(GetComponent<hoMove>() != null)
				GetComponent<hoMove>().Stop();
		}
			
		isTriggered = true;
		TerrorStandDeactiveFlag = false;


		

		
	}
	


	/// <summary>
	/// AIManager.OnMarineArrived sends this to every child. A MarinePatrol either triggers at once
	/// or, when deathMarine is set, dies one second later through ActionDelay.
	/// </summary>
	public void EnemyInSight()
	{
		objectiveInSight = true;

		if(shotFlame!=null)
			shotFlame.SetActive(true);

		if(currentAIType == GlobalInfo.AIType.MarinePatrol)
		{
			if(deathMarine)
			{
				StartCoroutine(ActionDelay(1f));
			}

			else
				isTriggered = true;
			
		}
	}

	private void SetAimAngle(Vector3 target)
	{

	

	}



	/// <summary>
	/// Schedules ActionDelay to run one second from now.
	/// </summary>
	public void OnBombCapture()
	{
		StartCoroutine(ActionDelay(1f));

	}


	/// <summary>
	/// After val seconds, shows finalBomb if assigned. For a deathMarine it also applies 100
	/// damage, enough to kill from the default health of 1.
	/// </summary>
	IEnumerator ActionDelay( float val )
	{
		yield return new WaitForSeconds(val);

		if(finalBomb!=null)
			finalBomb.SetActive(true);

		if(deathMarine)
		{
			OnDamage(100);
		}
	}
	
	
	/// <summary>
	/// Draws remarkTextures above the enemy only while guiFlag is set, the enemy is alive, the game
	/// is not paused and the enemy is near the centre of the camera's view.
	/// </summary>
	private	void OnGUI()
	{


		if(deathFlag)
			return;

		if(! guiFlag )
			return;
		
		
		if (Camera.main)
		{
			// The dot of the camera's forward vector with the unit direction to the enemy is the
			// cosine of the angle between them. Below 0.9, about 26 degrees off centre, nothing is
			// drawn.
			float dot = Vector3.Dot(Camera.main.transform.forward , (transform.position - Camera.main.transform.position).normalized );


			if(dot < 0.9f || GlobalInfo.MainGameInfo.pauseFlag) 
			{
					return;
			}
				

			// The marker sits 13 units above the enemy's origin and is projected into screen
			// space.
			guiPos = transform.position + new Vector3(0 , 13 , 0);
			Vector3 p = Camera.main.WorldToScreenPoint(guiPos);
			
			
			// GUI y grows downward while WorldToScreenPoint y grows upward, so y is flipped with
			// Screen.height. The icon is a tenth of the texture width and is centred by half of
			// that; for example, a 256 pixel texture gives a 25.6 pixel square offset by 12.8.
			GUI.DrawTexture(new Rect(p.x - remarkTextures.width * 0.05f , + Screen.height - p.y - remarkTextures.width * 0.05f , 
			                         remarkTextures.width * 0.1f , remarkTextures.width * 0.1f ) , remarkTextures);
				                  

			
		}
	}
}
