/*
 * Darkens and brightens the whole view through one black Image on its own overlay canvas.
 * GetInstance builds the canvas, the Image and the Screen component on first use, and they survive
 * scene loads; FadeOut and FadeIn each start a coroutine on that singleton which moves the Image's
 * alpha over the given seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 画面のフェードクラス
/// Pictureのキャンバスより上に黒い板を一枚置くよ
/// </summary>
public class Screen : MonoBehaviour {
	/// <summary>
	/// キャンバスサイズ。Pictureと同じ
	/// </summary>
	private const int CANVAS_WIDTH = 640;
	private const int CANVAS_HEIGHT = 480;

	private Image fadeImage;				// 画面全体の黒いImage

	// シングルトン用インスタンス生成
	private static Screen _singleton = null;
	/// <summary>
	/// インスタンスが生成されているかどうかと、生成されていなかった場合の初期化
	/// </summary>
	public static Screen GetInstance() {
		if (_singleton == null) {
			// Canvasの作成と設定
			GameObject canvasObj = new GameObject( "Screen Canvas" );
			canvasObj.AddComponent<RectTransform>();
			Canvas canvas = canvasObj.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			// Pictureの1より上
			canvas.sortingOrder = 2;
			// AddComponent runs Awake at once, which stores this component in _singleton; the
			// lines below depend on that to reach fadeImage.
			canvasObj.AddComponent<Screen>();

			// 黒い板（最初は透明）
			GameObject obj = new GameObject( "Fade" );
			RectTransform rect = obj.AddComponent<RectTransform>();
			rect.sizeDelta = new Vector2( CANVAS_WIDTH, CANVAS_HEIGHT );
			rect.SetParent( canvasObj.transform, false );
			obj.AddComponent<CanvasRenderer>();
			_singleton.fadeImage = obj.AddComponent<Image>();
			_singleton.fadeImage.color = new Color( 0, 0, 0, 0 );
			// クリックは邪魔しない
			_singleton.fadeImage.raycastTarget = false;
		}
		return _singleton;
	}

	void Awake() {
		if (_singleton == null) {
			_singleton = this;
		} else if (_singleton != this) {
			Destroy(gameObject);
		}
		// シーンをまたいでもフェードを続けるよ
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 暗くするよ（αを0から1へ）
	/// </summary>
	public static void FadeOut( float time ) {
		GetInstance().StartCoroutine( GetInstance()._Fade( 0, 1, time ) );
	}

	/// <summary>
	/// 明るくするよ（αを1から0へ）
	/// </summary>
	public static void FadeIn( float time ) {
		GetInstance().StartCoroutine( GetInstance()._Fade( 1, 0, time ) );
	}

	private IEnumerator _Fade( float from, float to, float time ) {
		float currentTime = 0;
		// A time of 0 or less skips the loop, so the alpha goes straight to the end value and
		// there is no division by zero.
		while( currentTime < time ) {
			// For FadeOut(0.5) at 60 frames a second the alpha climbs by 1/30 a frame, 0, 0.033,
			// 0.067 and so on, for about 30 frames.
			fadeImage.color = new Color( 0, 0, 0, from + (to - from) * (currentTime / time) );
			currentTime += Time.deltaTime;
			yield return null;
		}
		// 最後はぴったり合わせる
		fadeImage.color = new Color( 0, 0, 0, to );
	}
}
