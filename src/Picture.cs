/*
 * Manages a pool of ten UI Image slots on a persistent screen-overlay canvas scaled from a 640 by
 * 480 reference. Paint claims the first inactive slot, gives its object the caller's name and
 * activates it. That name is then the handle that Change, Clear, the layer methods and the move
 * and shake coroutines search for. Clearing deactivates a slot and restores its "Sprite" plus
 * index name, so later name searches miss the freed slot and Paint can reuse it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Picture : MonoBehaviour {
	/// <summary>
	/// 同時に表示できるスプライトの数だよ
	/// </summary>
	private const int MAX_SPRITE_NUM = 10;

	/// <summary>
	/// キャンバスサイズ。背景の大きさにもなってるから微妙に不親切
	/// </summary>
	private const int CANVAS_WIDTH = 640;
	private const int CANVAS_HEIGHT = 480;

	/// <summary>
	/// スプライトのクラスだよ
	/// <para>スプライトの生成とアニメの再生にしか使わないから簡易的に書いたよ。</para>
	/// </summary>
	private class _Sprite {
		public int ID;							// 管理用に使っているID番号
		public GameObject Obj;					// スプライトのゲームオブジェクト
		public RectTransform Rect;				// スプライトのコンポーネント
		public Image Img;				// 表示するImage

		// コンストラクタ初期化用
		public _Sprite( int id, GameObject obj ) {
			ID = id;
			Obj = obj;		// オブジェクトは別に管理してるけど、お手軽に参照できるからさ
			Rect = obj.GetComponent<RectTransform>();		// スプライト
			Img = obj.GetComponent<Image>();
		}
	}
	/// <summary>
	/// スプライトのリストだよ
	/// </summary>
	private List<_Sprite> SpriteList = new List<_Sprite>();							// 今回はListにしてるよ。配列でもいいけど。


	// シングルトン用インスタンス生成
	private static Picture _singleton = null;
	/// <summary>
	/// インスタンスが生成されているかどうかと、生成されていなかった場合の初期化
	/// </summary>
	public static Picture GetInstance() {
		if (_singleton == null) {
			// Canvasの作成と設定
			GameObject canvasObj = new GameObject( "Picture Canvas" );
			canvasObj.AddComponent<RectTransform>();
			Canvas canvas = canvasObj.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;		// オーバーレイを指定よ
			// Sorting order 1 draws this canvas over overlay canvases with a lower order.
			canvas.sortingOrder = 1;						// レベル測定は1
			CanvasScaler scaler = canvasObj.AddComponent<CanvasScaler>();
			scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			scaler.referenceResolution = new Vector2(CANVAS_WIDTH, CANVAS_HEIGHT);
			// Expand keeps the whole 640 by 480 reference area visible and widens the canvas along
			// the axis where the screen aspect differs.
			scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;


			// AddComponent runs Awake immediately, setting _singleton, which the loop below uses.
			canvasObj.AddComponent<Picture>();

			// Spriteを生成しておく。
			for( int i = 0; i < MAX_SPRITE_NUM; i ++ ) {
				// Slots start inactive, which is what marks them free for _GetSpriteNum.
				GameObject obj = new GameObject( "Sprite" + i );
				// 通常は非アクティブ
				obj.SetActive( false );
				RectTransform rect = obj.AddComponent<RectTransform>();
				rect.localPosition = new Vector2( 0, 0 );
				rect.sizeDelta = new Vector2( 100, 100 );
				// Passing false keeps the local position and size just set instead of adjusting
				// for the parent.
				rect.SetParent( canvasObj.transform, false );

				obj.AddComponent<CanvasRenderer>();
				// Raycast targeting is turned off below so the images never catch pointer events
				// meant for UI beneath them.
				Image img = obj.AddComponent<Image>();
				//とりあえずレイキャストは回避
				img.raycastTarget = false;
				// リストに格納。
				_singleton.SpriteList.Add( new _Sprite( i, obj ) );
			}
		}
		return _singleton;
	}
	
	void Awake() {
		if (_singleton == null) {
			_singleton = this;
		} else if (_singleton != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// スプライトに空きをつくるよ
	/// </summary>
	private int _GetSpriteNum() {
		int id = -1;		// 使っていないID番号
		// スプライト用オブジェクトを検索して、空いてる番号を探して返します。
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// The first inactive slot in index order is returned; when all ten are in use the
			// result is -1 with an error log, which _Paint checks.
			if( !SpriteList[ i ].Obj.activeInHierarchy ) {
				id = i;
				break;
			}
		}
		// 使っていないスプライトがないよ！
		if( id == -1 ) {
			Debug.LogError( "スプライトが足りないよ！ 最大数が少ないんじゃないの？" );
		}
		return id;
	}

	/// <summary>
	/// スプライトを発行するよ
	/// </summary>
	/// <param name="name">発行時にGameObjectにつける名前</param>
	/// <param name="path">Resources/BitMap のフォルダ名</param>
	/// <param name="px">描画位置X</param>
	/// <param name="py">描画位置Y</param>
	/// <param name="sizeX">スプライトの横サイズ</param>
	/// <param name="sizeY">スプライトの縦サイズ</param>
	/// <param name="layer">表示の優先順位 -1を指定で0が最背面に。0-9で前面になっていくよ</param>
	public static void Paint(string name, string path, float px = 0, float py = 0, float sizeX = 0, float sizeY = 0, int layer = -1) {
		GetInstance()._Paint(name, path, px, py, sizeX, sizeY, layer);
	}
	private void _Paint(string name, string path, float px = 0, float py = 0, float sizeX = 0, float sizeY = 0, int layer = -1) {
		// Spriteに空きをつくるよ
		int nameID = _GetSpriteNum();
		if( nameID < 0 ) {
			return;
		}
		// Names are not checked for duplicates; with two slots of one name, lookups that stop at
		// the first match reach the lower index only.
		SpriteList[ nameID ].Obj.name = name;
		SpriteList[ nameID ].Rect.localPosition = new Vector2( px, py );
		Sprite spr = Bitmap.GetSprite( path );
		// Bounds size in units times pixelsPerUnit gives the sprite's size in pixels: a
		// 256-pixel-wide sprite at 100 pixels per unit has bounds 2.56 and w = 2.56 * 1 * 100 =
		// 256.
		float w = spr.bounds.size.x * (spr.pixelsPerUnit / 100) * 100;
		float h = spr.bounds.size.y * (spr.pixelsPerUnit / 100) * 100;
		SpriteList[ nameID ].Img.sprite = spr;
		// A sizeX of 0 selects the native pixel size and ignores sizeY; otherwise both given
		// values are used, so a sizeY of 0 gives zero height.
		if( sizeX == 0 ) {
			SpriteList[ nameID ].Rect.sizeDelta = new Vector2( w, h );
		} else {
			SpriteList[ nameID ].Rect.sizeDelta = new Vector2( sizeX, sizeY );
		}

		// Later siblings draw over earlier ones on a canvas, so a negative layer puts the slot in
		// front of all others and index 0 puts it behind; inactive slots count toward the index.
		if( layer < 0 ) {
			SpriteList[ nameID ].Obj.transform.SetAsLastSibling();
		} else {
			SpriteList[ nameID ].Obj.transform.SetSiblingIndex( layer );
		}
       
		SpriteList[ nameID ].Obj.SetActive( true );
	}

	/// <summary>
	/// 画像を変更するよ
	/// </summary>
	public static void Change( string name, string path ) {
		Picture.GetInstance()._Change( name, path );
	}
	private void _Change( string name, string path ) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// Matches by name alone, active or not, and changes only the first match.
			if( SpriteList[i].Obj.name == name ) {
				SpriteList[i].Img.sprite = Bitmap.GetSprite( path );
				break;
			}
		}
	}

	/// <summary>
	/// スプライトを削除するよ
	/// </summary>
	/// <param name="name">除外したいスプライトの名前</param>
	public static void Clear( string name ) {
		Picture.GetInstance()._Clear( name );
	}
	private void _Clear( string name ) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// 検索かけて、非アクティブに設定（つまり消して）、名前変更（再利用できなくなるあっぶねぇ）
			if( SpriteList[i].Obj.name == name  && SpriteList[i].Obj.activeInHierarchy ) {
				// Only the first active slot with the name is freed, and renaming it keeps later
				// searches for that name from reaching it.
				SpriteList[i].Obj.SetActive( false );
				SpriteList[ i ].Obj.name = "Sprite" + i;
				break;
			}
		}
	}

	/// <summary>
	/// 全てのスプライトを削除するよ
	/// </summary>
	public static void ClearAll() {
		Picture.GetInstance()._ClearAll();
	}
	private void _ClearAll() {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// 名前変更しないとSprite要素が残り続けるよ。
			if( SpriteList[i].Obj.activeInHierarchy ) {
				SpriteList[i].Obj.SetActive( false );
				SpriteList[ i ].Obj.name = "Sprite" + i;
			}
		}
		
	}

	/// <summary>
	/// 対象のスプライトを最背面に持っていくよ
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	public static void MoveLayerLast(string name) {
		Picture.GetInstance()._MoveLayerLast( name );
	}
	private void _MoveLayerLast(string name) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// Unlike the lookups that stop at the first match, the layer methods keep looping and
			// move every slot with the name; the last sibling draws in front and the first behind.
			if( SpriteList[i].Obj.name == name ) {
				SpriteList[i].Obj.transform.SetAsLastSibling();
			}
		}
	}
	/// <summary>
	/// 対象のスプライトを最前面に持っていくよ
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	public static void MoveLayerFirst(string name) {
		Picture.GetInstance()._MoveLayerFirst( name );
	}
	private void _MoveLayerFirst(string name) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			if( SpriteList[i].Obj.name == name ) {
				SpriteList[i].Obj.transform.SetAsFirstSibling();
			}
		}
	}
	/// <summary>
	/// 対象のスプライトを指定時の階層に変更するよ
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	/// <param name="layer">指定階層</param>
	public static void MoveLayer(string name, int layer) {
		Picture.GetInstance()._MoveLayer( name, layer );
	}
	private void _MoveLayer(string name, int layer) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			if( SpriteList[i].Obj.name == name ) {
				SpriteList[i].Obj.transform.SetSiblingIndex( layer );
			}
		}
	}

	/// <summary>
	/// 対象のスプライトを指定位置に移動するよ
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	/// <param name="px">対象位置X</param>
	/// <param name="py">対象位置Y</param>
	public static void MoveImmediately(string name, float px, float py) {
		Picture.GetInstance()._MoveImmediately( name, px, py );
	}
	private void _MoveImmediately(string name, float px, float py) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			if( SpriteList[i].Obj.name == name ) {
				SpriteList[i].Obj.transform.localPosition = new Vector2( px, py );
				break;
			}
		}
	}

	/// <summary>
	/// 対象のスプライトを指定位置に移動するよ（アニメ付き）
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	/// <param name="px">対象位置X</param>
	/// <param name="py">対象位置Y</param>
	/// <param name="time">動かす時間</param>
	public static void Move(string name, float px, float py, float time = 0.5f) {
		Picture.GetInstance()._Move( name, px, py, time );
	}
	private void _Move(string name, float px, float py, float time = 0.5f) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// 対象を見つけたら、渡してアニメさせよう
			if( SpriteList[i].Obj.name == name ) {
				StartCoroutine( _MoveAnimation( SpriteList[i], px, py, time ) );
				break;
			}
		}
	}

	private IEnumerator _MoveAnimation( _Sprite sprite, float px, float py, float time = 0.5f ) {
		GameObject obj = sprite.Obj;
		float mx = obj.transform.localPosition.x;
		float my = obj.transform.localPosition.y;
		// Moves linearly from the current position; from (0, 0) to (100, 50) over 0.5 seconds
		// gives (50, 25) at 0.25 seconds.
		float dx = px - mx;
		float dy = py - my;
		float currentTime = 0;
		
		while( currentTime < time ) {
			currentTime += Time.deltaTime;
			obj.transform.localPosition = new Vector2(mx + dx * (currentTime/time), my + dy * (currentTime/time) );
			yield return null;
		}
		// The last loop step can pass the duration, so the position is set exactly to the target;
		// a time of 0 skips the loop and jumps straight there.
		obj.transform.localPosition = new Vector2(px, py);
	}

	/// <summary>
	/// 対象のスプライトを動かすよ（アニメ付き）
	/// </summary>
	/// <param name="name">対象のスプライト名</param>
	/// <param name="time">動かす時間</param>
	public static void Shake(string name, float time = 1f) {
		GetInstance()._Shake( name, time );
	}
	private void _Shake(string name, float time = 1f) {
		for( int i = 0; i < MAX_SPRITE_NUM; i++ ) {
			// 対象を見つけたら、渡してアニメさせよう
			if( SpriteList[i].Obj.name == name ) {
				StartCoroutine( _ShakeAnimation( SpriteList[i], time ) );
				break;
			}
		}
	}

	private IEnumerator _ShakeAnimation( _Sprite sprite, float time = 1f ) {
		float mx = sprite.Rect.localPosition.x;
		float my = sprite.Rect.localPosition.y;
		float sx = sprite.Rect.sizeDelta.x;
		float sy = sprite.Rect.sizeDelta.y;

		// The slot is enlarged by 10 percent while shaking, e.g. 200 by 100 becomes 220 by 110,
		// and restored afterwards.
		sprite.Rect.sizeDelta = new Vector2( sx * 1.1f, sy * 1.1f );
		float currentTime = time;
		// Each frame offsets the saved position by up to 30 in each axis; the loop runs at least
		// once, even for a time of 0.
		while( currentTime >= 0 ) {
			currentTime -= Time.deltaTime;
			sprite.Obj.transform.localPosition = new Vector2(mx + Random.Range (-30f, 30f), my + Random.Range (-30f, 30f) );
			yield return null;
		}
		// Position and size return to the values saved at the start.
		sprite.Rect.localPosition = new Vector2(mx, my);
		sprite.Rect.sizeDelta = new Vector2( sx, sy );
	}




}
