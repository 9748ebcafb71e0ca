/*
 * Drives the player sprite. FixedUpdate reads the stick to aim and fires one of four shot types,
 * and recoil pushes the rigidbody opposite the aim. The collision and trigger handlers deal with
 * damage, pickups, doors, water and events. Every hit goes through Damage, which asks Status and
 * then starts either a red-blink coroutine that holds Fnohit (invulnerable) or the death sequence.
 * A swallowed state in Fmarunomi swaps colliders and animation and drains health; Jump presses in
 * Update count toward escape, and FixedUpdate releases the player. Fnoinput and the Status flags
 * gate almost every handler.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player controller.
/// </summary>
public class PlayerController : MonoBehaviour
{
	private exSprite exSP;
	private exSpriteAnimation exSA;


	public GameObject shotM;
	public GameObject shotB;
	public GameObject shotR;
	public GameObject shotT;
	
	/// <summary>
	/// Counts down in FixedUpdate. A shot fires only once it is below zero, and each shot type then
	/// resets it to 0.3 or 0.6.
	/// </summary>
	private float shotTimer = 0.3f;
	private float shotPower = 20000;
	/// <summary>
	/// Last aim direction. It starts as up and is kept while the stick is inside the dead zone.
	/// </summary>
	private Vector3 inputDir = Vector3.up;
	/// <summary>
	/// Taken from Status in Start and from treasure pickups. A value matching none of the four
	/// names fires nothing.
	/// </summary>
	private string shotmode = "shotM";
	
	/// <summary>
	/// Invulnerability. Damage and the door triggers set it, and the end of either blink coroutine
	/// clears it.
	/// </summary>
	private bool Fnohit = false;
	private bool Fnoinput = false;
	/// <summary>
	/// True while airborne after firing. Landing on a block clears it and switches to the standing
	/// animation.
	/// </summary>
	private bool Fjump = true;
	
	private Sound sound;
	
	/// <summary>
	/// 0 is free, 1 is being caught, 2 to 9 is held and counts Jump presses, and anything above 9
	/// makes FixedUpdate release the player.
	/// </summary>
	private int Fmarunomi = 0;
	/// <summary>
	/// The swallowing enemy's name. It picks the held animation and indexes a table in FixedUpdate
	/// that lists enemyB, enemyD and enemyF.
	/// </summary>
	private string currentMarunomi = "enemyB";
	private string playerSName = "playerS";
	private string playerRName = "playerR";
	
	public GameObject splash;
	private float waterTimer;
	/// <summary>
	/// OnTriggerStay raises it to 3 inside water. FixedUpdate applies it as drag and resets it to
	/// 0.5 every step, so drag falls back one step after leaving the water.
	/// </summary>
	private float waterdrag = 0.5f;


	public GameObject particleObj;

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	public void OnCollisionEnter(Collision collision){
		if(Status.Fdead){return;}
		if(Status.Feventwait){return;}
		//ダメージを受ける
		GameObject other = collision.gameObject;
		ContactPoint contact = collision.contacts[0];
		if( other.tag == "damage" ) {
			if(!Fnohit){
				// Easy mode takes 3 points here and other modes take 5. Damage runs before
				// Fmarunomi changes, so the current swallow state still picks which blink is used.
				if(Status.gameMode == 0)Damage(3); else Damage(5);
			}
			// 99 is above 9, so the next FixedUpdate takes the release path, and the Fmarunomi
			// check below returns early for this contact.
			Fmarunomi = 99;
			rigidbody.AddForce(contact.normal * 10000);
		}

		if(Fnohit){return;}
		
		//操作に関すること処理しない
		if(Fmarunomi > 0){return;}
	
		if(other.tag == "enemy"){
			// Damage returns true only on a fatal hit, so SetBadTarget is sent only when this
			// contact killed the player.
			if(Damage(1)) other.SendMessage("SetBadTarget");
		} else if ( other.tag == "enemyBig" ) {
			if(Damage(1)) other.SendMessage("SetBadTarget");
			else if( Fmarunomi == 0 && Random.Range(1,7) + Random.Range(1,7) > 6 ){
				Fmarunomi = 1;
				other.SendMessage("Marunomi");
				Marunomi(other.name);
			}
		} else if ( Status.Fbossliving ) {
			// Boss parts hurt only while Status.Fbossliving is set: 2 points on easy, 3 otherwise.
			if(other.tag == "bosshit" || other.tag == "warm" || other.tag == "warmhead" ) {
				if(Status.gameMode == 0) {
					if(Damage(2)) other.SendMessage("SetBadTarget");
				}else if(Damage(3)) other.SendMessage("SetBadTarget");
				rigidbody.AddForce(contact.normal * 10000);
			}
		}
		
		if(other.tag == "block" || other.tag == "breakblock" ) {
			// A contact counts as landing only when its normal is within 10 degrees of straight
			// up, so wall and ceiling hits keep Fjump set.
			if(Fjump && Vector3.Angle(contact.normal, Vector3.up) < 10.0f) {
				Fjump = false;
				exSA.Play(playerSName);
			}
		}
	}
	
	public void OnCollisionStay(Collision collision){
		if(Status.Fdead){return;}
		if(Status.Feventwait){return;}
		GameObject other = collision.gameObject;
		ContactPoint contact = collision.contacts[0];
		// While the player stays on a damage surface, a steady 5000 push along the normal keeps
		// moving them off it.
		if(other.tag == "damage")rigidbody.AddForce(contact.normal * 5000);
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	public void OnTriggerEnter(Collider other){
		if(Status.Fdead){return;}
		if(Status.Feventwait){return;}
		// Once a door has been entered, the player ignores all further triggers.
		if(Fnoinput){return;}
		GameObject target = other.gameObject;
		if(target.tag == "takara"){
			sound.PlaySE("takara");
			Takara takara = target.GetComponent<Takara>();
			// A "life" treasure heals 5. Any other type becomes the shot mode and is copied to
			// Status, which Start reads in the next scene.
			if(takara.type == "life"){
				Status.Heal(5);
			}else{
				shotmode = takara.type;
				Status.shotmode = shotmode;
			}
			takara.Opened();
		} else if ( target.tag == "shutter" ) {
			Destroy( target );
		} else if ( target.tag == "turara" ) {
			target.transform.parent.SendMessage("Enter");
		} else if ( target.tag == "door" ){
			// The door locks input and grants invulnerability before the Door coroutine moves the
			// player.
			Fnohit= true;
			Fnoinput = true;
			StartCoroutine("Door", target);
		} else if ( target.tag == "doorboss" ){
			target.SendMessage("Enter");
			Fnohit= true;
			Fnoinput = true;
		} else if ( target.name == "water" && waterTimer < 0 && waterdrag < 3 && Vector3.Angle(rigidbody.velocity,Vector3.down) < 60.0f ){
			Instantiate(splash, transform.position + Vector3.down * 16,Quaternion.identity );
			sound.PlaySE("inWater");
			waterTimer = 1;
		}
		
		//操作に関すること処理しない
		if(Fmarunomi > 0){return;}
		if(target.tag == "event"){
			target.SendMessage("Touched");
			// Puts the rigidbody to sleep. FixedUpdate wakes it each step once Status.Feventwait
			// is clear.
			EventWait(true);
		}
	}

	public void OnTriggerStay(Collider other){
		GameObject target = other.gameObject;
		if(target.tag == "water"){
			waterdrag = 3;
		}
	}

	public void OnTriggerExit(Collider other){
		GameObject target = other.gameObject;
		if(target.tag == "event"){
			target.SendMessage("Exit");
		}
	}
	
	/// <summary>
	/// Returns false when the player is invulnerable, already dead or survives the hit. A survivor
	/// gets a blink coroutine and Fnohit.
	/// </summary>
	public bool Damage(int dmg){
		if(Fnohit || Status.Fdead){return false;}
		
		sound.PlaySE("toge");
		if( Status.Damage(dmg)) {
			Dead();
			return true;
		} else {
			if(Fmarunomi > 1)StartCoroutine("DamageMarunomiC");
			else StartCoroutine("DamageC");
			Fnohit = true;
			return false;
		}
	}
	
	/// <summary>
	/// Ten red and white cycles of 0.2 seconds each give 2 seconds of invulnerability.
	/// </summary>
	public IEnumerator DamageC(){
		for(int i=0;i<10;i++) {
			exSP.color = Color.red;
			yield return new WaitForSeconds(0.1f);
			exSP.color = Color.white;
			yield return new WaitForSeconds(0.1f);
		}
		exSP.color = Color.white;
		Fnohit = false;
	}
	
	/// <summary>
	/// Two cycles (0.4 s) plus a 1 s wait give 1.4 s. So while held, FixedUpdate's Damage(2) lands
	/// roughly every 1.4 seconds.
	/// </summary>
	public IEnumerator DamageMarunomiC(){
		for(int i=0;i<2;i++) {
			exSP.color = Color.red;
			yield return new WaitForSeconds(0.1f);
			exSP.color = Color.white;
			yield return new WaitForSeconds(0.1f);
		}
		exSP.color = Color.white;
		yield return new WaitForSeconds(1);
		Fnohit = false;
	}
	
	/// <summary>
	/// Marunomi the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void Marunomi(string name){
		currentMarunomi = name;
		Fmarunomi = 2;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		exSA.Play(Status.GetMarunomiAnim(currentMarunomi));
		GetComponent<SphereCollider>().enabled = true;
		GetComponent<BoxCollider>().enabled = false;
	}
	
	/// <summary>
	/// Over about one second the player moves to a point offset (32,16) from the door, shrinks to
	/// nothing and spins two full turns (-720 degrees). It then waits for any pending save before
	/// Status.NextLevel loads the door's scene.
	/// </summary>
	public IEnumerator Door(GameObject obj){
		sound.PlaySE("door");
		Status.EnterDoor();
		float dt = 0;
		Vector3 p = obj.transform.position + new Vector3(32,16,0);
		Vector3 p1 = transform.position;
		while ( dt < 1 ){
			transform.position = Vector3.Lerp(p1 ,p,dt);
			exSP.scale = Vector3.one * (1 - dt);
			transform.rotation = Quaternion.Euler(0,0,-720 * dt);
			dt += Time.deltaTime;
			yield return null;
		}
		
		//セーブが終わるまで待つ
		while (Status.FstageSave){
			yield return null;
		}
		
		Status.NextLevel(obj.GetComponent<Door>().scenename);
	}
	
	public void EventWait(bool f){
		if(f)rigidbody.Sleep(); else rigidbody.WakeUp();
	}
	
	public void Dead(){
		// Stops blink coroutines, which could otherwise reset the color or clear Fnohit during the
		// death sequence.
		StopAllCoroutines();
		exSP.color = Color.white;
		StartCoroutine("DeadC");
	}
	
	public IEnumerator DeadC(){
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		Destroy (GameObject.FindWithTag("bgm"));
		Destroy (particleObj);
		sound.PlaySE("dead");
		Color cr = Color.red;
		Color cw = Color.white;
		
		// Thirty blinks of 0.2 s take 6 s. After cycle i alpha becomes (30-i)/30, so i=0 gives 1.0
		// and i=29 gives 1/30.
		for(int i=0;i<30;i++) {
			exSP.color = cr;
			yield return new WaitForSeconds(0.1f);
			exSP.color = cw;
			yield return new WaitForSeconds(0.1f);
			
			float blink = (30-i)/30.0f;
			cr.a = blink;
			cw.a = blink;
		}
		
		exSP.color = Color.clear;
		yield return new WaitForSeconds(1.0f);
		Status.BadStart();
	}
	
	// Use this for initialization
	public void Start () {
		exSP = GetComponent<exSprite>();
		exSA = GetComponent<exSpriteAnimation>();
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		shotmode = Status.shotmode;
	}
	
	// Update is called once per frame
	public void Update () {
		// The 9 and f toggles run before the Fnoinput check, so they still work during door
		// transitions.
		if(Input.GetKeyUp("9"))
		Status.FstandVisible = !Status.FstandVisible;
		if(Input.GetKeyUp("f"))
		Screen.fullScreen = !Screen.fullScreen;
		if(Fnoinput)return;
		// Only releases while held count. Starting from 2, eight Jump releases reach 10, which
		// FixedUpdate treats as escape.
		if(Fmarunomi > 1 && Fmarunomi < 10 && Input.GetButtonUp("Jump")){
			sound.PlaySE("enemydamage");
			Fmarunomi ++;
		}
		//リスタート
		if(Input.GetKeyUp("r")) Status.RestartLevel();
	}

	public void FixedUpdate(){
		// The player is pinned to z 0 every physics step.
		Vector3 p = transform.position;
		p.z = 0;
		transform.position = p;


		// Both timers tick down even while the player is dead or input is locked.
		shotTimer -= Time.deltaTime;
		waterTimer -= Time.deltaTime;
		if(Status.Fdead){return;}
		
		if(Fnoinput){return;}
		if(Status.Feventwait){return;}
		EventWait(false);
		
		// When Status switches animation names, the clip matching the current state is played
		// again under the new names.
		if(playerRName != Status.playerRName){
			playerRName = Status.playerRName;
			playerSName = Status.playerSName;
			if(Fmarunomi>1)exSA.Play(Status.GetMarunomiAnim(currentMarunomi));
			else if(Fjump) exSA.Play(playerRName);
			else exSA.Play(playerSName);
		}
		
		rigidbody.drag = waterdrag;
		waterdrag = 0.5f;
		if(Fmarunomi > 1){
			// Each time the player is not invulnerable, being held costs 2 points. On a fatal hit
			// Status.badTarget is taken from the swallower: enemyB gives bad02, enemyD bad05,
			// enemyF bad08.
			if(!Fnohit && Damage(2)){
				string[] badTargets = new string[]{"bad02","bad05","bad08"};
				Hashtable marunomiIndex = new Hashtable();
				marunomiIndex.Add("enemyB", 0);
				marunomiIndex.Add("enemyD", 1);
				marunomiIndex.Add("enemyF", 2);
				Status.badTarget = badTargets[(int)marunomiIndex[currentMarunomi]];
			}
			// Reached either by Jump presses or by the 99 set on damage contact. Colliders,
			// constraints, rotation and animation return to normal.
			if(Fmarunomi > 9){
				Fmarunomi = 0;
				exSA.Play(playerRName);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				transform.rotation = Quaternion.identity;
				GetComponent<SphereCollider>().enabled = false;
				GetComponent<BoxCollider>().enabled = true;
			}
		}else{
			//移動
			float axisX = Input.GetAxisRaw("Horizontal");
			float axisY = Input.GetAxisRaw("Vertical");
			
			//鏡写し
			if ( axisX < 0){
				Vector2 tmp = exSP.scale;
				tmp.x = -1;
				exSP.scale = tmp;
			} else if (axisX > 0){
				Vector2 tmp = exSP.scale;
				tmp.x = 1;
				exSP.scale = tmp;
			}
			
			
			// The aim changes only when the squared stick length exceeds 0.1, about 0.32 in
			// magnitude. Input (1,1) normalizes to (0.707,0.707).
			if ( axisX * axisX + axisY * axisY > 0.1f )
			inputDir = new Vector3(axisX , axisY , 0).normalized;
			
			//shot
			if( shotTimer < 0 && Input.GetButton("Jump"))
			{
				// The recoil copy has its x halved, so horizontal kick is weaker. For shotM,
				// aiming right (1,0) pushes (-10000,0), while aiming up pushes (0,-20000).
				Vector3 idrev = inputDir;
				GameObject obj = null;
				if (shotmode == "shotM"){
					obj = ObjectCacheModule.OCInstantiate(
					shotM , transform.position + idrev * 16 ,Quaternion.identity);
					obj.GetComponent<ShotMController>().dir = idrev * 500;
					shotTimer = 0.3f;
					
					//反作用
					idrev.x = idrev.x * 0.5f;
					rigidbody.AddForce(-idrev * 20000);
					sound.PlaySE("shot1");
				}else if (shotmode == "shotB"){
					obj = ObjectCacheModule.OCInstantiate(
					shotB , transform.position + idrev * 32 ,Quaternion.identity);
					obj.GetComponent<ShotBController>().dir = idrev * 350;
					shotTimer = 0.6f;
					
					//反作用
					idrev.x = idrev.x * 0.5f;
					rigidbody.AddForce(-idrev * 28000);
					sound.PlaySE("shot1");
				}else if (shotmode == "shotT"){
					obj = ObjectCacheModule.OCInstantiate(
					shotM , transform.position ,Quaternion.identity);
					obj.GetComponent<ShotMController>().dir = idrev * 500;
					obj = ObjectCacheModule.OCInstantiate(
					shotT , transform.position ,Quaternion.identity);
					obj.GetComponent<ShotMController>().dir = -idrev * 500;
					shotTimer = 0.3f;
					
					//反作用
					idrev.x = idrev.x * 0.5f;
					rigidbody.AddForce(-idrev * 15000);
					sound.PlaySE("shot1");
				}else if (shotmode == "shotR"){
					obj = ObjectCacheModule.OCInstantiate(
					shotR , transform.position  + idrev * 16 ,Quaternion.identity);
					obj.GetComponent<ShotRController>().dir = idrev * 400;
					shotTimer = 0.3f;
					
					//反作用
					idrev.x = idrev.x * 0.5f;
					rigidbody.AddForce(-idrev * 20000);
					sound.PlaySE("shot1");
				}
				// Firing marks the player airborne and plays the run clip until the next landing.
				if(!Fjump){
					Fjump = true;
					exSA.Play(playerRName);
				}
			}
		}
	}
}
