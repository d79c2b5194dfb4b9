/*
 * Base player controller: Init rebuilds attack, defense and HP from the stored level and upgrade
 * counts, spawns the pooled weapon and helmet, and sets the static Instance that other scripts
 * reach. Unity callbacks only forward to protected virtual Do* hooks. The input and hit methods
 * here do nothing beyond a check of GameStatesControl's state. The MathfDame* methods set
 * CurrentDame for the move about to land. DieCall ends a run by paying gold and switching the game
 * to gameover, which fails every state gate in this class; Des returns the player to its pool and
 * clears Instance.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	/// <summary>
	/// Set by Init and cleared by Des, so it is null between a despawn and the next Init.
	/// </summary>
	public static PlayerControl Instance;
	public Rigidbody rbody;
	public Animator anim;
	public Transform Hand;
	public Transform HandR;
	public Transform Sword;
	public Transform rootPos;
	public Transform headPos;
	public Transform center;
	public Transform shadow;
	public float OriDamage;
	/// <summary>
	/// Overwritten by each MathfDame* call, so it holds the damage of the latest move, not a
	/// running total.
	/// </summary>
	public float CurrentDame;
	/// <summary>
	/// hp is the maximum and _hp the current value; Init sets them equal and DieCall sets _hp to 0.
	/// </summary>
	public float hp,_hp,shield,PerScreat,critalBonus;
	public float CreateDamageSacle;
	protected float TimeSkill1,TimeSkill2,TimeSkill3,TimeDash;
	protected float countDownSkill1,countDownSkill2,countDownSkill3;
	/// <summary>
	/// Init only ever sets these to true, so a skill unlocked earlier stays unlocked on a reused
	/// instance.
	/// </summary>
	protected bool unlockSk1,unlockSk2,unlockSk3;
	public int indexKiem,indexMu;
	public int level, oldLevel;
    public bool isLeft,isRight;
    private Transform wpon;
    private Transform helmet;
    public BaseGame[] baseGame;
    public BasePlayer basePlayer;
    public float DamageTaken;

    public void MathfDameA1()
    {
        // Damage is OriDamage times the move's scale from basePlayer, raised by the stored
        // attack1value percentage: OriDamage 50, ScaleDA1 1.2 and attack1value 10 give 50 * 1.2 *
        // 1.1 = 66.
        CurrentDame = OriDamage * basePlayer.ScaleDA1 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    /// <summary>
    /// Same formula with another scale; every attack, jump-attack and dash-attack variant shares
    /// the attack1value bonus.
    /// </summary>
    public void MathfDameA2() {
        CurrentDame = OriDamage * basePlayer.ScaleDA2 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    public void MathfDameA3() {
        CurrentDame = OriDamage * basePlayer.ScaleDA3 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    public void MathfDameJA1() {
        CurrentDame = OriDamage * basePlayer.ScaleDJA1 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    public void MathfDameJA2() {
        CurrentDame = OriDamage * basePlayer.ScaleDJA2 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    public void MathfDameDA1() {
        CurrentDame = OriDamage * basePlayer.ScaleDDA1 * (1 + PlayerPrefs.GetFloat("attack1value") / 100);
    }
    /// <summary>
    /// The skill variants each take their own stored percentage, skill1value to skill3value,
    /// instead of attack1value.
    /// </summary>
    public void MathfDameS1() {
        CurrentDame = OriDamage * basePlayer.ScaleDS1 * (1 + PlayerPrefs.GetFloat("skill1value") / 100);
    }
    public void MathfDameS2() {
        CurrentDame = OriDamage * basePlayer.ScaleDS2 * (1 + PlayerPrefs.GetFloat("skill2value") / 100);
    }
    public void MathfDameS3() {
        CurrentDame = OriDamage * basePlayer.ScaleDS3 * (1 + PlayerPrefs.GetFloat("skill3value") / 100);
    }

    /// <summary>
    /// In this class only Init, ChangePush, OutPush, OutInit and DieCall write playerState.
    /// </summary>
    public enum PlayerState
    {
        spawm,
        idle,
        run,
        jump,
        jump_down,
        hit,
        dash,
        attack,
        skill,
        stun,
        die
    }
    public PlayerState playerState;


    /// <summary>
    /// The private Unity messages only forward, so behaviour is changed by overriding the Do*
    /// methods.
    /// </summary>
    private void Awake()
    {
        DoAwake();
    }
    private void Start()
    {
        DoStart();
    }
    private void Update()
    {
        DoUpdate();
    }
    private void OnEnable()
    {
        DoEnable();
    }
    private void OnDisable()
    {
        DoDisable();
    }
    /// <summary>
    /// Curve base * (1 + v * l^scale - v), that is base * (1 + v * (l^scale - 1)), so level 1
    /// returns base exactly; baseA 10, vA 0.5 and scaleA 2 at level 3 give 10 * (1 + 4.5 - 0.5) =
    /// 50, rounded to a whole number.
    /// </summary>
    public float CalculatorBaseDamage(int l)
    {
        return Mathf.Round(basePlayer.baseA * (1 + basePlayer.vA * Mathf.Pow(l,basePlayer.scaleA) - basePlayer.vA));
    }
    /// <summary>
    /// Same curve with the defense parameters.
    /// </summary>
    public float CalculatorBaseDef(int l)
    {
        return Mathf.Round(basePlayer.baseD * (1 + basePlayer.vD * Mathf.Pow(l,basePlayer.scaleD) - basePlayer.vD));
    }
    public float CalculatorBaseHp(int l)
    {
        return Mathf.Round(basePlayer.baseH * (1 + basePlayer.vH * Mathf.Pow(l,basePlayer.scaleH) - basePlayer.vH));
    }
    /// <summary>
    /// Sets Instance, rebuilds every stat from PlayerPrefs and spawns weapon and helmet from the
    /// pools.
    /// </summary>
    public virtual void Init(int indexW,int indexH,Vector3 Pos,bool isLock = false)
    {
        Instance = this;

        if (GameManager.Instance != null)
        {
            GameManager.Instance.CreateTextGold(0, new Vector3(-100, 100, 100));
        }

        anim.Play("Spawn", 0, 0);
        playerState = PlayerState.spawm;
        transform.position = Pos;

        if (isLock)
        {
            // With isLock the body can neither move nor rotate under physics, and nothing in this
            // class lifts the freeze.
            rbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        }

        level = PlayerPrefs.GetInt("levelnv");
        oldLevel = level;
        // Each stat is the level curve plus an upgrade bonus: with n upgrades, the k-th adding
        // baseUp + k * valueUp, the bonus is n * baseUp + n(n+1)/2 * valueUp, so n 3, baseUp 5 and
        // valueUp 2 give 15 + 12 = 27. baseGame entries 0, 1, 2 and 3 serve attack, shield, health
        // and crit damage.
        OriDamage = Mathf.Round(basePlayer.baseA * (1 + basePlayer.vA * Mathf.Pow(level, basePlayer.scaleA) - basePlayer.vA) + PlayerPrefs.GetFloat("attacks") * baseGame[0].baseUp + PlayerPrefs.GetFloat("attacks") * (PlayerPrefs.GetFloat("attacks") + 1) * baseGame[0].valueUp / 2);
        shield = Mathf.Round(basePlayer.baseD * (1 + basePlayer.vD * Mathf.Pow(level, basePlayer.scaleD) - basePlayer.vD) + PlayerPrefs.GetFloat("shields") * baseGame[1].baseUp + PlayerPrefs.GetFloat("shields") * (PlayerPrefs.GetFloat("shields") + 1) * baseGame[1].valueUp / 2);
        // By precedence the Passiveskill2value percentage scales only the valueUp series term, not
        // the level curve or the baseUp part.
        hp = Mathf.Round(basePlayer.baseH * (1 + basePlayer.vH * Mathf.Pow(level, basePlayer.scaleH) - basePlayer.vH) + PlayerPrefs.GetFloat("healths") * baseGame[2].baseUp + PlayerPrefs.GetFloat("healths") * (PlayerPrefs.GetFloat("healths") + 1) * baseGame[2].valueUp / 2 * (1 + PlayerPrefs.GetFloat("Passiveskill2value") / 100));

        // The powerup flag is consumed: it is reset here, so only this Init gets the 1.5x on
        // damage, shield and HP.
        if (PlayerPrefs.GetInt("powerup") == 1)
        {
            PlayerPrefs.SetInt("powerup", 0);
            OriDamage *= 1.5f;
            shield *= 1.5f;
            hp *= 1.5f;
        }


        // Starts at full health, so the bar receives a ratio of 1.
        _hp = hp;
        if(hpPlayerControl.Instance != null)
        {
            hpPlayerControl.Instance.change(_hp / hp, (int)_hp, (int)hp);
        }
        // Same series for crit damage, divided by 100 to turn a percentage into a fraction: 20
        // becomes 0.2.
        CreateDamageSacle = (PlayerPrefs.GetFloat("critdamage") * baseGame[3].baseUp + PlayerPrefs.GetFloat("critdamage") * (PlayerPrefs.GetFloat("critdamage") + 1) * baseGame[3].valueUp / 2) / 100;
        // Fixed at 15% of the final maximum HP: hp 200 gives 30.
        DamageTaken = hp * 15 / 100;
        PerScreat = PlayerPrefs.GetFloat("Passiveskill3value");

        // Pool item names are the prefix plus the index, so indexW 2 spawns weapon2; it sits at
        // the Sword transform's origin.
        wpon = PathologicalGames.PoolManager.Pools["weapon"].Spawn("weapon" + indexW);
        wpon.parent = Sword;
        wpon.localPosition = Vector3.zero;
        wpon.localRotation = Quaternion.identity;
        // The helmet takes a fixed local offset and rotation under headPos.
        helmet = PathologicalGames.PoolManager.Pools["helmet"].Spawn("helmet" + indexH);
        helmet.parent = headPos;
        helmet.localPosition = new Vector3(0.01738725f, 0.005064867f, 0);
        helmet.localEulerAngles = new Vector3(-107.927f, 89.99999f, 0);


        countDownSkill1 =  PlayerPrefs.GetFloat("skill1countdown");
        countDownSkill2 = PlayerPrefs.GetFloat("skill2countdown");
        countDownSkill3 = PlayerPrefs.GetFloat("skill3countdown");

        // Any stored value above 0 unlocks the skill.
        if (PlayerPrefs.GetInt("ulskill1") > 0)
        {
            unlockSk1 = true;
        }
        if (PlayerPrefs.GetInt("ulskill2") > 0)
        {
            unlockSk2 = true;
        }
        if (PlayerPrefs.GetInt("ulskill3") > 0)
        {
            unlockSk3 = true;
        }
    }
    /// <summary>
    /// The replacement is spawned first and takes the old weapon's parent and local pose, so
    /// placement carries over. The old one is despawned only while active in the hierarchy, and
    /// then wpon points at the new one. Needs wpon set by Init.
    /// </summary>
    public void changeKiem(int index)
    {
        Transform wp = PathologicalGames.PoolManager.Pools["weapon"].Spawn("weapon" + index);
        wp.parent = wpon.parent;
        wp.localPosition = wpon.localPosition;
        wp.localScale = wpon.localScale;
        wp.localRotation = wpon.localRotation;
        if (wpon.gameObject.activeInHierarchy)
        {
            PathologicalGames.PoolManager.Pools["weapon"].Despawn(wpon);
        }
        wpon = wp;

        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffechangeMenu").position = transform.position;
    }
    /// <summary>
    /// Same swap for the helmet; the Init offset carries over because it is copied from the current
    /// helmet.
    /// </summary>
    public void changeMu(int index)
    {
        Transform hel = PathologicalGames.PoolManager.Pools["helmet"].Spawn("helmet" + index);
        hel.parent = helmet.parent;
        hel.localPosition = helmet.localPosition;
        hel.localScale = helmet.localScale;
        hel.localRotation = helmet.localRotation;
        if (helmet.gameObject.activeInHierarchy)
        {
            PathologicalGames.PoolManager.Pools["helmet"].Despawn(helmet);
        }
        helmet = hel;

        PathologicalGames.PoolManager.Pools["effect"].Spawn("EffechangeMenu").position = transform.position;
    }
    /// <summary>
    /// Only from idle, and only in the win or start game state, does the victory animation play and
    /// the state move to spawm; OutPush later returns it to idle.
    /// </summary>
    public void ChangePush()
    {
        if (playerState == PlayerState.idle)
        {
            if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win || GameStatesControl.Instance.gameState == GameStatesControl.GameState.start)
            {
                playerState = PlayerState.spawm;
                anim.Play("Victory", 0, 0);
            }
        }
    }
    /// <summary>
    /// The dash is ended before physics is reset, so the body then falls under gravity from rest;
    /// index goes to the text animation.
    /// </summary>
    public void DieCall(int index = 1)
    {
        OutDash();
        InitUIPlayerControl.Instance.textAnim.init(index);
        rbody.useGravity = true;
        rbody.velocity = Vector3.zero;
        playerState = PlayerState.die;
        _hp = 0;
        anim.Play("Die", 0, 0);
        gameObject.layer = LayerMask.NameToLayer("edie");
        // Run gold is goldLevel scaled by the Passiveskill1value percentage, plus 100 + 5 *
        // indexMap^2: goldLevel 200, passive 10 and indexMap 3 add 220 + 145 = 365 to the stored
        // gold.
        PlayerPrefs.SetFloat("gold", PlayerPrefs.GetFloat("gold") + GameManager.Instance.goldLevel * (1 + PlayerPrefs.GetFloat("Passiveskill1value") / 100) + (100 + 5 * WaveInfo.Instance.indexMap * WaveInfo.Instance.indexMap));
        // gameover fails both the playing-only and the playing-or-start gates below, so later hits
        // and inputs return early there.
        GameStatesControl.Instance.gameState = GameStatesControl.GameState.gameover;
        // Stops every coroutine running on WaveManager's instance.
        WaveManager.Instance.StopAllCoroutines();
    }
    public void OutDie()
    {
        InitUIPlayerControl.Instance.LoseCall();

    }
    /// <summary>
    /// A won game raises the win screen before the player goes back to idle.
    /// </summary>
    public void OutPush()
    {
      
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.win)
        {
            InitUIPlayerControl.Instance.WinCall();
        }

        anim.Play("Idle", 0, 0);
        playerState = PlayerState.idle;

    }
    /// <summary>
    /// Restores normal game speed.
    /// </summary>
    public void TimeScale1()
    {
        Time.timeScale = 1;
        InitUIPlayerControl.Instance.textAnim.init(0);
    }
    /// <summary>
    /// The active check keeps a second call from despawning twice; Instance is cleared before the
    /// player goes back to the pool, and the effect spawns at the position the transform still
    /// holds.
    /// </summary>
    public void Des()
    {
        if (gameObject.activeInHierarchy)
        {
            PlayerControl.Instance = null;
            PathologicalGames.PoolManager.Pools["player"].Despawn(transform);
            PathologicalGames.PoolManager.Pools["effect"].Spawn("EffechangeMenu").position = transform.position;
        }
    }
    public virtual void OutInit()
    {
        anim.Play("Idle", 0, 0);
        playerState = PlayerState.idle;
    }
    protected virtual void DoAwake()
    {
    }
    /// <summary>
    /// In the start state the shadow is hidden; critalBonus resets on each Start.
    /// </summary>
    protected virtual void DoStart()
    {
        if(GameStatesControl.Instance.gameState == GameStatesControl.GameState.start && shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }
        critalBonus = 0;
    }
    protected virtual void DoUpdate()
    {
        RaycastHit hit;
        // Casts 20 units straight down against layer 17 only; on a hit the shadow lies at the hit
        // height under the player, otherwise it stays at the player's own height.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 20.0f, 1 << 17))
        {
            shadow.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
        }
        else
        {
            shadow.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }

    }
    /// <summary>
    /// Repeats the start-state shadow check on every enable.
    /// </summary>
    protected virtual void DoEnable()
    {

        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.start && shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }

    }
    protected virtual void DoDisable()
    {

    }
    /// <summary>
    /// The three hit overloads only return outside the playing state, so in this class a hit has no
    /// effect of its own.
    /// </summary>
    public virtual void hit(float _hpD,bool isFall,Vector3 posAttack)
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
    }

    public virtual void hit(float _hpD)
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
    }
    public virtual void hit(float _hpD, bool isStun)
    {
        if(GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
    }
    /// <summary>
    /// Input handlers pass only in the playing and start states and add nothing after the check in
    /// this class.
    /// </summary>
    public virtual void OnLeftBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutLeftBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnRightBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutRightBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnJumpBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnSkill1()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutSkill1()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnSkill2()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutSkill2()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnSkill3()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutSkill3()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OnAttackBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }
    public virtual void OutAttackBt() 
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing && GameStatesControl.Instance.gameState != GameStatesControl.GameState.start)
        {
            return;
        }
    }

    /// <summary>
    /// Dash is stricter than the other inputs: the playing state only.
    /// </summary>
    public virtual void DashBt()
    {
        if (GameStatesControl.Instance.gameState != GameStatesControl.GameState.playing)
        {
            return;
        }
    }
    /// <summary>
    /// DieCall calls this before resetting physics; here it is empty.
    /// </summary>
    public virtual void OutDash()
    {

    }

    public virtual void OnHitBoss3(Transform pos)
    {

    }
    public virtual void OutHitBoss3()
    {

    }

    private void OnCollisionEnter(Collision col)
    {
        DoCollisionEnter(col);
    }
    private void OnCollisionStay(Collision col)
    {
        DoCollisionStay(col);
    }
    private void OnTriggerEnter(Collider col)
    {
        DoTriggerEnter(col);
    }

    protected virtual void DoCollisionEnter(Collision col)
    {
    }
    protected virtual void DoCollisionStay(Collision col)
    {
    }
    /// <summary>
    /// Touching a collider tagged gold calls Des on its goldControl.
    /// </summary>
    protected virtual void DoTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "gold")
        {
            col.gameObject.GetComponent<goldControl>().Des();
        }
    }
    
}
