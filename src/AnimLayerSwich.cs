/*
 * Drives two Animator layers: layer 1 is fully on or off with talk, and layer 2 takes emotion as
 * its weight. Update reapplies both every frame, so inspector changes show at once, and the
 * layerCount checks skip layers the controller lacks.
 */
using UnityEngine;

public class AnimLayerSwich : MonoBehaviour {
	
	public bool talk=true;	
	public float emotion;
	public bool rankos;
	public bool galva;
	public bool kojos;
	public bool special;

	private Animator character_anim;

	// Use this for initialization
	void Start () {
	character_anim=GetComponent<Animator>();
	Talk(talk);	
	}
	
	// Update is called once per frame
	void Update () {
			if(character_anim.layerCount>=2){character_anim.SetLayerWeight(1,BoolToInt(talk));}
			if(character_anim.layerCount>=3){character_anim.SetLayerWeight(2,emotion);}
	}

	public void Talk(bool param)
	{
		if(character_anim.layerCount>=2)
		{
			if(param==true)
			{
				character_anim.SetLayerWeight(1,1);
			}
			else
			{
				character_anim.SetLayerWeight(1,0);
			}
		}
		talk=param;
	}

	private int BoolToInt(bool param)
	{
		return param ? 1 : 0;
	}

}
