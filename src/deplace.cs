/*
 * Moves a character each physics step, either from player input or, for bots, toward the target
 * held by a cible component on the root object. Start collects whichever Animator, Rigidbody,
 * CharacterController, NavMeshAgent and SkinnedMeshRenderer are present, and reads the player
 * index and bot flag from an info component. When a NavMeshAgent exists, navaction sets its
 * destination once a second and FixedUpdate skips its own input, jump and move logic. Otherwise
 * FixedUpdate reads the axes, steers, runs Jump and then Move. Move builds a per-step displacement
 * and hands it to the CharacterController, the Rigidbody, or both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;


public class deplace : MonoBehaviour {
	private info inf;

	private cible cc;
	public Transform hit_pos;
	public float bh;
	public float bv;

	public int iam;
	public Vector3 directionVector;
	public Vector3 new_velocity;
	public Vector3 velocity;
	/// <summary>
	/// x is the live forward speed, eased toward y while any input is held and reset to 0 when
	/// there is none.
	/// </summary>
	public Vector3 max_speed=new Vector3(0,10,10);
	public float speed_rotation=15;
	[Header("Script")]
	private Animator meca;
	private CharacterController car;
	NavMeshAgent nav;
	public float zone_aggro=5;
	private Rigidbody rig;
	private SkinnedMeshRenderer skin;

	private AnimatorOverrideController mecaOverrideController;
	public bool automatique;

	[Header("BOOST")]
	public bool can_boost;
	/// <summary>
	/// x is the live bonus speed. Set_Boost refills it from y, and Move lowers it toward 0 at z
	/// units per second.
	/// </summary>
	public Vector3 boost=new Vector3(0,10,10);

	public ParticleSystem boost_particle;
	public GameObject obj_Boost;

	[Header("Jump")]
	public bool can_jump;
	public float Gravity=9.6f;

	public float Jump_Power=17f;

	public GameObject obj_Jump;

	public bool can_move=true;
	public bool limite_move_on_nav_mesh;
	private float bh2;
	private float bv2;
	/// <summary>
	/// Holds the results of hit_ground's downward ray, which is cast only when check_ground is set.
	/// </summary>
	public Ground ground= new Ground();
	[System.Serializable]
	public class Ground{
		public bool check_ground;
		public float hit_ground_distance;
		public bool OnGroud;
		public float lerpSpeed=5;
		public float last_ground_hit;
		public Vector3 surfaceNormal;
		public LayerMask Layer_Ground;
		public float hit_ground_distance_set_bool=2;
	}
    void Start () {
		if (hit_pos == null) {
			// With no marker assigned, an empty object is created so that Move always has
			// somewhere to write the predicted position.
			hit_pos = new GameObject().transform;
			hit_pos.name = "HIT_Player" + name;
		}
		cc = transform.root.GetComponent<cible> ();
		inf=transform.root.GetComponentInChildren<info>();
		if (meca == null && this.gameObject.GetComponentInChildren<Animator>()!=null) {
			meca = this.gameObject.GetComponentInChildren<Animator>();
		}
		if (meca != null && mecaOverrideController!=null) {
			meca.runtimeAnimatorController=mecaOverrideController;
		}
		if (this.gameObject.GetComponent<Rigidbody>()!=null) {
			rig = this.gameObject.GetComponent<Rigidbody>();
		}
		if (this.gameObject.GetComponentInChildren<CharacterController>()!=null) {
			car = this.gameObject.GetComponentInChildren<CharacterController>();
		}
		if (this.gameObject.GetComponentInChildren<NavMeshAgent>()!=null) {
			nav = this.gameObject.GetComponentInChildren<NavMeshAgent>();
		}
		if (this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>()!=null) {
			skin = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		// inf must exist among the root's children. If it does not, inf is null and this line
		// throws.
		iam = inf.iam;
		if (inf.bot) {
			automatique=true;
		}
		if (nav!=null) {
			// The first call comes after one second, then one call every second.
			InvokeRepeating("navaction",1,1);
		}
	}
	public void navaction(){
		if (cc.Target!=null && nav!=null) {
			nav.SetDestination(cc.Target.transform.position);
		}
	}
	void FixedUpdate () {
		if (ground.check_ground) {
			hit_ground();
		}
		// When an agent is present, it moves the body, so this block is skipped. Dead characters
		// also stop here.
		if (nav==null && !inf.dead) {
		
			if (inf.bot==false) {
				Get_Input ();
			}
			if (automatique) {
				if (cc.Target!=null) {
					lookme (cc.Target);
				}
			}
			if (can_jump) {
				Jump();
			}

			Move ();
		}
    }
	public void Get_Input(){
		// All three input sources are summed, so any of them can steer. The easy.me.inpot vertical
		// value is negated.
		bh=easy.me.inpot[iam].h  + ETCInput.GetAxis ("Horizontal") + Input.GetAxis ("Horizontal");
		bv=- easy.me.inpot[iam].v + ETCInput.GetAxis ("Vertical") + Input.GetAxis ("Vertical");
		// auto_walk forces full horizontal input until easy.me.isfinish is set.
		if (auto_walk && !easy.me.isfinish) {
			bh=1;
		}
	}
	public bool auto_walk;
	public void Jump() {
		if (car!=null) {

			// Bots never jump. On the ground, vertical velocity is reset to a small downward value
			// each step.
			if (car.isGrounded && !inf.bot) {
				velocity_vertical = - Gravity * Time.deltaTime;

				// wait_for_jump blocks another jump until After_Jump clears it 0.25 s later.
				if (!wait_for_jump) {
					if (Input.GetKeyDown (KeyCode.Space) || ETCInput.GetButtonDown ("Jump")) {
						wait_for_jump=true;
						Invoke("After_Jump",0.25f);
						velocity_vertical = Jump_Power;
						if (obj_Jump != null) {
							GameObject g = Instantiate (obj_Jump, transform.position, transform.rotation,transform);
							Destroy (g, 5);
						}
						meca.Play ("Jump");
					}
				}
			} else {
				// In the air, gravity is applied five times stronger. Example: with Gravity 9.6
				// and dt 0.02, each step subtracts 0.96, so a Jump_Power of 17 is used up in about
				// 18 steps.
				velocity_vertical -= Gravity * Time.deltaTime * 5;
			}
		}
		if (car!=null) {
			last_ground=car.isGrounded;
		}
		
	}
	public bool wait_for_jump;
	public void After_Jump(){
		wait_for_jump = false;
	}
	private float velocity_vertical;
	bool last_ground;
	Vector3 linearTargetDirection;
	public void Move() {

		float dt = Time.deltaTime;
		// Bots only set the turn value bh here; their facing comes from lookme in FixedUpdate.
		if (automatique) {
			if (cc.Target==null) {
				return;
			}
			var turnspeed=5;
			var c = transform.InverseTransformPoint(cc.Target.transform.position);
			var angle = Mathf.Atan2(c.x, c.z) * Mathf.Rad2Deg;
			// The angle times 5 is clamped to ±1, so any error over 0.2 degrees gives full turn
			// input. Example: 10° gives 50, clamped to 1.
			var turn = Mathf.Clamp(angle * turnspeed,-1,1);
			bh=turn;
		}
		else 	if (boost.x == 0 && Mathf.Abs (bh) + Mathf.Abs (bv) != 0) {
			directionVector = new Vector3(bh, 0,  bv);
			Quaternion rot = Quaternion.LookRotation (directionVector);
			transform.eulerAngles =rot.eulerAngles+new Vector3(0,Camera.main.gameObject.transform.eulerAngles.y,0);
		}
		if (!inf.canmove) {
			bh=0;
			bv=0;
		}
		// Bots stop once they are closer to their target than zone_aggro.
		if (inf.bot && zone_aggro>cc.target_distance ) {
			max_speed.x=0;
			bh=0;
			bv=0;
		}
		Vector3 vectt = Vector3.zero;
		vectt.y -= Gravity * dt;

		if (boost.x != 0) {
			bv = 1;
		}
	
			if (Mathf.Abs (bh) + Mathf.Abs (bv) != 0) {
				// Example: with x 0, y 10 and dt 0.02, the lerp factor is 0.24, so x becomes 2.4
				// on the first step.
				max_speed.x= Mathf.Lerp (max_speed.x, max_speed.y, dt * 12);
			} else {
				max_speed.x =0;
			}
		
		// Motion is along forward only and is scaled by dt into a per-step displacement. Example:
		// with x 10, no boost and dt 0.02, the character moves 0.2 units per step.
		new_velocity = transform.forward * (max_speed.x + boost.x * (Mathf.Abs (bh) + Mathf.Abs (bv))) * dt;
		new_velocity.y = velocity_vertical * dt;
		// velocity moves toward the new displacement by dt*20 (0.4 at dt 0.02) and carries the
		// vertical part. vectt adds a separate constant gravity pull.
		velocity = Vector3.Lerp (velocity,new_velocity,dt*20);
		new_velocity.y = 0;
		// The decay is linear: a boost of 10 with z 10 reaches 0 after one second.
		boost.x = Mathf.MoveTowards (boost.x, 0, dt * boost.z);

		if (!inf.canmove) {
			// Input was already zeroed above, so this division only damps the leftover motion a
			// little each step.
			velocity =velocity/1.3f;
		}
		if (car!=null && can_move) {
			car.Move (vectt+velocity);
		}
		if (rig != null && can_move) {
			MovePosition(transform.position +vectt+velocity);
		}
		hit_pos.position =transform.position+vectt+velocity;
    }
	/// <summary>
	/// Horizontal input under 0.3 in magnitude leaves rotation unchanged; otherwise 0.3 is
	/// subtracted from x before turning toward the camera-relative direction.
	/// </summary>
	private void Rotate() {
		Vector3 v = new Vector3 (Input.GetAxisRaw ("Horizontal")+ETCInput.GetAxis ("Horizontal"), 0, Input.GetAxisRaw ("Vertical")+ETCInput.GetAxis ("Vertical"));
		if (Mathf.Abs (v.x) < 0.3f) {
			return;
		} else {
			v.x=v.x-0.3f;
		}
		var newDir = transform.forward;
		if (v != Vector3.zero) {
			linearTargetDirection = Camera.main.transform.rotation * v;
		}
     	// The rotation step is speed_rotation radians per second, as in lookme.
     	newDir = Vector3.RotateTowards (newDir, linearTargetDirection, Time.deltaTime * speed_rotation, 1.0f);
       	newDir.y = 0;
        transform.rotation =Quaternion.LookRotation (newDir);

	}
	/// <summary>
	/// Does nothing unless can_boost is set.
	/// </summary>
	public void Set_Boost(){
		if (can_boost) {
			if (obj_Boost!=null) {
				GameObject a=	Instantiate (obj_Boost, transform.position, transform.rotation,transform);
				Destroy (a, 5);
			}
			boost.x = boost.y;
			if (boost_particle!=null) {
				boost_particle.Emit (3);
			}
			Sonman.me.play_sound (Sonnore.boost,transform.position);
		}
	}
	public void lookme(GameObject target){
		if (target != null) {

			Vector3 targetDir = target.transform.position - transform.position;
			targetDir.y = 0;
			Quaternion toRotation = Quaternion.LookRotation (targetDir);
			// Example: with speed_rotation 15 and dt 0.02, each step covers 0.3 of the remaining
			// angle.
			transform.rotation = Quaternion.Lerp (transform.rotation, toRotation, Time.deltaTime * speed_rotation);
		}
	}
	public GameObject hit_forward(){
		RaycastHit hit_fo;
		// The inverted mask makes the ray ignore this object's own layer.
		int mask = 1 << gameObject.layer;
		mask = ~mask;
		Vector3 pos = transform.position;
		pos.y += 0.35f;
		// The ray starts 0.35 units above the pivot and reaches 0.5 units ahead.
		if (Physics.Raycast (pos, transform.forward, out hit_fo, 0.5f, mask)) {
			// Smoothly interpolate between the current surface normal and the normal of the detected ground.
			ground.surfaceNormal = Vector3.Lerp (ground.surfaceNormal, hit_fo.normal, ground.lerpSpeed * Time.deltaTime);

			return hit_fo.collider.gameObject;
		}
		return null;
	}
	public void hit_ground(){
		RaycastHit hit;
		Debug.DrawLine(transform.position+transform.up*5, transform.position-transform.up*5,
			Color.green,1);
		// The ray starts 5 units above the pivot; the distance kept is the one below the feet.
		if (Physics.Raycast (transform.position+Vector3.up*5,Vector3.down, out hit, 100, ground.Layer_Ground)) {
			// Example: a hit at 6.2 gives a distance of 1.2. That is within the default threshold
			// of 2, so OnGroud becomes true.
			ground.hit_ground_distance = hit.distance - 5;
			if (ground.hit_ground_distance>ground.hit_ground_distance_set_bool){
				ground.OnGroud=false;
			}else{
				ground.surfaceNormal = Vector3.Lerp (ground.surfaceNormal, hit.normal, ground.lerpSpeed * Time.deltaTime);
				ground.last_ground_hit=Time.time;
				ground.OnGroud=true;
			}
		}else{
			ground.OnGroud=false;
		}
	}
	/// <summary>
	/// The angle is an absolute yaw, not an offset from the current rotation.
	/// </summary>
	void MoveOrientation(float angle)
	{
		Quaternion turnAngle = Quaternion.AngleAxis(angle, Vector3.up);
		if (rig != null) {
			rig.MoveRotation (turnAngle);
		} else {
			Debug.Log ("Move R");
			transform.rotation = turnAngle;
		}
	}
	private void MovePosition(Vector3 worldPos)
	{
		if (rig != null) {
			rig.MovePosition (worldPos);
		} else {
			Debug.Log ("Big Bug");
			transform.position = worldPos;
		}
	}
}
