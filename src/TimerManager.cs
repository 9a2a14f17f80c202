/*
 * Repeating timers keyed by any object. TimerManager.Run, meant to be called each frame, reads
 * Time.time and runs every item. TimerItem fires its callback once for each full delayTime since
 * its last mark, catching up on missed intervals.
 */
using System.Collections.Generic;

public class TimerItem{
	public float currentTime;
	public float delayTime;
	public System.Action callback;
	
	public TimerItem(float time, float delayTime, System.Action callback){
		this.currentTime = time;
		this.delayTime = delayTime;
		this.callback = callback;
	}
	
	public void Run(float time){
		float count = time - this.currentTime;
		if(count >= this.delayTime){
			int runTime = (int)(count / this.delayTime);
			// Registered at 0 with delay 2 and run at 5.5: count is 5.5, so two callbacks fire,
			// the remainder is 1.5, and the mark moves to 4, making the next fire due at 6.
			float remainder = count % this.delayTime;
			for(int i = 0; i < runTime; i++){
				if(callback != null){
					callback();
				}
			}
			this.currentTime = time - remainder;
		}
	}
}

public class TimerManager {
	public static float time;
	public static Dictionary<object, TimerItem> timerList = new Dictionary<object, TimerItem>();
	
	public static void Run(){
		time = UnityEngine.Time.time;
		// Iterating a copy lets callbacks register or unregister timers without breaking the loop.
		TimerItem[] items = new TimerItem[timerList.Values.Count];
		timerList.Values.CopyTo(items, 0);
		foreach(TimerItem item in items){
			if(item != null){
				item.Run(time);
			}
		}
	}
	
	public static void Register(object objectItem, float delayTime, System.Action callback){
		// A duplicate key keeps the existing timer. The start mark is the time from the last Run,
		// not the current time.
		if(!timerList.ContainsKey(objectItem)){
			TimerItem item = new TimerItem(time, delayTime, callback);
			timerList.Add(objectItem, item);
		}
	}
	
	public static void UnRegister(object objectItem){
		if(timerList.ContainsKey(objectItem)){
			timerList.Remove(objectItem);
		}
	}
}
