using UnityEngine;

public class beepcontrol : MonoBehaviour {

	public AudioClip beepsound;
	private bool isplaying;
	public static beepcontrol obj;
	
	// Use this for initialization
	void Start () {
		obj=this;
	}
	
	public void startBeepSound()
	{
		// The flag stops repeated calls from restarting the clip until stopBeepSound clears it.
		if(isplaying==false)
		{
			audio.clip=beepsound;
			audio.Play();
			isplaying=true;
		}
	}
	
	public void stopBeepSound()
	{
		isplaying=false;
		audio.Stop();
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
