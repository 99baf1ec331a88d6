/*
 * Plays sprite-sheet animations by moving the material's main texture offset, with columns as
 * frames and rows as animations. Start derives one vertical offset per row from the texture scale.
 * Each startAnimation call picks a row and steps a frame counter that wraps inside a frame range;
 * the other overloads only set that range and the reset before stepping.
 */
using UnityEngine;

public class ImageAnimator : MonoBehaviour {
	
	float[] positonOfY;
	Vector2 texturescale;

	int resetValue;
	private int animationCounter;
	private int lastNr;
	private int animationLeght;
	
	void Start () {
		texturescale  = this.renderer.material.GetTextureScale("_MainTex");

		int scaleNr = Mathf.CeilToInt(1/ texturescale.y);
		positonOfY = new float[scaleNr];
		float pos = 0;

		// Rows are counted from the top: with scale.y 0.25 there are 4 rows, and row 0 gets offset
		// 0.75 while row 3 gets 0.
		for(	int i = scaleNr-1 ;i>=0;i--){
			positonOfY[i] = pos;
			pos += texturescale.y;
		}
	}

	public void startAnimation(int nr ){
		lastNr = nr;
		// After the last frame the counter wraps to resetValue, so it cycles from resetValue
		// through animationLeght-1.
		if(animationCounter < animationLeght -1){
			animationCounter++;
		}else{
			animationCounter = resetValue;
		}
		

		Vector2 offsetWanted = new Vector2( animationCounter*texturescale.x, positonOfY[nr]);
		this.renderer.material.SetTextureOffset("_MainTex", offsetWanted); 
	}

	
	public void startAnimation(int nr, bool reset){
		if(reset){
			animationCounter = resetValue;
		}
		startAnimation(nr);
	}

	
	public void startAnimation(int nr, int animationLeght ){
		resetValue = 0;
		this.animationLeght = animationLeght;
		startAnimation(nr);
	}
	
	public void startAnimation(int nr, int animationLeght, bool reset){
		resetValue = 0;
		this.animationLeght = animationLeght;
		startAnimation(nr, reset);
	}

	/// <summary>
	/// The range restarts only when resetValue changes or reset is set. Length counts from
	/// resetValue, so length 3 with resetValue 2 plays frames 2, 3 and 4.
	/// </summary>
	public void startAnimation(int nr, int animationLeght, bool reset, int resetValue){
		if(this.resetValue != resetValue || reset){
			this.resetValue = resetValue;
			this.animationLeght = animationLeght+resetValue;
			animationCounter = resetValue;
		}

		startAnimation(nr, reset);
	}


	public void animate(int[] param){
		startAnimation(param[0],param[1], (param[2]==0)?false:true);
	} 

	/// <summary>
	/// Expects "row,length[,reset[,resetValue]]". Any reset text other than "0" counts as true, and
	/// a field that is not an integer makes int.Parse throw.
	/// </summary>
	void Animate(string param){
		string[] values = param.Split(','); 

		switch(values.Length){
		case 2:
			startAnimation(int.Parse(values[0]),
			               int.Parse(values[1]));
			break;
		case 3:
			startAnimation(int.Parse(values[0]),
			               int.Parse(values[1]),
			               (values[2].Equals("0"))?false:true
			               );
			break;
		case 4:
			startAnimation(int.Parse(values[0]),
			               int.Parse(values[1]),
			               (values[2].Equals("0"))?false:true,
			               int.Parse(values[3])
			               );
			break;

		default:
			Debug.LogError("you need 2-4 comma seperatet Paramter int,int,[01],[01]");
			break;
		}
	}

	public void nextFrame(){
		startAnimation(lastNr );
	}

}
