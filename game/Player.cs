using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The player character. Start links the main camera follower, both weapons, the HUD health bar,
/// the radial build menu and the Rebels AllianceManager. Each frame while health is not negative,
/// it fires the primary MachineGun and sets the "Shooting" animation while the left button is held
/// outside build mode. It casts a mouse ray against the Terrain and Shootable layers to turn the
/// torso and aim both weapons, and loops footsteps while walking. TakeDamage, PickAmmo and
/// OnItemRaycast are called by other components; BuildMode switches the secondary weapon and user
/// movement control off or on.
/// </summary>
public class Player : Entity, Damageable, RaycastReceiver {

	public float rotationSpeed = 1f;
    public GameObject hitParticle;
    public GameObject deathParticle;
    public GameObject pickParticle;
    public AudioSource footsteps;

	private Health health;
	private Silo silo;
	private Animator animator;
	private MachineGun weaponPrimary;
    private Weapon weaponSecondary;
	private int shootingLayerIndex;
	private int targetMasks;
	private Transform root;
	private AllianceManager manager;
	private ThirdPersonUserControl thirdPersonControl;
	private ThirdPersonCharacter thirdPersonCharacter;
	private RaycastHit hit;
	private bool buildMode;
    /// <summary>
    /// Entering build mode stops the animator and zeroes Forward first. Disabling and re-enabling
    /// the animator then restarts it in either direction.
    /// </summary>
    public bool BuildMode
    {
        get { return this.buildMode; }
        internal set
        {
            if (value)
                StopMoving();
            weaponSecondary.enabled = !value;
			thirdPersonControl.enabled = !value;
			this.buildMode = value;
			this.animator.enabled = false;
			this.animator.enabled = true;

        }
    }


	// Use this for initialization
	void Start () {
		this.health = GetComponent<Health> ();
		this.silo = GetComponentInParent<Silo>();
 		Camera.main.GetComponent<CameraFollower> ().SetFollowed (this.transform);
		this.animator = GetComponentInChildren<Animator>();
		weaponPrimary = GetComponentInChildren<MachineGun>();
		weaponSecondary = GetComponentInChildren<MissileLauncher>();
        manager = GameObject.Find("Rebels").GetComponent<AllianceManager>();

		shootingLayerIndex = animator.GetLayerIndex ("Shooting");
		thirdPersonControl = GetComponentInChildren<ThirdPersonUserControl> ();

		// Adds a RootMotionApplier to the child named Model.
		Transform model = transform.FindChild("Model");
		model.gameObject.AddComponent<RootMotionApplier>();
		// The torso bone that Update turns toward the aim point.
		root = transform.FindChild ("Model/Armature/Root/torso");
        // Aim rays hit only the Terrain and Shootable layers.
        targetMasks = LayerMask.GetMask("Terrain","Shootable");
		GameObject hud = GameObject.Find ("HUD/MainHud/PlayerHealthBar");
		hud.GetComponent<ChangeColorByComponent> ().value = health;
		hud.GetComponent<ChangeScaleByComponent> ().value = health;
		// Gives the radial build menu a reference to this player so it can switch BuildMode.
		BuildModeEnabler enabler = GameObject.Find ("HUD/RadialMenu").GetComponent<BuildModeEnabler>();
      
		enabler.player = this;
		this.footsteps = this.GetComponent<AudioSource>();
		thirdPersonCharacter = GetComponent<ThirdPersonCharacter> ();
	}

    
    private void StopMoving()
    {
        this.animator.Stop();
        this.animator.SetFloat("Forward", 0);
    }
	// Update is called once per frame
	void Update () {
        // Input, aiming and footsteps stop once health drops below zero.
        if (health.value >= 0)
        {
            
            if (!this.buildMode && weaponPrimary != null)
            {
                bool shoot = Input.GetMouseButton(0);
                animator.SetBool("Shooting", shoot);
                weaponPrimary.enabled = shoot;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, float.PositiveInfinity, targetMasks))
            {
				Vector3 lookDirection = hit.point - this.transform.position;
				// Zeroing y keeps the torso turning only around the vertical axis.
				lookDirection.y = 0;
				Quaternion rotation = Quaternion.LookRotation (lookDirection);
				// Moves a fraction rotationSpeed*deltaTime of the remaining angle: at speed 1 and
				// 60 fps, about 1/60 per frame.
				root.rotation = Quaternion.Slerp (root.rotation, rotation, rotationSpeed * Time.deltaTime);
				GunLookAt (hit.point);
            }


			if (this.thirdPersonCharacter.isWalking) {
				if(!this.footsteps.isPlaying)
				{
					footsteps.Play();
					footsteps.loop = true;
				}
			} else {
				// Turning loop off lets the current footstep clip finish instead of cutting it
				// off.
				footsteps.loop = false;

			}
			
        }
		
	}

	private void GunLookAt(Vector3 point)
    {
        if (this.weaponPrimary != null)
            this.weaponPrimary.LookAt(point);
        if (this.weaponSecondary != null)
            this.weaponSecondary.LookAt(point);

    }

    /// <summary>
    /// While the left button is held, a Resource under the ray is added to the parent Silo, and its
    /// object is destroyed.
    /// </summary>
    public void OnItemRaycast(RaycastHit raycast)
    {
        if (Input.GetMouseButton(0))
        {
            
            Resource resource = raycast.transform.GetComponent<Resource>();
            if(resource != null)
            {
                this.silo.AddResource(resource);
                Destroy(raycast.transform.gameObject);
            }
        }
    }

    /// <summary>
    /// Every hit spawns a hit particle attached to the player. At zero health or below, it spawns
    /// the death effect, passes 5 and the death position to the manager's PrepareToSpawn, and
    /// destroys the root object.
    /// </summary>
    public void TakeDamage(float damagePerShot, Vector3 hitPoint)
    {
        health.value -= damagePerShot;

        GameObject particle = Instantiate(hitParticle);
        particle.transform.position = hitPoint;
        particle.transform.parent = transform;
        if (health.value <= 0)
        {
            GameObject particleDeath = Instantiate(deathParticle);
            particleDeath.transform.position = transform.position;
            manager.PrepareToSpawn(5, transform.position);
            Destroy(transform.root.gameObject);
        }
    }

	/// <summary>
	/// Flips this GameObject between active and inactive.
	/// </summary>
	void FixAnimation() // fixAnimation Bug
	{
		if (this.gameObject.activeSelf) {
			this.gameObject.SetActive (false);
		} else {
			this.gameObject.SetActive(true);
		}

	}
	/// <summary>
	/// Accepts ammo only for the secondary weapon's type; true tells the Ammo to destroy itself.
	/// </summary>
	public bool PickAmmo(Ammo ammo)
	{
		if (weaponSecondary.WeaponType == ammo.forWeapon) {
			GameObject particle = Instantiate (pickParticle);
			particle.transform.position = transform.position;
			weaponSecondary.Collect (ammo);
			return true;
		}

		return false;
	}

    /// <summary>
    /// The player can capture any flag the Ally side does not already own.
    /// </summary>
    public override bool CanCapture(Flag flag)
    {
        return flag.side != Side.Ally;
    }
}
