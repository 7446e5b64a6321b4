using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Класс, который отвечает за события, которые надо будет учитывать для отслеживания хода игры
/// </summary>
public class EventManager : MonoBehaviour
{
	private static EventManager instance = null;
	List<SimpleEvent> eventsList = new List<SimpleEvent>();
	List<SimpleEvent> eventsLog = new List<SimpleEvent>();
	NPCBodyCounter npcBodyCounter;
	[HideInInspector]
	public bool isEventManagerCountedBots = false;
	/// <summary>
	/// Список не выполненных событий
	/// </summary>
	public List<SimpleEvent> GetEventsList()
	{
		return eventsList;
	}
	/// <summary>
	/// Список всех преиходивших событий
	/// </summary>
	public List<SimpleEvent> GetEventsLog()
	{
		return eventsLog;
	}

	public static EventManager Instance
	{
		get { return instance; }
	}
	public NPCBodyCounter NpcBodyCounter
	{
		get
		{
			return npcBodyCounter;
		}
	}
	void Awake()
	{
		if (instance == null)
			instance = this;
		else
			Debug.LogError("Double eventManagers in scene");
	}

	void Start()
	{
		StartCoroutine(Logic());
	}
	/// <summary>
	/// Waits until game logic and resources are ready before building the body counter; before
	/// that, queued events are not processed.
	/// </summary>
	IEnumerator Logic()
	{
		do
		{
			yield return new WaitForSeconds(0.1f);
		}
		while(!MainInGameLogic.GetInstance().Initialized || ResourceManager.instance==null || !ResourceManager.instance.Initialized);		//do not count bodies here
		npcBodyCounter = new NPCBodyCounter();
		isEventManagerCountedBots = true;
		while (true)
		{

			
			ProcessEvents();
			// Realtime wait so events keep being handled when time is scaled or paused.
			yield return new WaitForSecondsRealtime(0.1f);
			
		}
	}
	/// <summary>
	/// обработка всех событий
	/// </summary>
	void ProcessEvents()
	{
		// An event is removed once its handler returns true; the index steps back so the next one
		// is not skipped.
		for (int i = 0; i < eventsList.Count; i++)
		{
			if (OneEventProcessing(eventsList[i]))					//в случае успешного заканчивания события
			{
				eventsList.RemoveAt(i);								//удаление из листа
				i--;
			}
		}
	}
	/// <summary>
	/// Обработка одного события
	/// </summary>
	bool OneEventProcessing(SimpleEvent _event)
	{
		bool result = false;
		// Every handler shown returns true, so each event is handled once and then dropped.
		switch (_event.type)
		{
			case SimpleEvent.EventType.LevelStart:
				{
					result = LevelStart();
					break;
				}
			case SimpleEvent.EventType.LevelEnd:
				{
					result = LevelEnd();
					break;
				}
			case SimpleEvent.EventType.NPC_Death:
				{
					result = NPCDeath(_event.eventObject);
					break;
				}
			case SimpleEvent.EventType.CompanionUnconscious:
			{
				result = Companion();
				break;
			}
			default:
				{
					Debug.LogError("unknown eventType");					//Сюда никогда не должны попасть события.
					break;
				}
		}
		return result;
	}
	/// <summary>
	/// Добавление события
	/// </summary>
	public static void Invoke(SimpleEvent _event)
	{
		// Throws if no manager has awoken yet. The log keeps every event, so it grows for the
		// whole scene.
		_event.timeStamp = Time.time;
		instance.eventsList.Add(_event);
		instance.eventsLog.Add(_event);
	}

	bool LevelStart()
	{
		return true;
	}
	bool LevelEnd()
	{
		return true;
	}
	bool NPCDeath(UnityEngine.Object _object)
	{
		// Any object that is not a GameObject arrives as null in the counter.
		npcBodyCounter.OnNPCDeath(_object as GameObject);
		return true;
	}

	bool Companion()
	{
		OnScreenMessager.MessageToScreen("Companion unconscious",OnScreenMessager.MesswindowType.popup, 3f);
		return true;
	}
	/// <summary>
	/// Класс, описывающий события, которые могут произойти во время игры. Для каждого класса событий описывается список типичных событий.
	/// </summary>
	[Serializable]
	public class SimpleEvent
	{
		public SimpleEvent(EventType _type, UnityEngine.Object _object, string _tag="")
		{
			type = _type;
			isDone = false;
			eventObject = _object;
			tag = _tag;
		}
		public string tag;
		public EventType type;
		public bool isDone;

		public UnityEngine.Object eventObject;
		public float timeStamp;
		public enum EventType
		{
			NotDefined = 0, NPC_Death, LevelStart, LevelEnd, CompanionUnconscious,

		}
	}

}
