/*
 * Plays an intro cutscene by chaining timed Invoke calls. Start loops two smoke sprites and
 * advances captions every 8 seconds. Character tweens, eight effect objects and an eight-frame
 * water animation follow, then the scene-change object appears. Public methods continue the
 * sequence when called from outside, and textCount carries the caption state between them.
 */
using UnityEngine;

public class IntroControl : MonoBehaviour
{
	public GameObject water;
	public GameObject nhanvat;
	public GameObject khoito;
	public GameObject khoinho;
	public GameObject hieuung;
	public GameObject otext;
	public GameObject[] textArray;
	public GameObject[] hieuungArray;
	public GameObject changeScene;
	public GameObject showScene;
	private int hieuUngCount;
	
	private int khoinhocount=1;
	private int khoitocount=1;
	private int textCount=1;
	private int waterCount=1;
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating("AnimKhoiNho",0.2f,0.2f);
		InvokeRepeating("AnimKhoiTo",0.2f,0.2f);
		Invoke("NextText",8f);
	}
	
	void ChangeScene() 
	{
		changeScene.SetActive(true);
	}
	
	public void toLevelScene() 
	{
		PlayerPrefs.SetInt (Constant.INTRO_SCENE_PLAYED,1);
		PlayerPrefs.Save();
		
		Application.LoadLevel("LevelScene");
	}
	
	void AnimHieuUng() 
	{
		// Each 0.2 s tick activates one of hieuungArray[0..7], so the array needs at least 8
		// entries; the ninth tick hides the parent and starts the water.
		if(hieuUngCount<8) {
			hieuungArray[hieuUngCount].SetActive(true);
			hieuUngCount++;
		}
		else {
			CancelInvoke("AnimHieuUng");
			hieuung.SetActive(false);
			InvokeRepeating("AnimWater",0.2f,0.2f);
		}
	}
	
	void AnimWater() 
	{
		if(waterCount<9)
		{
			water.GetComponent<UISprite>().spriteName="n"+waterCount;
			waterCount++;
		}
		else 
		{
			CancelInvoke("AnimWater");
			Invoke("ChangeScene",2f);
		}
	}
	
	void AnimKhoiNho() {
		if(khoinhocount<3)
		{
			khoinhocount++;
			khoinho.GetComponent<UISprite>().spriteName="khoi"+ khoinhocount;
		}
		else
		{
			khoinhocount=1;
			khoinho.GetComponent<UISprite>().spriteName="khoi"+ khoinhocount;
		}
	}
	
	void AnimKhoiTo() {
		if(khoitocount<2)
		{
			khoitocount++;
			khoito.GetComponent<UISprite>().spriteName="khoito"+ khoitocount;
		}
		else
		{
			khoitocount=1;
			khoito.GetComponent<UISprite>().spriteName="khoito"+ khoitocount;
		}
	}
	
	public void NextText()
	{
		// textCount 1 and 2 show captions 1 and 2; at 3 the box closes and tween 0 plays; values
		// above 3, reached through showLastText, play tween 1.
		if(textCount<3)
		{
			for (int i=0;i<textArray.Length;i++)
			{
				textArray[i].SetActive(false);
			}
			textArray[textCount].SetActive(true);
			textCount++;
			// Cancelling first leaves only one NextText pending if this was called early.
			CancelInvoke("NextText");
			Invoke("NextText",8f);
		}
		else if(textCount==3){
			
			otext.GetComponent<UIScaleAnimation>().close();
			nhanvat.GetComponents<TweenPosition>()[0].PlayForward();
		} else {
			otext.GetComponent<UIScaleAnimation>().close();
			nhanvat.GetComponents<TweenPosition>()[1].PlayForward();
		}
		
	}
	
	
	public void showLastText()
	{
		otext.GetComponent<UIScaleAnimation>().open();
		for (int i=0;i<textArray.Length;i++)
		{
			textArray[i].SetActive(false);
		}
		// After NextText reaches 3, this shows caption 3 and moves textCount to 4, so textArray
		// needs four entries.
		textArray[textCount].SetActive(true);
		textCount++;
		CancelInvoke("NextText");
		Invoke("NextText",8f);
	
	}
	
	public void FloatNhanVat() 
	{
	
		nhanvat.GetComponents<TweenPosition>()[2].PlayForward();
		InvokeRepeating("AnimHieuUng",0.2f,0.2f);
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
