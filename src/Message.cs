/*
 * Drives two UI parts of a persistent canvas made from the Resources prefab
 * Prefabs/System/MessageCanvas. Exec shows text in the message window and enables the component so
 * Update counts the time down and hides it. Show slides the label window up to y 220 over half a
 * second. The timed Show, or Hide, then slides it to 260 and deactivates it, each step running as
 * a coroutine on this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// メッセージクラス
/// </summary>
public class Message : MonoBehaviour {

	/// <summary>
	/// 実行したメッセージ
	/// </summary>
	private string _currentText;

	/// <summary>
	/// 消すまでにかかる秒数
	/// </summary>
	[Range(1, 10)][SerializeField]
	private float untilTime = 5.0f;

	/// <summary>
	/// 経過時間カウント用
	/// </summary>
	private float	countTime;

	// 使用するゲームオブジェクト
	private GameObject	messageWindow;
	private Text		messageText;

	private GameObject	labelWindow;
	private RectTransform labelRect;
	private Text		labelText;

	public static Message singleton = null;

	public static Message GetInstance() {
		if( singleton == null ) {
			GameObject canvas = Resources.Load<GameObject>( "Prefabs/System/MessageCanvas" );
			// Instantiate runs the clone's Awake, which sets singleton before it is returned.
			Instantiate( canvas, Vector3.zero, Quaternion.identity );
		}
		return singleton;
	}

	void Awake() {
		if (singleton == null) {
			singleton = this;
		} else if (singleton != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		gameObject.name = "Message Canvas";

		messageWindow = transform.FindChild( "MessageWindow" ).gameObject;
		messageText = messageWindow.transform.FindChild( "Text" ).GetComponent<Text>();
		messageWindow.SetActive( false );

		labelWindow = transform.FindChild( "LabelWindow" ).gameObject;
		labelRect = labelWindow.GetComponent<RectTransform>();
		labelText = labelWindow.transform.FindChild( "Text" ).GetComponent<Text>();
		labelWindow.SetActive( false );

		// 最初はOFFで大丈夫
		this.enabled = false;
	}
	
	public static void Exec( string str, float time = -1 ) {
		GetInstance()._Exec( str, time );
	}
	private void _Exec( string str, float time = -1 ) {
		// メッセージ内の改行を用意
		_currentText = str.Replace(";", System.Environment.NewLine);
		// Semicolons in the input have become line breaks, so "A;B" shows on two lines.
		messageText.text = _currentText;
		messageWindow.SetActive( true );

		// A time of exactly -1 uses untilTime (1 to 10 seconds in the Inspector, 5 by default); a
		// new call replaces the text and restarts the countdown.
		if( time == -1 ) {
			countTime = untilTime;
		} else {
			countTime = time;
		}
		// Updateを動かすようにする
		this.enabled = true;
	}

	void Update() {
		// 0秒になったら終了
		countTime -= Time.deltaTime;
		// Once the remaining time reaches zero the window hides and the component disables itself,
		// stopping further Update calls.
		if( countTime <= 0 ) {
			// textを非アクティブにしてあとはスルー
			messageWindow.SetActive( false );
			this.enabled = false;
		}
	}

	public static void Show( string str ) {
		GetInstance()._Show( str );
	}
	private void _Show( string str ) {
		labelText.text = str;
		StartCoroutine( _ShowAnime() );
	}
	private IEnumerator _ShowAnime() {
		labelWindow.SetActive( true );
		float mx = 0;
		float my = labelRect.localPosition.y;
		// Slides linearly from the current y to 220 over 0.5 seconds with x fixed at 0; starting
		// at y 100, dy is 120 and y reaches 160 after 0.25 seconds.
		float dy = 220 - my;
		float showTime = 0.5f;
		float currentTime = 0;

		while( currentTime < showTime ) {
			currentTime += Time.deltaTime;
			labelRect.localPosition = new Vector2( mx, my + dy * (currentTime/showTime) );
			// WaitForSeconds(0) resumes on a later frame, so one step runs per frame.
			yield return new WaitForSeconds(0.0f);
		}
	}

	public static void Show( string str, float time ) {
		GetInstance()._Show ( str, time );
	}
	private void _Show( string str, float time ) {
		labelText.text = str;
		StartCoroutine ( _ShowAnime( time ) );
	}

	private IEnumerator _ShowAnime( float time ) {
		labelWindow.SetActive( true );
		float mx = 0;
		float my = labelRect.localPosition.y;
		float dy = 220 - my;
		float showTime = 0.5f;
		float currentTime = 0;

		while( currentTime < showTime ) {
			currentTime += Time.deltaTime;
			labelRect.localPosition = new Vector2( mx, my + dy * (currentTime/showTime) );
			yield return new WaitForSeconds(0.0f);
		}

		// After the slide-in the label stays for the given seconds, then slides from wherever it
		// stopped to y 260 and deactivates.
		yield return new WaitForSeconds(time);

		my = labelRect.localPosition.y;
		dy = 260 - my;
		currentTime = 0;

		while( currentTime < showTime ) {
			currentTime += Time.deltaTime;
			labelRect.localPosition = new Vector2( mx, my + dy * (currentTime/showTime) );
			yield return new WaitForSeconds(0.0f);
		}
		
		labelWindow.SetActive( false );
	}

	public static void Hide( float time = 0.5f ) {
		GetInstance()._Hide( time );
	}

	private void _Hide( float time = 0.5f ) {
		StartCoroutine( _HideAnime( time ) );
	}

	private IEnumerator _HideAnime( float time ) {
		float mx = 0;
		float my = labelRect.localPosition.y;
		// The duration is the given time; with 0 the loop never runs and the label deactivates at
		// once without moving.
		float dy = 260 - my;
		float showTime = time;
		float currentTime = 0;
		
		while( currentTime < showTime ) {
			currentTime += Time.deltaTime;
			labelRect.localPosition = new Vector2( mx, my + dy * (currentTime/showTime) );
			yield return new WaitForSeconds(0.0f);
		}
		
		labelWindow.SetActive( false );
	}
}
