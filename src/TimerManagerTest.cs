/*
 * One-shot timers kept in a SortedList keyed by absolute due time. Callbacks registered for the
 * same due time share one list. Tick runs at most the earliest group per call once its time has
 * passed, then removes it. Clear drops everything pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventItem{
	public delegate void Func(object param);
	public Func callback;
	
	public object data;
	
	public EventItem(Func callback, object param){
		this.callback = callback;
		this.data = param;
	}
	
}

public class TimerManagerTest {
	public static float time;
	
	public static SortedList<float, List<EventItem>> timerList = new SortedList<float, List<EventItem>>();
	public static void Tick(){
		time = UnityEngine.Time.time;
		if(timerList.Count == 0){
			return;
		}
		
		// Only the earliest key is checked, so several overdue groups run one per Tick.
		KeyValuePair<float, List<EventItem>> item = timerList.First();
		if(time > item.Key){
			List<EventItem> items = item.Value;
			for(int i = 0; i < items.Count; i++){
				// Each callback receives the param stored at registration.
				items[i].callback(items[i].data);
			}
			timerList.Remove(item.Key);
		}
	}
	
	public static void Register(float delayTime, EventItem.Func callback, object param){
		// Converts the delay to an absolute time: Register(5, ...) at time 12 uses key 17.
		delayTime += UnityEngine.Time.time;
		if(!timerList.ContainsKey(delayTime)){
			timerList[delayTime] = new List<EventItem>();
		}
		timerList[delayTime].Add(new EventItem(callback, param));
	}
	
	public static void Clear(){
		timerList.Clear();
	}
}
