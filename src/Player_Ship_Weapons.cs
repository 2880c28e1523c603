/*
 * Runs the player's bullets, bombs and special weapon from three joysticks. Each weapon has a
 * count, a UI readout and a lock: bullets lock for 0.2 s, while bombs and the special weapon
 * unlock only when their reload loop fills its image past 1. Bullets and bombs spawn at
 * middleShootPosition, take the launcher's rotation and then fly free. OnSetPoint, OnResetPoint
 * and OnCheckPoint save, clear and restore the counts in PlayerPrefs, keyed by scene name. Lose,
 * EnablePlayer and EndLevel switch firing off from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Ship_Weapons : MonoBehaviour {
	
	public Transform bomb_loading;
	public float luncherSpeed = 5;
	public Transform bulletCount_ui;
	public Transform luncher;
	public Transform middleShootPosition;
	public Transform rightShootPosition;
	public Transform leftShootPosition;
	public int bulletCount = 90;
	public Transform bomb_bar;
	public Transform bomb_bar_font;
	public Sprite[] bombBars;
	public int bomb_count = 6;
	public Transform specialWeapon_font;
	public Transform specialWeapon_loading;
	public Sprite specialWeapon_chatBox;
	public int bulletIndex = 1;
	public int specialWeaponIndex = 2;
	
	public GameObject bullet;
	public GameObject bomb;
	public GameObject particle_luncher1;
	public GameObject particle_luncher2;
	public EasyJoystick bulletJoy;
	public EasyJoystick bombJoy;
	public EasyJoystick specialWeaponJoy;
	[HideInInspector]
	public bool fireBullet = false;
	
	private bool letShootBullet = true;
	private bool letShootBomb = true;
	private bool letShootSpecialWeapon = true;
	
	private int orginalBombCount;
	private int orginalSpecialWeaponCount;
	
	private GameObject chatBox;
	
	private bool enablePlayer = true;
	
	void Awake(){
		orginalSpecialWeaponCount = specialWeaponIndex;
		var sceneName = Application.loadedLevelName;
		// The level number is the scene name's last character, so a scene ending in 3 selects
		// bombBars[2]; int.Parse throws if that character is not a digit.
		var sceneLastChar = int.Parse(sceneName[sceneName.Length - 1].ToString());
		bomb_bar.GetComponent<SpriteRenderer>().sprite = bombBars[sceneLastChar - 1];
		orginalBombCount = bomb_count;
		// Bomb icons are children named by index, and those above bomb_count are destroyed: with 6
		// bombs and 10 children, children 7 to 9 go.
		for(var i = 0 ; i < bomb_bar.childCount ; i++){
			if(i > bomb_count){
				Destroy(bomb_bar.FindChild(i.ToString()).gameObject);
			}
		}
		// BulletIndex refills ammo and bombs from their starting values and refreshes both
		// displays.
		BulletIndex();
		Dec_Bomb_Bar(bomb_count);
	}
	
	void Update () {
		if(!enablePlayer){
			return;
		}
		// Within one frame a bomb takes precedence over the special weapon.
		if(bombJoy.IsPressed() && letShootBomb){
		 	ShootBomb();
		}else if(specialWeaponJoy.IsPressed()){
			ShootSpecialWeapon();
		}
		if(bulletJoy.IsPressed()){
			ShootBullet();
		}else if(!bulletJoy.IsPressed()){
			letShootBullet = true;
		}
	}
	void ShootBullet(){
		// bulletIndex is the ammo left, and at 0 nothing fires until BulletIndex or OnCheckPoint
		// sets it again.
		if(!letShootBullet || bulletIndex == 0){
			return;
		}
		bulletIndex--;
		bulletCount_ui.GetComponent<Text>().text = bulletIndex.ToString();
		
		letShootBullet = false;
		Invoke("LetShootBullet",.2f);
		BulletFunction(bullet,middleShootPosition);
	}
	void ShootBomb(){
		if(bomb_count <= 0){
			return;
		}
		bomb_count --;
		Dec_Bomb_Bar(bomb_count);
		
		// letShootBomb stays false until Bomb_Loading's fill passes 1.
		letShootBomb = false;
		var bomb1 = (GameObject)Instantiate(bomb,middleShootPosition.position,middleShootPosition.rotation);
		// Parenting to the launcher and zeroing the local rotation gives the bomb the launcher's
		// rotation; unparenting then lets it move on its own.
		bomb1.transform.SetParent(luncher);
		bomb1.transform.localEulerAngles = Vector3.zero;
		bomb1.transform.SetParent(null);
		bomb1.name = bomb.name.ToLower();
		
		Bomb_Loading();
	}
	void BulletFunction(GameObject b,Transform shootPosition){
		if(!enablePlayer || !luncher){
			return;
		}
		var bullet1 = (GameObject)Instantiate(b,shootPosition.position,shootPosition.rotation);
		var bullet1Particle = (GameObject)Instantiate(particle_luncher1,middleShootPosition.position,middleShootPosition.rotation);
		// The muzzle particle stays attached to the launcher, while the bullet is aligned the same
		// way as in ShootBomb.
		bullet1Particle.transform.SetParent(luncher);
		bullet1.transform.SetParent(luncher);
		bullet1.transform.localEulerAngles = Vector3.zero;
		bullet1.transform.SetParent(null);
		bullet1.name = bullet.name.ToLower();
		if(fireBullet){
			bullet1.SendMessage("EnableFire",SendMessageOptions.DontRequireReceiver);
			// The name must end in an underscore and a number, which fire bullets raise by a fifth
			// using integer division: bullet_25 becomes bullet_30, but bullet_4 stays bullet_4.
			var splittedName = bullet1.name.Split('_');
			var meter = int.Parse(splittedName[splittedName.Length-1]);
			meter += meter/5;
			bullet1.name = bullet.name.ToLower()+"_"+meter;
		}
	}
	void Bomb_Loading(){
		var fillAmount = bomb_loading.GetComponent<Image>().fillAmount;
		// Adding 0.02 and re-invoking every 0.02 s takes about 51 calls, roughly one second of
		// scaled time, before the fill resets and the bomb is re-armed.
		fillAmount += .02f;
		if(fillAmount > 1){
			fillAmount = 0;	
			letShootBomb = true;
		}else{
			Invoke("Bomb_Loading",0.02f);
		}
		bomb_loading.GetComponent<Image>().fillAmount = fillAmount;
	}
	void GetAngle(Vector3 v){
		if(!enablePlayer || !luncher){
			return;
		}
		// For a nonzero dif.x, the cases scale dif so that its larger component has magnitude 1,
		// and the sign flip restores its direction, so the angle equals atan2 of dif. For dif
		// (2,4): deltaY is 2, dif2 is (0.5,1), the angle is 63.4° and the z rotation is 153.4°.
		var dif = luncher.position - v;
		float deltaY = dif.y/dif.x;
		var dif2 = Vector2.zero;
		if(deltaY >= 1){
			dif2.x = 1 / deltaY;
			dif2.y = 1;
		}else if(deltaY < 1 && deltaY >= 0){
			dif2.y = deltaY;
			dif2.x = 1;
		}else if(deltaY <= -1){
			dif2.x = -1 / deltaY;
			dif2.y = -1;
		}else if(deltaY > -1 && deltaY <= 0){
			dif2.y = deltaY;
			dif2.x = 1;
		}
		if(dif.x < 0){
			dif2 *= -1;
		}
		var euler = Mathf.Atan2(dif2.y,dif2.x) * Mathf.Rad2Deg;
		luncher.eulerAngles = Vector3.forward * (euler + 90);
	}
	void LetShootBullet(){
		letShootBullet = true;
	}
	void FireBullet(){
		fireBullet = true;
	}
	void BulletIndex(){
		bulletIndex = bulletCount;
		bomb_count = orginalBombCount;
		Dec_Bomb_Bar(bomb_count);
		bulletCount_ui.GetComponent<Text>().text = bulletIndex.ToString();
	}
	void Dec_Bomb_Bar(int bombCount){
		for(var i = 0 ; i < bomb_bar.childCount ; i++){
			var childName = i.ToString();
			var icon = bomb_bar.FindChild(childName);
			// Icons below bombCount are shown and the rest hidden, so 3 bombs show children 0, 1
			// and 2.
			if(i <= bombCount - 1){
				icon.renderer.enabled = true;
			}else{
				icon.renderer.enabled = false;
			}
		}
		bomb_bar_font.GetComponent<Text>().text = bombCount.ToString();
	}
	void Lose(){
		// Without the launcher, BulletFunction and GetAngle return early.
		if(luncher){
			Destroy(luncher.gameObject);
			enablePlayer = false;
		}
	}
	void EnablePlayer(bool b){
		enablePlayer = b;
	}
	void OnSetPoint(){
		PlayerPrefs.SetInt(Application.loadedLevelName + "_bombCount",bomb_count);
		PlayerPrefs.SetInt(Application.loadedLevelName + "_bulletCount",bulletIndex);
		PlayerPrefs.SetInt(Application.loadedLevelName + "_specialWeapon",specialWeaponIndex);
	}
	void OnResetPoint(){
		// A value of -1 marks a slot as unsaved, so OnCheckPoint keeps the current value for it.
		PlayerPrefs.SetInt(Application.loadedLevelName + "_bombCount",-1);
		PlayerPrefs.SetInt(Application.loadedLevelName + "_bulletCount",-1);
		PlayerPrefs.SetInt(Application.loadedLevelName + "_specialWeapon",-1);
		PlayerPrefs.SetString(Application.loadedLevelName + "_fireBullet","false");
	}
	void OnCheckPoint(){
		bulletIndex = PlayerPrefs.GetInt(Application.loadedLevelName + "_bulletIndex",bulletIndex);
		var saved = PlayerPrefs.GetInt(Application.loadedLevelName + "_bombCount",-1);
		if(saved != -1){
			bomb_count = saved;
		}
		saved = PlayerPrefs.GetInt(Application.loadedLevelName + "_bulletCount",-1);
		if(saved != -1){
			bulletIndex = saved;
		}
		saved = PlayerPrefs.GetInt(Application.loadedLevelName + "_specialWeapon",specialWeaponIndex);
		if(saved != -1){
			specialWeaponIndex = saved;
		}
		bulletCount_ui.GetComponent<Text>().text = bulletIndex.ToString();
		Dec_Bomb_Bar(bomb_count);
		specialWeapon_font.GetComponent<Text>().text = specialWeaponIndex.ToString();
	}
	void ShootSpecialWeapon(){
		// The shot itself comes 3 s later through ShootSpecialWeapon1, and the lock holds until
		// SpecialWeapon_Loading finishes.
		if(letShootSpecialWeapon && specialWeaponIndex > 0){
			specialWeaponJoy.audio.Play();
			EnableChatBoxForSpecialWeapon();
			letShootSpecialWeapon = false;
			specialWeaponIndex --;
			CalcBombsSpecialWeapon();
			SpecialWeapon_Loading();
		}
	}
	void SpecialWeapon_Loading(){
		var fillAmount =  specialWeapon_loading.GetComponent<Image>().fillAmount;
		// Adding 0.01 every 0.05 s takes about 101 calls, roughly five seconds, before the weapon
		// is re-armed.
		fillAmount += .01f;
		if(fillAmount > 1){
			fillAmount = 0;
			letShootSpecialWeapon = true;
		}else{
			Invoke("SpecialWeapon_Loading",.05f);
		}
		specialWeapon_loading.GetComponent<Image>().fillAmount = fillAmount;
	}
	void CalcBombsSpecialWeapon(){
		if(specialWeaponIndex < 0){
			return;
		}
		specialWeapon_font.GetComponent<Text>().text = specialWeaponIndex.ToString();
	}
	void EnableChatBoxForSpecialWeapon(){
		chatBox = Camera.main.transform.FindChild("chatBox").GetChild(0).gameObject;
		chatBox.SetActive(true);
		GameObject.FindWithTag("ChatBox").GetComponent<SpriteRenderer>().sprite = specialWeapon_chatBox;
		// The chat box stays up for 6 s, and the weapon message goes out at 3 s; both delays use
		// scaled time.
		Invoke("NotShownChatBox",6);
		Invoke("ShootSpecialWeapon1",3);
	}
	
	void ShootSpecialWeapon1(){
		// Without DontRequireReceiver, Unity logs an error if nothing on this object receives
		// SpecialWeapon.
		SendMessage("SpecialWeapon");
	}
	
	void NotShownChatBox(){
		chatBox.SetActive(false);
	}
	
	void EndLevel(bool b){
		specialWeapon_loading.GetComponent<Image>().fillAmount = 0;
		// Cancelling the reload loop leaves letShootSpecialWeapon false, since only that loop sets
		// it back to true.
		CancelInvoke("SpecialWeapon_Loading");
		letShootSpecialWeapon = false;
	}
}
