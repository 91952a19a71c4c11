/*
 * Drives the player each frame: it reads the horizontal and vertical axes, builds a vertical speed
 * from jump, gravity and a hover rule, moves the CharacterController, turns the model toward the
 * mouse point on a floor plane, and fires through Shootable. Start must run first, since Update
 * uses the sibling and child components it caches. Die and Respawn are chained coroutines: Die
 * sets isDying, which makes Update ignore all input except Escape, and one second later starts
 * Respawn. Respawn either ends the game when no lives remain or lifts the player and restores
 * control, then returns vulnerability and health three seconds later.
 */
using System.Collections;

[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.CharacterController))]
[UnityEngine.RequireComponent(typeof(PlayerAnimation))]
public class PlayerController : UnityEngine.MonoBehaviour
{
	public float moveSpeed = 5.0f;
	public float fallSpeed = 10.0f;
	public float jumpSpeed = 10.0f;
	public float gravity = 10.0f;
	public UnityEngine.GameObject playerModel;
	public UnityEngine.Transform aimTransform;
	public UnityEngine.GameObject genesisEffects;
	public UnityEngine.GameObject respawnEffects;
	public UnityEngine.AudioSource deathSound;
	private UnityEngine.CharacterController controller;
	private PlayerAnimation playerAnimation;
	private GroundDetector groundDetector;
	private HexDetector hexDetector;
	private Shootable shootable;
	private Damageable damageable;
	private UnityEngine.Vector3 lookPos;
	/// <summary>
	/// Vertical speed before scaling: it is multiplied by moveSpeed when moving, so jumpSpeed 10
	/// with moveSpeed 5 rises at 50 units per second at first.
	/// </summary>
	private float airVelocity = 0.0f;
	/// <summary>
	/// Height of the aiming plane; it is taken from a grounded frame while it is still 0, then
	/// kept.
	/// </summary>
	private float lastGroundHeight = 0.0f;
	private bool isDying = false;

	public virtual void Start()
	{
		this.controller = (UnityEngine.CharacterController)this.GetComponent(typeof(UnityEngine.CharacterController));
		this.playerAnimation = (PlayerAnimation)this.GetComponent(typeof(PlayerAnimation));
		this.groundDetector = (GroundDetector)this.GetComponentInChildren(typeof(GroundDetector));
		this.hexDetector = (HexDetector)this.GetComponentInChildren(typeof(HexDetector));
		this.shootable = (Shootable)this.GetComponent(typeof(Shootable));
		this.damageable = (Damageable)this.GetComponent(typeof(Damageable));
		GameManager.Singleton().Reset();
		GameManager.Singleton().SetPlayerTransform(this.transform);
	}

