using UnityEngine;

public class ParticleAutoDestory : MonoBehaviour {

	public float m_fDestoryTime = 5.0F;

	public delegate void OnParticleDestory(GameObject objParticle);
	public OnParticleDestory OnDestroy;
	// Use this for initialization
	void Start ( ) 
	{ 

	}
	
	// Update is called once per frame
	void Update ( ) 
	{ 
		// Counts down scaled game time, so with a time scale of zero the object is never removed.
		m_fDestoryTime -= Time.deltaTime;
		if (m_fDestoryTime <= 0.0F) 
		{ 
			// The callback runs before the object is destroyed, so it can still read the object.
			if(OnDestroy != null)
			{
				OnDestroy(gameObject);				
			}

			DestroyObject(gameObject); 
		}
	}
}
