/*
 * Runs a countdown shown as numbered sprites and messages each configured target when it reaches
 * zero. Init runs on every enable and resets the number; Update drains the back sprite's fill by
 * one per second and steps the number each time the fill empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountDown : MonoBehaviour {
	public UISprite backSprite;
	public UISprite numberSprite;
	public int numberStart;
	
	int numberCurrent;
	
	public GameObject frontObject;
	
	/// <summary>
	/// Targets messaged when the count reaches zero; entries whose object is null are skipped.
	/// </summary>
	public List<SendObject> sendObjects;
	
	[System.Serializable]
	public class SendObject
	{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;
	}
	
	bool countDownFlag = true;
	
	void Awake()
	{
		
	}
	
	void OnEnable()
	{
		Init ();
	}
	
	public void Init()
	{
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive(true);
		}

		numberCurrent = numberStart;
		countDownFlag = true;
		numberSprite.spriteName = "num_"+numberCurrent;
	}
	
	public void End()
	{
		if( gameObject.activeSelf )
		{
			gameObject.SetActive(false);
		}
	}
	
	void Update () 
	{
		// While frontObject is set and active, the fill does not drain, which pauses the count.
		if( frontObject != null )
		{
			if( !frontObject.activeSelf && countDownFlag )
			{
				backSprite.fillAmount -= Time.deltaTime;
			}
		}
		else if( countDownFlag )
		{
			backSprite.fillAmount-=Time.deltaTime;
		}
		
		if( backSprite.fillAmount <= 0 )
		{
			backSprite.fillAmount = 1;
			numberCurrent -- ;
			numberSprite.spriteName = "num_"+numberCurrent;
			// With numberStart 3 the digits go num_3, num_2, num_1, num_0 over about three
			// seconds, and the messages go out when 0 is reached.
			if( numberCurrent == 0 )
			{
				for( int ii = 0;ii < sendObjects.Count; ii++ )
				{
					if( sendObjects[ii].sendObject != null )
					{
						sendObjects[ii].sendObject.SendMessage( sendObjects[ii].methodName , sendObjects[ii].stringParam,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called by message; the countdown stays stopped until Init runs again, as on the next enable.
	/// </summary>
	void CountDownStop()
	{
		countDownFlag = false;
	}
} 
