/*
 * Plays short sprite animations from a pool of 128 hidden child objects under one persistent
 * "Effecter" object. Awake reads effect settings from the Resources text asset Data/effect into a
 * dictionary keyed by effect name. Play looks up the entry and claims the first inactive slot. It
 * sets the slot's Animator controller and transform, may call Sound.PlaySE, activates the slot,
 * then starts a coroutine that deactivates it after the entry's time, which frees the slot again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;		// List使うからね。

/// <summary>
/// エフェクトクラス
/// Unityのアニメーションでエフェクトを制御するよ
/// </summary>
public class Effect : MonoBehaviour {
	/// <summary>
	/// 同時に発生できる最大数を定めるよ。
	/// </summary>
	private const int MAX_SPRITE_NUM = 128;

	/// <summary>
	/// スプライトのクラス
	/// <para>スプライトの生成とアニメの再生にしか使わないから簡易的に書いたよ。</para>
	/// </summary>
	private class _Sprite {
		public int ID;							// 管理用に使っているID番号
		public GameObject Obj;					// スプライトのゲームオブジェクト
		public SpriteRenderer Spr;				// スプライトのコンポーネント
		public Animator Anime;					// Mecanim対応だよ。チュートリアルが詳しく書いてるよ。

		// コンストラクタ初期化用
		public _Sprite( int id, GameObject obj ) {
			ID = id;
			Obj = obj;		// オブジェクトは別に管理してるけど、お手軽に参照できるからさ
			Spr = obj.GetComponent<SpriteRenderer>();		// スプライト
			// Each slot draws at 1000 plus its index within the "Effect" sorting layer, so slot 0
			// uses 1000, slot 127 uses 1127, and a higher slot draws over a lower one.
			Spr.sortingOrder = 1000 + id;
			Anime = obj.GetComponent<Animator>();			// MecanimなAnimator要素
		}
	}
	/// <summary>
	/// スプライトのリスト
	/// </summary>
	private List<_Sprite> SpriteList = new List<_Sprite>();							// 今回はListにしてるよ。配列でもいいけど。

	/// <summary>
	/// エフェクトのデータクラス
	/// <para>Dictionaryで管理するから、Keyを作って登録するよ</para>
	/// </summary>
	private class _Data {
		public string	Key;							// 各ループデータのキー
		public string	Path;							// Animator Controler のリソースパス
		public RuntimeAnimatorController AnimationController;		// Animator Controller
		public float	Time;							// 終了までの時間

		/// <summary>
		/// <para>srcPath : _AnimatorController のリソースパス</para>
		/// </summary>
		public _Data( string key, string path, float time, string se ) {
			Key = key;
			Path = path;
			AnimationController = Resources.Load<RuntimeAnimatorController>("Anime/Effect/" + path);
			Time = time;
			SE = se;
		}

		/// <summary>
		/// Holds "-" when the effect has no sound, which _Play tests before calling Sound.PlaySE.
		/// </summary>
		public string	SE;								// SE
	}
	/// <summary>
	/// Animationのデータリスト
	/// </summary>
	Dictionary<string, _Data> EffectData = new Dictionary<string, _Data>();


	// シングルトン用インスタンス生成
	private static Effect _singleton = null;
	/// <summary>
	/// インスタンスが生成されているかどうかと、生成されていなかった場合の初期化
	/// </summary>
	public static Effect GetInstance() {
		if (_singleton == null) {
			// Effect用オブジェクトの作成と初期化
			GameObject parentObj = new GameObject( "Effecter" );
			// AddComponent runs the new component's Awake at once, which sets _singleton and loads
			// the data, so the loop below can already use _singleton.SpriteList.
			parentObj.AddComponent<Effect>();

			// Spriteを生成しておく。
			for( int i = 0; i < MAX_SPRITE_NUM; i ++ ) {
				GameObject obj = new GameObject( "Effect" );
				SpriteRenderer sprt = obj.AddComponent<SpriteRenderer>();
				sprt.sortingLayerName = "Effect";
				// Both components must exist before the _Sprite constructor runs, since it fetches
				// them with GetComponent and sets the sorting order.
				obj.AddComponent<Animator>();
				// 作る前に定義しよう
				obj.name = "Effect" + i;
				// 親を指定
				obj.transform.SetParent( parentObj.transform, false );
				// とりあえずアクティブは解除しておく
				obj.SetActive( false );
				// リストに格納。
				_singleton.SpriteList.Add( new _Sprite( i, obj ) );
			}
			
		}
		return _singleton;
	}

	// シングルトンの始まり
	void Awake() {
		// The first instance to wake becomes the shared one; any later instance destroys its own
		// object.
		if (_singleton == null) {
			_singleton = this;
		} else if (_singleton != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		
		// Dictionary(MAP)にデータを格納しておくよ
		_LoadData();
	}

	/// <summary>
	/// エフェクトのデータをテキストから
	/// </summary>
	private void _LoadData() {
		TextAsset asset = Resources.Load<TextAsset>("Data/effect");
		if( asset == null ) {
			Debug.LogError("エフェクトの設定ファイルが見つからないよ！");
			Debug.LogError("ファイル名と場所を確認してね。Resources/Data/effect だよ！");
			return;
		}
		string[] lines = asset.text.Split( new string[]{ "\r\n", "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries );
		foreach( string line in lines ) {
			if( string.IsNullOrEmpty(line) || line.StartsWith("//") || line.StartsWith("#") ){
				continue;
			}
			// Each data line needs at least four comma-separated fields: key, controller path,
			// lifetime in seconds and sound name; fewer fields throw an index error and a
			// non-numeric third field makes float.Parse throw. For example "a, b, 0.5, -"
			// registers key "a" with controller Anime/Effect/b, a 0.5 second lifetime and no
			// sound.
			string[] arr = line.Split(',');
			string key = arr[0].Trim();
			string path = arr[1].Trim();
			float time = float.Parse(arr[2].Trim());
			string se = arr[3].Trim();

			// A repeated key replaces the earlier entry, so the last line for a key wins.
			if( EffectData.ContainsKey(key) ) {
				EffectData.Remove(key);
			}
			EffectData.Add(key, new _Data(key, path, time, se));
		}
		Resources.UnloadAsset(asset);
	}
	/// <summary>
	/// スプライトに空きをつくるよ
	/// </summary>
	private int _GetSpriteNum() {
		int id = -1;		// 使っていないID番号
		// スプライト用オブジェクトを検索して、空いてる番号を探して返します。
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// A slot counts as free while its object is inactive; UntilVanish is what deactivates
			// it again.
			if( !SpriteList[ i ].Obj.activeInHierarchy ) {		// スプライト用オブジェクトを検索し
				id = i;							// 空いてる
				break;
			}
		}
		// 使っていないスプライトがないよ！
		if( id == -1 ) {
			Debug.LogError( "スプライトが足りないよ！ 最大数が少ないんじゃないの？" );
			return -1;
		}
		return id;
	}

	/// <summary>
	/// エフェクトをプレイするよ
	/// </summary>
	/// <param name="name">エフェクトの名前</param>
	/// <param name="px">描画位置X</param>
	/// <param name="py">描画位置Y</param>
	/// <param name="scale">拡大率</param>
	/// <param name="rotate">角度（度数）</param>
	public static void Play( string name, float px = 0f, float py = 0f, float scale = 1f, float rotate = 0f ) {
		Effect.GetInstance()._Play( name, px, py, scale, rotate );
	}
	private void _Play( string name, float px = 0f, float py = 0f, float scale = 1f, float rotate = 0f ) {
		if( !EffectData.ContainsKey(name) ) {
			Debug.LogError("指定されたエフェクトが見つかりません。設定ファイルのパス、またはLoadDataしたかを確認してください。");
			return;
		}
		// 空きを取得
		int listPos = _GetSpriteNum();
		if( listPos < 0 ) {
			return;
		}

		// AnimatorContollerを設定
		SpriteList[ listPos ].Anime.runtimeAnimatorController = EffectData[ name ].AnimationController;
		
		// アニメさせるための調整
		GameObject obj = SpriteList[ listPos ].Obj;
		obj.transform.localPosition = new Vector2( px, py );
		// Y uses the absolute scale, so a negative scale mirrors only horizontally: scale -2 gives
		// (-2, 2).
		obj.transform.localScale = new Vector2( scale, Mathf.Abs(scale) );
		// The rotation is reset before Rotate so the angle is absolute rather than added to the
		// slot's angle from its last use.
		obj.transform.eulerAngles = new Vector3( 0,0,0 );
		obj.transform.Rotate( new Vector3( 0,0,rotate ) );
		// 効果音を設定
		if( EffectData[name].SE != "-" ) {
			// The second argument is the slot index wrapped into 0 to 3, e.g. slot 5 gives 1 and
			// slot 4 gives 0.
			Sound.PlaySE( EffectData[name].SE, (int)Mathf.Repeat(listPos, 4f));
		}
		// スプライトを表示して、アニメ開始！！
		obj.SetActive( true );
		// 終了時にスプライトを非アクティブにするよ
		StartCoroutine( UntilVanish( obj, EffectData[ name ].Time ) );
	}

	/// <summary>
	/// エフェクトが終わったら
	/// </summary>
	private IEnumerator UntilVanish( GameObject obj, float time ) {
		// 指定された時間待って
		yield return new WaitForSeconds( time );
		// 非アクティブにしとくね！
		obj.SetActive( false );
	}
}
