using UnityEngine;

public class DestroyOverTime : MonoBehaviour {

    //Destroy over time
    //Little script, but useful for singleshot prefabs like muzzle flashes, impacts etc

    public float lifeTime;

	void Update () {
        // Counts down by real frame time; a lifeTime of zero or less destroys the object on its
        // first Update.
        lifeTime -= Time.deltaTime;
		    if(lifeTime <= 0){
			    Destroy(gameObject);
		    }
	    }
    }
