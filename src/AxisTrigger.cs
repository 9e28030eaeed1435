/*
 * When something enters, sends it ChangeAxisToRight0 or ChangeAxisToLeft0 with this trigger's x
 * and z, ignoring objects that have no receiver. It then calls Registry.returnActiveAxis if an
 * axis is already active and records this one as the active axis.
 */
using UnityEngine;

public class AxisTrigger : MonoBehaviour {
	
	public bool toRight=true;
	
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
	}
	
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		float[] position=new float[2];
		
		position[0]=transform.position.x;
		position[1]=transform.position.z;
		
		if(toRight==true)
		other.transform.SendMessage("ChangeAxisToRight0",position, SendMessageOptions.DontRequireReceiver);
		else
		other.transform.SendMessage("ChangeAxisToLeft0",position, SendMessageOptions.DontRequireReceiver);
		
		if(Registry.activeAxis!=null)
		{
			Registry.returnActiveAxis();
		}
		
		Registry.activeAxis=this;
	}
}
