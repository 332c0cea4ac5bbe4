/*
 * Runs one bird's life in the scene. On start it adds a note particle effect and a ground shadow,
 * finds the shared factory, view and trophy components on the "GameController" object, reserves a
 * ground or branch spot from BirdFactory and flies there; after that it loops through idle and
 * behaviour cycles until it flies off screen or falls. Control passes through nested coroutines:
 * init waits for Fly, then starts Action, which runs Idle whenever the bird is grounded, and Idle
 * hands off to Behave. Update moves the CharacterController by moveDir every frame, so the
 * coroutines steer by setting moveDir and gravity. standPos, reserveNum, hitTarget and
 * actionStatus are state shared across these methods.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BirdController : MonoBehaviour  
{ 
	/// <summary>
	/// Downward acceleration that Update subtracts from moveDir.y each frame; Fly sets it to 0 so
	/// the bird holds its height, and Landing restores 20.
	/// </summary>
	public float gravity = 20;
	/// <summary>
	/// Velocity in units per second that Update passes to CharacterController.Move; the coroutines
	/// set it and Update only applies gravity to its y.
	/// </summary>
	public Vector3 moveDir;

	/// <summary>
	/// Level time at init; together with lifeRnd it decides when Behave sends the bird away.
	/// </summary>
	protected float lifeTime;
	/// <summary>
	/// Random.Range with ints excludes the maximum, so this is 10 to 239 seconds. Example: lifeTime
	/// 5 and lifeRnd 60 make every Behave from level time 65 onward call FlyAway.
	/// </summary>
	protected int lifeRnd;
   	/// <summary>
   	/// Last choice made by Behave (1 to 5, 0 before the first one). The next Idle reads it and
   	/// plays Habit when it is 2 (Eat) or 3 (Tweet).
   	/// </summary>
   	protected int behaveRnd;
   	/// <summary>
   	/// Loop flag for the flight loop in Fly; it is cleared only when a landing leaves the
   	/// controller grounded.
   	/// </summary>
   	protected bool isFlying;

  	protected BirdFactory birdFactory;
   	protected GameObject dropShadow;
  	protected MeshRenderer dropShadowMesh;
  	protected ViewController viewController;
    protected CharacterController controller; 
    protected BirdStatus status;    

    protected Vector3 targetPos;
    protected GameObject targetObj;

    protected ParticleSystem onpuParticle;

    /// <summary>
    /// Set by Idle's position checks; when true, Turn aims back toward the parent instead of
    /// picking a heading.
    /// </summary>
    protected bool outOfView = false;
    /// <summary>
    /// Holds "Ground", "Branch" or "FlyAway", or null before the first landing. It decides which
    /// reservation is released and whether Walk, Turn and Fly take their ground or branch paths.
    /// </summary>
    protected string standPos;
    /// <summary>
    /// Spot index taken from the reservation table's "num" entry; it is released with the matching
    /// set...Reservation(reserveNum, false) before being replaced or when the bird leaves.
    /// </summary>
    protected int reserveNum;
    /// <summary>
    /// Taken from the table's "branch" entry; on arrival Fly turns it into standPos.
    /// </summary>
    protected bool goBranch = false;
    /// <summary>
    /// Target the bird last landed on; Turn and dropBirdShadow read its parent's tag, and
    /// getHitTarget reports its name.
    /// </summary>
    protected GameObject hitTarget;
    /// <summary>
    /// Clip looped during Turn; its length sets when Turn crossfades back to Idle.
    /// </summary>
    protected string turnAnim = "Walk";
    protected string actionStatus;
    protected TrophyController trophyController;  
    protected GameObject gameController; 
    /// <summary>
    /// Set when another bird's trigger is entered. It makes Idle start Fly, which then takes a
    /// ground spot, and the flight clears it once it lands grounded.
    /// </summary>
    protected bool isHitBird = false;

    public virtual void Start()
	{ 
		// init runs as a coroutine so it can wait for the first flight to finish before Action
		// starts.
		StartCoroutine(init());         
	}  

	public virtual IEnumerator init()
	{						                 
		lifeTime = Time.timeSinceLevelLoad;     
        lifeRnd  = Random.Range(10,240);

    	// The note particle is parented to the bird so it moves with it; TweetAction plays and
    	// stops it.
    	GameObject onpu = (GameObject)Instantiate(Resources.Load("Particle/OnpuPrefab2"), transform.position+new Vector3(0,0.9f,0.8f), Quaternion.Euler(270,0,0));      
        onpu.transform.parent = transform;
    	onpuParticle = (ParticleSystem)onpu.GetComponent(typeof(ParticleSystem));		                        
        onpu = null;
        
    	controller = (CharacterController)transform.GetComponent(typeof(CharacterController));       		
        status     = (BirdStatus)transform.GetComponent("BirdStatus");   

		gameController = GameObject.Find("GameController");
		birdFactory    = (BirdFactory)gameController.GetComponent(typeof(BirdFactory));
		viewController = (ViewController)gameController.GetComponent(typeof(ViewController));  
		trophyController = (TrophyController)gameController.GetComponent(typeof(TrophyController)); 
         
  		// The shadow starts at y 0.01 and is parented to the bird's grandparent, not the bird, so
  		// Update and dropBirdShadow place it explicitly; transform.parent.parent must exist. Its
  		// scale is multiplied by bodySize.
  		dropShadow     = (GameObject)Instantiate(Resources.Load("Shadow/DropShadow"), new Vector3(transform.position.x, 0.01f, transform.position.z), Quaternion.identity);              
        dropShadowMesh = (MeshRenderer)dropShadow.GetComponent(typeof(MeshRenderer));        
        dropShadow.transform.parent = transform.parent.parent;
        dropShadow.transform.localScale = dropShadow.transform.localScale*status.bodySize;

        moveDir    = Vector3.zero;          

        
        // Example with groundRate 0.3: a roll of 0.25 reserves a ground spot; a roll of 0.6 tries
        // a branch and falls back to ground when no branch table comes back. The ground table is
        // indexed without a null check, so getGroundReservation must return one here.
        float firstTarget = Random.Range(0.0f,1.0f);
        Hashtable table;  
        if(firstTarget < status.groundRate){  
        	table      = birdFactory.getGroundReservation(reserveNum);  
        	
        }else{
        	table      = birdFactory.getBranchReservation(reserveNum); 
			               
        	if(table == null){
				table      = birdFactory.getGroundReservation(reserveNum); 			
			}
        }        
        reserveNum = (int)table["num"];
        targetObj  = (GameObject)table["target"];
        targetPos  = targetObj.transform.position;
        goBranch = (bool)table["branch"];
	    

        // Subclass hook that runs after the target is chosen and before the first flight.
        extInit();

        // Action starts only after the first flight has ended.
        yield return StartCoroutine(Fly());        
        StartCoroutine(Action());  
                   
	}   

	public virtual void extInit()
  {
    
  }      

  	public virtual void Update()    
    { 
       // The shadow's x and z follow the bird each frame; its y is left for dropBirdShadow.
       // Position is a struct, so each axis is changed by reading, editing and writing it back.
       Vector3 shadowPos = dropShadow.transform.position;
       shadowPos.x = transform.position.x;
       dropShadow.transform.position = shadowPos;
       shadowPos = dropShadow.transform.position;
       shadowPos.z = transform.position.z;
       dropShadow.transform.position = shadowPos;
 
       // Gravity builds up in moveDir.y: with gravity 20 and a 0.02 s frame, y drops by 0.4 each
       // frame until a coroutine resets moveDir.
       moveDir.y -= gravity*Time.deltaTime;
       controller.Move(moveDir*Time.deltaTime);

       // Falling below -1.5 counts as lost, and dead frees the spot and destroys the bird.
       if(transform.position.y < -1.5f){
       		dead();
       }
          
    }    

   	public virtual void OnTriggerEnter(Collider other)
	{	   	
		// Subclasses see every trigger through OnCustomTrigger before the bird check.
		OnCustomTrigger(other);

		// Matching is by tag and object name, so a bird with the same name as this one is ignored.
		if(other.tag == "Bird" && other.name != this.gameObject.name){
			print(gameObject.name+"/"+other.name+"/"+other.tag);
			isHitBird = true;
		}
	}   

	public virtual void OnCustomTrigger(Collider other)
	{
		
	}
   
   	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
    {        	     
    }    

   	public virtual string getStandPos()
	{
		return standPos;
	}	

	public virtual string getHitTarget()
	{	
		// Gives "none" before any landing; FlyAway compares the result with "bt6".
		return hitTarget!=null?hitTarget.name:"none";
	}
	
	public virtual string getActionStatus()
	{		
		return actionStatus;
	}

   public virtual IEnumerator Action()
   {
      // Time.time is never negative, so this loops for the bird's whole life; each grounded frame
      // runs one full Idle cycle before it checks again.
      while(Time.time >= 0){
      	
         if(controller.isGrounded){      	     	
            yield return StartCoroutine(Idle());  
         }
         
         yield return null;
      }
   }

   public virtual IEnumerator Idle()
   {              
   		// Right after a landing, horizontal motion is damped to 30% and the landing clip gets 0.1
   		// s.
   		if(animation.IsPlaying("Landing"))
   		{
			moveDir = moveDir * 0.3f;	 	
      		yield return new WaitForSeconds(0.1f);
  		}
  		       
        if(status.trophies.Length > 0){
  			trophyController.checkTrophy(status.trophies);
   		}   		

 		// Zeroes the rotation quaternion's x and z components (identity's are 0), which keeps the
 		// y and w that hold the heading, so the bird stands upright again.
 		Quaternion newRotation    = controller.transform.localRotation;
 		newRotation.x = Quaternion.identity.x;
 		controller.transform.localRotation = newRotation; 
 		
 		newRotation = controller.transform.localRotation;
 		newRotation.z = Quaternion.identity.z;
 		controller.transform.localRotation = newRotation; 
       			
        animation.CrossFade("Idle");                     
        actionStatus = "Idle";
        moveDir    = Vector3.zero;   
    
		// Only the first matching case runs: a shaken bird flies away, a bird hit by another
		// flies, and a bird that last ate or tweeted does its habit; then it waits 2 s.
		if(status.getShaked()){
       		yield return StartCoroutine(FlyAway());
        }else if(isHitBird){ 
        	yield return StartCoroutine(Fly());
        }else if(behaveRnd == 2||behaveRnd == 3){
			yield return StartCoroutine(Habit());
		}

        yield return new WaitForSeconds(2);

        // Viewport coordinates run 0 to 1 across the screen, so 0.1 and 0.9 mark a 10% margin.
        Vector3 view_pos = Camera.main.WorldToViewportPoint(transform.position);

        // Ground birds in the back area (z > 2.8) count as out of view when x > 0 or z > 4.5;
        // elsewhere they count as out of view near a screen edge or at z < -3. Example: (-1, 0, 3)
        // matches no case and keeps the previous outOfView. Birds that are not on the ground are
        // always in view.
        if(standPos == "Ground"){
	        if(this.transform.position.z > 2.8f){    
	        	if(this.transform.position.x > 0){
					outOfView = true; 
					yield return StartCoroutine(BackToView());
				}else if(transform.position.z > 4.5f){
					outOfView = true; 
					yield return StartCoroutine(BackToView());
		        }
			}else if(view_pos.x < 0.1f || view_pos.x > 0.9f || view_pos.y < 0.1f || view_pos.y > 0.9f || transform.position.z < -3){    					
				outOfView = true; 
		        yield return StartCoroutine(BackToView());
			}else{
				outOfView = false;
			}
		}else outOfView = false;

        // A shake can arrive while the behaviour runs, so the shake is checked again afterward.
        yield return StartCoroutine(Behave());
		if(status.getShaked()){
       		yield return StartCoroutine(FlyAway());
        }
    }

    public virtual IEnumerator Behave()
    {           	
      	// Random.Range(1,6) yields 1 to 5: 1 Turn, 2 Eat, 3 Tweet, 4 Fly, 5 Walk.
      	behaveRnd    = Random.Range(1,6);

  		// Once the bird has lived lifeRnd seconds since init, it flies away.
  		if(Time.timeSinceLevelLoad - lifeTime > lifeRnd){ 
        	yield return StartCoroutine(FlyAway());
        }
    
        switch(behaveRnd){
			case 1:                
				yield return StartCoroutine(Turn());		                  	             	                  
			    break;
			case 2:                
				yield return StartCoroutine(Eat());		                  	             	                  
			    break;
			case 3:                 
				yield return StartCoroutine(Tweet());		                  	             	                           	                                
			    break;
			case 4:
				yield return StartCoroutine(Fly());			  	           	           
			    break;  
			case 5:               
				yield return StartCoroutine(Walk());    			            
			    break;  
			default:		    		    
				yield return StartCoroutine(FlyAway());		
			    break;
  		}      

        yield return null;
    }

    public virtual IEnumerator Tweet()
    {        						        
        moveDir    = Vector3.zero;     		
        
        actionStatus = "Tweet";

		// With tweetRate 0.7, a roll of 0.8 plays Habit instead, and a roll of 0.5 tweets.
		float actRnd = Random.Range(0.0f,1.0f);

		if(actRnd > status.tweetRate){
			yield return StartCoroutine(Habit());		     	           			  			
			yield break;
		}
		       		
		yield return StartCoroutine(TweetAction());
	 
    	yield return null;
    }

    public virtual IEnumerator TweetAction()
    {
    	animation.wrapMode = WrapMode.Once;

		// Two tweets, each showing the note particle for 1 s.
		int cnt = 0;
		while (cnt < 2) 
		{ 						  			
			onpuParticle.Play();

			animation.Play("Tweet");	        	        
	        cnt++;
			yield return new WaitForSeconds(1);
			onpuParticle.Stop();
		} 

    	yield return null;
    }

    public virtual IEnumerator Habit()
    {    	      	        
        actionStatus = "Habit";
		
		string anim = "HabitAction";
				
		// Species that have a second habit clip pick one of the two with equal odds, because
		// Random.Range(0,2) yields 0 or 1.
		if(animation.GetClip("HabitAction2") != null){
			if(Random.Range(0, 2) == 0) anim = "HabitAction2";
		}

		animation.wrapMode = WrapMode.Once;
        animation.Play(anim);                          
        yield return new WaitForSeconds(1);
    	yield return null;
    }

    public virtual IEnumerator Eat()
    {      	    
        actionStatus = "Eat";

        moveDir    = Vector3.zero;

        animation.wrapMode = WrapMode.Once;	
        animation.Play("Eat"); 
                              
        yield return new WaitForSeconds(0.5f);  
    	yield return null;
    }

    public virtual IEnumerator Turn()
    {     
    	actionStatus = "Turn";
    	moveDir    = Vector3.zero;    	
    	    	
    	int turnAngle =0;   

  		// Because of short-circuiting, hitTarget is read only when standPos is not "Ground". The
  		// angle falls in [-180,180), and 0 becomes 9 so a turn is always visible.
  		if(standPos == "Ground" || hitTarget.transform.parent.tag == "Rock"){
  			turnAngle = Random.Range(-180,180); 
   			if(turnAngle == 0) turnAngle = 9;   		
		}else if(standPos == "Branch"){				
				
			// Branch birds use only a few headings: 245 on a HigherBranch and 180 otherwise, minus
			// 180 on even whole seconds. Example: Time.time 8.1 gives 0 instead of 180.
			if(hitTarget.transform.parent.tag == "HigherBranch"){
				turnAngle = 245;
			}else{
				turnAngle = 180;
			}			

			int time = (int)Time.time;
			if(time % 2 == 0) turnAngle = turnAngle-180;
		} 
    	
   		Quaternion rotation = Quaternion.Euler(transform.localRotation.x, turnAngle+transform.rotation.y, transform.localRotation.z);
   		// When out of view, the bird instead faces the parent's local x and z at its own height,
   		// which leads BackToView's walk back in.
   		if(outOfView){
   			Vector3 targetDirection = new Vector3(transform.parent.localPosition.x, transform.localPosition.y, transform.parent.localPosition.z)-transform.localPosition;
   			rotation = Quaternion.LookRotation(targetDirection);
   		}
   	
    	animation.wrapMode = WrapMode.Loop;
		animation.CrossFade(turnAnim);							

		// The crossfade to Idle starts 0.1 s before the clip ends. Example: a 0.6 s clip switches
		// from 0.5 s into the 1 s loop.
		float fadeTime = animation[turnAnim].length-0.1f;

   		float cnt = 0;
		while (cnt < 1) 
		{   					    				
			if(cnt>fadeTime) animation.CrossFade("Idle", 0.1f);
			cnt += Time.deltaTime; 							
			// A lerp factor of deltaTime*10 eases the bird toward the target rotation over the
			// one-second loop.
			controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 10);
			yield return null;
		}	
		
    	yield return null;
    }

    public virtual IEnumerator Walk()
    { 		
    	actionStatus = "Walk";

    	// Birds on a branch do not walk.
    	if(standPos == "Branch") yield break; 
    			
    	animation.wrapMode = WrapMode.Loop;
		animation.Play("Walk");
   		
   		float cnt = 0;    			
		while (cnt < 1) 
		{ 					    		    
       		cnt += Time.deltaTime; 
       		
       		// For one second, moveDir is reset each frame to forward at half walkSpeed; it stays
       		// set when Walk ends until BackToView or the next Idle zeroes it.
       		moveDir = transform.TransformDirection(Vector3.forward*0.5f*status.walkSpeed);		
			
			yield return null;
		}
		
    	yield return null;
    }

    public virtual IEnumerator Fly()
    {    
        actionStatus = "Fly";
       
        // The trigger sphere is removed for flight; Landing adds it back on the ground.
        SphereCollider collider = (SphereCollider)this.gameObject.GetComponent(typeof(SphereCollider));        
        if(collider)Destroy(collider);        

        Hashtable table;

    	// From the ground: unless the bird was hit, there is a groundRate chance it just walks;
    	// otherwise it asks for any branch (-1). A bird that was hit asks for a ground spot, and
    	// when no table comes back it stays put.
    	if(controller.isGrounded){     		
    		table = null;

  			if(standPos == "Ground"){  				
  				if(isHitBird == false){
  					float groundToGround  = Random.Range(0.0f,1.0f);
  					if(groundToGround < status.groundRate){
  						yield return StartCoroutine(Walk());  
  						yield break;
  					}

  					table = birdFactory.getBranchReservation(-1); 
        						
  				}else{
  					table      = birdFactory.getGroundReservation(reserveNum);    					
  				} 						
  				if(table == null) yield break;

				// The old ground spot is freed only once a new one is secured.
				birdFactory.setGroundReservation(reserveNum, false);        		
				reserveNum = (int)table["num"];        				
        				    							

				targetObj  = (GameObject)table["target"];
				targetPos  = targetObj.transform.position;
				goBranch = (bool)table["branch"];      				    		    				  				
  			}
		}

		// From a branch: a groundRate chance of a ground spot, otherwise another branch; the old
		// branch spot is freed once the new one is secured.
		if(standPos == "Branch"){
				
			float branchToBranch = Random.Range(0.0f,1.0f);
			if(branchToBranch < status.groundRate){
				table = birdFactory.getGroundReservation(-1);    						
			}else{
				table = birdFactory.getBranchReservation(reserveNum);   
			}
				    					
			if(table == null) yield break;
			
			birdFactory.setBranchReservation(reserveNum, false);    					
			reserveNum = (int)table["num"];
			
			targetObj  = (GameObject)table["target"];
			targetPos  = targetObj.transform.position;
			goBranch = (bool)table["branch"];
		}
        
 
        isFlying  = true;        
        
        // Layer 10 while flying; Landing sets 9 and FlyAway sets 13.
        gameObject.layer = 10;        

        controller.transform.LookAt(targetPos);
				
		animation.wrapMode = WrapMode.Loop;
		animation.Play("Flap");                
	       	   
        // With gravity 0, the fixed forward speed of 4 carries the bird straight at its target.
        gravity = 0;        
        moveDir    = transform.TransformDirection(Vector3.forward*4); 

        float dist;  
        Vector3 pos = Vector3.zero;       
		while(isFlying)
		{
			dropBirdShadow();

			dist = Vector3.Distance(targetPos, transform.position);	
			// Within 1.2 units, the bird levels out and moveDir loses 2·deltaTime of itself each
			// frame.
			if (dist <= 1.2f)
			{				
				Quaternion rotation = transform.localRotation;
			 	rotation.x = Quaternion.identity.x;
		     	rotation.z = Quaternion.identity.z;

				controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);	
				moveDir -= moveDir*Time.deltaTime*2;					     		

				// If the bird has not moved since the last frame near the target, it counts as
				// arrived (0.29 ≤ 0.3), so it cannot hang just short of the target.
				if(pos == transform.position){ 
					dist = 0.29f;
				}
				pos = transform.position;

		     	// Landing restores gravity so the bird drops; the loop keeps running until the
		     	// controller is grounded.
		     	if(dist <= 0.3f){   		     		
		     		if(goBranch){
						standPos = "Branch";
		            }else{ 
						standPos = "Ground";
		            }

		     		hitTarget   = targetObj;
		     		yield return StartCoroutine(Landing()); 

		     		if(controller.isGrounded){
  						isFlying = false; 
  						moveDir = Vector3.zero;  						 					
		     		
			     		// A flight caused by a bird collision ends here, without the closing Turn.
			     		if(isHitBird){
			     			isHitBird = false;
			     			yield break;
			     		}
			     		
						yield return new WaitForSeconds(0.3f);			     							    						     			
		     		}
		     	}else{
		     		// Between 0.3 and 1.2 units, the bird glides in.
		     		Glide();		     		
		     	}	     		       			
		     				 	    
		        
		     } 
		     yield return null;
		}
		
		yield return new WaitForSeconds(0.3f);	       			
		// A shaken bird skips the settling turn so Idle can send it away.
		if(!status.getShaked()) yield return StartCoroutine(Turn());	        		

        yield return null;
    }

    public virtual void Glide()
    {
        actionStatus = "Glide";  
		animation.wrapMode = WrapMode.Once;			
		animation.CrossFade("Glide", 0.1f);    	
    }

    public virtual IEnumerator Landing()
    {             	 			    			
		// Adds a trigger sphere (radius 0.7, centred 0.75 up) only on the ground and only when
		// none exists; OnTriggerEnter detects other birds through it.
		if(!gameObject.GetComponent(typeof(SphereCollider)) && standPos =="Ground"){
			SphereCollider sc = (SphereCollider)this.gameObject.AddComponent(typeof(SphereCollider));
			sc.isTrigger =true;
			Vector3 center = sc.center;
			center.y = 0.75f;
			sc.center = center;
			sc.radius = 0.7f;
		}
		
        actionStatus = "Landing";          
        controller.gameObject.layer = 9;                
    	gravity = 20;
        
		animation.wrapMode = WrapMode.Once;	
		animation.CrossFade("Landing", 0.05f); 
		yield return null;
    }

   public virtual IEnumerator FlyAway()
   {             	   
	    actionStatus = "FlyAway";	    
	   	// Any standPos other than "Ground" frees a branch spot.
	   	if(standPos == "Ground"){  						
				birdFactory.setGroundReservation(reserveNum, false); 				  				
  		}else{
  			birdFactory.setBranchReservation(reserveNum, false);  
  		}

        if(animation.isPlaying) animation.Stop();     

        isFlying  = true;        
        
        gameObject.layer = 13;

        
        // A shaken bird heads for GameController's fly-away point instead of its spawn point; when
        // that point's x equals the spawn x, samePos switches off the curved path.
        bool emergency = status.getShaked();      
		GameController gc = (GameController)gameController.GetComponent(typeof(GameController));              
        bool samePos   = false;
        
        targetPos = status.getSpawnPoint();
		
		if(emergency){
			targetPos = gc.getFlyAwayPos();
            if(gc.getFlyAwayPos().x == status.getSpawnPoint().x) samePos = true;
		}
		     
		// The target x is doubled (spawn x 6 becomes 12) and its height is set 3 above the bird.
		targetPos.x = targetPos.x * 2; 
        targetPos.y = transform.position.y+3;             
        
        bool curve = true;
        
        // The bird flies straight when samePos is set, it stands on "bt6", or at most one bird
        // remains; otherwise it turns toward the target each frame with a factor of 5·deltaTime.
        if(samePos || getHitTarget() == "bt6" || birdFactory.getBirdCount() <= 1){ 
	        controller.transform.LookAt(targetPos);
	        curve = false;
        }
        
        standPos = "FlyAway"; 
                          
		// Loops until this component is destroyed.
		while (this) 
		{ 
			dropBirdShadow(); 
													
			animation.Play("Flap");
                                       						
		   	moveDir    = transform.TransformDirection(Vector3.forward*5); 
		  
		 	if(curve) controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(targetPos-transform.position), Time.deltaTime * 5);
		     	     
		
		 	Vector3 view_pos = Camera.main.WorldToViewportPoint(transform.position);
		     	
		    
		 	// Once 20% past either side of the screen, the bird is removed from the factory list
		 	// and the name list, its status is cleaned up, and the shadow and bird are destroyed.
		 	if(view_pos.x < -0.2f || view_pos.x > 1.2f){
		 		birdFactory.setBirdsList(gameObject);				        								              			 		
			 	Destroy(dropShadow);	
				viewController.updateBirdNameList(status.getBirdIndex());
		        status.deleteExc();   
		          	        
		        Destroy(gameObject);              
			}					
		     				 	                     

		      yield return null;
		  }
		  yield return null;
      
    }

    public virtual IEnumerator BackToView()
    {
    	animation.wrapMode = WrapMode.Loop;
    	yield return StartCoroutine(Turn());        	
        yield return new WaitForSeconds(0.5f); 
        yield return StartCoroutine(Walk());         
        moveDir = Vector3.zero;
        yield return null;
    }

    public virtual void dead() 
    {          	
   		// Does the same cleanup as FlyAway's exit, but at once.
   		if(standPos == "Ground"){  
				birdFactory.setGroundReservation(reserveNum, false); 				 
  		}else{
  			birdFactory.setBranchReservation(reserveNum, false);
  		}

    	if(animation.isPlaying) animation.Stop();     

		birdFactory.setBirdsList(this.gameObject);
		Destroy(dropShadow);
		dropShadow = null;
        status.deleteExc();   
        viewController.updateBirdNameList(status.getBirdIndex());  
         
        Destroy(gameObject);        	
	}

	public virtual void dropBirdShadow()
	{  
		// Above height 1, the shadow shows only while landing on a rock, at hitTarget's y minus
		// half its local y scale; otherwise it is hidden.
		if(controller.transform.position.y > 1){
			if(actionStatus == "Landing" && hitTarget.transform.parent.tag == "Rock"){
				float posY = hitTarget.transform.position.y - hitTarget.transform.localScale.y*0.5f;
				Vector3 shadowPos = dropShadow.transform.position;
				shadowPos.y = posY;
				dropShadow.transform.position = shadowPos;		                
		        dropShadowMesh.enabled = true;
			}else{
				dropShadowMesh.enabled = false;	
			}
	        
		}else{
			// Near the ground, the shadow is hidden in the back-right area (z ≥ 2.8, x ≥ 0) and
			// otherwise shown at y 0.01.
			if(controller.transform.position.z >= 2.8f && controller.transform.position.x >= 0){
        		dropShadowMesh.enabled = false;        		
	        }else{
				dropShadowMesh.enabled = true;
				float posY = 0.01f;
				Vector3 shadowPos = dropShadow.transform.position;
				shadowPos.y = posY;
				dropShadow.transform.position = shadowPos;		
			}	        
		}	   
	}      

	// Species hooks: each is overridden, and called only, by the species controllers.
	public virtual IEnumerator SpecialTweet(){ yield break; }
	public virtual IEnumerator SpecialAction(){ yield break; }
	public virtual IEnumerator Back(){ yield break; }
	public virtual IEnumerator Trunk(){ yield break; }
	public virtual IEnumerator Hovering(){ yield break; }
	public virtual IEnumerator Dive(){ yield break; }
	public virtual IEnumerator AfterLanding(){ yield break; }
	public virtual IEnumerator searchBuddy(){ yield break; }
	public virtual IEnumerator TurnFront(){ yield break; }
	public virtual IEnumerator MoveSide(int dir){ yield break; }
	public virtual void spacialAnimation(){ }
	public virtual Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction){ return q; }
}