	public virtual void Update()
	{
		// Checked before the isDying guard, so quitting still works during death.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
		if (this.isDying)
		{
			return;
		}
		float moveInput = UnityEngine.Input.GetAxisRaw("Horizontal");
		float vMoveInput = UnityEngine.Input.GetAxisRaw("Vertical");
		// The jump also sets off a genesis bomb: it needs ground contact and at least one bomb,
		// spawns the effect 5 units up, takes 10 plant energy and heals cities.
		if (UnityEngine.Input.GetButtonDown("Jump") && groundDetector.IsGrounded() && GameManager.Singleton().GenesisCount() > 0)
		{
			this.airVelocity = this.jumpSpeed;
			this.playerAnimation.isJumping = true;
			UnityEngine.Vector3 genesisPos = this.transform.position;
			genesisPos.y = genesisPos.y + 5;
			UnityEngine.Object.Instantiate(this.genesisEffects, genesisPos, UnityEngine.Quaternion.identity);
			GameManager.Singleton().plantEnergy -= 10;
			GameManager.Singleton().HealCities();
		}
		// Gravity stops once the speed passes -fallSpeed, so the last step can go slightly beyond
		// it; with gravity 10 at 60 fps each frame subtracts about 0.17.
		if (this.airVelocity > -this.fallSpeed && !groundDetector.IsGrounded())
		{
			this.airVelocity -= this.gravity * UnityEngine.Time.deltaTime;
		}
		if (groundDetector.IsGrounded() && this.airVelocity < 0)
		{
			this.airVelocity = 0;
			this.playerAnimation.isJumping = false;
		}
		if (this.lastGroundHeight == 0 && groundDetector.IsGrounded())
		{
			this.lastGroundHeight = this.transform.position.y;
		}
		// With no hex underneath, the vertical speed is zeroed every frame, so the player hovers
		// at its current height.
		if (!this.hexDetector.HexDetected())
		{
			this.playerAnimation.isFlying = true;
			this.airVelocity = 0;
		}
		else
		{
			this.playerAnimation.isFlying = false;
		}
		UnityEngine.Vector3 moveVector = new UnityEngine.Vector3(moveInput, this.airVelocity, vMoveInput) * this.moveSpeed * UnityEngine.Time.deltaTime;
		this.controller.Move(moveVector);
		if (UnityEngine.Mathf.Abs(moveVector.x) > 0 || UnityEngine.Mathf.Abs(moveVector.z) > 0)
		{
			this.playerAnimation.isRunning = true;
		}
		else
		{
			this.playerAnimation.isRunning = false;
		}
		// The plane sits at the recorded ground height under the player, so aiming maps the mouse
		// onto the floor rather than onto the player's current height.
		UnityEngine.Plane worldPlane = new UnityEngine.Plane();
		worldPlane.SetNormalAndPosition(UnityEngine.Vector3.up, new UnityEngine.Vector3(this.transform.position.x, this.lastGroundHeight, this.transform.position.z));
		UnityEngine.Ray mouseRay = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
		float rayDistance = 0.0f;
		// If the ray misses the plane, lookPos keeps its previous value, and shooting still uses
		// it.
		if (worldPlane.Raycast(mouseRay, out rayDistance))
		{
			this.lookPos = mouseRay.GetPoint(rayDistance);
			this.aimTransform.position = this.lookPos;
			// Atan2 of (dx, dz) gives yaw measured from +z toward +x; dx 1 and dz 0 give 90
			// degrees.
			float angle = UnityEngine.Mathf.Atan2(this.lookPos.x - this.transform.position.x, this.lookPos.z - this.transform.position.z);
			float degAngle = angle * UnityEngine.Mathf.Rad2Deg;
			UnityEngine.Vector3 newAngle = this.playerModel.transform.eulerAngles;
			newAngle.y = degAngle;
			this.playerModel.transform.eulerAngles = newAngle;
		}
		// GetButton fires while the button is held, so the Shootable cooldown sets the fire rate.
		if (UnityEngine.Input.GetButton("Fire1") && this.shootable.CanShoot())
		{
			this.shootable.ShootAt(this.lookPos);
		}
	}

	virtual public IEnumerator Die()
	{
		// Ignores repeated death calls while one is already in progress.
		if (this.isDying)
		{
			yield break;
		}
		this.isDying = true;
		this.deathSound.Play();
		this.damageable.MakeInvincible();
		this.playerAnimation.PlayDeathAnim();
		yield return new UnityEngine.WaitForSeconds(1);
		this.StartCoroutine(Respawn());
	}

	virtual public IEnumerator Respawn()
	{
		// Lives are checked before isDying is cleared, so on game over the player stays frozen.
		if (GameManager.Singleton().LivesRemaining() <= 0)
		{
			GameManager.Singleton().GameOver();
			yield break;
		}
		this.isDying = false;
		GameManager.Singleton().Respawn();
		UnityEngine.Vector3 newPos = this.transform.position;
		newPos.y = newPos.y + 5;
		this.transform.position = newPos;
		UnityEngine.Object.Instantiate(this.respawnEffects, this.transform.position, UnityEngine.Quaternion.identity);
		this.playerAnimation.Respawned();
		// The player stays invincible for these three seconds after reappearing.
		yield return new UnityEngine.WaitForSeconds(3);
		this.damageable.MakeVincible();
		this.damageable.RestoreHealth();
	}
}
