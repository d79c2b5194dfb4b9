using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class Player1Control : PlayerControl {
	public float speed;
	public float highJump;
	public float speedDash;
	public float scaleSpeedD;
	/// <summary>
	/// Seconds between shadow clones; TimeShadow holds the next Time.time at which DoUpdate may
	/// spawn one.
	/// </summary>
	public float TimeShadowRate;
	private float TimeShadow;
	/// <summary>
	/// Grounded flag: set by collisions, cleared by OnJump and by falling checks. Most transitions
	/// branch on it to choose idle/run or a fall animation.
	/// </summary>
	private bool isGroud;
	/// <summary>
	/// Gate for starting attacks and skills: cleared while an attack or skill plays and set again
	/// when it ends or is cancelled.
	/// </summary>
	private bool acceptAttack;
	/// <summary>
	/// Combo step. Ground attacks wrap after 4, air attacks after 2. Resets write 5, so the next
	/// press goes 5→6, which is over either limit, and restarts at step 1.
	/// </summary>
	private int countAttack;
	/// <summary>
	/// Lets an air attack start. OutAttackJump clears it mid-air; landing, hits and OutHitBoss3 set
	/// it again.
	/// </summary>
	private bool canAttackJump;
	/// <summary>
	/// While true MoveMent stops writing horizontal velocity, so a downward slam from
	/// CheckAttackJump2 is not steered by input.
	/// </summary>
	private bool AttackJump2;
	/// <summary>
	/// Clip name handed to shadow clones so they start on the same animation as the player.
	/// </summary>
	private string currentAnimation = "Dash";
	private Vector3 move;
	private float CurrentTimeScale;
	private Ray ray;
	private List<GameObject> ListE;
	private bool isAttack;
	private bool CanOutSkill;
	/// <summary>
	/// Prefab instantiated in DoStart when the base class has no shadow object yet.
	/// </summary>
	public GameObject ssss;
	/// <summary>
	/// Last attack slash effect, kept so a jump or dash can despawn it early.
	/// </summary>
	private Transform slahObj;

	protected override void DoAwake () {
		base.DoAwake ();
	}
	
	protected override void DoStart () {
		base.DoStart ();
		acceptAttack = true;
		TimeShadow = Time.time;
		countAttack = 0;
		CurrentTimeScale = 1;
		ListE = new List<GameObject> ();
		if (shadow == null) {
			// Runs once in DoStart; if shadow is already assigned, the ssss prefab is not used.
			shadow = Instantiate (ssss, transform.position, Quaternion.identity).transform;
		}

		CanOutSkill = false;
	}
	
	protected override void DoUpdate () {
		base.DoUpdate ();
		// Keyboard wins over the touch flags, and Left wins over Right when both keys are held;
		// with no key down the isLeft/isRight flags set by the button handlers decide.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			move.x = -1;
		} else if (Input.GetKey(KeyCode.RightArrow)) {
			move.x = 1;
		} else {
			if (isLeft) {
				move.x = -1;
			} else if (isRight) {
				move.x = 1;
			} else {
				move.x = 0;
			}
		}
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			Jump ();
		}
		if (Input.GetKeyDown (KeyCode.Z)) {
			OnDashBt ();
		}
		if (Input.GetKeyDown (KeyCode.X)) {
			OnSkillBt1 ();
		}
		if (Input.GetKeyDown (KeyCode.C)) {
			OnSkillBt2 ();
		}
		if (Input.GetKeyDown (KeyCode.V)) {
			OnSkillBt3 ();
		}
		if (Input.GetKeyDown (KeyCode.Space)) {
			OnAttackBt ();
		}
		if (Input.GetKeyUp (KeyCode.Space)) {
			OutAttackBt ();
		}
		// Shadow trail: while dashing, jumping, falling or in a skill, one clone spawns every
		// TimeShadowRate seconds. With a rate of 0.05 that is about 20 clones a second.
		if (playerState == PlayerState.dash || playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.skill) {
			if (TimeShadow < Time.time) {
				TimeShadow = Time.time + TimeShadowRate;
				// The clone prefab is picked by the saved "indexbody" value, so the trail matches
				// the selected body. It is placed 0.5 further along z than the player.
				Transform tr1 = PoolManager.Pools ["player"].Spawn ("Player_Clone" + PlayerPrefs.GetInt ("indexbody"));
				tr1.position = transform.position + new Vector3 (0, 0f, 0.5f);
				tr1.rotation = transform.rotation;
				// The clone starts on the player's current clip at the same normalized time on
				// layer 0.
				tr1.GetComponentInChildren<ClonePlayerControl> ().Init (currentAnimation, anim.GetCurrentAnimatorStateInfo (0).normalizedTime);
			}
		}
		MoveMent (move);
	}
	
	public void CallShake () {
		if (CameraControl.Instance != null) {
			CameraControl.Instance.Shake (0.3f);
		}
	}
	
	public void CallVibration () {
		// PlayerPrefs.GetInt returns 0 for a missing key, so vibration is on until "enableVibra"
		// is saved as non-zero.
		if (PlayerPrefs.GetInt ("enableVibra") == 0) {
			Handheld.Vibrate ();
		}
	}
	
	public void OpenFottStep () {
		AudioControl.Instance.OpenFootStep ();
	}
	
	public void OpenAttk (int index) {
		AudioControl.Instance.OpenPlayerAttack (index);
	}
	
	public void OpenTalk (int index) {
		AudioControl.Instance.OpenPlayerTalk (index);
	}
	
	public void CreateSlashAttck (string name) {
		// Slashes spawn only while playing or in the tutorial. The effect is parented to the
		// player so it moves with it, sits 1 unit nearer on z, and is remembered in slahObj.
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			Transform tr1 = PoolManager.Pools ["effect"].Spawn (name);
			tr1.position = transform.position + new Vector3 (0, 0, -1);
			tr1.rotation = transform.rotation;
			tr1.parent = transform;
			slahObj = tr1;
		}
	}
	
	/// <summary>
	/// The spawn helpers below all take a pool prefab name and parent the effect to HandR, the
	/// player, or Sword, so it follows that transform.
	/// </summary>
	public void CreateSlashSkill1 (string name) {
		Transform tr1 = PoolManager.Pools ["effect"].Spawn (name);
		tr1.position = HandR.position;
		tr1.rotation = HandR.rotation;
		tr1.parent = HandR;
	}
	
	public void CreateSlashSkillSword1 (string name) {
		Transform tr1 = PoolManager.Pools ["effect"].Spawn (name);
		tr1.position = transform.position + new Vector3 (0, 0, 1);
		tr1.rotation = transform.rotation;
		tr1.parent = transform;
	}
	
	public void CreateEffHandSkill3 (string name) {
		Transform tr1 = PoolManager.Pools ["effect"].Spawn (name);
		tr1.position = HandR.position;
		tr1.rotation = HandR.rotation;
		tr1.parent = HandR;
	}
	
	public void CreateSlashSkill3 (string name) {
		Transform tr1 = PoolManager.Pools ["effect"].Spawn (name);
		tr1.position = Sword.position;
		tr1.rotation = Sword.rotation;
		tr1.parent = Sword;
	}
	
	/// <summary>
	/// Starts a jump only when grounded and in a state that allows it; a skill counts only after
	/// ChangeCanOutSkill has opened its cancel window. It just plays "Idle_Jump" and sets the jump
	/// state; the upward velocity comes from OnJump.
	/// </summary>
	void Jump () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (isGroud) {
				if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash || 
				    playerState == PlayerState.dash || playerState == PlayerState.attack || 
				    (playerState == PlayerState.skill && CanOutSkill)) {
					// Dash turns gravity off, so jumping out of a dash turns it back on.
					if (!rbody.useGravity) {
						rbody.useGravity = true;
					}
					CanOutSkill = false;
					acceptAttack = true;
					// The activeInHierarchy check skips a slash that is inactive, so a jump or
					// dash only despawns a slash that is still showing.
					if (slahObj != null && slahObj.gameObject.activeInHierarchy) {
						PoolManager.Pools ["effect"].Despawn (slahObj);
					}
					AudioControl.Instance.OnJump ();
					anim.Play ("Idle_Jump", 0, 0);
					playerState = PlayerState.jump;
				}
			}
		}
	}
	
	private void MoveMent (Vector3 _move) {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			// Switches run and idle from input alone. Other states are left to their own end
			// handlers.
			if (_move.x == 0 && playerState == PlayerState.run) {
				anim.Play ("Idle", 0, 0);
				OnIdle ();
			} else if (_move.x != 0 && playerState == PlayerState.idle) {
				anim.Play ("Run", 0, 0);
				OnRun ();
			}
			// Facing and walking apply in free states and during an air attack, which lets the
			// player steer mid-air. Facing is a y rotation of 180 for left and 0 for right, so
			// transform.right.x is -1 or 1.
			if(playerState == PlayerState.run || 
			   		playerState == PlayerState.idle || 
			   		playerState == PlayerState.jump
			   		|| playerState == PlayerState.jump_down || (!isGroud && playerState == PlayerState.attack)){
				if (_move.x < 0) {
					transform.eulerAngles = new Vector3 (0, 180, 0);
				} else if (_move.x > 0) {
					transform.eulerAngles = Vector3.zero;
				}
				if (!AttackJump2) {
					rbody.velocity = new Vector3 (_move.x * speed, rbody.velocity.y, 0);
				}
			}
		}
		// These branches run in any game state. A dash sets velocity to transform.right.x *
		// speedDash * scaleSpeedD with y forced to 0, so the player does not fall; ChangeSpeedDash
		// ends it by setting scaleSpeedD to 0.
		if (playerState == PlayerState.dash) {
			rbody.velocity = new Vector3 (transform.right.x * speedDash * scaleSpeedD, 0, 0);
		} else if (rbody.velocity.y <= -0.1f) {
			if (playerState == PlayerState.run || playerState == PlayerState.idle || playerState == PlayerState.jump) {
				anim.Play ("Jump_Fall", 0, 0);
				isGroud = false;
				OnJumpDown ();
			}
		}
		
		// Keeps the player on screen: x and y are clamped to bounds built from the camera position
		// and GameManager's ScreenWidth/ScreenHeight, with a 0.3 margin (0.2 on the last y bound).
		if (GameManager.Instance != null) {
			transform.position = new Vector3 (Mathf.Clamp (transform.position.x,
				Camera.main.transform.position.x + GameManager.Instance.ScreenWidth + 0.3f,
				Camera.main.transform.position.x - GameManager.Instance.ScreenWidth - 0.3f), 
				Mathf.Clamp (transform.position.y, Camera.main.transform.position.y + GameManager.Instance.ScreenHeight + 0.3f, 
					Camera.main.transform.position.y - GameManager.Instance.ScreenHeight - 0.2f), transform.position.z);
		}
	}
	
	/// <summary>
	/// Knockback hit from a sword trigger. The base call runs before the state check, so it happens
	/// even when not playing.
	/// </summary>
	public override void hit(float _hpD,bool isFall,Vector3 posAttack) {
		base.hit (_hpD, isFall, posAttack);
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		// Shield reduces damage by d*d/(d+shield). For example 10 damage against shield 10 gives
		// 100/20 = 5, and 0 shield leaves the damage unchanged.
		_hpD = _hpD * _hpD / (_hpD + shield);
		AudioControl.Instance.OnPlayerHit ();
		// A reduced value under 1 becomes 1, so a hit that registers always costs at least
		// one point.
		if (_hpD < 1) {
			_hpD = 1;
		}
		// The int cast truncates, so 5.7 costs 5 points; DamageTaken is lowered by the same
		// amount.
		_hp -= (int)(_hpD);
			DamageTaken -= (int)(_hpD);
		hpPlayerControl.Instance.change (_hp / hp, (int)( _hp), (int)(hp));
		if (_hp > 0) {
			// During a skill the damage still applies but the player is not knocked back.
			if (isFall && playerState != PlayerState.skill) {
				PoolManager.Pools ["effect"].Spawn ("HitPlayer").position = rootPos.position + new Vector3 (0, 0, -3);
				GameManager.Instance.CreateTextHp (rootPos, (int)(_hpD), false, true);
				// CancelInvoke with no argument stops every pending Invoke on this component,
				// including a queued ResetCountAttack.
				CancelInvoke ();
				anim.Play ("BeHit", 0, 0);
				rbody.useGravity = true;
				// Pushes the player 12 units/s away from the attacker's x position. A falling y
				// velocity is kept; an upward one is zeroed.
				rbody.velocity = new Vector3 (Mathf.Sign (transform.position.x - posAttack.x) * 12, rbody.velocity.y <= 0f ? rbody.velocity.y : 0f, 0);
				OnHit ();
			}
		} else {
			DieCall (1);
		}
	}
	
	/// <summary>
	/// Skill hit: damage, sound, hit effect and damage text, but no stagger or state change. Death
	/// at 0 hp or below.
	/// </summary>
	public override void hit(float _hpD) {
		base.hit (_hpD);
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		_hpD = _hpD * _hpD / (_hpD + shield);
		if (_hpD < 1) {
			_hpD = 1;
		}
		AudioControl.Instance.OnPlayerHit ();
		canAttackJump = true;
		_hp -= (int)(_hpD);
		DamageTaken -= (int)(_hpD);
		hpPlayerControl.Instance.change (_hp / hp, (int)( _hp), (int)(hp));
		PoolManager.Pools ["effect"].Spawn ("HitPlayer").position = rootPos.position + new Vector3 (0, 0, -3);
		GameManager.Instance.CreateTextHp (rootPos, (int)(_hpD), false,true);
		if (_hp <= 0) {
			DieCall (1);
		}
	}
	
	/// <summary>
	/// Stun hit: the damage always applies, but the stun is skipped while dashing or using a skill.
	/// The stun stops horizontal motion.
	/// </summary>
	public override void hit(float _hpD,bool isStun) {
		base.hit (_hpD,isStun);
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		_hpD = _hpD * _hpD / (_hpD + shield);
		if (_hpD < 1) {
			_hpD = 1;
		}
		AudioControl.Instance.OnPlayerHit ();
		_hp -= (int)(_hpD);
		DamageTaken -= (int)(_hpD);
		canAttackJump = true;
		hpPlayerControl.Instance.change (_hp / hp, (int)( _hp), (int)(hp));
		if (_hp > 0) {
			if (playerState != PlayerState.dash && playerState != PlayerState.skill) {
				PoolManager.Pools ["effect"].Spawn ("HitPlayer").position = rootPos.position + new Vector3 (0, 0, -3);
				GameManager.Instance.CreateTextHp (rootPos, (int)(_hpD), false,true);
				CancelInvoke ();
				rbody.useGravity = true;
				playerState = PlayerState.stun;
				anim.Play ("Stun", 0, 0);
				rbody.velocity = new Vector3 (0, rbody.velocity.y <= 0f? rbody.velocity.y :0f, 0);
				OnHit ();
			}
		} else {
			DieCall (1);
		}
	}
	
	// ------Button-------
	public override void OnLeftBt () {
		base.OnLeftBt ();
		// The touch flags are read by DoUpdate only when no arrow key is held.
		isLeft = true;
	}
	
	public override void OutLeftBt () {
		base.OutLeftBt ();
		isLeft = false;
	}
	
	public override void OnRightBt () {
		base.OnRightBt ();
		isRight = true;
	}
	
	public override void OutRightBt () {
		base.OutRightBt ();
		isRight = false;
	}
	
	public override void OnJumpBt () {
		base.OnJumpBt ();
		Jump ();
	}

	/// <summary>
	/// Dash needs an elapsed cooldown and a free state, or a skill whose cancel window is open. It
	/// faces the held direction first, so a dash can turn the player around.
	/// </summary>
	public void OnDashBt () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (TimeDash < Time.time) {
				if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.jump ||
					playerState == PlayerState.jump_down || playerState == PlayerState.attack || 
					(playerState == PlayerState.skill && CanOutSkill)) {
					if (move.x < 0) {
						transform.eulerAngles = new Vector3 (0, 180, 0);
					} else if (move.x > 0) {
						transform.eulerAngles = Vector3.zero;
					}
					CanOutSkill = false;
					playerState = PlayerState.dash;
					anim.Play ("Dash", 0, 0);
					AudioControl.Instance.OnDash ();
					acceptAttack = true;
					// Dashing cancels any slash effect still showing, like Jump does.
					if (slahObj != null && slahObj.gameObject.activeInHierarchy) {
						PoolManager.Pools ["effect"].Despawn (slahObj);
					}
					// The cooldown and its grey-out icon are set only when the UI instance exists.
					// Without it TimeDash is not advanced.
					if (InitUIPlayerControl.Instance != null) {
						TimeDash = Time.time + basePlayer.countDownDash;
						InitUIPlayerControl.Instance.GraySkill[3].CallActive (basePlayer.countDownDash);
					}
				}
			}
		}
	}
	
	public override void DashBt () {
		base.DashBt ();
		OnDashBt ();
	}
	
	public override void OnSkill1 () {
		base.OnSkill1 ();
		// Touch skill buttons require the unlock flag; keyboard X/C/V call OnSkillBt1-3 directly,
		// and those methods check the unlock flags themselves.
		if(unlockSk1){
			OnSkillBt1 ();
		}
	}
	
	public override void OnSkill2 () {
		base.OnSkill2 ();
		if(unlockSk2){
			OnSkillBt2 ();
		}
	}
	
	public override void OnSkill3 () {
		base.OnSkill3 ();
		if(unlockSk3){
			OnSkillBt3 ();
		}
	}
	
	/// <summary>
	/// Opens the window in which Jump or dash may cancel the current skill; it is not called in
	/// this file.
	/// </summary>
	public void ChangeCanOutSkill () {
		CanOutSkill = true;
	}
	
	public override void OnAttackBt () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			base.OnAttackBt ();
			isAttack = true;
			// The held flag is set even when the attack is refused, so the Check* end handlers can
			// chain the next attack while the button stays down.
			if (acceptAttack) {
				if (isGroud) {
					if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.attack) {
						// Ground combo: countAttack runs 1→2→3→4→1 and picks clips "Attack1" to
						// "Attack4".
						countAttack++;
						if (countAttack > 4) {
							countAttack = 1;
						}
						anim.Play ("Attack" + countAttack, 0, 0);
						OnAttack ();
					} else if (playerState == PlayerState.dash) {
						// The dash attack always ends with countAttack at 1, so a ground attack
						// after it plays "Attack2".
						countAttack++;
						if (countAttack > 1) {
							countAttack = 1;
						}
						anim.Play ("DashAttack", 0, 0);
						OnAttackDash ();
					}
				} else if (playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.attack) {
					// Air attacks need canAttackJump and alternate "JumpAttack1"/"JumpAttack2".
					if (!canAttackJump) {
						return;
					}
					countAttack++;
					if (countAttack > 2) {
						countAttack = 1;
					}
					anim.Play ("JumpAttack" + countAttack, 0, 0);
					OnAttackJump ();
				}
			}
		}
	}
	
	public override void OutAttackBt () {
		base.OutAttackBt ();
		isAttack = false;
	}
	
	public void OnSkillBt1 () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			// Skill1 and Skill3 need the ground; Skill2 can also start mid-air. All need the
			// cooldown elapsed, the skill unlocked and acceptAttack set.
			if (Time.time > TimeSkill1 && unlockSk1 && isGroud && acceptAttack) {
				if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash) {
					// OutDash moves the state from dash to idle or run first, because OnSkill only
					// accepts idle or run.
					if (playerState == PlayerState.dash) {
						OutDash ();
					}
					anim.Play ("Skill1", 0, 0);
					
					OnSkill ();
					if (InitUIPlayerControl.Instance != null) {
						TimeSkill1 = Time.time + countDownSkill1;
						InitUIPlayerControl.Instance.GraySkill[0].CallActive (countDownSkill1);
					}
				}
			}
		}
	}
	
	public void OnSkillBt2 () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (Time.time > TimeSkill2 && unlockSk2 && acceptAttack) {
				if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash || playerState == PlayerState.jump || playerState == PlayerState.jump_down) {
					if (playerState == PlayerState.dash) {
						OutDash ();
					} else if (playerState == PlayerState.jump || playerState == PlayerState.jump_down) {
						rbody.velocity = Vector3.zero;
						playerState = PlayerState.idle;
					}
					anim.Play ("Skill2", 0, 0);
					OnSkill ();
					// As with dash, the cooldown only starts when the UI instance exists.
					if (InitUIPlayerControl.Instance != null) {
						TimeSkill2 = Time.time + countDownSkill2;
						InitUIPlayerControl.Instance.GraySkill[1].CallActive (countDownSkill2);
					}
				}
			}
		}
	}
	
	public void OnSkillBt3 () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (Time.time > TimeSkill3 && unlockSk3 && isGroud && acceptAttack) {
				if (playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash) {
					if (playerState == PlayerState.dash) {
						OutDash ();
					}
					anim.Play ("Skill3", 0, 0);
					OnSkill ();
					if (InitUIPlayerControl.Instance != null) {
						TimeSkill3 = Time.time + countDownSkill3;
						InitUIPlayerControl.Instance.GraySkill[2].CallActive (countDownSkill3);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Skill3 lunge at 15 units/s in the facing direction with y velocity 0; OffForceSkill3 stops
	/// the horizontal part.
	/// </summary>
	public void AddForceSkill3 () {
		rbody.velocity = new Vector3 (transform.right.x * 15, 0);
	}
	
	public void OffForceSkill3 () {
		rbody.velocity = new Vector3 (0, rbody.velocity.y, 0);
	}
	
	/// <summary>
	/// Enters the skill state only from idle or run. It blocks attacks, moves the object to the
	/// "skill" layer and stops all motion.
	/// </summary>
	public void OnSkill()
	{
		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
			playerState = PlayerState.skill;
			acceptAttack = false;
			gameObject.layer = LayerMask.NameToLayer ("skill");
			AttackJump2 = false;
			rbody.useGravity = true;
			rbody.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Spawns the Skill1 object at the camera's x/y on z 0, not at the player.
	/// </summary>
	public void CallSkill1() {
		PoolManager.Pools ["player"].Spawn ("Skill1").position = new Vector3 
		(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
	}

	/// <summary>
	/// Slams the player straight down at 80 units/s.
	/// </summary>
	public void CheckMaxSkill2 () {
		rbody.velocity = new Vector3 (0f, -80f, 0f);
	}
	
	/// <summary>
	/// The spawned object is given the player transform to work from.
	/// </summary>
	public void CallSkill3() {
		Transform tr1 = PoolManager.Pools ["player"].Spawn ("SlashSkill3Obj");
		tr1.gameObject.GetComponent<Skill3RenderControl>().Init (transform);
	}

	/// <summary>
	/// Pins the player to the given transform at local z -1 with gravity off and plays "Shackle" in
	/// the stun state; OutHitBoss3 undoes this.
	/// </summary>
	public override void OnHitBoss3 (Transform pos) {
		base.OnHitBoss3 (pos);
		transform.parent = pos;
		rbody.useGravity = false;
		rbody.velocity = Vector3.zero;
		transform.localPosition = new Vector3(0f,0f,-1f);
		playerState = PlayerState.stun;
		anim.Play ("Shackle", 0, 0);
	}

	public override void OutHitBoss3 () {
		base.OutHitBoss3 ();
		transform.parent = null;
		rbody.useGravity = true;
		// Clearing isGroud makes OutHit choose the fall branch, and a later collision lands the
		// player again.
		isGroud = false;
		acceptAttack = true;
		canAttackJump = true;
		AttackJump2 = false;
		OutHit ();
	}

	private void ChangeCurr(string name){
		currentAnimation = name;

	}
	
	/// <summary>
	/// Time.timeScale is global and Time.time is scaled, so cooldowns and the shadow timer also
	/// slow down until it is set back.
	/// </summary>
	public void ChangeTimeScaleSkill1(float value) {
		CurrentTimeScale = value;
		Time.timeScale = value;
	}
	
	/// <summary>
	/// Ends a skill back to idle or run based on input. In the win state it plays "Victory"
	/// instead.
	/// </summary>
	public void OutSkill()
	{
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.skill) {
				acceptAttack = true;
				if (move.x == 0) {
					playerState = PlayerState.idle;
					anim.Play ("Idle", 0, 0);
					OnIdle ();
				} else {
					playerState = PlayerState.run;
					anim.Play ("Run", 0, 0);
					OnRun ();
				}
				CanOutSkill = false;
			}
		} else if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
			playerState = PlayerState.spawm;
			anim.Play ("Victory", 0, 0);
		}
	}
	
	/// <summary>
	/// Enters the hit state and clears the combo, air-attack, slam and skill-cancel flags so
	/// nothing carries over from the move that was interrupted.
	/// </summary>
	public void OnHit()
	{
		CancelInvoke ();
		acceptAttack = true;
		countAttack = 0;
		canAttackJump = true;
		playerState = PlayerState.hit;
		AttackJump2 = false;
		if (!rbody.useGravity) {
			rbody.useGravity = true;
		}
		CanOutSkill = false;
	}
	
	/// <summary>
	/// Leaves hit or stun for idle, run or fall. After a win, a grounded player celebrates, and an
	/// airborne one falls in any non-playing state.
	/// </summary>
	public void OutHit (){
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.hit || playerState == PlayerState.stun) {
				if (isGroud) {
					if (move.x == 0) {
						playerState = PlayerState.idle;
						anim.Play ("Idle", 0, 0);
						OnIdle ();
					} else {
						playerState = PlayerState.run;
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				} else {
					playerState = PlayerState.jump_down;
					anim.Play ("Fall_Loop", 0, 0);
					OnJumpDown ();
				}
			}
		} else if(isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
				playerState = PlayerState.spawm;
				anim.Play ("Victory", 0, 0);
			}
		}else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
	}

	/// <summary>
	/// Idle and run restore the "player" layer, gravity and attack permission, undoing dash and
	/// skill changes; idle also stops horizontal motion.
	/// </summary>
	public void OnIdle(){
		playerState = PlayerState.idle;
		rbody.velocity = new Vector3 (0, rbody.velocity.y,rbody.velocity.z);
		gameObject.layer = LayerMask.NameToLayer("player");
		acceptAttack = true;
		AttackJump2 = false;
		if (!rbody.useGravity) {
			rbody.useGravity = true;
		}
		CanOutSkill = false;
	}
	
	public void OnRun(){
		playerState = PlayerState.run;
		gameObject.layer = LayerMask.NameToLayer("player");
		AttackJump2 = false;
		acceptAttack = true;
		if (!rbody.useGravity) {
			rbody.useGravity = true;
		}
		CanOutSkill = false;
	}
	
	/// <summary>
	/// Reopens attacks mid-animation. If no attack starts within 0.4 s, ResetCountAttack sets
	/// countAttack to 5 and the next press restarts at step 1. For example, after Attack2 a press
	/// at 0.3 s plays Attack3, but a press at 0.5 s plays Attack1.
	/// </summary>
	public void ChangeAcceptAttack(){
		acceptAttack = true;
		Invoke ("ResetCountAttack", 0.4f);
	}

	/// <summary>
	/// Ends a ground attack and chains the next one if the button is still held. It returns early
	/// unless the state is playing, so it does nothing in the tutorial.
	/// </summary>
	public void CheckOutAttack(){
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		acceptAttack = true;
		if (isGroud) {
			if (move.x != 0) {
				anim.Play ("Run", 0, 0);
				OnRun ();
			} else {
				// Grounded with no input only sets the idle state here; the animation is left
				// unchanged.
				playerState = PlayerState.idle;
			}
		} else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
		if (isAttack) {
			OnAttackBt ();
		}
	}

	/// <summary>
	/// Like CheckOutAttack but also resets the combo and the slam flag.
	/// </summary>
	public void CheckOutAttackJump(){
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		countAttack = 5;
		acceptAttack = true;
		AttackJump2 = false;
		if (isGroud) {
			if (move.x != 0) {
				anim.Play ("Run", 0, 0);
				OnRun ();
			} else {
				playerState = PlayerState.idle;
			}
		} else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
		if (isAttack) {
			OnAttackBt ();
		}
	}
	
	/// <summary>
	/// Chains if held; otherwise lands into run or idle. An airborne player is left in its current
	/// state.
	/// </summary>
	public void CheckOutAttackJump1(){
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		if (isAttack) {
			OnAttackBt ();
		} else {
			if (isGroud) {
				if (move.x != 0) {
					anim.Play ("Run", 0, 0);
					OnRun ();
				} else {
					playerState = PlayerState.idle;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Ends a dash attack: restores gravity, resets the combo, then chains if held.
	/// </summary>
	public void CheckOutAttackDash(){
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		countAttack = 5;
		acceptAttack = true;
		rbody.useGravity = true;
		if (isGroud) {
			if (move.x != 0) {
				anim.Play ("Run", 0, 0);
				OnRun ();
			} else {
				playerState = PlayerState.idle;
			}
		} else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
		if (isAttack) {
			OnAttackBt ();
		}
	}
	
	
	/// <summary>
	/// Starts a ground attack: blocks further attacks, faces the held direction and cancels the
	/// pending combo reset, so the combo continues.
	/// </summary>
	public void OnAttack(){
		playerState = PlayerState.attack;
		gameObject.layer = LayerMask.NameToLayer("player");
		acceptAttack = false;
		AttackJump2 = false;
		if (move.x < 0) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		} else if (move.x > 0) {
			transform.eulerAngles = Vector3.zero;
		}
		if (!rbody.useGravity) {
			rbody.useGravity = true;
		}
		CancelInvoke ("ResetCountAttack");
	}
	
	/// <summary>
	/// Sets horizontal speed to value in the facing direction and keeps y and z.
	/// </summary>
	public void AddForceAttack(float value){
		rbody.velocity = new Vector3 (transform.right.x*value,rbody.velocity.y,rbody.velocity.z);
	}
	
	/// <summary>
	/// The dash attack turns gravity back on, which the dash had switched off.
	/// </summary>
	public void OnAttackDash(){
		playerState = PlayerState.attack;
		rbody.useGravity = true;
		gameObject.layer = LayerMask.NameToLayer("player");
		acceptAttack = false;
		AttackJump2 = false;
		CancelInvoke ("ResetCountAttack");
	}
	
	/// <summary>
	/// Ends an attack into idle, run or fall, with the same win-state handling as OutHit.
	/// </summary>
	public void OutAttack () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.attack || playerState == PlayerState.idle || playerState == PlayerState.run) {
				acceptAttack = true;
				if (isGroud) {
					if (move.x == 0) {
						anim.Play ("Idle", 0, 0);
						OnIdle ();
					} else {
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				} else {
					anim.Play ("Jump_Fall", 0, 0);
					playerState = PlayerState.jump_down;
					OnJumpDown ();
				}
			}
		} else if(isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
				playerState = PlayerState.spawm;
				anim.Play ("Victory", 0, 0);
			}
		}else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
	}
	
	
	/// <summary>
	/// The air attack gives a 12 units/s upward bump and keeps horizontal speed.
	/// </summary>
	public void OnAttackJump(){
		playerState = PlayerState.attack;
		gameObject.layer = LayerMask.NameToLayer("player");
		rbody.velocity = new Vector3 (rbody.velocity.x, 12f, rbody.velocity.z);
		acceptAttack = false;
		AttackJump2 = false;
		if (move.x < 0) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		} else if (move.x > 0) {
			transform.eulerAngles = Vector3.zero;
		}
		CancelInvoke ("ResetCountAttack");
	}
	
	/// <summary>
	/// Second air attack: rises straight up and sets AttackJump2 so input cannot steer it before
	/// the slam.
	/// </summary>
	public void OnAttackJump2(){
		playerState = PlayerState.attack;
		gameObject.layer = LayerMask.NameToLayer("player");
		rbody.velocity = new Vector3 (0f, 12f, rbody.velocity.z);
		acceptAttack = false;
		AttackJump2 = true;
		if (move.x < 0) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		} else if (move.x > 0) {
			transform.eulerAngles = Vector3.zero;
		}
		CancelInvoke ("ResetCountAttack");
	}

	/// <summary>
	/// Ends an air attack. If still airborne, canAttackJump is cleared, so no further air attack
	/// until landing or a hit.
	/// </summary>
	public void OutAttackJump () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.attack || playerState == PlayerState.jump || playerState == PlayerState.jump_down ||
				playerState == PlayerState.idle || playerState == PlayerState.run) {
				acceptAttack = true;
				countAttack = 5;
				if (isGroud) {
					if (move.x == 0) {
						anim.Play ("Idle", 0, 0);
						OnIdle ();
					} else {
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				} else {
					anim.Play ("Jump_Fall", 0, 0);
					playerState = PlayerState.jump_down;
					canAttackJump = false;
					OnJumpDown ();
				}
			}
		} else if(isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
				playerState = PlayerState.spawm;
				anim.Play ("Victory", 0, 0);
			}
		}else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			canAttackJump = false;
			OnJumpDown ();
		}
	}
	
	/// <summary>
	/// Same as OutAttack but also accepts the dash state and restores gravity.
	/// </summary>
	public void OutAttackDash(){
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.attack || playerState == PlayerState.jump || playerState == PlayerState.jump_down ||
				playerState == PlayerState.idle || playerState == PlayerState.run || playerState == PlayerState.dash) {
				acceptAttack = true;
				countAttack = 5;
				rbody.useGravity = true;
				if (isGroud) {
					if (move.x == 0) {
						anim.Play ("Idle", 0, 0);
						OnIdle ();
					} else {
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				} else {
					anim.Play ("Jump_Fall", 0, 0);
					playerState = PlayerState.jump_down;
					OnJumpDown ();
				}
			}
		} else if(isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
				playerState = PlayerState.spawm;
				anim.Play ("Victory", 0, 0);
			}
		}else {
			anim.Play ("Jump_Fall", 0, 0);
			playerState = PlayerState.jump_down;
			OnJumpDown ();
		}
	}

	/// <summary>
	/// Slam for the second air attack, only while playing; landing is detected by the collision
	/// handlers.
	/// </summary>
	public void CheckAttackJump2 () {
		if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing) {
			return;
		}
		rbody.useGravity = true;
		rbody.velocity = new Vector3 (0f, -80f, 0f);
	}
	
	private void ResetCountAttack(){
		countAttack = 5;
	}

	/// <summary>
	/// Applies the jump velocity highJump, marks the player airborne and resets the combo so the
	/// first air attack is JumpAttack1.
	/// </summary>
	public void OnJump () {
		rbody.velocity = new Vector3 (rbody.velocity.x, highJump, 0f);
		playerState = PlayerState.jump;
		isGroud = false;
		AttackJump2 = false;
		countAttack = 5;
		ChangeCurrentAnimation ("Idle_Jump");
	}
	
	/// <summary>
	/// Enters the fall state from free states. It clears isGroud only when y velocity is below
	/// -0.1, so a fall started at rest keeps the grounded flag.
	/// </summary>
	public void OnJumpDown () {
		if(playerState == PlayerState.idle || playerState == PlayerState.run ||
		   playerState == PlayerState.jump || playerState == PlayerState.dash){
			playerState = PlayerState.jump_down;
			ChangeCurrentAnimation ("Fall_Loop");
			if (rbody.velocity.y< -0.1f) {
				isGroud = false;
			}
			countAttack = 5;
			AttackJump2 = false;
		}
	}

	/// <summary>
	/// Same as OnJumpDown but records "Jump_Fall" for the shadow clones.
	/// </summary>
	public void OnJumpFall () {
		if(playerState == PlayerState.idle || playerState == PlayerState.run ||
		   playerState == PlayerState.jump || playerState == PlayerState.dash){
			playerState = PlayerState.jump_down;
			ChangeCurrentAnimation ("Jump_Fall");
			if (rbody.velocity.y< -0.1f) {
				isGroud = false;
			}
			countAttack = 5;
			AttackJump2 = false;
		}
	}
	
	/// <summary>
	/// After the fall-start clip: loops the fall if still airborne, or lands into Fall_Idle or Run.
	/// </summary>
	public void OutJumpFall () {
		if (!isGroud) {
			if (playerState == PlayerState.jump || playerState == PlayerState.jump_down) {
				anim.Play ("Fall_Loop", 0, 0);
				OnJumpDown ();
			}
		} else {
			if (move.x == 0) {
				anim.Play ("Fall_Idle", 0, 0);
				OnFallIdle ();
			} else {
				anim.Play ("Run", 0, 0);
				OnRun ();
			}			
		}
	}
	
	public void OnFallIdle () {
		if(playerState == PlayerState.jump_down || playerState == PlayerState.jump || playerState == PlayerState.dash){
			OnIdle ();
		}
	}
	
	/// <summary>
	/// Replays Idle only if the player is idle with no input, so a move started during landing is
	/// not overwritten.
	/// </summary>
	public void OutFallIdle () {
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (move.x == 0 && playerState == PlayerState.idle) {
				anim.Play ("Idle", 0, 0);
				OnIdle ();
			}
		} else if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
			playerState = PlayerState.spawm;
			anim.Play ("Victory", 0, 0);
		}
	}
	
	/// <summary>
	/// Dash begins: "dash" layer, no gravity and full speed (scaleSpeedD 1). The dash state is
	/// accepted because OnDashBt sets it before the clip plays.
	/// </summary>
	public void OnDash () {
		if(playerState == PlayerState.idle || playerState == PlayerState.run ||
		   playerState == PlayerState.jump || playerState == PlayerState.jump_down || playerState == PlayerState.dash) {
			playerState = PlayerState.dash;
			gameObject.layer = LayerMask.NameToLayer ("dash");
			scaleSpeedD = 1f;
			rbody.useGravity = false;
			ChangeCurrentAnimation ("Dash");
			AttackJump2 = false;
		}
	}
	
	/// <summary>
	/// Stops dash movement, restores gravity and moves to fall or landing depending on isGroud.
	/// </summary>
	public void ChangeSpeedDash () {
		scaleSpeedD = 0;
		rbody.useGravity = true;
		if (playerState == PlayerState.jump || playerState == PlayerState.jump_down ||
			playerState == PlayerState.dash || playerState == PlayerState.dash) {
			if (!isGroud) {
				anim.Play ("Jump_Fall", 0, 0);
				OnJumpDown ();
			} else {
				if (move.x == 0) {
					anim.Play ("Fall_Idle", 0, 0);
					OnFallIdle ();
				} else {
					anim.Play ("Run", 0, 0);
					OnRun ();
				}
			}
		}
	}
	
	/// <summary>
	/// Ends a dash into idle, run or fall. In the win state, a grounded player plays Victory and
	/// one in the air falls.
	/// </summary>
	public override void OutDash () {
		base.OutDash ();
		if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
			if (playerState == PlayerState.dash || playerState == PlayerState.dash) {
				if (isGroud) {
					if (move.x == 0) {
						anim.Play ("Idle", 0, 0);
						OnIdle ();
					} else {
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				} else {
					anim.Play ("Jump_Fall", 0, 0);
					OnJumpDown ();
				}
			}
		} else if(isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
				playerState = PlayerState.spawm;
				anim.Play ("Victory");
			}
		}else {
			anim.Play ("Jump_Fall", 0, 0);
			OnJumpDown ();
		}
	}
	
	
	/// <summary>
	/// Shadow clones read this name, so each clip's start should record it.
	/// </summary>
	public void ChangeCurrentAnimation(string value){
		currentAnimation = value;
	}
	
	/// <summary>
	/// Any collision while airborne counts as landing; no tag or contact normal is checked. A jump
	/// or fall ends in Fall_Idle or Run, and other states keep going.
	/// </summary>
	protected override void DoCollisionEnter (Collision col) {
		base.DoCollisionEnter (col);
		if (!isGroud) {
			if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
				isGroud = true;
				canAttackJump = true;
				if (playerState == PlayerState.jump || playerState == PlayerState.jump_down) {
					if (move.x == 0) {
						anim.Play ("Fall_Idle", 0, 0);
						OnFallIdle ();
					} else {
						anim.Play ("Run", 0, 0);
						OnRun ();
					}
				}
			} else {
				isGroud = true;
				canAttackJump = true;
				if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
					playerState = PlayerState.spawm;
					anim.Play ("Victory", 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Catches landings missed on enter, such as touching a wall mid-jump, but only once y velocity
	/// is below 0.1, so rising contact does not land the player.
	/// </summary>
	protected override void DoCollisionStay (Collision col) {
		base.DoCollisionStay (col);
		if (!isGroud) {
			if (rbody.velocity.y < 0.1f) {
				if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing || GameStatesControl.Instance.gameState == GameStatesControl.GameState.tutorial) {
					isGroud = true;
					canAttackJump = true;
					if (playerState == PlayerState.jump || playerState == PlayerState.jump_down) {
						if (move.x == 0) {
							anim.Play ("Fall_Idle", 0, 0);
							OnFallIdle ();
						} else {
							anim.Play ("Run", 0, 0);
							OnRun ();
						}
					}
				} else {
					isGroud = true;
					canAttackJump = true;
					if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win) {
						playerState = PlayerState.spawm;
						anim.Play ("Victory", 0, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Enemy triggers need a DamageEnemyControl. "swordE" deals knockback damage away from the
	/// trigger's position, and "skillE" deals damage with no stagger.
	/// </summary>
	protected override void DoTriggerEnter (Collider col) {
		base.DoTriggerEnter (col);
		if (col.gameObject.tag == "swordE") {
			hit (col.GetComponent<DamageEnemyControl> ().EBase.damage,true,col.transform.position);
		}

		if (col.gameObject.tag == "skillE") {
			hit (col.GetComponent<DamageEnemyControl>().EBase.damage);
		}
	}
}
