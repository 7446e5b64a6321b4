/*
 * Each GetResource call runs Resources.Load on the path and returns an ItemResponse holding an
 * ItemData, even when the object is null. A miss is marked Error, its message also goes to
 * _onError, and resourceType stays null; a hit is Success with the object's runtime type.
 * GetResourceItemAsObject skips the status and returns just the object, which is null on a miss.
 */
using System;
using UnityEngine;

/// <summary>
/// Loads the game's resources by path through Resources.Load and reports how each load went.
/// </summary>
public class ResourceManager : MonoBehaviour {

	public enum ResponseType
	{
		Success,
		Error,
		/// <summary>
		/// OK is the same value as Success, so a check against either name gives the same answer.
		/// </summary>
		OK = Success
	}

	public class ItemResponse {
		// The same values under the name the controllers use.
		public static class ResponseType
		{
			public const ResourceManager.ResponseType success = ResourceManager.ResponseType.Success;
		}

		public ResourceManager.ResponseType responseType;
		public string errMsg;
		public Type resourceType;
		public ItemData data;
	}

	public class ItemData {
		UnityEngine.Object obj;

		public ItemData(UnityEngine.Object _obj){
			obj = _obj;
		}

		public UnityEngine.Object GetObject(){
			return obj;
		}
	}

	public static ResourceManager instance = null;
	public bool Initialized = false;

	void Awake () {
		if (instance == null)
			instance = this;
		Initialized = true;
	}

	public ItemResponse GetResource(string _path, Action<string> _onError = null){
		ItemResponse response = new ItemResponse ();
		UnityEngine.Object obj = Resources.Load (_path);
		response.data = new ItemData (obj);
		if (obj == null) {
			response.responseType = ResponseType.Error;
			response.errMsg = "Resource not found: " + _path;
			if (_onError != null) _onError (response.errMsg);
		} else {
			response.responseType = ResponseType.Success;
			response.resourceType = obj.GetType ();
		}
		return response;
	}

	public UnityEngine.Object GetResourceItemAsObject(string _path){
		return GetResource (_path).data.GetObject ();
	}
}
