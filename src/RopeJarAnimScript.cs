/*
 * Swings this object endlessly about its x axis between -80 and 80 degrees; each iTween rotation's
 * completion callback starts the opposite one.
 */
using UnityEngine;

public class RopeJarAnimScript : MonoBehaviour {

	public float time=1;
	// Use this for initialization
	void Start () {
		  // OnComplete names the method as a string, so renaming a callback silently ends the
		  // loop.
		  iTween.RotateTo(gameObject,iTween.Hash("x",-80,"time",time,"easeType","easeInOutQuad","OnComplete","onComp1"));
	}
	void onComp1()
	{
		print("tween COmpleted");

		  iTween.RotateTo(gameObject,iTween.Hash("x",80,"time",time,"easeType","easeInOutQuad","OnComplete","onComp2"));

	}

	void onComp2()
	{
		print("tween COmpleted");
		  iTween.RotateTo(gameObject,iTween.Hash("x",-80,"time",time,"easeType","easeInOutQuad","OnComplete","onComp1"));
		
	}

}
