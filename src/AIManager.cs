/*
 * Wakes all enemies grouped under this object once the player has fired. On the first frame that
 * GlobalInfo.MainGameInfo.isFired is true, Update sends SetTrigger to every direct child
 * transform, and setTriggerFlag stops it from sending again. This only happens when currentMission
 * is 1 to 15; any other value, including the default -1, leaves the children untriggered.
 * OnMarineArrived is a separate entry point that forwards EnemyInSight to every direct child.
 */
using UnityEngine;


/// <summary>
/// Mission 1 ~ 15 AI Trigger Setup
/// </summary>
public class AIManager : MonoBehaviour
{
	/// <summary>
	/// Must be set to a value from 1 to 15 for this manager to act; all of those missions get
	/// identical handling.
	/// </summary>
	public	int				currentMission = -1;
	/// <summary>
	/// Latches after the first broadcast, so each child receives SetTrigger once per manager.
	/// </summary>
	private	bool 		setTriggerFlag;
	
	
	
	void Start()
	{
		
	}
	
	void Update()
	{
		switch(currentMission)
		{
			// enemy AI 의 경우 최초 Start() 함수에 코드를 작성할 수 없다. 
			// 이유는 모든 코드는 해당 게임 오브젝트의 start(void) 함수가 시작 되어있기 때문, 따라서 AIManager 의 용도는
			// 각각의 AI stage 에 따른 SetTrigger 을 보낼 수 있는 관리자 역활을 추가한다. 
		case 1:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				// Iterating a Transform visits only its direct children, not deeper descendants.
				// DontRequireReceiver lets children without a SetTrigger method be passed over
				// without an error.
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			
			break;
			
		case 2:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 3:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 4:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 5:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 6:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 7:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 8:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 9:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 10:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 11:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 12:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 13:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 14:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
		case 15:
			if(setTriggerFlag == false && GlobalInfo.MainGameInfo.isFired)
			{
				setTriggerFlag = true;
				
				foreach(Transform t in transform)
				{
					t.SendMessage("SetTrigger" , SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
			
			
		// Missions outside 1 to 15 never trigger their children from here.
		default:
			
			break;
			
		}
		
	}
	
	
	/// <summary>
	/// Unlike Update, this broadcast has no latch, so each call sends EnemyInSight to every direct
	/// child again.
	/// </summary>
	public void OnMarineArrived()
	{
		foreach(Transform t in transform)
		{
			t.SendMessage("EnemyInSight" , SendMessageOptions.DontRequireReceiver);
		}
	}
}
