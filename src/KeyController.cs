/*
 * Turns presses on an on-screen eight-way pad into axis values. Button handlers write -1 or 1 into
 * the shared instance's horizontal and vertical fields, and EndClick zeroes both. The static
 * GetPressKey methods read them back, creating the instance from the Resources prefab
 * Prefabs/System/KeyController on first use.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// キー操作クラス
/// </summary>
public class KeyController : MonoBehaviour {
	/// <summary>
	/// ボタンのクラス
	/// </summary>
	private class _Button {
		public string Key;
		public GameObject Object;
		public Image Img;
		public _Button( string key, GameObject obj ) {
			Key = key;
			Object = obj;
			Img = obj.GetComponent<Image>();
		}
	}
	private Dictionary<string, _Button> ButtonList = new Dictionary<string, _Button>();
	
	public GameObject keyPanel;

	private bool isOnKeyDown;
	private int horizontal;
	private int vertical;

	
	public static KeyController singleton = null;

	public static KeyController GetInstance() {
		if (singleton == null) {
			GameObject obj = Resources.Load<GameObject>( "Prefabs/System/KeyController" );
			// Instantiate runs the clone's Awake, which assigns singleton, so the return below
			// yields the new instance.
			GameObject KeyController = (GameObject)Instantiate(obj, Vector3.zero, Quaternion.identity);
			KeyController.name = "KeyController";
		}
		return singleton;
	}
	
	void Awake() {
		if (singleton == null) {
			singleton = this;
		} else if (singleton != this) {
			// A second instance destroys its own object and the first stays shared.
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		// ボタンを登録と初期化
		keyPanel = transform.FindChild( "KeyPanel" ).gameObject;
		// KeyPanel must hold the eight buttons named below; if one is missing FindChild returns
		// null and reading .gameObject throws.
		GameObject btn = keyPanel.transform.FindChild("Up").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("Bottom").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("Left").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("Right").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("UpLeft").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("UpRight").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("BottomLeft").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
		btn = keyPanel.transform.FindChild("BottomRight").gameObject;
		ButtonList.Add( btn.name, new _Button( btn.name, btn ) );
	}

	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickUp() {
		// Handlers write through singleton rather than this, so a press on any instance updates
		// the shared values.
		singleton.isOnKeyDown = true;
		// Only the vertical axis is set; horizontal keeps its last value until EndClick, so Left
		// then Up without a release reads (-1, 1).
		singleton.vertical = 1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickBottom() {
		singleton.isOnKeyDown = true;
		singleton.vertical = -1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickLeft() {
		singleton.isOnKeyDown = true;
		singleton.horizontal = -1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickRight() {
		singleton.isOnKeyDown = true;
		singleton.horizontal = 1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickUpLeft() {
		singleton.isOnKeyDown = true;
		singleton.vertical = 1;
		singleton.horizontal = -1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickUpRight() {
		singleton.isOnKeyDown = true;
		singleton.vertical = 1;
		singleton.horizontal = 1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickBottomLeft() {
		singleton.isOnKeyDown = true;
		singleton.vertical = -1;
		singleton.horizontal = -1;
	}
	/// <summary>
	/// ボタンの入力があったらコールされる
	/// </summary>
	public void OnClickBottomRight() {
		singleton.isOnKeyDown = true;
		singleton.vertical = -1;
		singleton.horizontal = 1;
	}
	/// <summary>
	/// ボタンの入力がなくなったらコールされる
	/// </summary>
	public void EndClick() {
		// Release zeroes both axes, so GetPressKey reads (0, 0) until the next press.
		singleton.isOnKeyDown = false;
		singleton.horizontal = 0;
		singleton.vertical = 0;
	}
	public static void SetActive( bool stat ) {
		// Showing or hiding the panel also creates the controller if it does not exist yet.
		GetInstance().keyPanel.SetActive( stat );
	}

	public static Vector2 GetPressKey() {
		return GetInstance()._GetPressKey();
	}
	private Vector2 _GetPressKey() {
		return new Vector2(singleton.horizontal, singleton.vertical);
	}

	public static int GetPressKey( string XorY ) {
		return GetInstance()._GetPressKey(XorY);
	}
	private int _GetPressKey( string XorY ) {
		// Only the exact string "X" selects the horizontal axis; "Y", any other text or null
		// returns vertical.
		if( XorY == "X" ) {
			return horizontal;
		} else {
			return vertical;
		}
	}
}
