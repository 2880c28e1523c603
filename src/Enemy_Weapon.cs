/*
 * Aims a launcher at the player and fires bullets in bursts. Update keeps the launcher turned
 * toward the player and schedules Shoot while the player is within distanceToShoot, on a Day level
 * or during an alert. Each Shoot schedules the next one: a short gap within a burst, or a longer
 * pause once the burst's shot count runs out. A pending shot is cancelled when the player leaves
 * range, the enemy leaves the screen, the enemy breaks or the alert ends.
 */
using UnityEngine;

public class Enemy_Weapon : MonoBehaviour {

    public bool shootOnUp;
    public float distanceToShoot = 10;
    public Transform luncher;
    public Transform shootPosition;
    public GameObject bullet;
    public GameObject particle_luncher;
    public float onStart_minSec_shoot = 1;
    public float onStart_maxSec_shoot = 2;
    public float minSec_shoot = 1;
    public float maxSec_shoot = 2;
    public int minShootTime = 1;
    public int maxShootTime = 3;
    public float minDelayBetweenShoots = 0.2f;
	public float maxDelayBetweenShoots = 0.6f;
    private int shootCount;
	private float delayBetweenShoots;
    private float zAngle;
	private float dist;
	private bool onAlert;
	private bool onStart;
	private string levelName;
	Transform player;
	Transform centerObject;
	void Awake(){
		// Bomb weapons fire one shot per burst.
		if(bullet.name.Contains("Bomb")){
			minShootTime = 1;
			maxShootTime = 1;
		}
        luncher = transform.FindChild("luncher");
        if (luncher)
        {
            shootPosition = luncher.FindChild("shootPosition");
        }
		levelName = Application.loadedLevelName;
		player = GameObject.FindWithTag("Player").transform;
		if(transform.FindChild("centerPos")){
			centerObject = transform.FindChild("centerPos");
		}else{
			centerObject = transform;
		}
	}
	// Use this for initialization
	void Start () {
		delayBetweenShoots = Random.Range(minDelayBetweenShoots, maxDelayBetweenShoots);
        // Random.Range with ints excludes the upper bound, hence the + 1; with 1 and 3 the count
        // is 1, 2 or 3.
        shootCount = Random.Range(minShootTime, maxShootTime + 1);
		if(levelName.Contains("Day")&& luncher){
			
			Invoke("Shoot",Random.Range(minSec_shoot,maxSec_shoot));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(luncher)
        {
			dist = Vector2.Distance(centerObject.position, player.position);
			if(dist<distanceToShoot && (levelName.Contains("Day")||onAlert))
			{
						// The IsInvoking check keeps Update from adding a new shot every frame
						// while one is pending.
						GetAngle(shootPosition.position,player.position);
						onStart = true;
						if(!IsInvoking("Shoot")){
							if(onStart){
								Invoke("Shoot", Random.Range(onStart_minSec_shoot,onStart_maxSec_shoot));
							}else{
								Invoke("Shoot", Random.Range(minSec_shoot, maxSec_shoot));
							}
						}
			}else{
					onStart = false;
					CancelInvoke("Shoot");				
			}
		}
	}
    /// <summary>
    /// Scales the offset from des to src so its larger component is 1, keeping its direction, and
    /// turns the launcher to that angle plus 90 degrees; e.g. offset (-4, 2) has slope -0.5, giving
    /// (1, -0.5), which is flipped to (-1, 0.5) because x is negative: about 153.4 degrees, so the
    /// launcher's z becomes about 243.4.
    /// </summary>
    void GetAngle(Vector3 src, Vector3 des)
	{
		Vector3 dis = (src - des);
		float slope = dis.y/dis.x;
		Vector2 direction =Vector2.zero ;
		if(slope >= 1)
        {
			direction.x = 1 / slope;
			direction.y = 1;
		}else 
		if(slope < 1 && slope >= 0)
        {
			direction.y = slope;
			direction.x = 1;
		}else
		if(slope <= -1)
        {
			direction.x =  -1/slope;
			direction.y  = -1;
		}else
		if(slope > -1 && slope <= 0)
        {
			direction.y =  slope;
			direction.x  = 1;
		}

		if(dis.x<0){
			direction *= -1;
		}
		zAngle =  ((Mathf.Atan2(direction.y,direction.x)*Mathf.Rad2Deg));
			luncher.localEulerAngles=Vector3.forward*(zAngle+90);
	}

    void Shoot()
    {
		Vector3 v = Camera.main.WorldToViewportPoint(transform.position);
		// Once the enemy is more than 5% outside the viewport it stops firing; Update schedules a
		// shot again on its next frame with the player in range.
		if(v.x>1.05f || v.x<-0.05f || v.y>1.05f || v.y<-0.05f){
			onStart = false;
			CancelInvoke("Shoot");
			return;
		}

		if(!luncher){
			return;
		}
		
		dist = Vector2.Distance(transform.position, player.position);
		if(dist<distanceToShoot)
        {
			GameObject p = null;
			GameObject go = (GameObject)Instantiate(bullet, shootPosition.position, transform.rotation);
            if (particle_luncher)
            {
                p = (GameObject)Instantiate(particle_luncher, shootPosition.position, transform.rotation);
                p.transform.SetParent(luncher);
            }
            go.transform.SetParent(luncher);
            // Parenting to the launcher and zeroing local angles gives the bullet the launcher's
            // rotation, which it keeps after being detached.
            go.transform.localEulerAngles = Vector3.zero;
            
            go.transform.SetParent(null);
            if(go.transform.localScale.x>0){
				go.transform.localScale = Vector3.one;
			}
            go.name = ("enemy_bullet_" + bullet.name).ToLower();
            shootCount--;
            if (shootCount <= 0)
            {
                Invoke("Shoot", Random.Range(minSec_shoot, maxSec_shoot));
                shootCount = Random.Range(minShootTime, maxShootTime + 1);
            }
            else
            {
                Invoke("Shoot", delayBetweenShoots);
            }
        }		
        else
        {
			// Out of range nothing is scheduled; the burst is rolled again for when Update resumes
			// firing.
			delayBetweenShoots = Random.Range(minDelayBetweenShoots, maxDelayBetweenShoots);
			shootCount = Random.Range(minShootTime, maxShootTime + 1);
        }
    }

    void OnBroken()
    {
		if(luncher){
			Destroy(luncher.gameObject,0.1f);
		}
		CancelInvoke("Shoot");
    }

	void OnAlert(bool b){
		onAlert = b;
		if(onAlert && !IsInvoking("Shoot")){
			Invoke("Shoot",Random.Range(onStart_minSec_shoot,onStart_maxSec_shoot));
	}
		if(!onAlert){
			CancelInvoke("Shoot");	
		}
	}
}
