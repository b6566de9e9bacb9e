/*
 * Rating prompt that other screens trigger through the static OpenRatingsWindow, which shows the
 * popup once enough plays have been counted. Each button stores the choice in SWPlayerPrefs and
 * moves the popup off-screen.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour {

	public UIButton rateB;
	public UIButton rateLaterB;
	public UIButton rateNeverB;
	
	public static RatePopup instance;
	
	void Awake(){
		instance=this;
	}
	
	void Start(){
		rateB.scriptWithMethodToInvoke=this;
		rateLaterB.scriptWithMethodToInvoke=this;
		rateNeverB.scriptWithMethodToInvoke=this;
		
		rateB.methodToInvoke="Rate";
		rateLaterB.methodToInvoke="RateLater";
		rateNeverB.methodToInvoke="NeverRate";
		
		rateB.Text=NativeCode.GetLocalizedStringFromTable("Rate Now!","Interface");
		rateLaterB.Text=NativeCode.GetLocalizedStringFromTable("Rate Later!","Interface");
		rateNeverB.Text=NativeCode.GetLocalizedStringFromTable("Never Rate!","Interface");	
	}
	
	public void Rate(){
		Application.OpenURL(SWProjectSettings.storeURL);
		SWPlayerPrefs.SetInt("rated",1);
		Close();
	}
	
	public void RateLater(){
		SWPlayerPrefs.SetInt("rateLater",1);
		SWPlayerPrefs.SetInt("gamePlayCountUntilRate",0);
		Close();
	}
	
	public void NeverRate(){
		SWPlayerPrefs.SetInt("rated",1);
		Close();
	}
	
	void Close(){
		this.transform.localPosition=new Vector3(1000f,1000f,this.transform.localPosition.z);
	}
	
	public static void OpenRatingsWindow(){
		// Once "rated" exists the popup is never shown again; both Rate and NeverRate set that
		// key. The popup also needs an instance in the scene.
		if(instance!=null && !SWPlayerPrefs.HasKey("rated")){
			int playsNeeded=2;
			
			// After Rate Later, the threshold rises from 2 to 4 plays, and RateLater resets the
			// counter to 0, so the count has to climb to 4 again.
			if(SWPlayerPrefs.HasKey("rateLater")){
				playsNeeded=4;
			}
			
			if(SWPlayerPrefs.GetInt("gamePlayCountUntilRate",0)>=playsNeeded){
				instance.transform.localPosition=new Vector3(0f,0f,instance.transform.localPosition.z);
			}
		}
	}
	
}
